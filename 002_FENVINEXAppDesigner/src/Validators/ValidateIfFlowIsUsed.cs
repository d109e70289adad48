/*
 * Reports every flow except MainFlow that no sub-flow step anywhere in the application refers to
 * by type name. For each candidate, it scans the steps of all flows, including the flow itself, so
 * a flow that calls itself counts as used. Each unused flow adds one parse exception at its start
 * line, and the document is then handed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateIfFlowIsUsed
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                // MainFlow is skipped, so it is never reported as unused even though no step
                // refers to it.
                if (flowDefinition.Name == "MainFlow")
                {
                    continue;
                }

                bool isUsed = false;

                foreach (FDLFlowDefinition flow in document.Application.FlowDefinitions.Values)
                {
                    foreach (FDLStepDefinition step in flow.Steps.Collection.Values)
                    {
                        if ((step.TypeName == flowDefinition.Name) && step.IsSubFlowStep)
                        {
                            isUsed = true;
                            break;
                        }
                    }

                    // The inner break only leaves the step loop, so this check is needed to end
                    // the outer loop over flows as well.
                    if (isUsed)
                    {
                        break;
                    }
                }

                if (!isUsed)
                {
                    FDLException exception = new FDLException("Unused flow detected!", flowDefinition.Range.StartLine + 1, document.Application.FlowText[flowDefinition.Range.StartLine]);
                    document.Application.ParseExceptions.Add(exception);
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
