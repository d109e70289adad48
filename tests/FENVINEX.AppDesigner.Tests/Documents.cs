/*
 * Check returns whatever the last validator sends. Any errors found by the parser and the
 * validators are in that document's Application.ParseExceptions. The assembly attribute turns off
 * parallel test runs for the whole test assembly.
 */
using System.Collections.Generic;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.AppDesigner.Logic;
using FENVINEX.AppDesigner.Validators;
using FENVINEX.DataTypes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENVINEX.AppDesigner.Tests
{
    internal static class Documents
    {
        /// <summary>
        /// Builds a document as DocumentLoader does, and runs it through DocumentParser and the
        /// seven validators, chained as in the designer's Validation flow.
        /// </summary>
        internal static Document Check(params string[] lines)
        {
            // Lines and FlowText get the same text, as DocumentLoader produces them in
            // DocumentTests.
            Document document = new Document(string.Empty);
            document.Lines = lines;
            document.Application = new AppDefinition();
            document.Application.FlowText = new List<string>(lines);

            DocumentParser parser = new DocumentParser();
            ValidateMainFlow validateMainFlow = new ValidateMainFlow();
            ValidateIfAnyStepsInFlow validateIfAnyStepsInFlow = new ValidateIfAnyStepsInFlow();
            ValidateIfSubFlowsExist validateIfSubFlowsExist = new ValidateIfSubFlowsExist();
            ValidateIfStepsAreDefinedAsFlow validateIfStepsAreDefinedAsFlow = new ValidateIfStepsAreDefinedAsFlow();
            ValidateIfStepsOfWiresExist validateIfStepsOfWiresExist = new ValidateIfStepsOfWiresExist();
            ValidateInterfaces validateInterfaces = new ValidateInterfaces();
            ValidateIfFlowIsUsed validateIfFlowIsUsed = new ValidateIfFlowIsUsed();
            // If the last validator sends nothing, this stays null and Check returns null.
            Document result = null;
            // Every handler is attached before the parser is called, because each stage passes its
            // document on at once through these events.
            parser.Out_Document += validateMainFlow.In_Document;
            validateMainFlow.Out_Document += validateIfAnyStepsInFlow.In_Document;
            validateIfAnyStepsInFlow.Out_Document += validateIfSubFlowsExist.In_Document;
            validateIfSubFlowsExist.Out_Document += validateIfStepsAreDefinedAsFlow.In_Document;
            validateIfStepsAreDefinedAsFlow.Out_Document += validateIfStepsOfWiresExist.In_Document;
            validateIfStepsOfWiresExist.Out_Document += validateInterfaces.In_Document;
            validateInterfaces.Out_Document += validateIfFlowIsUsed.In_Document;
            validateIfFlowIsUsed.Out_Document += checkedDocument => result = checkedDocument;

            parser.In_Document(document);
            return result;
        }
    }
}
