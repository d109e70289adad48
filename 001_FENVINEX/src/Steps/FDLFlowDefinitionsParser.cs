/*
 * Scans the top level of app.FlowText for 'FlowDefinition:' headers, registers each flow by name
 * in app.FlowDefinitions and records the line range of its block so later parsers look only inside
 * it. Once a block is found, the loop index jumps to its end, so a flow's body lines are not
 * checked as top-level keywords. Any other non-empty line that is not a '//' comment is reported
 * as an unknown keyword. Errors collect in app.ParseExceptions, and the app definition is passed
 * on through Out_Output even when errors were found.
 */
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using System;

namespace FENVINEX.Steps
{
    public class FDLFlowDefinitionsParser
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start parsing flow definitions in '{0}' lines.", app.FlowText.Count.ToString());
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            for (int i=0; i<app.FlowText.Count; i++)
            {
                if (app.FlowText[i].StartsWith("FlowDefinition:"))
                {
                    var flow = new FDLFlowDefinition();
                    // A duplicate name keeps the flow out of the dictionary. Its range is still
                    // worked out below, so its body is skipped instead of being reported line by
                    // line.
                    flow.Name = LineConverter.ToFlowDefinitionName(app.FlowText[i]);
                    // Add to app-definition..
                    if (app.FlowDefinitions.ContainsKey(flow.Name))
                    {
                        var exception = new FDLException("Flow definition with duplicate name found!", i+1, app.FlowText[i]);
                        app.ParseExceptions.Add(exception);
                        app.ErrorLogger.LogError(exception.ToString());
                    }
                    else
                    {
                        app.FlowDefinitions.Add(flow.Name, flow);
                        app.ProgressLogger.LogInfo("Flow Definition with name '{0}' found in line {1}", flow.Name, (i+1).ToString());
                    }
                    // Find block start character '{'
                    if (app.FlowText[i].EndsWith("{")) flow.Range.StartLine = i;
                    else flow.Range.StartLine = app.FlowText.FindContentStart(i+1);
                    // Set range..
                    if (flow.Range.StartLine != -1)
                    {
                        // Example: a header at index 3 ending in '{' gives StartLine 3. If
                        // FindContentEnd returns 10, i becomes 10 and the loop's increment resumes
                        // at index 11, just after the block.
                        flow.Range.EndLine = app.FlowText.FindContentEnd(flow.Range.StartLine);
                        if (flow.Range.EndLine != -1) i = flow.Range.EndLine;
                        else
                        {
                            // Without an end the index is not advanced, so the following lines,
                            // the body included, are checked as top-level lines.
                            var exception = new FDLException("End of flow definition is missing", i+1, app.FlowText[i]);
                            app.ParseExceptions.Add(exception);
                            app.ErrorLogger.LogError(exception.ToString());
                        }
                    }
                    else
                    {
                        // The range starts at the header with no end, so later stages scan no
                        // body and validators can still point at the header.
                        flow.Range.StartLine = i;
                        var exception = new FDLException("Content of flow definition is missing", i+1, app.FlowText[i]);
                        app.ParseExceptions.Add(exception);
                        app.ErrorLogger.LogError(exception.ToString());
                    }
                }
                else if(app.FlowText[i] != String.Empty && !app.FlowText[i].StartsWith("//"))
                {
                    // Reported lines use i+1, so messages show 1-based line numbers while FlowText
                    // is indexed from 0.
                    var exception = new FDLException("Unknown keyword found!", i+1, app.FlowText[i]);
                    app.ParseExceptions.Add(exception);
                    app.ErrorLogger.LogError(exception.ToString());
                }
            }
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished parsing {0} flow definitions in {1} ms.", app.FlowDefinitions.Count.ToString(), ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
