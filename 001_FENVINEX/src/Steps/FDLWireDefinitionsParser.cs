/*
 * For each parsed flow, finds the 'Wire:' lines inside the flow's range, turns each into a wire
 * definition through LineConverter and appends it to the flow's Wires collection. Each wire gets a
 * line range: one line without a block, or the block bounded by FindContentStart and
 * FindContentEnd, which the scan then skips. The app definition is passed on through Out_Output
 * afterwards.
 */
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using System;

namespace FENVINEX.Steps
{
    public class FDLWireDefinitionsParser
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start finding wires.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            foreach (var flow in app.FlowDefinitions.Values)
            {
                app.ProgressLogger.LogInfo("Start finding connections of flow '{0}'", flow.Name);
                for (int i = flow.Range.StartLine; i <= flow.Range.EndLine; i++)
                {
                    if (app.FlowText[i].StartsWith("Wire:"))
                    {
                        var wire = LineConverter.ToWireDefinition(app,i);
                        // Unlike flows, interfaces and remarks, wires are not keyed by name and
                        // have no duplicate check, so every 'Wire:' line found is kept in text
                        // order.
                        flow.Wires.Collection.Add(wire);
                        app.ProgressLogger.LogInfo("Wire '{0}' found.", wire.ToString());
                        // Find block start character '{'
                        if (app.FlowText[i].EndsWith("{")) wire.Range.StartLine = i;
                        else wire.Range.StartLine = app.FlowText.FindContentStart(i + 1);
                        // Set range..
                        if (wire.Range.StartLine == -1) // no block found..
                        {
                            wire.Range.StartLine = i;
                            wire.Range.EndLine = i;
                        }
                        else
                        {
                            // Example: a wire at index 12 ending in '{', with FindContentEnd
                            // returning 14, gets range 12 to 14, and the scan resumes at index 15.
                            wire.Range.EndLine = app.FlowText.FindContentEnd(wire.Range.StartLine);
                            if (wire.Range.EndLine == -1)
                            {
                                // On a missing end the index stays on the header, so lines of the
                                // unterminated body are scanned too.
                                var ex = new FDLException("End of wire definition is missing", i + 1, app.FlowText[i]);
                                app.ParseExceptions.Add(ex);
                                app.ErrorLogger.LogError(ex.ToString());
                            }
                            else i = wire.Range.EndLine;
                        }
                    }
                }
                app.ProgressLogger.LogInfo("{0} connections found.", flow.Wires.Collection.Count.ToString());
            }
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished finding wires in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
