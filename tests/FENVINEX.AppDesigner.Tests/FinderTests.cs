/*
 * Tests UsageFinder and PinFinder against one checked document. In it the step type Reader is used
 * in both flows, and the flow Sub is used once in MainFlow. Both finders take the document and a
 * prefixed name such as "Step: Reader" or "Flow: Sub". They send their result through Out_Output,
 * and the two helpers turn that result into strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.AppDesigner.Logic;
using FENVINEX.DataTypes;
using Xunit;

namespace FENVINEX.AppDesigner.Tests
{
    public class FinderTests
    {
        private static readonly Document _Document = Documents.Check(
            "FlowDefinition: MainFlow {",
            "Step: Reader => R",
            "Flow: Sub => S",
            "Wire: R.Out_Line -> S.Line",
            "}",
            "FlowDefinition: Sub {",
            "In: Line",
            "Out: Done",
            "Step: Reader",
            "Step: Worker => W",
            "Wire: In.Line -> Reader.In_Line",
            "Wire: Reader.Out_Line -> W.In_Line",
            "Wire: W.Out_Done -> Out.Done",
            "}");

        private static string[] Usage(string componentName)
        {
            UsageFinder finder = new UsageFinder();
            string[] names = null;
            // Only flow names are kept, in the order the finder sends them.
            finder.Out_Output += flows => names = flows.Select(f => f.Name).ToArray();
            finder.In_Input(_Document, componentName);
            return names;
        }

        private static string[] Pins(string componentName)
        {
            PinFinder finder = new PinFinder();
            string[] pins = null;
            // Each pin becomes "name direction", for example "In_Line In".
            finder.Out_Output += interfaces => pins = interfaces.Select(i => i.Name + " " + i.Direction).ToArray();
            finder.In_Component(_Document, componentName);
            return pins;
        }

        [Fact]
        public void UsageFinder_ListsEachFlowUsingTheStepOrFlowType()
        {
            Assert.Empty(_Document.Application.ParseExceptions);
            Assert.Equal(new[] { "MainFlow", "Sub" }, Usage("Step: Reader"));
            Assert.Equal(new[] { "MainFlow" }, Usage("Flow: Sub"));
            Assert.Empty(Usage("Step: Nobody"));
            // A name without the "Step: " or "Flow: " prefix throws instead of matching nothing.
            Assert.Throws<ArgumentOutOfRangeException>(() => Usage("Reader"));
        }

        [Fact]
        public void PinFinder_GivesFlowInterfacesOrStepPinsFromWires()
        {
            // A flow's pins are its interfaces in declaration order. A step type's pins come from
            // the wires touching any step of that type, across all flows. For Reader this gives
            // Out_Line from MainFlow's R wire first, then In_Line from Sub, and Sub's second
            // Out_Line is not repeated.
            Assert.Equal(new[] { "Line In", "Done Out" }, Pins("Flow: Sub"));
            Assert.Equal(new[] { "In_Line In", "Out_Done Out" }, Pins("Step: Worker"));
            Assert.Equal(new[] { "Out_Line Out", "In_Line In" }, Pins("Step: Reader"));
            // For an unknown flow the finder sends null or sends nothing, so the helper returns
            // null.
            Assert.Null(Pins("Flow: Nope"));
        }
    }
}
