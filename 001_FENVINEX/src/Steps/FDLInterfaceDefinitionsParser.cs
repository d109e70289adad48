/*
 * For each parsed flow, scans the lines inside the flow's range for 'In:' and 'Out:' entries,
 * turns each into an interface definition through LineConverter and stores it by name in the
 * flow's Interfaces collection. Each interface gets its own line range. That range is one line
 * when no block follows; otherwise it is the block found by FindContentStart and FindContentEnd,
 * which the scan then skips. Results and errors go into the shared app definition, which is passed
 * on through Out_Output.
 */
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using System;

namespace FENVINEX.Steps
{
    public class FDLInterfaceDefinitionsParser
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start finding interfaces.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            foreach (var flow in app.FlowDefinitions.Values)
            {
                app.ProgressLogger.LogInfo("Start finding interfaces of flow '{0}'", flow.Name);
                // The bounds come from flow.Range, so this step relies on FDLFlowDefinitionsParser
                // having set it first.
                for (int i = flow.Range.StartLine; i <= flow.Range.EndLine; i++)
                {
                    if (app.FlowText[i].StartsWith("In:") || app.FlowText[i].StartsWith("Out:"))
                    {
                        var intf = LineConverter.ToInterfaceDefinition(app,i);
                        // Add to flow-definition..
                        if (flow.Interfaces.Collection.ContainsKey(intf.Name))
                        {
                            FDLException ex;
                            // Only the message differs by direction. A duplicate is not stored,
                            // yet its range is still computed so that its block is skipped.
                            if (intf.Direction == Directions.In) ex = new FDLException("Incoming interface with duplicate name found!", i + 1, app.FlowText[i]);
                            else ex = new FDLException("Outgoing interface with duplicate name found!", i + 1, app.FlowText[i]);
                            app.ParseExceptions.Add(ex);
                            app.ErrorLogger.LogError(ex.ToString());
                        }
                        else
                        {
                            flow.Interfaces.Collection.Add(intf.Name, intf);
                            if (intf.Direction == Directions.In) app.ProgressLogger.LogInfo("Incoming interface with name '{0}' found in line {1}", intf.Name, (i + 1).ToString());
                            else app.ProgressLogger.LogInfo("Outgoing interface with name '{0}' found in line {1}", intf.Name, (i + 1).ToString());
                        }
                        // Find block start character '{'
                        if (app.FlowText[i].EndsWith("{")) intf.Range.StartLine = i;
                        else intf.Range.StartLine = app.FlowText.FindContentStart(i + 1);
                        // Set range..
                        if (intf.Range.StartLine == -1) // no block found..
                        {
                            // With no block the interface occupies just its header line, so
                            // EndLine equals StartLine and the scan continues with the next line.
                            intf.Range.StartLine = i;
                            intf.Range.EndLine = i;
                        }
                        else
                        {
                            intf.Range.EndLine = app.FlowText.FindContentEnd(intf.Range.StartLine);
                            if (intf.Range.EndLine == -1)
                            {
                                // i is left on the header here, so the scan continues into the
                                // unterminated body and the flow's interfaces range ends at this
                                // header.
                                var ex = new FDLException("End of interface definition is missing", i + 1, app.FlowText[i]);
                                app.ParseExceptions.Add(ex);
                                app.ErrorLogger.LogError(ex.ToString());
                            }
                            else i = intf.Range.EndLine;
                        }
                        // The flow's interfaces range from the first interface line to the end of
                        // the last one.
                        if (flow.Interfaces.Range.StartLine == -1) flow.Interfaces.Range.StartLine = intf.LineNumber;
                        // i now holds the closing line of a complete block, or the header line
                        // otherwise. For example, an 'In:' at index 5 whose block ends at 8 sets
                        // EndLine to 8.
                        flow.Interfaces.Range.EndLine = i;
                    }
                }
                app.ProgressLogger.LogInfo("{0} interfaces found.", flow.Interfaces.Collection.Count.ToString());
            }
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished parsing interfaces in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
