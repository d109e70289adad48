using FENVINEX.DataTypes;
using System;
using System.Collections.Generic;

namespace FENVINEX.Steps
{
    public class FDLTextConverter
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app, string text)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start converting text with {0} characters", text.Length.ToString());
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            try
            {
                // Only Environment.NewLine separates lines. StringSplitOptions.None keeps empty
                // lines, so list indices match the line positions in the text.
                var flowLines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                app.FlowText = new List<string>(flowLines);
            }
            catch (Exception ex)
            {
                var exception = new FDLException("Unable to convert text!", 0, String.Empty, ex);
                app.ParseExceptions.Add(exception);
                app.ErrorLogger.LogError(exception.ToString());
            }
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished converting text in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
