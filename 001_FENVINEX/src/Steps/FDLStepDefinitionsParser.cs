/*
 * Scans each flow's line range in the shared flow text for lines that start with "Step:" or
 * "Flow:", turns each one into a step definition and stores it under its custom name in that flow.
 * For each step it finds the braced body and moves the scan past it, so lines inside a body are
 * not read as more steps. Duplicate names and unclosed bodies are added to the app's parse
 * exceptions and logged rather than thrown. The app then moves on through Out_Output.
 */
using System;
using FENVINEX.DataTypes;
using FENVINEX.Helpers;

namespace FENVINEX.Steps
{
  public class FDLStepDefinitionsParser
  {
    #region Out_Output

    /// <summary>
    /// Raised once, with the same app, at the end of In_Input; it is invoked without a null check,
    /// so a handler must be attached first.
    /// </summary>
    public event Action<AppDefinition> Out_Output;

    #endregion

    public void In_Input(AppDefinition app)
    {
      app.ProgressLogger.LogInfo("---------------------------------------------------");
      app.ProgressLogger.LogInfo("Start finding steps.");
      app.ProgressLogger.LogInfo("---------------------------------------------------");

      DateTime startTime = DateTime.Now;

      foreach (var flow in app.FlowDefinitions.Values)
      {
        app.ProgressLogger.LogInfo("Start finding steps of flow \'{0}\'", flow.Name);

        // The flow range is inclusive at both ends.
        for (int i = flow.Range.StartLine; i <= flow.Range.EndLine; i++)
        {
          if (app.FlowText[i].StartsWith("Step:") ||
              app.FlowText[i].StartsWith("Flow:"))
          {
            FDLStepDefinition step = LineConverter.ToStepDefinition(app, i);

            // A duplicate is not stored, but its range is still worked out below so the scan skips
            // its body.
            if (flow.Steps.Collection.ContainsKey(step.CustomName))
            {
              FDLException ex;
              
              if (step.IsSubFlowStep)
                ex = new FDLException("SubFlow with duplicate name found!", i + 1, app.FlowText[i]);
              else
                ex = new FDLException("Step with duplicate name found!", i + 1, app.FlowText[i]);
              
              // Exceptions report 1-based line numbers, hence i + 1.
              app.ParseExceptions.Add(ex);
              app.ErrorLogger.LogError(ex.ToString());
            }
            else
            {
              flow.Steps.Collection.Add(step.CustomName, step);
              
              if (step.IsSubFlowStep)
                app.ProgressLogger.LogInfo("SubFlow with name '{0}' found in line {1}", step.CustomName, (i + 1).ToString());
              else
                app.ProgressLogger.LogInfo("Step with name '{0}' found in line {1}", step.CustomName, (i + 1).ToString());
            }

            // A header ending in "{" opens its body on the same line; otherwise the search for the
            // body starts on the next line.
            if (app.FlowText[i].EndsWith("{"))
              step.Range.StartLine = i;
            else
              step.Range.StartLine = StringEx.FindContentStart(app.FlowText, i + 1);
            

            // -1 means no body was found, so the step covers only its header line, e.g. a header
            // at index 10 gets the range 10..10.
            if (step.Range.StartLine != -1)
            {
              step.Range.EndLine = StringEx.FindContentEnd(app.FlowText, step.Range.StartLine);

              if (step.Range.EndLine != -1)
              {
                // The loop's i++ then resumes on the line after the closing line of the body.
                i = step.Range.EndLine;
              }
              else
              {
                FDLException ex = new FDLException("End of step definition is missing", i + 1, app.FlowText[i]);
                app.ParseExceptions.Add(ex);
                app.ErrorLogger.LogError(ex.ToString());                
              }
            }
            else
            {
              step.Range.StartLine = i;
              step.Range.EndLine = i;
            }
          }
        }

        app.ProgressLogger.LogInfo("{0} steps found.",flow.Steps.Collection.Count.ToString());
      }

      TimeSpan takenTime = DateTime.Now - startTime;
      app.BasicLogger.LogInfo("Finished finding steps in {0} ms.", takenTime.TotalMilliseconds.ToString("0"));
      
      Out_Output(app);
    }
  }
}
