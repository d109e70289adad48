using FENVINEX.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;

namespace FENVINEX.Steps
{
    public class FDLFileLoader
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app, string pathFileName)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start reading file '{0}'",pathFileName);
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            // Checked before reading so that a missing path becomes a recorded FDLException rather
            // than an I/O exception.
            if (!File.Exists(pathFileName))
            {
                var fdlException = new FDLException("The given filename doesn't exist!", 0, String.Empty);
                app.ParseExceptions.Add(fdlException);
                app.ErrorLogger.LogError(fdlException.Message);
            }
            else
            {
                var flowLines = File.ReadAllLines(pathFileName);
                app.FlowText = new List<string>(flowLines);
                var result = DateTime.Now - time;
                app.BasicLogger.LogInfo("Finished reading file in {0} ms.", ((long) result.TotalMilliseconds).ToString());
                Out_Output(app);
            }
        }

        #endregion
    }
}
