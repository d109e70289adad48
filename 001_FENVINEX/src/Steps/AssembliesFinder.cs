/*
 * Collects candidate DLLs for loading: it lists the files matching *.dll in the entry assembly's
 * directory and adds them to app.AssembliesToLoad. It then logs the result and elapsed time and
 * passes the same AppDefinition on through Out_Output, whether or not anything was found.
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
    public class AssembliesFinder
    {
        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start finding assemblies.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");

            DateTime start = DateTime.Now;

            // GetEntryAssembly is null when the process was not started from a managed executable,
            // so no folder is scanned then.
            if (Assembly.GetEntryAssembly() != null)
            {
                string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                var di = new DirectoryInfo(path);

                string thisName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);

                // Only the top folder is searched; the executing assembly's own file is skipped,
                // compared by exact file name.
                foreach (FileInfo info in di.GetFiles("*.dll"))
                {
                    if (info.Name != thisName)
                        app.AssembliesToLoad.Add(info);
                }

                // The count covers the whole list, including entries added before this step.
                if (app.AssembliesToLoad.Count == 0)
                {
                    app.ErrorLogger.LogWarning("No possible files found in bin folder!");
                }
                else
                {
                    app.ProgressLogger.LogInfo(string.Format("Assemblies found in '{0}':", path));
                    foreach (FileInfo info in app.AssembliesToLoad)
                        app.ProgressLogger.LogInfo("Possible file: '{0}'", info.Name);
                }

                TimeSpan diff = DateTime.Now - start;
                app.BasicLogger.LogInfo("Finished finding assemblies in {0} ms.", ((long) diff.TotalMilliseconds).ToString());
            }
            else
            {
                app.BasicLogger.LogInfo("No entry assembly found.");
            }
            
            Out_Output(app);
        }

        public event Action<AppDefinition> Out_Output;
    }
}
