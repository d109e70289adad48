/*
 * Parses the flow text held in an AppDefinition by running it through a chain of stages. Tab
 * replacement runs first, then the flow, step, interface and wire definition parsers, and an end
 * stage closes the chain.
 */
using FENVINEX.Steps;
using FENVINEX.DataTypes;

namespace FENVINEX.Flows
{
    public class FDLParseFlow
    {
        /// <summary>
        /// Each call builds new stage objects, so no parser state carries over between calls.
        /// </summary>
        public void In_Input(AppDefinition app)
        {
            FDLTabReplacer fdlTabReplacer = new FDLTabReplacer();
            FDLFlowDefinitionsParser fdlFlowDefinitionsParser = new FDLFlowDefinitionsParser();
            FDLStepDefinitionsParser fdlStepDefinitionsParser = new FDLStepDefinitionsParser();
            FDLInterfaceDefinitionsParser fdlInterfaceDefinitionsParser = new FDLInterfaceDefinitionsParser();
            FDLWireDefinitionsParser fdlWireDefinitionsParser = new FDLWireDefinitionsParser();
            
            StepsEnd end = new StepsEnd("Finished loading the app definition.");

            fdlTabReplacer.Out_Output += fdlFlowDefinitionsParser.In_Input;
            fdlFlowDefinitionsParser.Out_Output += fdlStepDefinitionsParser.In_Input;
            fdlStepDefinitionsParser.Out_Output += fdlInterfaceDefinitionsParser.In_Input;
            fdlInterfaceDefinitionsParser.Out_Output += fdlWireDefinitionsParser.In_Input;
            fdlWireDefinitionsParser.Out_Output += end.In_Input;

            // The whole chain is subscribed before this call, so the definition passes through
            // every stage.
            fdlTabReplacer.In_Input(app);
        }
    }
}
