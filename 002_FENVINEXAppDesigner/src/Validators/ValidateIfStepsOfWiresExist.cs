/*
 * Checks both ends of every wire in every flow. An end is skipped when it is the flow's own
 * boundary, which is In for sources and Out for targets. Otherwise the named step must exist in
 * the same flow. If that step is a sub-flow step, its flow must exist and must declare the wire's
 * pin with the matching direction: Out at a source, In at a target. Each failed check adds a parse
 * exception at the wire's line, and the two ends are checked independently, so one wire can yield
 * two errors. The document is then handed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateIfStepsOfWiresExist
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                foreach (FDLWireDefinition wireDefinition in flowDefinition.Wires.Collection)
                {
                    // A source step of In means the wire starts at the flow's own input boundary,
                    // which ValidateInterfaces checks instead, so only real step names are
                    // resolved here.
                    if (wireDefinition.Source.Step != "In")
                    {
                        if (!flowDefinition.Steps.Collection.ContainsKey(wireDefinition.Source.Step))
                        {
                            FDLException exception = new FDLException("Step of wire source is missing", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                            document.Application.ParseExceptions.Add(exception);
                        }
                        else
                        {
                            // The wire's step name is the key into this flow's own step
                            // collection, so a wire can only reach steps of the same flow.
                            FDLStepDefinition step = flowDefinition.Steps.Collection[wireDefinition.Source.Step];
                            // For an ordinary step the pin is not verified. Only a sub-flow step
                            // leads to a flow whose interfaces can be looked up.
                            if (step.IsSubFlowStep)
                            {
                                // A missing sub-flow is also reported by ValidateIfSubFlowsExist,
                                // but at the step's line; this error points at the wire instead.
                                if (document.Application.FlowDefinitions.ContainsKey(step.TypeName))
                                {
                                    FDLFlowDefinition subFlow = document.Application.FlowDefinitions[step.TypeName];
                                    if (subFlow.Interfaces.Collection.ContainsKey(wireDefinition.Source.Pin))
                                    {
                                        // At the source end, data leaves the sub-flow, so the pin
                                        // must be one of its Out interfaces. For example, wiring
                                        // from an In interface of the sub-flow is reported here.
                                        if (subFlow.Interfaces.Collection[wireDefinition.Source.Pin].Direction != Directions.Out)
                                        {
                                            FDLException exception = new FDLException("Interface at source flow has wrong direction", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                            document.Application.ParseExceptions.Add(exception);
                                        }
                                    }
                                    else
                                    {
                                        FDLException exception = new FDLException("Source flow doesn't contain interface", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                        document.Application.ParseExceptions.Add(exception);
                                    }
                                }
                                else
                                {
                                    FDLException exception = new FDLException("Flow of wire source is missing", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                    document.Application.ParseExceptions.Add(exception);
                                }
                            }
                        }
                    }

                    // This mirrors the source check: a target step of Out means the flow's own
                    // output boundary and is left to ValidateInterfaces.
                    if (wireDefinition.Target.Step != "Out")
                    {
                        if (!flowDefinition.Steps.Collection.ContainsKey(wireDefinition.Target.Step))
                        {
                            FDLException exception = new FDLException("Step of wire target is missing", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                            document.Application.ParseExceptions.Add(exception);
                        }
                        else
                        {
                            FDLStepDefinition step = flowDefinition.Steps.Collection[wireDefinition.Target.Step];
                            if (step.IsSubFlowStep)
                            {
                                if (document.Application.FlowDefinitions.ContainsKey(step.TypeName))
                                {
                                    FDLFlowDefinition subFlow = document.Application.FlowDefinitions[step.TypeName];
                                    if (subFlow.Interfaces.Collection.ContainsKey(wireDefinition.Target.Pin))
                                    {
                                        // At the target end, data enters the sub-flow, so the pin
                                        // must be declared with direction In.
                                        if (subFlow.Interfaces.Collection[wireDefinition.Target.Pin].Direction != Directions.In)
                                        {
                                            FDLException exception = new FDLException("Interface at target flow has wrong direction", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                            document.Application.ParseExceptions.Add(exception);
                                        }
                                    }
                                    else
                                    {
                                        FDLException exception = new FDLException("Target flow doesn't contain In-Pin", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                        document.Application.ParseExceptions.Add(exception);
                                    }
                                }
                                else
                                {
                                    FDLException exception = new FDLException("Flow of wire target is missing", wireDefinition.LineNumber + 1, document.Lines[wireDefinition.LineNumber]);
                                    document.Application.ParseExceptions.Add(exception);
                                }
                            }
                        }
                    }
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
