/*
 * Code-behind for the XAML header control; CloseableTabItem reaches its button_close and
 * label_TabTitle parts directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace FENVINEX.AppDesigner.Controls
{
    /// <summary>
    /// Interaction logic for CloseableHeader.xaml
    /// </summary>
    public partial class CloseableHeader : UserControl
    {
        public CloseableHeader()
        {
            InitializeComponent();
        }
    }
}
