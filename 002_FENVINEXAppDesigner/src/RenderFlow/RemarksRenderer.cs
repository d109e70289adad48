/*
 * Draws each remark of a flow as a yellow, wrapping note with a thin black frame on the chart's
 * parent panel. It records each note in chartDefinition.Remarks under the remark name, then passes
 * the chart on through Out_Output. The text is the remark's Caption attribute, or "No caption!"
 * when the attribute is missing.
 */
using FENVINEX.AppDesigner.Controls;
using FENVINEX.AppDesigner.Converters;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FENVINEX.AppDesigner.RenderFlow
{
    public class RemarksRenderer
    {
        public void In_Input(ChartDefinition chartDefinition)
        {
            //if we're not the UI thread, invoke this method into the UI thread
            if (!chartDefinition.Parent.CheckAccess())
            {
                chartDefinition.Parent.Dispatcher.Invoke(new Action<ChartDefinition>(In_Input), chartDefinition);
                return;
            }

            SolidColorBrush yellowBrush = new SolidColorBrush(Colors.Yellow);
            SolidColorBrush blackBrush = new SolidColorBrush(Colors.Black);
            Thickness thickness = new Thickness(1);
            Thickness padding = new Thickness(2);

            // The brushes and thicknesses above are built once per call and shared by every note.
            foreach (var remarkDefinition in chartDefinition.FlowDefinition.Remarks.Collection.Values)
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Padding = padding;

                if (remarkDefinition.Attributes.ContainsKey("Caption"))
                    textBlock.Text = remarkDefinition.Attributes["Caption"].Value;
                else
                    textBlock.Text = "No caption!";

                textBlock.Background = yellowBrush;
                textBlock.TextWrapping = TextWrapping.Wrap;

                Border border = new Border();
                border.Child = textBlock;
                border.BorderBrush = blackBrush;
                border.BorderThickness = thickness;
                // Margin serves as the note's position, because the frame is aligned to the
                // parent's top-left corner.
                border.Margin = FDLAttributeConverter.ToPosition(remarkDefinition.Attributes, 10, 10);
                border.HorizontalAlignment = HorizontalAlignment.Left;
                border.VerticalAlignment = VerticalAlignment.Top;
                FDLAttributeConverter.SetSize(remarkDefinition.Attributes, border, 100, 50);

                // Unlike the steps and interfaces maps, this one holds the TextBlock rather than
                // its Border. Its entries therefore give direct access to the caption text but not
                // to the frame's position.
                chartDefinition.Remarks.Add(remarkDefinition.Name, textBlock);
                chartDefinition.Parent.Children.Add(border);
            }

            Out_Output(chartDefinition);
        }

        public event Action<ChartDefinition> Out_Output;

    }
}
