/*
 * Tests how AppBuilder parses flow text into _AppDefinition: flows with their steps, sub-flow
 * steps, interfaces and wires, plus loading from files. Errors in the text are collected in
 * ParseExceptions rather than thrown.
 */
using System;
using System.IO;
using System.Linq;
using FENVINEX.DataTypes;
using Xunit;

namespace FENVINEX.Tests
{
    public class ParseTests
    {
        /// <summary>
        /// Joins the lines with Environment.NewLine to form the text the tests load.
        /// </summary>
        internal static string Text(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines);
        }

        [Fact]
        public void LoadFlowsFromString_ParsesFlowsStepsSubFlowsInterfacesAndWires()
        {
            AppBuilder builder = new AppBuilder();
            // The text mixes a comment line, extra spaces after "Step:", a brace on the line after
            // its header, and an interface with its own empty block.
            builder.LoadFlowsFromString(Text(
                "// the app",
                "FlowDefinition: MainFlow {",
                "\tStep:   Reader => MyReader",
                "\tFlow: Sub => Inner",
                "\tWire: MyReader.Out_Line -> Inner.Line",
                "}",
                "",
                "FlowDefinition: Sub",
                "{",
                "\tIn: Line",
                "\tOut: Done {",
                "\t}",
                "\tStep: Worker",
                "\tWire: In.Line -> Worker.In_Line",
                "\tWire: Worker.Out_Done -> Out.Done",
                "}"));

            AppDefinition app = builder._AppDefinition;
            Assert.Empty(app.ParseExceptions);

            FDLFlowDefinition main = app.FlowDefinitions["MainFlow"];
            Assert.Equal(1, main.Range.StartLine);
            Assert.Equal(5, main.Range.EndLine);
            Assert.Equal("Reader", main.Steps.Collection["MyReader"].TypeName);
            Assert.False(main.Steps.Collection["MyReader"].IsSubFlowStep);
            Assert.Equal("Sub", main.Steps.Collection["Inner"].TypeName);
            Assert.True(main.Steps.Collection["Inner"].IsSubFlowStep);
            // A wire prints without spaces around "->".
            Assert.Equal("MyReader.Out_Line->Inner.Line", main.Wires.Collection.Single().ToString());

            FDLFlowDefinition sub = app.FlowDefinitions["Sub"];
            Assert.Equal(8, sub.Range.StartLine);
            Assert.Equal(Directions.In, sub.Interfaces.Collection["Line"].Direction);
            Assert.Equal(Directions.Out, sub.Interfaces.Collection["Done"].Direction);
            Assert.Equal(11, sub.Interfaces.Collection["Done"].Range.EndLine);
            Assert.Equal(new[] { "Worker" }, sub.Steps.Collection.Keys);
            Assert.Equal(new[] { "In.Line->Worker.In_Line", "Worker.Out_Done->Out.Done" },
                sub.Wires.Collection.Select(w => w.ToString()));
        }

        /// <summary>
        /// LineNumber counts from 1, unlike Range, and LineString holds that line's text. A step
        /// outside any flow is an unknown keyword. A custom name that clashes with another step, or
        /// an In interface that clashes with an Out interface, counts as a duplicate. A wire needs
        /// "-&gt;" and a dot in each end.
        /// </summary>
        [Theory]
        [InlineData("Unknown keyword found!", 1, new[] { "Step: Loose" })]
        [InlineData("Content of flow definition is missing", 1, new[] { "FlowDefinition: A", "// no block" })]
        [InlineData("End of flow definition is missing", 1, new[] { "FlowDefinition: A {", "Step: X" })]
        [InlineData("Step with duplicate name found!", 3, new[] { "FlowDefinition: A {", "Step: X", "Step: Y => X", "}" })]
        [InlineData("SubFlow with duplicate name found!", 3, new[] { "FlowDefinition: A {", "Step: X", "Flow: B => X", "}" })]
        [InlineData("Incoming interface with duplicate name found!", 3, new[] { "FlowDefinition: A {", "Out: P", "In: P", "}" })]
        [InlineData("Syntax error in wire definition!", 2, new[] { "FlowDefinition: A {", "Wire: X.Out_A => Y.In_B", "}" })]
        [InlineData("Syntax error in wire source!", 2, new[] { "FlowDefinition: A {", "Wire: X -> Y.In_B", "}" })]
        [InlineData("Syntax error in wire target!", 2, new[] { "FlowDefinition: A {", "Wire: X.Out_A -> Y", "}" })]
        public void LoadFlowsFromString_RecordsErrorsWithOneBasedLines(string message, int lineNumber, string[] lines)
        {
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromString(Text(lines));

            // First is used because one text can record several errors.
            FDLException error = builder._AppDefinition.ParseExceptions.First(e => e.Message == message);
            Assert.Equal(lineNumber, error.LineNumber);
            Assert.Equal(lines[lineNumber - 1], error.LineString);
        }

        [Fact]
        public void LoadFlowsFromFile_RecordsMissingFileAndAddsToTheSameDefinition()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "FlowDefinition: MainFlow {", "Step: A", "}" });
            AppBuilder builder = new AppBuilder();

            // A missing file is recorded as an error instead of being thrown.
            builder.LoadFlowsFromFile(Path.Combine(Path.GetTempPath(), "no-such-flow.fenvinex"));
            builder.LoadFlowsFromFile(file);
            // A second MainFlow is rejected as a duplicate, and the first one's step A is kept.
            builder.LoadFlowsFromString(Text("FlowDefinition: MainFlow {", "Step: B", "}"));
            File.Delete(file);

            AppDefinition app = builder._AppDefinition;
            Assert.Equal(new[] { "The given filename doesn't exist!", "Flow definition with duplicate name found!" }, app.ParseExceptions.Select(e => e.Message));
            Assert.Equal(new[] { "A" }, app.FlowDefinitions["MainFlow"].Steps.Collection.Keys);
        }
    }
}
