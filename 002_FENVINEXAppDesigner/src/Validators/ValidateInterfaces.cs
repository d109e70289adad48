/*
 * Cross-checks each flow's declared interfaces against its wires, from both sides. First, each
 * interface is checked for a space in its name and for at least one wire that uses it at the flow
 * boundary. An In interface must be the pin of a wire whose source step is In, and any other
 * interface must be the pin of a wire whose target step is Out. Then every wire that touches In or
 * Out must name an interface of this flow with the matching direction. Each problem adds a parse
 * exception, and the document is then handed on through Out_Document.
 */
namespace FENVINEX.AppDesigner.Validators
{
    using System;
    using FENVINEX.AppDesigner.DataTypes;
    using FENVINEX.DataTypes;

    public class ValidateInterfaces
    {
        public void In_Document(Document document)
        {
            foreach (FDLFlowDefinition flowDefinition in document.Application.FlowDefinitions.Values)
            {
                foreach (FDLInterfaceDefinition interfaceDefinition in flowDefinition.Interfaces.Collection.Values)
                {
                    // A space in the name is reported, but the interface is still checked for use
                    // below, so it can produce two errors.
                    if (interfaceDefinition.Name.Contains(" "))
                    {
                        FDLException exception = new FDLException("Interface with space found!", interfaceDefinition.LineNumber + 1, document.Lines[interfaceDefinition.LineNumber]);
                        document.Application.ParseExceptions.Add(exception);
                    }

                    FDLWireDefinition foundWire = null;

                    // Any direction other than In is searched for on the Out side, so the else
                    // branch covers Out interfaces.
                    if (interfaceDefinition.Direction == Directions.In)
                    {
                        foreach (FDLWireDefinition wire in flowDefinition.Wires.Collection)
                        {
                            // The first matching wire is enough, because only whether foundWire is
                            // null matters.
                            if ((wire.Source.Step == "In") && (wire.Source.Pin == interfaceDefinition.Name))
                            {
                                foundWire = wire;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (FDLWireDefinition wire in flowDefinition.Wires.Collection)
                        {
                            if ((wire.Target.Step == "Out") && (wire.Target.Pin == interfaceDefinition.Name))
                            {
                                foundWire = wire;
                                break;
                            }
                        }
                    }

                    if (foundWire == null)
                    {
                        FDLException exception = new FDLException("Unused Interface found!", interfaceDefinition.LineNumber + 1, document.Lines[interfaceDefinition.LineNumber]);
                        document.Application.ParseExceptions.Add(exception);
                    }
                }

                // This second pass starts from the wires, so it also catches pins that name no
                // declared interface, which the loop above cannot see.
                foreach (FDLWireDefinition wire in flowDefinition.Wires.Collection)
                {
                    // Example: a wire from In with pin x needs an interface x declared In. If x is
                    // declared Out, it gets the wrong-direction error, and if x is not declared at
                    // all, it gets the unknown-interface error.
                    if (wire.Source.Step == "In")
                    {
                        if (flowDefinition.Interfaces.Collection.ContainsKey(wire.Source.Pin))
                        {
                            FDLInterfaceDefinition interfaceDefinition = flowDefinition.Interfaces.Collection[wire.Source.Pin];
                            if (interfaceDefinition.Direction == Directions.Out)
                            {
                                FDLException exception = new FDLException("Wire uses interface with wrong direction!", wire.LineNumber + 1, document.Lines[wire.LineNumber]);
                                document.Application.ParseExceptions.Add(exception);
                            }
                        }
                        else
                        {
                            FDLException exception = new FDLException("Wire uses unknown interface!", wire.LineNumber + 1, document.Lines[wire.LineNumber]);
                            document.Application.ParseExceptions.Add(exception);
                        }
                    }
                    // Checked for every wire, so a wire from In directly to Out has both sides
                    // checked.
                    if (wire.Target.Step == "Out")
                    {
                        if (flowDefinition.Interfaces.Collection.ContainsKey(wire.Target.Pin))
                        {
                            FDLInterfaceDefinition interfaceDefinition = flowDefinition.Interfaces.Collection[wire.Target.Pin];
                            // Here only an interface declared In is wrong, the opposite of the
                            // source-side test.
                            if (interfaceDefinition.Direction == Directions.In)
                            {
                                FDLException exception = new FDLException("Wire uses interface with wrong direction!", wire.LineNumber + 1, document.Lines[wire.LineNumber]);
                                document.Application.ParseExceptions.Add(exception);
                            }
                        }
                        else
                        {
                            FDLException exception = new FDLException("Wire uses unknown interface!", wire.LineNumber + 1, document.Lines[wire.LineNumber]);
                            document.Application.ParseExceptions.Add(exception);
                        }
                    }
                }
            }

            this.Out_Document(document);
        }

        public event Action<Document> Out_Document;
    }
}
