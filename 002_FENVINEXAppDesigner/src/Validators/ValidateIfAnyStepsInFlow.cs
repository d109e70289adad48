/*
 * Checks every flow of the parsed document for steps. A flow with no steps gets one error at its
 * start line, and its steps are not looked at. Otherwise, each step with a space in its custom
 * name or type name gets an error. Errors are added to the application's parse exception list
 * rather than thrown, and the document is then handed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateIfAnyStepsInFlow
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                if (flowDefinition.Steps.Collection.Count == 0)
                {
                    // The stored line is used as a zero-based index into document.Lines, while the
                    // +1 makes the reported line number one-based.
                    FDLException exception = new FDLException("Steps are missing!", flowDefinition.Range.StartLine + 1, document.Lines[flowDefinition.Range.StartLine]);
                    document.Application.ParseExceptions.Add(exception);
                    continue;
                }

                foreach (FDLStepDefinition step in flowDefinition.Steps.Collection.Values)
                {
                    if (step.CustomName.Contains(" "))
                    {
                        FDLException exception = new FDLException("Step with space in custom name found!", step.LineNumber + 1, document.Lines[step.LineNumber]);
                        document.Application.ParseExceptions.Add(exception);
                        // A step with a space in its custom name is reported once, because
                        // continue skips its type-name check.
                        continue;
                    }

                    if (step.TypeName.Contains(" "))
                    {
                        FDLException exception = new FDLException("Step with space in type name found!", step.LineNumber + 1, document.Lines[step.LineNumber]);
                        document.Application.ParseExceptions.Add(exception);
                    }
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
