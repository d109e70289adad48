/*
 * Checks the designer's own embedded flow definition in two ways. First, it must parse through
 * AppBuilder without errors and pass the designer's validators. Second, each step that is not a
 * flow must name exactly one public designer class. All of that class's Out_ events must be wired,
 * and every wired pin must exist on it.
 */
using System;
using System.Linq;
using System.Reflection;
using FENVINEX.AppDesigner.Logic;
using FENVINEX.AppDesigner.Properties;
using FENVINEX.DataTypes;
using Xunit;

namespace FENVINEX.AppDesigner.Tests
{
    public class StartTests
    {
        [Fact]
        public void OwnDefinition_ParsesThroughAppBuilderAndPassesTheValidators()
        {
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromString(Resources.FENVINEX_AppDesigner);
            // The text is split only on CRLF, so these lines match the resource only if it uses
            // Windows line ends.
            string[] lines = Resources.FENVINEX_AppDesigner.Split(new[] { "\r\n" }, StringSplitOptions.None);

            Assert.Empty(builder._AppDefinition.ParseExceptions);
            Assert.Equal(new[] { "MainFlow", "Validation", "Rendering" }, builder._AppDefinition.FlowDefinitions.Keys);
            Assert.Empty(Documents.Check(lines).Application.ParseExceptions);
        }

        [Fact]
        public void OwnDefinition_NamesOneDesignerClassPerStepAndWiresEveryOutEvent()
        {
            AppBuilder builder = new AppBuilder();
            builder.LoadFlowsFromString(Resources.FENVINEX_AppDesigner);
            Type[] types;
            try
            {
                types = typeof(DocumentParser).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types built on WPF's own do not load here; the steps are not among them.
                types = e.Types.Where(t => t != null).ToArray();
            }

            foreach (FDLFlowDefinition flow in builder._AppDefinition.FlowDefinitions.Values)
            {
                // Sub-flow steps name flows rather than classes, so they are skipped.
                foreach (FDLStepDefinition step in flow.Steps.Collection.Values.Where(s => !s.IsSubFlowStep))
                {
                    Type type = Assert.Single(types, t => t.IsPublic && t.Name == step.TypeName);
                    // Every Out_ event of the class must be the source of some wire from this
                    // step's custom name.
                    foreach (EventInfo outEvent in type.GetEvents().Where(e => e.Name.StartsWith("Out_")))
                        Assert.Contains(flow.Wires.Collection, w => w.Source.Step == step.CustomName && w.Source.Pin == outEvent.Name);
                    foreach (FDLWireDefinition wire in flow.Wires.Collection)
                    {
                        // Wire pins on this step must exist: a source pin as an event, a target
                        // pin as a method.
                        if (wire.Source.Step == step.CustomName) Assert.NotNull(type.GetEvent(wire.Source.Pin));
                        if (wire.Target.Step == step.CustomName) Assert.NotNull(type.GetMethod(wire.Target.Pin));
                    }
                }
            }
        }
    }
}
