/*
 * Turns a component name prefixed "Flow:" or "Step:" into a list of interface (pin) definitions
 * and publishes it through Out_Output. For a flow, the flow's declared interfaces are passed on as
 * they are. For a step, pins are inferred from the wires of every flow that touch a matching step.
 * Out_Output is invoked directly, so a handler must be attached before In_Component is called.
 */
using System;
using System.Collections.Generic;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;

namespace FENVINEX.AppDesigner.Logic
{
    public class PinFinder
    {
        #region Output

        public event Action<IEnumerable<FDLInterfaceDefinition>> Out_Output;

        #endregion

        #region Input

        public void In_Component(Document document, string componentName)
        {
            if (componentName.StartsWith("Flow:"))
            {
                // "Flow: Main" becomes the key "Main", which is then looked up among the
                // application's flow definitions.
                string key = componentName.Replace("Flow: ", string.Empty);

                // An unknown flow name raises no event at all, so listeners keep whatever they
                // showed before.
                if (document.Application.FlowDefinitions.ContainsKey(key))
                    Out_Output(document.Application.FlowDefinitions[key].Interfaces.Collection.Values);
            }
            else if (componentName.StartsWith("Step:"))
            {
                // "Step: Parser" becomes "Parser", which is matched against each step's custom
                // name or type name.
                string key = componentName.Replace("Step: ", string.Empty);

                // The dictionary is keyed by pin name, so each pin appears once. Its direction
                // comes from the first wire that mentions it: if "data" is first seen as a source,
                // it stays Out even if a later wire targets it.
                Dictionary<string, FDLInterfaceDefinition> interfaceDefinitions = new Dictionary<string, FDLInterfaceDefinition>();

                foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
                {
                    foreach (FDLStepDefinition stepDefinition in flowDefinition.Steps.Collection.Values)
                    {
                        // A step can match by type name, but the wires below are compared with its
                        // custom name only.
                        if (stepDefinition.CustomName == key || stepDefinition.TypeName == key)
                        {
                            foreach (FDLWireDefinition wireDefinition in flowDefinition.Wires.Collection)
                            {
                                if (wireDefinition.Source.Step == stepDefinition.CustomName)
                                {
                                    if (!interfaceDefinitions.ContainsKey(wireDefinition.Source.Pin))
                                    {
                                        FDLInterfaceDefinition interfaceDefinition = new FDLInterfaceDefinition();
                                        interfaceDefinition.Direction = Directions.Out;
                                        interfaceDefinition.Name = wireDefinition.Source.Pin;

                                        interfaceDefinitions.Add(interfaceDefinition.Name, interfaceDefinition);
                                    }
                                }

                                if (wireDefinition.Target.Step == stepDefinition.CustomName)
                                {
                                    if (!interfaceDefinitions.ContainsKey(wireDefinition.Target.Pin))
                                    {
                                        FDLInterfaceDefinition interfaceDefinition = new FDLInterfaceDefinition();
                                        interfaceDefinition.Direction = Directions.In;
                                        interfaceDefinition.Name = wireDefinition.Target.Pin;

                                        interfaceDefinitions.Add(interfaceDefinition.Name, interfaceDefinition);
                                    }
                                }
                            }
                        }
                    }
                }

                // For step names the event is always raised, even with an empty list. A name with
                // neither prefix produces no output.
                Out_Output(interfaceDefinitions.Values);
            }
        }

        #endregion
    }
}
