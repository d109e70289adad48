/*
 * Reports each step whose type name is an existing flow but which is not marked as a sub-flow
 * step, adding one parse exception per such step, then passes the document on through
 * Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateIfStepsAreDefinedAsFlow
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                foreach (FDLStepDefinition step in flowDefinition.Steps.Collection.Values)
                {
                    // Both conditions must hold. A sub-flow step that names a flow is correct, and
                    // an ordinary step whose type is not a flow name is left alone here.
                    if (!step.IsSubFlowStep && document.Application.FlowDefinitions.ContainsKey(step.TypeName))
                    {
                        FDLException exception = new FDLException("Flow is used as step", step.LineNumber + 1, document.Application.FlowText[step.LineNumber]);
                        document.Application.ParseExceptions.Add(exception);
                    }
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
