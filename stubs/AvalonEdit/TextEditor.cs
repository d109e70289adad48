// STAND-IN: not AvalonEdit. The AvalonEdit package is not served by the registry, so this small
// WPF library is built under AvalonEdit's assembly name and XAML namespace. Its TextEditor holds
// only the members the designer calls and does their work on a plain WPF TextBox: no syntax
// highlighting, and ShowLineNumbers is kept but draws no line numbers.
using System;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : ContentControl
    {
        private readonly TextBox _TextBox;

        public TextEditor()
        {
            _TextBox = new TextBox();
            _TextBox.AcceptsReturn = true;
            _TextBox.AcceptsTab = true;
            _TextBox.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            _TextBox.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _TextBox.TextChanged += (sender, e) => TextChanged?.Invoke(this, EventArgs.Empty);
            Content = _TextBox;
        }

        public event EventHandler TextChanged;

        public string Text
        {
            get { return _TextBox.Text; }
            set { _TextBox.Text = value; }
        }

        public bool ShowLineNumbers { get; set; }

        /// <summary>
        /// Lines count from 1 here, as in the editor this stands in for; the TextBox counts from 0.
        /// </summary>
        public void ScrollToLine(int line)
        {
            _TextBox.ScrollToLine(Math.Max(line - 1, 0));
        }

        public void ScrollToHome()
        {
            _TextBox.ScrollToHome();
        }

        public void Select(int start, int length)
        {
            _TextBox.Focus();
            _TextBox.Select(start, length);
        }
    }
}
