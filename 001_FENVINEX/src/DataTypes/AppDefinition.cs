/*
 * Holds the state that the build and parse stages pass along: loggers, parsed flow definitions,
 * parse errors, the current flow text, assemblies to load, and step instances with their
 * connections. The FDL types model one parsed flow as nested sections. A flow has a name, a line
 * range, and sections for steps, interfaces, remarks and wires, and each section carries its own
 * range plus a collection of entries with attributes. Line ranges index FlowText from zero and
 * start at -1. Instances and connections are identified by dotted FullName strings that are built
 * from namespace, step and pin names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENVINEX.Logging;

namespace FENVINEX.DataTypes
{
    public class AppDefinition
    {
        /// <summary>
        /// ProgressLogger, BasicLogger and ErrorLogger may all point to one logger object, as set
        /// by the AppBuilder constructor that takes a log level.
        /// </summary>
        public ILogger ProgressLogger { get; set; }
        public ILogger ErrorLogger { get; set; }
        public ILogger BasicLogger { get; set; }

        public Dictionary<string, FDLFlowDefinition> FlowDefinitions { get; set; }
        public List<FDLException> ParseExceptions { get; set; }
        public List<string> FlowText { get; set; }
        public List<FileInfo> AssembliesToLoad { get; set; }
        public Dictionary<string, StepInstance> PreparedInstances { get; set; }
        public Dictionary<string, StepInstance> StepInstances { get; set; }
        public Dictionary<string, StepInstanceConnection> StepInstanceConnections { get; set; }

        public object ConfigureArg { get; set; }
        public object InitializeArg { get; set; }

        /// <summary>
        /// Every collection and every logger starts non-null, so stages can add entries and log
        /// without creating them first.
        /// </summary>
        public AppDefinition()
        {
            ProgressLogger          = new LogToNoWhere();
            BasicLogger             = new LogToNoWhere();
            ErrorLogger             = new LogToNoWhere();
            FlowDefinitions         = new Dictionary<string, FDLFlowDefinition>();
            ParseExceptions         = new List<FDLException>();
            FlowText                = new List<string>();
            AssembliesToLoad        = new List<FileInfo>();
            PreparedInstances       = new Dictionary<string, StepInstance>();
            StepInstances           = new Dictionary<string, StepInstance>();
            StepInstanceConnections = new Dictionary<string, StepInstanceConnection>();
        }

    }

    /// <summary>
    /// LineNumber and Range are separate fields. Range describes a span of FlowText, while
    /// LineNumber marks a single line.
    /// </summary>
    public class FDLWireDefinition
    {
        public int                                LineNumber { get; set; }
        public FDLTextRange                       Range { get; set; }
        public FDLConnector                       Source { get; set; }
        public FDLConnector                       Target { get; set; }
        public Dictionary<string, FDLAttribute>   Attributes { get; set; }

        public FDLWireDefinition()
        {
            Range      = new FDLTextRange();
            Source     = new FDLConnector();
            Target     = new FDLConnector();
            Attributes = new Dictionary<string, FDLAttribute>();
        }

        /// <summary>
        /// Produces "Step.Pin-&gt;Step.Pin", for example "Adder.Out-&gt;Printer.In". Source and
        /// Target are created by the constructor, so both are non-null unless replaced.
        /// </summary>
        public override string ToString()
        {
            return Source + "->" + Target;
        }
    }

    public class FDLWires
    {
        public FDLTextRange                         Range { get; set; }
        /// <summary>
        /// Wires are kept in a List, which keeps their order and allows duplicates, unlike the
        /// dictionaries used by the other sections.
        /// </summary>
        public List<FDLWireDefinition>              Collection { get; set; }

        public FDLWires()
        {
            Range      = new FDLTextRange();
            Collection = new List<FDLWireDefinition>();
        }
    }

    public class FDLConnector
    {
        public string Step { get; set; }
        public string Pin { get; set; }
        public override string ToString()
        {
            // Concatenation treats a null Step or Pin as empty, so an unset connector prints ".".
            return Step  + "." + Pin;
        }
    }

    public class FDLAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public int    LineNumber { get; set; }
        public override string ToString()
        {
            return "Name ='" + Name + "', Value = '" + Value + "', LineNumber =" + LineNumber;
        }
    }

    /// <summary>
    /// Name starts as an empty string rather than null. AppBuilder uses it as the key when merging
    /// flows, and Dictionary.TryAdd throws on a null key.
    /// </summary>
    public class FDLFlowDefinition
    {
        public string         Name { get; set; }
        public FDLTextRange   Range { get; set; }
        public FDLSteps       Steps { get; set; }
        public FDLInterfaces  Interfaces { get; set; }
        public FDLRemarks     Remarks { get; set; }
        public FDLWires       Wires { get; set; }

        public FDLFlowDefinition()
        {
            Name       = string.Empty;
            Range      = new FDLTextRange();
            Steps      = new FDLSteps();
            Remarks    = new FDLRemarks();
            Interfaces = new FDLInterfaces();
            Wires      = new FDLWires();
        }

        public override string ToString()
        {
            return string.Format("Name = '{0}', from {1} to {2}", Name, Range.StartLine, Range.EndLine);
        }
    }

    public class FDLException : Exception
    {
        /// <summary>
        /// AppBuilder passes StartLine + 1 here, so this holds a one-based line number.
        /// </summary>
        public int         LineNumber { get; private set; }
        public string      LineString { get; private set; }

        public FDLException(string message, int lineNumber, string lineString) : base(message)
        {
            this.LineNumber = lineNumber;
            this.LineString = lineString;
        }

        public FDLException(string message, int lineNumber, string lineString, System.Exception innerException) : base(message, innerException)
        {
            this.LineNumber = lineNumber;
            this.LineString = lineString;
        }

        /// <summary>
        /// Only the inner exception's message is added, not its type or stack trace.
        /// </summary>
        public override string ToString()
        {
            string text = string.Format("FlowDefinitionException: Message '{0}', line number {1}, line string '{2}'", this.Message, this.LineNumber, this.LineString);
            if (this.InnerException != null)
                text += string.Format(", Inner Exception: '{0}'", this.InnerException.Message);
            return text;
        }


    }

    public class FDLInterfaceDefinition
    {
        public string                             Name { get; set; }
        public int                                LineNumber { get; set; }
        public FDLTextRange                       Range { get; set; }
        public Directions                         Direction { get; set; }
        public Dictionary<string, FDLAttribute>   Attributes { get; set; }

        public FDLInterfaceDefinition()
        {
            Range      = new FDLTextRange();
            Attributes = new Dictionary<string, FDLAttribute>();
        }
    }

    public class FDLInterfaces
    {
        public FDLTextRange                              Range { get; set; }
        public Dictionary<string, FDLInterfaceDefinition> Collection { get; set; }

        public FDLInterfaces()
        {
            Range      = new FDLTextRange();
            Collection = new Dictionary<string, FDLInterfaceDefinition>();
        }
    }

    public class FDLRemarkDefinition
    {
        public string                             Name { get; set; }
        public FDLTextRange                       Range { get; set; }
        public Dictionary<string, FDLAttribute>   Attributes { get; set; }

        public FDLRemarkDefinition()
        {
            Attributes = new Dictionary<string, FDLAttribute>();
            Range      = new FDLTextRange();
        }
    }

    public class FDLRemarks
    {
        public FDLTextRange                               Range { get; set; }
        public Dictionary<string, FDLRemarkDefinition>    Collection { get; set; }

        public FDLRemarks()
        {
            Range      = new FDLTextRange();
            Collection = new Dictionary<string, FDLRemarkDefinition>();
        }
    }

    /// <summary>
    /// -1 is not a valid index into FlowText. Code that indexes FlowText with StartLine, as
    /// AppBuilder does, needs a range that has been filled in.
    /// </summary>
    public class FDLTextRange
    {
        public int StartLine { get; set; }
        public int EndLine { get; set; }

        public FDLTextRange()
        {
            StartLine = -1;
            EndLine = -1;
        }
    }

    /// <summary>
    /// TypeName and CustomName are left null until a parser sets them.
    /// </summary>
    public class FDLStepDefinition
    {
        public string                             TypeName { get; set; }
        public string                             CustomName { get; set; }
        public int                                LineNumber { get; set; }
        public FDLTextRange                       Range { get; set; }
        /// <summary>
        /// IsSubFlowStep starts as false.
        /// </summary>
        public bool                               IsSubFlowStep { get; set; }
        public Dictionary<string, FDLAttribute>   Attributes { get; set; }

        public FDLStepDefinition()
        {
            Attributes    = new Dictionary<string, FDLAttribute>();
            Range         = new FDLTextRange();
            IsSubFlowStep = false;
        }
    }

    public class FDLSteps
    {
        public FDLTextRange                       Range { get; set; }
        public Dictionary<string, FDLStepDefinition> Collection { get; set; }

        public FDLSteps()
        {
            Range      = new FDLTextRange();
            Collection = new Dictionary<string, FDLStepDefinition>();
        }
    }

    public class ConnectionEndPoint
    {
        public string FDLNamespace { get; set; }
        public string FDLStepName { get; set; }
        public string FDLPinName { get; set; }

        /// <summary>
        /// FullName gives "namespace.step.pin", for example "app.Adder.Out". FullStepName drops the
        /// pin, which gives the same form as StepInstance.FullName.
        /// </summary>
        public string FullName { get { return this.FDLNamespace + "." + this.FDLStepName + "." + this.FDLPinName; } }
        public string FullStepName { get { return this.FDLNamespace + "." + this.FDLStepName; } }

    }

    public class StepInstance
    {
        /// <summary>
        /// FullName is computed on each read. Changing FDLCustomName after the instance has been
        /// added to a dictionary under its FullName does not change that dictionary key.
        /// </summary>
        public string FullName { get { return this.FDLNamespace + "." + this.FDLCustomName; } }

        /// <summary>
        /// FDLNamespace can be set only through the constructor. FDLCustomName, StepObject and
        /// StepType stay writable.
        /// </summary>
        public string FDLNamespace { get; private set; }
        public string FDLCustomName { get; set; }
        public object StepObject { get; set; }
        public Type StepType { get; set; }


        public StepInstance(string fdlNamespace, string fdlCustomName)
        {
            this.FDLNamespace = fdlNamespace;
            this.FDLCustomName = fdlCustomName;
        }
    }

    public class StepInstanceConnection
    {
        public ConnectionEndPoint SourceEndPoint { get; private set; }
        public ConnectionEndPoint TargetEndPoint { get; private set; }

        public StepInstanceConnection(ConnectionEndPoint sourceEndPoint, ConnectionEndPoint targetEndPoint)
        {
            this.SourceEndPoint = sourceEndPoint;
            this.TargetEndPoint = targetEndPoint;
        }

        /// <summary>
        /// Joins both endpoints with "-&gt;", for example "app.Adder.Out-&gt;app.Printer.In".
        /// </summary>
        public string FullName { get { return this.SourceEndPoint.FullName + "->" + this.TargetEndPoint.FullName; } }
    }
}
