/*
 * Turns single lines of flow-definition text into parsed model objects: definition names, steps,
 * attributes, interface pins and wires. Each line is read from AppDefinition.FlowText by
 * zero-based index. Each method strips a fixed-length keyword prefix by character count rather
 * than searching for it, so the caller must already know which keyword the line starts with.
 * Syntax problems become FDLException text, with a one-based line number, sent to app.ErrorLogger.
 * For wires the exception is also collected in app.ParseExceptions. The method then returns null
 * or a placeholder object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENVINEX.DataTypes;
using System.Text.RegularExpressions;

namespace FENVINEX.Helpers
{
    public static class LineConverter
    {
        /// <summary>
        /// Captures name = "value" pairs, with optional spaces around '='. Group 1 is the name and
        /// group 6 the text between the quotes, which cannot itself contain a quote.
        /// </summary>
        private static Regex _AttributeExpression = new Regex(@"(\w+)(\s*)(=)(\s*)("")([^""]*)("")", RegexOptions.Singleline);

        public static string ToFlowDefinitionName(string line)
        {
            // Drops the 15 characters of "FlowDefinition:" and any '{', so "FlowDefinition: Main
            // {" gives "Main".
            string result = line.Substring(15).Replace("{", string.Empty).Trim();
            return result;
        }

        public static string ToRemarkDefinitionName(string line)
        {
            // Seven characters is the length of "Remark:".
            string result = line.Substring(7).Replace("{", string.Empty).Trim();
            return result;
        }

        public static FDLStepDefinition ToStepDefinition(AppDefinition app, int lineNumber)
        {
            string line = app.FlowText[lineNumber];
            FDLStepDefinition result = new FDLStepDefinition();
            result.LineNumber = lineNumber;
            // Any line not starting with "Flow:" is treated as an ordinary step.
            if (line.StartsWith("Flow:")) result.IsSubFlowStep = true;
            // "Step:" and "Flow:" are both five characters long, so one Substring(5) serves both
            // kinds.
            line = line.Substring(5);
            // "Step: Reader => Input {" gives TypeName "Reader" and CustomName "Input". A missing
            // or empty part after "=>" falls back to the type name, and anything after a second
            // "=>" is ignored.
            string[] parts = line.Split(new string[]{ "=>" }, StringSplitOptions.None);
            result.TypeName = parts[0].Replace("{", string.Empty).Trim();
            if (parts.Length != 1)
            {
                result.CustomName = parts[1].Replace("{", string.Empty).Trim();
                if (string.IsNullOrEmpty(result.CustomName))
                {
                    result.CustomName = result.TypeName;
                }
            }
            else
            {
                result.CustomName = result.TypeName;
            }
            return result;
        }

        public static IEnumerable<FDLAttribute> ToAttributes(AppDefinition app, int lineNumber)
        {
            List<FDLAttribute> attributes = new List<FDLAttribute>();
            FDLAttribute attribute;

            // Every match on the line becomes one attribute, so a="1" b="2" yields two. A line
            // with no match yields an empty list, not null.
            foreach (Match match in _AttributeExpression.Matches(app.FlowText[lineNumber]))
            {
                attribute = new FDLAttribute();
                attribute.LineNumber = lineNumber;
                attribute.Name = match.Groups[1].Value;
                attribute.Value = match.Groups[6].Value;
                attributes.Add(attribute);
            }

            return attributes;
        }

        public static FDLAttribute ToAttribute(AppDefinition app, int lineNumber)
        {
            string line = app.FlowText[lineNumber];
            // Lines that open a block, blank lines and lone braces carry no attribute, so they
            // return null without logging.
            if (line.EndsWith("{"))
            {
                return null;
            }
            else if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            else if (line == "{" || line == "}")
            {
                return null;
            }
            else
            {
                if (!line.Contains('='))
                {
                    // Errors in this method are only logged, not added to app.ParseExceptions, so
                    // the caller sees just a null result.
                    FDLException exc = new FDLException("Syntax error in attribute: '=' is missing!", lineNumber + 1, app.FlowText[lineNumber]);
                    app.ErrorLogger.LogError(exc.ToString());
                    return null;
                }
                // Splitting at the first '=' only keeps any '=' inside the value, so x = "a=b"
                // gives name "x" and value "a=b".
                string[] parts = app.FlowText[lineNumber].Split(new string[] { "=" }, 2, StringSplitOptions.None);

                FDLAttribute attribute = new FDLAttribute();
                attribute.Name = parts[0].Replace("{", string.Empty).Trim();
                attribute.Value = parts[1].Trim();
                attribute.LineNumber = lineNumber;
                // The value is the text between the first two double quotes and anything outside
                // them is dropped, so v = "abc" ; gives "abc".
                int idx = attribute.Value.IndexOf('"');
                if (idx != -1)
                {
                    attribute.Value = attribute.Value.Remove(0, idx + 1);
                    idx = attribute.Value.IndexOf('"');
                    if (idx != -1)
                    {
                        attribute.Value = attribute.Value.Substring(0, idx);
                        return attribute;
                    }
                    else
                    {
                        FDLException exc = new FDLException("Syntax error in attribute: '\"' is missing!", lineNumber + 1, app.FlowText[lineNumber]);
                        app.ErrorLogger.LogError(exc.ToString());
                        return null;
                    }
                }
                else
                {
                    FDLException exc = new FDLException("Syntax error in attribute: '\"' is missing!", lineNumber + 1, app.FlowText[lineNumber]);
                    app.ErrorLogger.LogError(exc.ToString());
                    return null;
                }
            }
        }

        public static FDLInterfaceDefinition ToInterfaceDefinition(AppDefinition app, int lineNumber)
        {
            FDLInterfaceDefinition result = new FDLInterfaceDefinition();
            result.LineNumber = lineNumber;
            // Any line not starting with "In:" is read as an output. Three and four characters are
            // the lengths of "In:" and "Out:".
            if (app.FlowText[lineNumber].StartsWith("In:"))
            {
                result.Direction = Directions.In;
                result.Name = app.FlowText[lineNumber].Substring(3).Replace("{", string.Empty).Trim();
            }
            else
            {
                result.Direction = Directions.Out;
                result.Name = app.FlowText[lineNumber].Substring(4).Replace("{", string.Empty).Trim();
            }
            return result;
        }

        public static FDLWireDefinition ToWireDefinition(AppDefinition app, int lineNumber)
        {
            // Five characters is the length of "Wire:", so "Wire: A.out -> B.in" splits into
            // source "A.out" and target "B.in".
            string[] line = app.FlowText[lineNumber].Substring(5).Trim().Split(new string[] { "->" }, StringSplitOptions.None);
            FDLWireDefinition result = new FDLWireDefinition();
            result.LineNumber = lineNumber;
            // Without "->", both ends are set to "Unknown" so later code still gets a filled
            // object, and the error is both recorded and logged.
            if (line.Length == 1)
            {
                FDLException exc = new FDLException("Syntax error in wire definition!", lineNumber + 1, app.FlowText[lineNumber]);
                app.ParseExceptions.Add(exc);
                app.ErrorLogger.LogError(exc.ToString());
                result.Source.Step = "Unknown";
                result.Source.Pin = "Unknown";
                result.Target.Step = "Unknown";
                result.Target.Pin = "Unknown";
            }
            else
            {
                // The step is the text before the first dot and the pin the text between the first
                // and second dot. A side with no dot becomes "Unknown" on its own while the other
                // side is still parsed.
                string[] source = line[0].Split(new string[] { "." }, StringSplitOptions.None);
                if (source.Length == 1)
                {
                    FDLException exc = new FDLException("Syntax error in wire source!", lineNumber + 1, app.FlowText[lineNumber]);
                    app.ParseExceptions.Add(exc);
                    app.ErrorLogger.LogError(exc.ToString());
                    result.Source.Step = "Unknown";
                    result.Source.Pin = "Unknown";
                }
                else
                {
                    result.Source.Step = source[0].Trim();
                    result.Source.Pin = source[1].Trim();
                }
                string[] target = line[1].Split(new string[] { "." }, StringSplitOptions.None);
                if (target.Length == 1)
                {
                    FDLException exc = new FDLException("Syntax error in wire target!", lineNumber + 1, app.FlowText[lineNumber]);
                    app.ParseExceptions.Add(exc);
                    app.ErrorLogger.LogError(exc.ToString());
                    result.Target.Step = "Unknown";
                    result.Target.Pin = "Unknown";
                }
                else
                {
                    result.Target.Step = target[0].Trim();
                    // Only the target pin strips '{', because the target is at the end of the line
                    // where a block opener would follow.
                    result.Target.Pin = target[1].Replace("{", string.Empty).Trim();
                }
            }
            return result;
        }
    }
}
