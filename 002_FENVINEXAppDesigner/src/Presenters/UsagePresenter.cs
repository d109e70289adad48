/*
 * Shows the flow definitions passed to In_Input in the main window's usage list, sorted by Name,
 * and raises Out_FlowSelected with the definition the user double-clicks. Initialize hooks the
 * double-click and adds the sort, while In_Input only swaps the list's source.
 */
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace FENVINEX.AppDesigner.Presenters
{
    public class UsagePresenter : IInitialize
    {
        public void In_Input(IEnumerable<FDLFlowDefinition> flowDefinitions)
        {
            MainWindow.Instance.listUsage.ItemsSource = flowDefinitions;
        }

        public event Action<FDLFlowDefinition> Out_FlowSelected;

        public void Initialize(object args)
        {
            MainWindow.Instance.listUsage.MouseDoubleClick += listUsage_MouseDoubleClick;
            // The flows are sorted by their Name; the sort runs on the view, not on the source
            // collection.
            MainWindow.Instance.listUsage.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }
        private void listUsage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with several or no items selected does nothing, as does one on an
            // item that is not an FDLFlowDefinition.
            if (MainWindow.Instance.listUsage.SelectedItems.Count == 1)
            {
                var definition = MainWindow.Instance.listUsage.SelectedItem as FDLFlowDefinition;
                if (definition != null)
                    Out_FlowSelected(definition);
            }
        }
    }
}
