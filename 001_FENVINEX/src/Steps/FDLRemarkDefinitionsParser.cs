/*
 * For each parsed flow, finds the 'Remark:' lines inside the flow's range, names each through
 * LineConverter and stores it in the flow's Remarks collection keyed by name. Each remark gets a
 * line range: a single line when no block follows, or the block bounded by FindContentStart and
 * FindContentEnd. A complete block is skipped by the scan. Duplicate names and unterminated blocks
 * are recorded in app.ParseExceptions, and the app definition is then passed on through
 * Out_Output.
 */
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using System;

namespace FENVINEX.Steps
{
    public class FDLRemarkDefinitionsParser
    {
        #region Out_Output

        public event Action<AppDefinition> Out_Output;

        #endregion

        #region In_Input

        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start finding remark definitions.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            var time = DateTime.Now;
            foreach (var flow in app.FlowDefinitions.Values)
            {
                app.ProgressLogger.LogInfo("Start finding remarks of flow '{0}'", flow.Name);
                // The range set by the flow parser limits the search, so remarks outside any flow
                // block are not found here.
                for (int i = flow.Range.StartLine; i <= flow.Range.EndLine; i++)
                {
                    if (app.FlowText[i].StartsWith("Remark:"))
                    {
                        var remark = new FDLRemarkDefinition();
                        // On a duplicate name the remark is not stored. Its range is still
                        // computed so that its block is skipped rather than rescanned.
                        remark.Name = LineConverter.ToRemarkDefinitionName(app.FlowText[i]);
                        // Add to flow-definition..
                        if (flow.Remarks.Collection.ContainsKey(remark.Name))
                        {
                            var ex = new FDLException("Remark definition with duplicate name found!", i + 1, app.FlowText[i]);
                            app.ParseExceptions.Add(ex);
                            app.ErrorLogger.LogError(ex.ToString());
                        }
                        else
                        {
                            flow.Remarks.Collection.Add(remark.Name, remark);
                            app.ProgressLogger.LogInfo("Remark definition with name '{0}' found in line {1}", remark.Name, (i+1).ToString());
                        }
                        // Find block start character '{'
                        if (app.FlowText[i].EndsWith("{")) remark.Range.StartLine = i;
                        else remark.Range.StartLine = app.FlowText.FindContentStart(i + 1);
                        // Set range..
                        if (remark.Range.StartLine == -1) // no block found..
                        {
                            // Without a block the remark covers only its header; for example, a
                            // header at index 4 gets StartLine 4 and EndLine 4.
                            remark.Range.StartLine = i;
                            remark.Range.EndLine = i;
                        }
                        else
                        {
                            remark.Range.EndLine = app.FlowText.FindContentEnd(remark.Range.StartLine);
                            if (remark.Range.EndLine == -1)
                            {
                                // The index is not advanced here, so scanning resumes on the line
                                // after the header, inside the unterminated body.
                                var ex = new FDLException("End of remark definition is missing", i + 1, app.FlowText[i]);
                                app.ParseExceptions.Add(ex);
                                app.ErrorLogger.LogError(ex.ToString());
                            }
                            else i = remark.Range.EndLine;
                        }
                    }
                }
                // Counts only stored remarks, so duplicates are not included.
                app.ProgressLogger.LogInfo("{0} remarks found.", flow.Remarks.Collection.Count.ToString());
            }
            var result = DateTime.Now - time;
            app.BasicLogger.LogInfo("Finished finding remarks in {0} ms.", ((long) result.TotalMilliseconds).ToString());
            Out_Output(app);
        }

        #endregion
    }
}
