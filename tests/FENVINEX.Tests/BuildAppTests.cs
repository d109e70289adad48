/*
 * Tests AppBuilder.BuildApp from start to finish. It covers flows loaded from files or strings,
 * prepared step instances, static steps, dotted type names, and the errors thrown and logged when
 * a type or pin cannot be found. The asserts read TextSink's Received list to check what arrived
 * and in which order.
 */
using System;
using System.IO;
using FENVINEX.Patterns;
using FENVINEX.Tests.Steps;
using Xunit;

namespace FENVINEX.Tests
{
    public class BuildAppTests
    {
        [Fact]
        public void BuildApp_AfterTwoFileLoads_PushesValueThroughSubFlowToSink()
        {
            string main = Path.GetTempFileName();
            string shout = Path.GetTempFileName();
            File.WriteAllLines(main, new[] {
                "FlowDefinition: MainFlow {",
                "    Step: WordSource => Source",
                "    Flow: Shout => S",
                "    Step: TextSink => Sink",
                "    Wire: Source.Out_Text -> S.Text",
                "    Wire: S.Result -> Sink.In_Text",
                "}" });
            File.WriteAllLines(shout, new[] {
                "FlowDefinition: Shout {",
                "    In: Text",
                "    Out: Result",
                "    Step: UpperCaser => Upper",
                "    Wire: In.Text -> Upper.In_Text",
                "    Wire: Upper.Out_Result -> Out.Result",
                "}" });
            TextSink sink = new TextSink();
            AppBuilder builder = new AppBuilder();

            // Both files add to the same definition, so MainFlow can use Shout from the second
            // file.
            builder.LoadFlowsFromFile(main);
            builder.LoadFlowsFromFile(shout);
            // The given sink object takes the place of the step named Sink, so the test can read
            // what it received.
            builder.AddPreparedStepInstance("MainFlow", "Sink", sink);
            // The expected list shows "cfg" reaching the sink first with the prefix "configured ".
            // After it comes "hello", upper-cased by the Shout sub-flow.
            builder.BuildApp("cfg", "hello");
            File.Delete(main);
            File.Delete(shout);

            Assert.Empty(builder._AppDefinition.ParseExceptions);
            // The sub-flow S counts as a step of MainFlow and appears in declaration order.
            Assert.Equal(new[] { "Source", "S", "Sink" }, builder._AppDefinition.FlowDefinitions["MainFlow"].Steps.Collection.Keys);
            Assert.Equal(2, builder._AppDefinition.FlowDefinitions["MainFlow"].Wires.Collection.Count);
            Assert.Equal(new[] { "configured cfg", "HELLO" }, sink.Received);
        }

        [Fact]
        public void BuildApp_PutsPreparedInstancesOfBothFormsInPlaceOfSteps()
        {
            TextSink sink = new TextSink();
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromString(ParseTests.Text(
                "FlowDefinition: MainFlow {",
                "Step: WordSource => Source",
                "Step: ConvertToEnumerable => Wrap",
                "Step: TextSink",
                "Wire: Source.Out_Text -> Wrap.SingleItem",
                "Wire: Wrap.Enumerable -> TextSink.In_Texts",
                "}"));

            // One form names the step by its custom name. The other passes only the instance,
            // which here fills the step TextSink that has no custom name.
            builder.AddPreparedStepInstance("MainFlow", "Wrap", new ConvertToEnumerable<string>());
            builder.AddPreparedStepInstance("MainFlow", sink);
            builder.BuildApp(null, "one");

            // A null configuration argument leaves "configured " with nothing after it.
            Assert.Equal(new[] { "configured ", "one" }, sink.Received);
        }

        [Fact]
        public void BuildApp_ConnectsStaticStepsAndResolvesDottedTypeNames()
        {
            TextSink sink = new TextSink();
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromString(ParseTests.Text(
                "FlowDefinition: MainFlow {",
                "Step: WordSource => Source",
                "Step: StaticRelay",
                "Step: Other.Twin => Twin",
                "Step: TextSink => Sink",
                "Wire: Source.Out_Text -> StaticRelay.In_Text",
                "Wire: StaticRelay.Out_Text -> Sink.In_Text",
                "}"));

            builder.AddPreparedStepInstance("MainFlow", "Sink", sink);
            builder.BuildApp(null, "hi");

            // The static class gets no step object, yet its wires still carry "hi" to the sink,
            // which receives "hi!".
            Assert.Null(builder._AppDefinition.StepInstances["MainFlow.StaticRelay"].StepObject);
            // The dotted name Other.Twin resolves to the type in the FENVINEX.Tests.Other
            // namespace.
            Assert.IsType<FENVINEX.Tests.Other.Twin>(builder._AppDefinition.StepInstances["MainFlow.Twin"].StepObject);
            Assert.Equal(new[] { "configured ", "hi!" }, sink.Received);
        }

        /// <summary>
        /// Each case builds MainFlow from two steps and an optional wire, where the empty string is
        /// a blank line. An unknown type throws ArgumentException. A bare "Twin" that is not
        /// unique, a missing event and a missing method each throw ArgumentOutOfRangeException.
        /// Every case also logs an "Error: " line, even at log level 0.
        /// </summary>
        [Theory]
        [InlineData("Step: NoSuchStepType", "Step: TextSink", "", typeof(ArgumentException), "Can't find type 'NoSuchStepType' defined in line 2")]
        [InlineData("Step: Twin", "Step: TextSink", "", typeof(ArgumentOutOfRangeException), "The type name 'Twin' is'nt unique!")]
        [InlineData("Step: WordSource => Source", "Step: TextSink", "Wire: Source.Out_Missing -> TextSink.In_Text", typeof(ArgumentOutOfRangeException), "Can't find source event!")]
        [InlineData("Step: WordSource => Source", "Step: TextSink", "Wire: Source.Out_Text -> TextSink.In_Missing", typeof(ArgumentOutOfRangeException), "Can't find target method!")]
        public void BuildApp_ThrowsAndLogsForUnknownOrAmbiguousTypesAndMissingPins(string step1, string step2, string wire, Type exceptionType, string logged)
        {
            RecordingLogger logger = new RecordingLogger();
            AppBuilder builder = new AppBuilder(logger, 0);
            builder.LoadFlowsFromString(ParseTests.Text("FlowDefinition: MainFlow {", step1, step2, wire, "}"));

            Assert.Throws(exceptionType, () => builder.BuildApp(null, null));
            Assert.Contains(logger.Lines, line => line.StartsWith("Error: " + logged));
        }
    }
}
