/*
 * Chooses which flow definition the designer grid shows and hands a ChartDefinition for it to
 * Out_Output. In_Document keeps the flow already shown, looked up again by name in the new
 * document, or falls back to MainFlow. In_NavigateToFlow switches to the given flow. Rendering
 * runs on the grid's thread and clears the grid and sets the caption before the chart is built.
 */
using System;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;

namespace FENVINEX.AppDesigner.Presenters
{
    public class DesignerPresenter
    {
        /// <summary>
        /// Fired if new data is available.
        /// </summary>
        public event Action<ChartDefinition> Out_Output;

        private Document _Document;
        /// <summary>
        /// This field is kept across documents, so a new document leaves the designer on the same
        /// flow.
        /// </summary>
        private FDLFlowDefinition _CurrentFlowDefinition;

        /// <summary>
        /// On document provided in this event,
        /// inform the designer to start.
        /// </summary>
        /// <param name="document"></param>
        public void In_Document(Document document)
        {
            _Document = document;

            if (_CurrentFlowDefinition != null)
            {
                // If the shown flow's name is gone from the new document, nothing is redrawn and
                // the grid keeps its old content.
                if (_Document.Application.FlowDefinitions.ContainsKey(_CurrentFlowDefinition.Name))
                {
                    // The flow is taken from the new document because the stored instance came
                    // from the previous one.
                    _CurrentFlowDefinition = _Document.Application.FlowDefinitions[_CurrentFlowDefinition.Name];

                    StartRendering(_CurrentFlowDefinition);
                }
            }
            else if (document.Application.FlowDefinitions.ContainsKey("MainFlow"))
            {
                _CurrentFlowDefinition = document.Application.FlowDefinitions["MainFlow"];

                StartRendering(_CurrentFlowDefinition);
            }
        }

        public void In_NavigateToFlow(FDLFlowDefinition flowDefinition)
        {
            _CurrentFlowDefinition = flowDefinition;

            StartRendering(_CurrentFlowDefinition);
        }

        private void StartRendering(FDLFlowDefinition flowDefinition)
        {
            // When called from another thread, the method runs itself again synchronously through
            // the grid's Dispatcher, because WPF controls may only be changed on their owning
            // thread.
            if (!MainWindow.Instance.gridDesigner.CheckAccess())
            {
                MainWindow.Instance.gridDesigner.Dispatcher.Invoke(new Action<FDLFlowDefinition>(StartRendering), flowDefinition);
                return;
            }

            MainWindow.Instance.gridDesigner.Children.Clear();
            MainWindow.Instance.textBlockDesignerFlowDefinition.Text = "FlowDefinition: " + flowDefinition.Name;

            ChartDefinition chartDefinition = new ChartDefinition(MainWindow.Instance.gridDesigner, flowDefinition);

            Out_Output(chartDefinition);
        }
    }
}
