/*
 * Draws each step of a flow as a rounded box with a drop shadow on the chart's parent panel. It
 * records each box in chartDefinition.Steps under the step's custom name, then passes the chart on
 * through Out_Output. Sub-flow steps get a gold fill and a two-pixel frame; all other steps get
 * light blue and one pixel. Like the other renderers, it moves itself onto the UI thread before
 * creating and adding any WPF elements.
 */
using FENVINEX.AppDesigner.Controls;
using FENVINEX.AppDesigner.Converters;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using FENVINEX.Helpers;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace FENVINEX.AppDesigner.RenderFlow
{
    public class StepsRenderer
    {
        public void In_Input(ChartDefinition chartDefinition)
        {
            //if we're not the UI thread, invoke this method into the UI thread
            if (!chartDefinition.Parent.CheckAccess())
            {
                chartDefinition.Parent.Dispatcher.Invoke(new Action<ChartDefinition>(In_Input), chartDefinition);
                return;
            }

            // One shadow effect, like the brushes below, is created per call and set on every box.
            var shadowEffect = new DropShadowEffect();
            shadowEffect.ShadowDepth = 4;
            shadowEffect.Color = Colors.Black;
            shadowEffect.Opacity = 0.5;
            shadowEffect.BlurRadius = 4;

            SolidColorBrush goldBrush = new SolidColorBrush(Colors.Gold);
            SolidColorBrush lightBlueBrush = new SolidColorBrush(Colors.LightBlue);
            SolidColorBrush blackBrush = new SolidColorBrush(Colors.Black);
            Thickness thinThickness = new Thickness(1);
            Thickness thickThickness = new Thickness(2);
            CornerRadius cornerRadius = new CornerRadius(4);

            foreach (var stepdefinition in chartDefinition.FlowDefinition.Steps.Collection.Values)
            {
                TextBlock textBlock = new TextBlock();
                // When the custom name differs from the type name, both are joined as "Type =>
                // Custom" before SplitCamelCase runs on the whole string; otherwise only the type
                // name is passed through it.
                if (stepdefinition.TypeName != stepdefinition.CustomName)
                    textBlock.Text = (stepdefinition.TypeName + " => " + stepdefinition.CustomName).SplitCamelCase();
                    else
                    textBlock.Text = (stepdefinition.TypeName).SplitCamelCase();

                textBlock.TextWrapping = TextWrapping.Wrap;
                textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock.VerticalAlignment = VerticalAlignment.Center;

                Border border = new Border();
                if (stepdefinition.IsSubFlowStep)
                {
                    border.Background = goldBrush;
                    border.BorderThickness = thickThickness;
                }
                else
                {
                    border.Background = lightBlueBrush;
                    border.BorderThickness = thinThickness;
                }
                border.Child = textBlock;
                border.BorderBrush = blackBrush;
                border.CornerRadius = cornerRadius;
                border.Margin = FDLAttributeConverter.ToPosition(stepdefinition.Attributes, 10, 10);
                border.HorizontalAlignment = HorizontalAlignment.Left;
                border.VerticalAlignment = VerticalAlignment.Top;
                // WiresRenderer computes wire ends from Width and Height. These stay NaN in WPF
                // unless SetSize sets them, so the size set here feeds the wire geometry.
                FDLAttributeConverter.SetSize(stepdefinition.Attributes, border, 100, 50);
                border.Effect = shadowEffect;

                // The box is keyed by CustomName, not TypeName, so a wire's Source.Step or
                // Target.Step must match the custom name for WiresRenderer to find this box.
                chartDefinition.Steps.Add(stepdefinition.CustomName, border);
                chartDefinition.Parent.Children.Add(border);
            }

            Out_Output(chartDefinition);
        }

        public event Action<ChartDefinition> Out_Output;

    }
}
