/*
 * Draws each interface of a flow as a rounded, light-green box labelled with its name on the
 * chart's parent panel. It records each box in chartDefinition.Interfaces under the interface
 * name, then passes the chart on through Out_Output. WiresRenderer later finds wire ends that
 * start at "In" or end at "Out" by looking up their pin names in that map.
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
    public class InterfacesRenderer
    {
        public void In_Input(ChartDefinition chartDefinition)
        {
            // Off the UI thread, the method re-runs itself through the panel's Dispatcher, which
            // blocks until that call is done; the return keeps Out_Output from firing a second
            // time.
            if (!chartDefinition.Parent.CheckAccess())
            {
                chartDefinition.Parent.Dispatcher.Invoke(new Action<ChartDefinition>(In_Input), chartDefinition);
                return;
            }
            else
            {
                SolidColorBrush blackBrush = new SolidColorBrush(Colors.Black);
                SolidColorBrush lightGreenBrush = new SolidColorBrush(Colors.LightGreen);
                Thickness thickness = new Thickness(2);
                CornerRadius cornerRadius = new CornerRadius(8);
                foreach (var interfaceDefinition in chartDefinition.FlowDefinition.Interfaces.Collection.Values)
                {
                    TextBlock textBlock = new TextBlock();
                    textBlock.Text = interfaceDefinition.Name;
                    textBlock.TextWrapping = TextWrapping.NoWrap;

                    Border border = new Border();
                    border.Child = textBlock;
                    border.BorderBrush = blackBrush;
                    border.Background = lightGreenBrush;
                    border.BorderThickness = thickness;
                    border.CornerRadius = cornerRadius;
                    // With left and top alignment the margin acts as the box's position inside the
                    // parent, and WiresRenderer computes wire ends from these margins.
                    border.Margin = FDLAttributeConverter.ToPosition(interfaceDefinition.Attributes, 10, 50);
                    border.HorizontalAlignment = HorizontalAlignment.Left;
                    border.VerticalAlignment = VerticalAlignment.Top;
                    FDLAttributeConverter.SetSize(interfaceDefinition.Attributes, border, 100, 25);

                    chartDefinition.Interfaces.Add(interfaceDefinition.Name, border);
                    chartDefinition.Parent.Children.Add(border);
                }
            }

            Out_Output(chartDefinition);
        }

        public event Action<ChartDefinition> Out_Output;

    }
}
