/*
 * Keeps the text editor and the current Document in step and moves the editor to parse errors and
 * flow definitions. Text loaded through In_Document fills the editor without raising
 * Out_DocumentChanged; typing updates Document.Text and raises it. Both navigation methods turn a
 * character position into a line number by counting the newlines before it and adding one.
 */
using System;
using System.Collections.Generic;
using FENVINEX.Helpers;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.Presenters
{
    public class DocumentPresenter
    {
        public event Action<string> Out_DocumentChanged;

        private Document _Document;
        /// <summary>
        /// This flag is true only while In_Document writes the editor text, so that load is not
        /// reported as a user change.
        /// </summary>
        private bool _InInitialisation = false;

        public DocumentPresenter()
        {
            MainWindow.Instance.textEditor.TextChanged += new EventHandler(textEditor_TextChanged);
        }

        private void textEditor_TextChanged(object sender, EventArgs e)
        {
            // Edits made before the first document arrives are ignored.
            if (_Document != null)
            {
                // update document text
                _Document.Text = MainWindow.Instance.textEditor.Text;

                // inform about text change
                if (!_InInitialisation) Out_DocumentChanged(MainWindow.Instance.textEditor.Text);
            }
        }

        public void In_Document(Document document)
        {
            _Document = document;

            _InInitialisation = true;
            MainWindow.Instance.textEditor.Text = string.Join(Environment.NewLine, _Document.Lines);
            _InInitialisation = false;
        }

        public void In_NavigateToException(FDLException exception)
        {
            // Navigation needs both a line number and the line text; otherwise the editor just
            // scrolls to the top.
            if (exception.LineNumber != 0 && !string.IsNullOrEmpty(exception.LineString))
            {
                MainWindow.Instance.textEditor.ScrollToLine(exception.LineNumber);

                int length = exception.LineString.Length;

                int lineNumber = 0;
                int exceptionPos = 0;

                while (lineNumber == 0)
                {
                    exceptionPos = _Document.Text.IndexOf(exception.LineString, exceptionPos);

                    if (exceptionPos == -1) break;

                    string textBeforeException = _Document.Text.Substring(0, exceptionPos);
                    lineNumber = StringEx.CountInText(textBeforeException, Environment.NewLine) + 1;

                    if (lineNumber != exception.LineNumber)
                    {
                        lineNumber = 0;
                        // Skipping this hit by its length, which is above zero here, keeps the
                        // next IndexOf from finding it again.
                        exceptionPos += length;
                    }
                }
                
                // If no occurrence lies on that line, the editor is only scrolled.
                if (exceptionPos != -1) MainWindow.Instance.textEditor.Select(exceptionPos, length);
            }
            else
                MainWindow.Instance.textEditor.ScrollToHome();
        }

        //---------------------------------------------------
        public void In_NavigateToFlow(FDLFlowDefinition flowDefinition)
        {
            List<string> searchPatterns = new List<string>();
            // The patterns are tried in list order, and the first one that occurs anywhere wins,
            // even if a later one occurs earlier. The bare name at the end can match any mention
            // of the name.
            searchPatterns.Add("FlowDefinition: " + flowDefinition.Name + " ");
            searchPatterns.Add("FlowDefinition:" + flowDefinition.Name + " ");
            searchPatterns.Add("FlowDefinition: " + flowDefinition.Name + "{");
            searchPatterns.Add("FlowDefinition: " + flowDefinition.Name + " {");
            searchPatterns.Add(flowDefinition.Name);

            int flowDefinitionPos = GetFirstFoundIndex(_Document.Text, searchPatterns);

            if (flowDefinitionPos == -1)
                MainWindow.Instance.textEditor.ScrollToHome();
            else
            {
                int flowDefinitionNamePos = _Document.Text.IndexOf(flowDefinition.Name, flowDefinitionPos);

                if (flowDefinitionNamePos != -1)
                {
                    string textBeforeFlowDefinition = _Document.Text.Substring(0, flowDefinitionPos);
                    int lineNumber = StringEx.CountInText(textBeforeFlowDefinition, Environment.NewLine) + 1;

                    MainWindow.Instance.textEditor.ScrollToLine(lineNumber);
                    MainWindow.Instance.textEditor.Select(flowDefinitionNamePos, flowDefinition.Name.Length);
                }
            }
        }

        /// <summary>
        /// Returns the position of the first value, in list order, that occurs in the text, or -1
        /// when none does.
        /// </summary>
        private int GetFirstFoundIndex(string text, IEnumerable<string> values)
        {
            foreach (string value in values)
            {
                int pos = text.IndexOf(value);

                if (pos != -1) return pos;
            }

            return -1;
        }
    }
}
