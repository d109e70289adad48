/*
 * Rewrites every line of the shared flow text in place. Tabs become spaces, the line is trimmed,
 * and runs of two or more spaces collapse to one, so the parser's prefix checks such as "Step:"
 * see a single form.
 */
using System;
using System.Text.RegularExpressions;
using FENVINEX.DataTypes;

namespace FENVINEX.Steps
{
  public class FDLTabReplacer
  {
    #region Out_Output

    public event Action<AppDefinition> Out_Output;

    #endregion

    public void In_Input(AppDefinition app)
    {
      app.ProgressLogger.LogInfo("---------------------------------------------------");
      app.ProgressLogger.LogInfo("Start replacing tabs and multiple spaces of '{0}' lines.", app.FlowText.Count.ToString());
      app.ProgressLogger.LogInfo("---------------------------------------------------");

      DateTime startTime = DateTime.Now;

      for (int i = 0; i < app.FlowText.Count; i++)
      {
        // Trimming after the tab replacement also drops leading tabs, e.g. "\tStep:  A" becomes
        // "Step:  A" and then "Step: A".
        string line = Regex.Replace(app.FlowText[i], "\t", " ").Trim();
        line = Regex.Replace(line, @" {2,}", " ");
        app.FlowText[i] = line;
      }

      TimeSpan takenTime = DateTime.Now - startTime;
      app.BasicLogger.LogInfo("Finished replacing tabs and multiple spaces in {0} ms.", takenTime.TotalMilliseconds.ToString("0"));

      Out_Output(app);
    }
  }
}
