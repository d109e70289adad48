/*
 * Reports each sub-flow step whose type name matches no flow definition in the application. The
 * message includes the missing name and the position is the step's line, and the document is then
 * passed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateIfSubFlowsExist
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                foreach (FDLStepDefinition step in flowDefinition.Steps.Collection.Values)
                {
                    // Only steps marked as sub-flow steps are resolved against the flow names; all
                    // others are skipped.
                    if (step.IsSubFlowStep)
                    {
                        if (!document.Application.FlowDefinitions.ContainsKey(step.TypeName))
                        {
                            string messageText = string.Format("Step with type name '{0}' is missing!", step.TypeName);
                            FDLException exception = new FDLException(messageText, step.LineNumber + 1, document.Lines[step.LineNumber]);
                            document.Application.ParseExceptions.Add(exception);
                        }
                    }
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
