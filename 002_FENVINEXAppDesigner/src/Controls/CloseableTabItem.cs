/*
 * A tab page whose header is a CloseableHeader and whose body is an AvalonEdit TextEditor. The
 * constructor connects the header's close button and title label to handlers in this class.
 * Hovering or selecting the tab shows the close button, and a click removes the tab from its
 * TabControl. Typing in the editor sets ContentTextChanged and redraws the title with a "
 * (Changed)" suffix in bold italic. Text assigned through ContentText is fenced by
 * _InSetContentText, so it does not count as an edit. SetTitle combines Title and the changed flag
 * into what the header label shows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using FENVINEX.DataTypes;
using System.Windows;
using ICSharpCode.AvalonEdit;

namespace FENVINEX.AppDesigner.Controls
{
    public class CloseableTabItem : TabItem
    {
        /// <summary>
        /// True only while ContentText's setter writes into the editor, so the TextChanged handler
        /// can tell text set by code from user typing.
        /// </summary>
        private bool _InSetContentText = false;
        private bool _ContentTextChanged;
        private string _Title = "TabItem";
        private TextEditor _ContentEditor;

        public CloseableTabItem()
        {
            CloseableHeader closeHeader = new CloseableHeader();

            this.Header = closeHeader;
            closeHeader.button_close.MouseEnter += button_close_MouseEnter;
            closeHeader.button_close.MouseLeave += button_close_MouseLeave;
            closeHeader.button_close.Click += button_close_Click;
            closeHeader.label_TabTitle.SizeChanged += label_TabTitle_SizeChanged;

            _ContentEditor = new TextEditor();
            _ContentEditor.HorizontalAlignment = HorizontalAlignment.Stretch;
            _ContentEditor.VerticalAlignment = VerticalAlignment.Stretch;
            _ContentEditor.ShowLineNumbers = true;
            _ContentEditor.Text = "My Text";
            this.Content = _ContentEditor;
            // Subscribed after the placeholder text is set, so the constructor's own assignment
            // does not mark the tab as changed.
            _ContentEditor.TextChanged += _ContentEditor_TextChanged;
        }

        private void _ContentEditor_TextChanged(object sender, EventArgs e)
        {
            if (!_InSetContentText)
            {
                ContentTextChanged = true;
                SetTitle();
            }
        }

        public bool ContentTextChanged
        {
            get { return _ContentTextChanged; }
            private set { _ContentTextChanged = value; }
        }


        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                SetTitle();
            }
        }

        /// <summary>
        /// Keeps the close button just right of the title: its left margin is the label's rendered
        /// width plus 5. A label 80 wide puts the button at 85, and a longer "(Changed)" title
        /// pushes it further right.
        /// </summary>
        private void label_TabTitle_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ((CloseableHeader)this.Header).button_close.Margin = new Thickness(((CloseableHeader)this.Header).label_TabTitle.ActualWidth + 5d, 3d, 4d, 0d);
        }

        /// <summary>
        /// Rebuilds the label from _Title and the changed flag; it does nothing if Header is not a
        /// CloseableHeader.
        /// </summary>
        private void SetTitle()
        {
            CloseableHeader header = this.Header as CloseableHeader;
            if (header != null)
            {
                header.label_TabTitle.Content = _Title;
                if (ContentTextChanged)
                {
                    header.label_TabTitle.Content = _Title + " (Changed)";
                    header.label_TabTitle.FontStyle = FontStyles.Italic;
                    header.label_TabTitle.FontWeight = FontWeights.Bold;
                }
                else
                {
                    header.label_TabTitle.Content = _Title;
                    header.label_TabTitle.FontStyle = FontStyles.Normal;
                    header.label_TabTitle.FontWeight = FontWeights.Normal;
                }
            }
        }

        /// <summary>
        /// Replaces the editor text without marking the tab as changed. The fence flag is cleared
        /// again after the write, so later typing still counts as an edit.
        /// </summary>
        public string ContentText
        {
            get { return _ContentEditor.Text; }
            set
            {
                _InSetContentText = true;
                _ContentEditor.Text = value;
                _InSetContentText = false;
            }
        }

        public TextEditor ContentEditor
        {
            get { return _ContentEditor; }
            private set { _ContentEditor = value; }
        }

        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            ((CloseableHeader)this.Header).button_close.Visibility = Visibility.Visible;
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);
            ((CloseableHeader)this.Header).button_close.Visibility = Visibility.Hidden;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            ((CloseableHeader)this.Header).button_close.Visibility = Visibility.Visible;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the mouse hides the button only on unselected tabs; the selected tab keeps
            // it visible, matching OnSelected.
            if (!this.IsSelected)
            {
                ((CloseableHeader)this.Header).button_close.Visibility = Visibility.Hidden;
            }
        }

        private void button_close_MouseEnter(object sender, MouseEventArgs e)
        {
            ((CloseableHeader)this.Header).button_close.Foreground = Brushes.Red;
        }

        private void button_close_MouseLeave(object sender, MouseEventArgs e)
        {
            ((CloseableHeader)this.Header).button_close.Foreground = Brushes.Black;
        }

        /// <summary>
        /// Removes this tab from its logical parent; the cast requires that parent to be a
        /// TabControl.
        /// </summary>
        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            ((TabControl)this.Parent).Items.Remove(this);
        }
    }
}
