/*
 * Loads each file in app.AssembliesToLoad into the current AppDomain unless an assembly from that
 * path is already loaded, then logs each decision and the elapsed time and passes the
 * AppDefinition on. Files that are not valid .NET images are skipped with a warning. A load
 * refusal stops the step with an exception before Out_Output fires.
 */
#region

using System;
using System.IO;
using System.Reflection;
using FENVINEX.DataTypes;
using System.Diagnostics.CodeAnalysis;
#endregion

namespace FENVINEX.Steps
{
    public class AssembliesLoader
    {
        /// <summary>
        /// Input method. Loads all possible Assemblies of the AppDefinition parameter.
        /// </summary>
        /// <param name="app">Current application definition with all needed information</param>
        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start loading assemblies.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");

            DateTime start = DateTime.Now;
            // Snapshot taken once before the loop; assemblies loaded by this loop are not added to
            // it.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            int assembliesLoaded = 0;
            foreach (FileInfo info in app.AssembliesToLoad)
            {
                bool loadAssembly = true;
                foreach (Assembly assembly in assemblies)
                {
                    // Matching uses exact string equality of Location and the full path, so a
                    // differently spelled path to the same file counts as not loaded.
                    if (assembly.Location == info.FullName)
                        loadAssembly = false;
                }

                if (loadAssembly)
                {
                    try
                    {
                        app.ProgressLogger.LogInfo("Load assembly to AppDomain: '{0}'", info.FullName);
                        Assembly.LoadFrom(info.FullName);
                        assembliesLoaded++;
                    }
                    catch (BadImageFormatException excp)
                    {
                        app.ErrorLogger.LogWarning(
                            "Couldn't load an assembly (BadImageFormatEception). Ignore this if it's no .NET lib. Exception.Message :");
                        app.ErrorLogger.LogWarning(excp.Message);
                    }
                    catch (FileLoadException excp)
                    {
                        app.ErrorLogger.LogError("Couldn't load the assemblies! (Maybe because of security)");
                        app.ErrorLogger.LogError(excp.Message);

                        app.ErrorLogger.LogError(
                            "Check this link for a possible solution: 'http://blog.example/2012/10/load-assembly-from-network-location.html'");

                        throw excp;
                    }
                }
                else
                {
                    app.ProgressLogger.LogInfo("Assembly already part of AppDomain: '{0}'", info.FullName);
                }
            }

            TimeSpan diff = DateTime.Now - start;
            app.BasicLogger.LogInfo("Finished loading assemblies in {0} ms.", ((long) diff.TotalMilliseconds).ToString());

            Out_Output(app);
        }

        public event Action<AppDefinition> Out_Output;
    }
}
