/*
 * Requires a flow named MainFlow and forbids it any interfaces. Each broken rule adds a parse
 * exception, and the document is then passed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateMainFlow
    {
        public void In_Document(Document document)
        {
            if (!document.Application.FlowDefinitions.ContainsKey("MainFlow"))
            {
                FDLException exception = new FDLException("MainFlow is missing!", 1, string.Empty);
                document.Application.ParseExceptions.Add(exception);
                this.Out_Document(document);
                return;
            }

            FDLFlowDefinition mainFlowDefinition = document.Application.FlowDefinitions["MainFlow"];
            if (mainFlowDefinition.Interfaces.Collection.Count > 0)
            {
                FDLException exception = new FDLException("MainFlow may not have any interfaces!", mainFlowDefinition.Interfaces.Range.StartLine + 1, document.Lines[mainFlowDefinition.Interfaces.Range.StartLine]);
                document.Application.ParseExceptions.Add(exception);
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
