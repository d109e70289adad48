/*
 * Runs text through the parser and validator chain and compares the errors, each written as "line:
 * message" and joined with " | ". Each case therefore fixes both the message text and its
 * one-based line number.
 */
using System.Linq;
using Xunit;

namespace FENVINEX.AppDesigner.Tests
{
    public class ValidatorTests
    {
        private static string Errors(params string[] lines)
        {
            return string.Join(" | ", Documents.Check(lines).Application.ParseExceptions.Select(e => e.LineNumber + ": " + e.Message));
        }

        [Fact]
        public void ValidateMainFlow_ReportsMissingMainFlowAndMainFlowInterfacesAtTheirFirstLine()
        {
            Assert.Equal("1: MainFlow is missing! | 1: Unused flow detected!",
                Errors("FlowDefinition: Other {", "Step: A", "}"));
            // The interface is reported at its own line, 3, not at the flow header.
            Assert.Equal("3: MainFlow may not have any interfaces!",
                Errors("FlowDefinition: MainFlow {", "  Step: A", "  In: X", "  Wire: In.X -> A.In_Y", "}"));
        }

        [Theory]
        [InlineData("1: Steps are missing!", "}")]
        [InlineData("2: Step with space in custom name found!", "Step: A => B C", "}")]
        [InlineData("2: Step with space in type name found!", "Step: A B => AB", "}")]
        [InlineData("2: Step with type name 'Nope' is missing!", "Flow: Nope", "}")]
        [InlineData("2: Step with type name 'Nope' is missing! | 4: Flow of wire source is missing | 5: Flow of wire target is missing",
            "Flow: Nope", "Step: A", "Wire: Nope.X -> A.In_X", "Wire: A.Out_X -> Nope.Y", "}")]
        [InlineData("3: Step of wire source is missing | 3: Step of wire target is missing", "Step: A", "Wire: B.Out_X -> C.In_X", "}")]
        [InlineData("2: Flow is used as step | 4: Unused flow detected!", "Step: Sub", "}",
            "FlowDefinition: Sub {", "In: I", "Step: X", "Wire: In.I -> X.In_I", "}")]
        [InlineData("4: Source flow doesn't contain interface | 5: Interface at target flow has wrong direction",
            "Step: A", "Flow: Sub", "Wire: Sub.Nope -> A.In_X", "Wire: A.Out_X -> Sub.O", "}",
            "FlowDefinition: Sub {", "Out: O", "Step: X", "Wire: X.Out_O -> Out.O", "}")]
        [InlineData("4: Interface at source flow has wrong direction | 5: Target flow doesn't contain In-Pin",
            "Step: A", "Flow: Sub", "Wire: Sub.I -> A.In_X", "Wire: A.Out_X -> Sub.Nope", "}",
            "FlowDefinition: Sub {", "In: I", "Step: X", "Wire: In.I -> X.In_I", "}")]
        [InlineData("5: Unused Interface found! | 6: Interface with space found! | 6: Unused Interface found! | 7: Unused Interface found! | 9: Wire uses unknown interface! | 10: Wire uses interface with wrong direction! | 11: Wire uses interface with wrong direction!",
            "Flow: Sub", "}",
            "FlowDefinition: Sub {", "In: I", "In: J K", "Out: O", "Step: X", "Wire: In.Nope -> X.In_I", "Wire: In.O -> X.In_I", "Wire: X.Out_O -> Out.I", "}")]
        public void Validators_ReportEachRuleAtItsOneBasedLine(string expected, params string[] mainFlowBodyAndMore)
        {
            Assert.Equal(expected, Errors(new[] { "FlowDefinition: MainFlow {" }.Concat(mainFlowBodyAndMore).ToArray()));
        }
    }
}
