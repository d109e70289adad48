/*
 * Runs a Document's AppDefinition through a chain of FDL parsers, then passes the Document on.
 * Each call builds a fresh chain in this order: tab replacer, then the flow, remark, step,
 * interface, wire and attribute parsers, and In_StepFinished at the end. Each stage's Out_Output
 * is connected to the next stage's In_Input. Out_Document is raised with the same Document object
 * after the chain's first In_Input call returns.
 */
using System;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Steps;
using FENVINEX.Logging;

namespace FENVINEX.AppDesigner.Logic
{
    public class DocumentParser
    {
        public event Action<Document> Out_Document;

        public void In_Document(Document document)
        {
            FDLTabReplacer tabReplacer = new FDLTabReplacer();
            FDLFlowDefinitionsParser readFDLFlowDefinitions = new FDLFlowDefinitionsParser();
            FDLRemarkDefinitionsParser readFDLRemarkDefinitions = new FDLRemarkDefinitionsParser();
            FDLStepDefinitionsParser readFDLStepDefinitions = new FDLStepDefinitionsParser();
            FDLInterfaceDefinitionsParser readFDLInterfaceDefinitions = new FDLInterfaceDefinitionsParser();
            FDLWireDefinitionsParser readFDLWireDefinitions = new FDLWireDefinitionsParser();
            FDLAttributeDefinitionsParser readFDLAttributeDefinitions = new FDLAttributeDefinitionsParser();
            // All links are connected before the first In_Input call, so each stage's output has a
            // next stage to reach.
            tabReplacer.Out_Output += readFDLFlowDefinitions.In_Input;
            readFDLFlowDefinitions.Out_Output += readFDLRemarkDefinitions.In_Input;
            readFDLRemarkDefinitions.Out_Output += readFDLStepDefinitions.In_Input;
            readFDLStepDefinitions.Out_Output += readFDLInterfaceDefinitions.In_Input;
            readFDLInterfaceDefinitions.Out_Output += readFDLWireDefinitions.In_Input;
            readFDLWireDefinitions.Out_Output += readFDLAttributeDefinitions.In_Input;
            readFDLAttributeDefinitions.Out_Output += In_StepFinished;

            tabReplacer.In_Input(document.Application);

            if (Out_Document != null) Out_Document(document);
        }

        public void In_StepFinished(AppDefinition app)
        {
        }

    }
}
