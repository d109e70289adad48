/*
 * Attaches attribute definitions to the parsed flow elements. For every flow in
 * app.FlowDefinitions it walks remarks, interfaces, steps and wires. For each element spanning
 * more than one line, it asks LineConverter.ToAttributes for the attributes on each of those lines
 * and stores them in the element's Attributes dictionary by name. Duplicate names are reported
 * through ErrorLogger and dropped without stopping the step, and the AppDefinition is then passed
 * on through Out_Output. Element ranges must already be set and index into app.FlowText.
 */
#region

using System;

using FENVINEX.DataTypes;

using FENVINEX.Helpers;
#endregion

namespace FENVINEX.Steps
{
    public class FDLAttributeDefinitionsParser
    {
        /// <summary>
        /// Input method. Parses all attribute definitions of the AppDefinition parameter.
        /// </summary>
        /// <param name="app">Current application definition with all needed information</param>
        public void In_Input(AppDefinition app)
        {
            app.ProgressLogger.LogInfo("---------------------------------------------------");
            app.ProgressLogger.LogInfo("Start finding attribute definitions.");
            app.ProgressLogger.LogInfo("---------------------------------------------------");

            DateTime start = DateTime.Now;
            // Flows are processed in the dictionary's enumeration order, and results are written
            // into each flow's element objects in place.
            foreach (FDLFlowDefinition flow in app.FlowDefinitions.Values)
            {
                app.ProgressLogger.LogInfo("Start finding attribute definitions of flow '{0}'", flow.Name);

                // Iterate all remarks 
                foreach (FDLRemarkDefinition remark in flow.Remarks.Collection.Values)
                {
                    if (remark.Range.StartLine != remark.Range.EndLine)
                    {
                        for (int i = remark.Range.StartLine; i <= remark.Range.EndLine; i++)
                        {
                            // One line may yield several attributes, and each goes through the
                            // same duplicate check.
                            foreach (FDLAttribute attribute in LineConverter.ToAttributes(app, i))
                            {
                                // Uniqueness is checked per element, so the same attribute name
                                // may appear on different elements; within one element the first
                                // definition kept wins.
                                if (remark.Attributes.ContainsKey(attribute.Name))
                                {
                                    // The FDLException is only built to format the message with
                                    // the one-based line number and its text; it is logged, not
                                    // thrown.
                                    var except = new FDLException("Attribute definition with duplicate name found!", i+1, app.FlowText[i]);
                                    app.ErrorLogger.LogError(except.ToString());
                                }
                                else
                                {
                                    remark.Attributes.Add(attribute.Name, attribute);
                                    app.ProgressLogger.LogInfo(
                                        "Attribute definition with name '{0}' found in line {1}", attribute.Name, (i+1).ToString());
                                }
                            }
                        }
                    }
                }
                // Iterate all interfaces 
                foreach (FDLInterfaceDefinition inter in flow.Interfaces.Collection.Values)
                {
                    if (inter.Range.StartLine != inter.Range.EndLine)
                    {
                        for (int i = inter.Range.StartLine; i <= inter.Range.EndLine; i++) 
                        {
                            foreach (FDLAttribute attribute in LineConverter.ToAttributes(app, i))
                            {
                                if (inter.Attributes.ContainsKey(attribute.Name))
                                {
                                    var except = new FDLException("Attribute definition with duplicate name found!", i + 1, app.FlowText[i]);
                                    app.ErrorLogger.LogError(except.ToString());
                                }
                                else
                                {
                                    inter.Attributes.Add(attribute.Name, attribute);
                                    app.ProgressLogger.LogInfo(
                                        "Attribute definition with name '{0}' found in line {1}", attribute.Name, (i + 1).ToString());
                                }
                            }
                        }
                    }
                }
                // Iterate all steps 
                foreach (FDLStepDefinition step in flow.Steps.Collection.Values)
                {
                    if (step.Range.StartLine != step.Range.EndLine)
                    {
                        for (int i = step.Range.StartLine; i <= step.Range.EndLine; i++)
                        {
                            foreach (FDLAttribute attribute in LineConverter.ToAttributes(app, i))
                            {
                                if (step.Attributes.ContainsKey(attribute.Name))
                                {
                                    var except = new FDLException("Attribute definition with duplicate name found!", i + 1, app.FlowText[i]);
                                    app.ErrorLogger.LogError(except.ToString());
                                }
                                else
                                {
                                    step.Attributes.Add(attribute.Name, attribute);
                                    app.ProgressLogger.LogInfo(
                                        "Attribute definition with name '{0}' found in line {1}", attribute.Name, (i + 1).ToString());
                                }
                            }
                        }
                    }
                }
                // Wires are enumerated directly from their collection rather than from dictionary
                // values, but get the same per-line scan and duplicate check.
                foreach (FDLWireDefinition wire in flow.Wires.Collection)
                {
                    if (wire.Range.StartLine != wire.Range.EndLine)
                    {
                        for (int i = wire.Range.StartLine; i <= wire.Range.EndLine; i++)
                        {
                            foreach (FDLAttribute attribute in LineConverter.ToAttributes(app, i))
                            {
                                if (wire.Attributes.ContainsKey(attribute.Name))
                                {
                                    var except = new FDLException("Attribute definition with duplicate name found!", i + 1, app.FlowText[i]);
                                    app.ErrorLogger.LogError(except.ToString());
                                }
                                else
                                {
                                    wire.Attributes.Add(attribute.Name, attribute);
                                    app.ProgressLogger.LogInfo(
                                        "Attribute definition with name '{0}' found in line {1}", attribute.Name, (i + 1).ToString());
                                }
                            }
                        }
                    }
                }
            }

            // Elapsed time is logged in whole milliseconds after all flows are done.
            TimeSpan diff = DateTime.Now - start;
            app.BasicLogger.LogInfo("Finished attribute definitions in {1} ms.", app.FlowDefinitions.Count.ToString(),
                                    ((long) diff.TotalMilliseconds).ToString());

            // The step forwards the app even when duplicates were logged.
            Out_Output(app);
        }

        public event Action<AppDefinition> Out_Output;
    }
}
