/*
 * Lists the flow definitions that use a given component and sends them out through Out_Output. The
 * component's "Flow: " or "Step: " label is removed first. Each flow that has a step of that type
 * name is then collected once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FENVINEX.AppDesigner.DataTypes;
using System.Collections.Generic;
using FENVINEX.AppDesigner;
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.Logic
{
    public class UsageFinder
    {
        public event Action<IEnumerable<FDLFlowDefinition>> Out_Output;

        public void In_Input(Document document, string componentName)
        {
            string name;

            // These labels match the ones StepsPresenter builds, and any other text throws.
            // Replace drops every copy of the label, so "Step: Load" becomes "Load".
            if (componentName.StartsWith("Flow: "))
                name = componentName.Replace("Flow: ", string.Empty);
            else if (componentName.StartsWith("Step: "))
                name = componentName.Replace("Step: ", string.Empty);
            else
                throw new ArgumentOutOfRangeException(componentName, "Don't know this component '" + componentName + "'");

            List<FDLFlowDefinition> usedIn = new List<FDLFlowDefinition>();

            foreach (var flowDefinition in document.Application.FlowDefinitions.Values)
            {
                foreach (var stepDefinition in flowDefinition.Steps.Collection.Values)
                {
                    if (stepDefinition.TypeName == name)
                    {
                        usedIn.Add(flowDefinition);
                        // Stopping at the first match lists a flow only once, even when several of
                        // its steps use the type.
                        break;
                    }
                }
            }

            Out_Output(usedIn);
        }
    }
}
