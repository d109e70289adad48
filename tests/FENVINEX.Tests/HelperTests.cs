/*
 * Tests StringEx's text helpers and LineConverter, which parses single lines of an AppDefinition's
 * FlowText into step definitions and attributes.
 */
using System.Collections.Generic;
using System.Linq;
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using Xunit;

namespace FENVINEX.Tests
{
    public class HelperTests
    {
        [Fact]
        public void StringEx_CountsFindsBlocksAndSplitsCamelCase()
        {
            // The entries are: 0 step, 1 blank, 2 "{", 3 "x { y }", 4 "}", 5 wire, 6 an unclosed
            // "{".
            List<string> text = new List<string> { "Step: A", "", "{", "x { y }", "}", "Wire: A.B -> C.D", "{" };

            Assert.Equal(2, StringEx.CountInText("a{b{", '{'));
            // Matches may overlap: "aa" occurs at index 0 and at index 1 of "aaa".
            Assert.Equal(2, StringEx.CountInText("aaa", "aa"));
            // From 1 the blank line is skipped to reach "{" at 2. From 5 the next line is not a
            // brace, and 7 is past the end.
            Assert.Equal(2, text.FindContentStart(1));
            Assert.Equal(-1, text.FindContentStart(5));
            Assert.Equal(-1, text.FindContentStart(7));
            Assert.Equal(4, text.FindContentEnd(2));
            Assert.Equal(0, text.FindContentEnd(0));
            Assert.Equal(-1, text.FindContentEnd(6));
            Assert.Equal("Split Camel Case", "SplitCamelCase".SplitCamelCase());
            Assert.Equal("A B C", "ABC".SplitCamelCase());
            Assert.Equal("lower", "lower".SplitCamelCase());
        }

        [Fact]
        public void LineConverter_ReadsStepsAndAttributes_AndRejectsMalformedAttributes()
        {
            AppDefinition app = new AppDefinition();
            app.FlowText = new List<string> { "Step: Reader => MyReader {", "Flow: Sub =>", "a=\"1\" b = \"2\"", "Caption = \"Hi\" x", "Caption \"Hi\"", "Caption = Hi", "Query = \"a=b\"" };

            // A trailing " {" leaves the names unchanged. "Flow: Sub =>" with nothing after the
            // arrow uses the type name as its custom name.
            FDLStepDefinition step = LineConverter.ToStepDefinition(app, 0);
            FDLStepDefinition flow = LineConverter.ToStepDefinition(app, 1);
            Assert.Equal(new[] { "Reader", "MyReader" }, new[] { step.TypeName, step.CustomName });
            Assert.False(step.IsSubFlowStep);
            Assert.Equal(new[] { "Sub", "Sub" }, new[] { flow.TypeName, flow.CustomName });
            Assert.True(flow.IsSubFlowStep);
            Assert.Equal(new[] { "a=1", "b=2" }, LineConverter.ToAttributes(app, 2).Select(a => a.Name + "=" + a.Value));
            Assert.Equal("Hi", LineConverter.ToAttribute(app, 3).Value);
            // A step line, a missing "=" or an unquoted value gives no attribute. An "=" inside
            // quotes stays in the value.
            Assert.Null(LineConverter.ToAttribute(app, 0));
            Assert.Null(LineConverter.ToAttribute(app, 4));
            Assert.Null(LineConverter.ToAttribute(app, 5));
            Assert.Equal("a=b", LineConverter.ToAttribute(app, 6).Value);
        }
    }
}
