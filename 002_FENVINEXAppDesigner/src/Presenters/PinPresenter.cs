/*
 * Shows the pins passed to In_Input in the main window's pin list. It must be constructed after
 * MainWindow.Instance is set.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.Presenters
{
    public class PinPresenter
    {
        private ListView _PinListView;

        public PinPresenter()
        {
            _PinListView = MainWindow.Instance.listViewPins;
        }

        #region Input

        public void In_Input(IEnumerable<FDLInterfaceDefinition> interfaces)
        {
            // Clearing first forces a rebind even when the same collection instance is passed
            // again.
            _PinListView.ItemsSource = null;
            _PinListView.ItemsSource = interfaces;
        }

        #endregion
    }
}
