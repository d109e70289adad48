/*
 * Fills the outline tree with the nesting of sub-flows below MainFlow and reports a flow when its
 * node is double-clicked. Nodes load lazily: each new node gets a placeholder child so it shows an
 * expander, and TreeViewItem_Expanded replaces the placeholder with the node's sub-flow steps.
 * Every new node is then set expanded, so the whole nesting is built at once, except below a flow
 * already on its own path. Each node's Tag holds an FDLStepDefinition whose TypeName is the flow
 * name to look up in _Document.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.Presenters
{
    public class DocumentOutlinePresenter
    {
        /// <summary>
        /// Fired if a step from within the outline has been selected.
        /// </summary>
        public event Action<FDLFlowDefinition> Out_FlowSelected;

        private TreeView _ApplicationOutlineTreeView;
        private Document _Document;
        /// <summary>
        /// This is the placeholder child and its value is null. A node whose only child is this
        /// value has not been loaded yet.
        /// </summary>
        private object _DummyNode = null;

        public DocumentOutlinePresenter()
        {
            _ApplicationOutlineTreeView = MainWindow.Instance.treeViewApplicationOutline;
            _ApplicationOutlineTreeView.MouseDoubleClick += new MouseButtonEventHandler(ApplicationOutlineTreeView_MouseDoubleClick);
        }

        public void In_Document(Document document)
        {
            // When called from another thread, the method runs itself again through the tree's
            // Dispatcher.
            if (_ApplicationOutlineTreeView.CheckAccess())
            {
                _Document = document;

                _ApplicationOutlineTreeView.Items.Clear();

                if (_Document.Application.FlowDefinitions.Count == 0) return;

                // Without a MainFlow the tree stays empty after the Clear above.
                if (!_Document.Application.FlowDefinitions.ContainsKey("MainFlow")) return;

                FDLFlowDefinition flowDefinition = _Document.Application.FlowDefinitions["MainFlow"];

                // The root has no real step behind it, so one is made with TypeName MainFlow and
                // IsSubFlowStep set. This lets the expand handler treat the root like any other
                // sub-flow node.
                FDLStepDefinition stepDefinition = new FDLStepDefinition();
                stepDefinition.TypeName = flowDefinition.Name;
                stepDefinition.IsSubFlowStep = true;

                TreeViewItem item = new TreeViewItem();
                item.Header = flowDefinition.Name;
                item.Tag = stepDefinition;
                item.FontWeight = FontWeights.Heavy;
                item.Items.Add(_DummyNode);
                _ApplicationOutlineTreeView.Items.Add(item);

                item.Expanded += new RoutedEventHandler(TreeViewItem_Expanded);
                // IsExpanded is set after the handler is attached, so this raises Expanded and
                // starts loading the tree.
                item.IsExpanded = true;
            }
            else
            {
                _ApplicationOutlineTreeView.Dispatcher.Invoke(new Action<Document>(In_Document), document);
            }
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)sender;

            // Expanded is a bubbling routed event, so a child's expansion also reaches each
            // ancestor's handler, with the ancestor as sender. This check lets only a node that
            // has not been loaded load its children, and skips one that already has.
            if (item.Items.Count == 1 && item.Items[0] == _DummyNode)
            {
                item.Items.Clear();

                FDLStepDefinition stepDefinition = (FDLStepDefinition)item.Tag;

                if (stepDefinition.IsSubFlowStep)
                {

                    if (_Document.Application.FlowDefinitions.ContainsKey(stepDefinition.TypeName))
                    {

                        FDLFlowDefinition flowDefinition = _Document.Application.FlowDefinitions[stepDefinition.TypeName];

                        foreach (FDLStepDefinition child in flowDefinition.Steps.Collection.Values)
                        {

                            // Only sub-flow steps become child nodes; plain steps are left out of
                            // the outline.
                            if (child.IsSubFlowStep)
                            {

                                TreeViewItem childItem = new TreeViewItem();

                                string header;

                                // The custom name is shown in brackets when it differs: TypeName
                                // Import with CustomName ImportOrders gives "Import
                                // (ImportOrders)".
                                if (child.CustomName != child.TypeName)
                                    header = child.TypeName + " (" + child.CustomName + ")";
                                else
                                    header = child.TypeName;

                                childItem.Header = header;
                                childItem.Tag = child;
                                childItem.FontWeight = FontWeights.Normal;
                                childItem.Items.Add(_DummyNode);
                                item.Items.Add(childItem);

                                childItem.Expanded += new RoutedEventHandler(TreeViewItem_Expanded);
                                // Expanding at once loads the whole nesting recursively; a flow
                                // that already stands above it stays collapsed, so a flow that
                                // contains itself is not expanded without end.
                                bool isAncestor = false;
                                // The walk starts at the node being expanded. A flow with a step
                                // of its own type therefore gets one collapsed child and stops
                                // there.
                                for (TreeViewItem parent = item; parent != null; parent = parent.Parent as TreeViewItem)
                                    if (((FDLStepDefinition)parent.Tag).TypeName == child.TypeName) isAncestor = true;
                                childItem.IsExpanded = !isAncestor;
                            }
                        }
                    }
                }
            }
        }

        private void ApplicationOutlineTreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_ApplicationOutlineTreeView.SelectedItem != null)
            {
                TreeViewItem treeviewItem = _ApplicationOutlineTreeView.SelectedItem as TreeViewItem;

                if (treeviewItem != null)
                {
                    FDLStepDefinition stepDefinition = (FDLStepDefinition)treeviewItem.Tag;

                    // The Tag's TypeName is looked up as a flow name, and a node with no matching
                    // flow does nothing.
                    if (_Document.Application.FlowDefinitions.ContainsKey(stepDefinition.TypeName))
                    {
                        FDLFlowDefinition flowDefinition = _Document.Application.FlowDefinitions[stepDefinition.TypeName];

                        Out_FlowSelected(flowDefinition);
                    }
                }
            }
        }
    }
}
