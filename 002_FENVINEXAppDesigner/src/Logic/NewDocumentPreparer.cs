/*
 * Builds the starting text for a new file and sends it out through Out_DocumentTemplate. The
 * Document has an empty name and a fresh AppDefinition whose three loggers are LogToNoWhere
 * instances. Its lines hold one MainFlow definition with placeholder remark, flow, step and wire
 * entries.
 */
using System;
using System.Collections.Generic;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Logging;

namespace FENVINEX.AppDesigner.Logic
{
    public class NewDocumentPreparer
    {
        /// <summary>
        /// Fired if new data is available.
        /// </summary>
        public event Action<Document> Out_DocumentTemplate;

        /// <summary>
        /// New document open process started.
        /// </summary>
        public void In_NewDocument()
        {
            Document document = new Document(string.Empty);
            document.Application = new AppDefinition();
            document.Application.ErrorLogger = new LogToNoWhere();
            document.Application.ProgressLogger = new LogToNoWhere();
            document.Application.BasicLogger = new LogToNoWhere();
            // The template names its flow MainFlow, which is the name DesignerPresenter and
            // DocumentOutlinePresenter look up to pick their starting flow.
            var lines = new List<string>();

            lines.Add("FlowDefinition: MainFlow {");
            lines.Add("");
            lines.Add("\tRemark: FlowRemark {");
            lines.Add("\t\tCaption = \"This is the main flow of the app (required!) }\"");
            lines.Add("\tFlow: [Flow1] => [CustomFlowName1]");
            lines.Add("");
            lines.Add("\tStep: [Step1]");
            lines.Add("");
            lines.Add("\tWire: [SourceStept1].[SourcePin1] -> [TargetStep1].[TargetPin1]");
            lines.Add("");
            lines.Add("}");

            document.Lines = lines.ToArray();

            // The event is raised without a null check, so a handler must be attached before
            // In_NewDocument runs.
            Out_DocumentTemplate(document);
        }
    }
}
