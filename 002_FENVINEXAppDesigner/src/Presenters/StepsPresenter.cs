/*
 * Lists each distinct component used in the document's flows, labelled "Flow: " for sub-flow steps
 * and "Step: " otherwise. The user can narrow that list by typed words. A single selected label is
 * reported together with the document through Out_SelectedComponent, in the form
 * UsageFinder.In_Input expects. The filter is applied when a document arrives and again when
 * Return is pressed in the filter box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.Interfaces;
using FENVINEX.DataTypes;
using System.Windows.Input;
using System.ComponentModel;

namespace FENVINEX.AppDesigner.Presenters
{
    public class StepsPresenter : IInitialize
    {
        /// <summary>
        /// Inform about component selection.
        /// </summary>
        public event Action<Document, string> Out_SelectedComponent;

        /// <summary>
        /// The document is kept so the selection event can send the one the list was built from.
        /// </summary>
        private Document _Document;

        public StepsPresenter()
        {
            MainWindow.Instance.listViewComponents.SelectionChanged += new SelectionChangedEventHandler(listViewComponents_SelectionChanged);
            MainWindow.Instance.textBoxComponentsFilter.KeyDown += new KeyEventHandler(textBoxComponentsFilter_KeyDown);
        }

        public void In_Document(Document document)
        {
            if (MainWindow.Instance.listViewComponents.CheckAccess())
            {
                _Document = document;

                List<string> components = new List<string>();

                foreach (var flowDefinition in document.Application.FlowDefinitions.Values)
                {
                    foreach (var stepDefinition in flowDefinition.Steps.Collection.Values)
                    {
                        string name;

                        if (stepDefinition.IsSubFlowStep)
                            name = "Flow: " + stepDefinition.TypeName;
                        else
                            name = "Step: " + stepDefinition.TypeName;

                        // A type used in several steps or flows is listed once. The label keeps a
                        // step and a sub-flow with the same type name apart.
                        if (!components.Contains(name))
                            components.Add(name);
                    }
                }

                MainWindow.Instance.listViewComponents.ItemsSource = components;
                // Assigning Filter makes the list's view run Contains on each item.
                MainWindow.Instance.listViewComponents.Items.Filter = Contains;
            }
            else
            {
                MainWindow.Instance.listViewComponents.Dispatcher.Invoke(new Action<Document>(In_Document), document);
            }

        }

        private void listViewComponents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A component is reported only when exactly one item is selected.
            if (MainWindow.Instance.listViewComponents.SelectedItems.Count == 1)
            {
                string componentName = (string)MainWindow.Instance.listViewComponents.SelectedItem;

                Out_SelectedComponent(_Document, componentName);
            }
        }

        //---------------------------------------------------------
        private void textBoxComponentsFilter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Assigning the filter again makes the view run Contains with the current text, so
                // the list is refiltered when Return is pressed.
                MainWindow.Instance.listViewComponents.Items.Filter = Contains;
            }
        }

        //---------------------------------------------------------
        private bool Contains(object listBoxItem)
        {
            // Case is ignored by upper-casing both sides, and every space-separated word must
            // appear in the item. The filter "flow main" keeps "Flow: MainFlow" but drops "Step:
            // Main". An empty word from a double space matches anything.
            string itemValue = listBoxItem.ToString().ToUpper();

            if (string.IsNullOrEmpty(MainWindow.Instance.textBoxComponentsFilter.Text)) return true;

            var filter = MainWindow.Instance.textBoxComponentsFilter.Text.ToUpper();
            var filterWords = filter.Split(' ');

            bool hit = true;

            foreach (string searchText in filterWords)
            {

                if (itemValue.Contains(searchText) == false)
                {
                    hit = false;
                    break;
                }
            }

            return hit;
        }

        //---------------------------------------------------------
        public void Initialize(object args)
        {
            // Adds a SortDescription built with its default values to the list's view.
            MainWindow.Instance.listViewComponents.Items.SortDescriptions.Add(new SortDescription());
        }
    }
}
