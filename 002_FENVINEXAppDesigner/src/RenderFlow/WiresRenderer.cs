using FENVINEX.AppDesigner.Controls;
using FENVINEX.AppDesigner.Converters;
using FENVINEX.AppDesigner.DataTypes;
using FENVINEX.DataTypes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace FENVINEX.AppDesigner.RenderFlow
{
    public class WiresRenderer
    {
        public void In_Input(ChartDefinition chartDefinition)
        {
            //if we're not the UI thread, invoke this method into the UI thread
            if (!chartDefinition.Parent.CheckAccess())
            {
                // Synchronous marshal onto the UI thread, then return.
                chartDefinition.Parent.Dispatcher.Invoke(new Action<ChartDefinition>(In_Input), chartDefinition);
                return;
            }


            foreach (var wire in chartDefinition.FlowDefintion.Wires.Collection)
            {
                Border targetBorder = null;
                Border sourceBorder = null;
                // Step "In" means the wire starts at an input interface pin; otherwise the step
                // name is looked up among steps.
                if (wire.Source.Step == "In" && chartDefinition.Interfaces.ContainsKey(wire.Source.Pin))
                    targetBorder = chartDefinition.Interfaces[wire.Source.Pin];
                else if (chartDefinition.Steps.ContainsKey(wire.Source.Step))
                    targetBorder = chartDefinition.Steps[wire.Source.Step];

                // Step "Out" means the wire ends at an output interface pin.
                if (wire.Target.Step == "Out" && chartDefinition.Interfaces.ContainsKey(wire.Target.Pin))
                    sourceBorder = chartDefinition.Interfaces[wire.Target.Pin];
                else if (chartDefinition.Steps.ContainsKey(wire.Target.Step))
                    sourceBorder = chartDefinition.Steps[wire.Target.Step];

                // Wires whose endpoints match no drawn box are skipped without error.
                if (targetBorder != null && sourceBorder != null)
                {

                    Line linie = new Line();
                    linie.Stroke = Brushes.DarkCyan;

                    // An explicit SourceEdge picks the midpoint of that side; an unknown value
                    // leaves X1,Y1 at 0.
                    if (wire.Attributes.ContainsKey("SourceEdge"))
                    {
                        string sourceEdge = wire.Attributes["SourceEdge"].Value;

                        if (sourceEdge == "Left")
                        {
                            linie.X1 = targetBorder.Margin.Left;
                            // Width and Height must be set by SetSize; if they are NaN the line
                            // coordinates become NaN.
                            linie.Y1 = targetBorder.Margin.Top + targetBorder.Height / 2;
                        }
                        else if (sourceEdge == "Top")
                        {
                            linie.X1 = targetBorder.Margin.Left + targetBorder.Width / 2;
                            linie.Y1 = targetBorder.Margin.Top;
                        }
                        else if (sourceEdge == "Right")
                        {
                            linie.X1 = targetBorder.Margin.Left + targetBorder.Width;
                            linie.Y1 = targetBorder.Margin.Top + targetBorder.Height / 2;
                        }
                        else if (sourceEdge == "Bottom")
                        {
                            linie.X1 = targetBorder.Margin.Left + targetBorder.Width / 2;
                            linie.Y1 = targetBorder.Margin.Top + targetBorder.Height;
                        }
                    }
                    else
                    {
                        // With no SourceEdge, the start side faces the other box: same left edge
                        // uses the centre, box to the left uses its right edge, otherwise its left
                        // edge.
                        if (targetBorder.Margin.Left == sourceBorder.Margin.Left)
                            linie.X1 = targetBorder.Margin.Left + targetBorder.Width / 2;
                        else if (targetBorder.Margin.Left < sourceBorder.Margin.Left)
                            linie.X1 = targetBorder.Margin.Left + targetBorder.Width;
                        else
                            linie.X1 = targetBorder.Margin.Left;

                        // Same rule vertically: equal tops use the middle, a higher box uses its
                        // bottom edge.
                        if (targetBorder.Margin.Top == sourceBorder.Margin.Top)
                            linie.Y1 = targetBorder.Margin.Top + targetBorder.Height / 2;
                        else if (targetBorder.Margin.Top < sourceBorder.Margin.Top)
                            linie.Y1 = targetBorder.Margin.Top + targetBorder.Height;
                        else
                            linie.Y1 = targetBorder.Margin.Top;

                    }

                    // targetEdge records which side the arrow enters, and that decides the
                    // arrowhead's direction.
                    string targetEdge;
                    if (wire.Attributes.ContainsKey("TargetEdge"))
                    {
                        targetEdge = wire.Attributes["TargetEdge"].Value;

                        if (targetEdge == "Left")
                        {
                            linie.X2 = sourceBorder.Margin.Left;
                            linie.Y2 = sourceBorder.Margin.Top + sourceBorder.Height / 2;
                        }
                        else if (targetEdge == "Top")
                        {
                            linie.X2 = sourceBorder.Margin.Left + sourceBorder.Width / 2;
                            linie.Y2 = sourceBorder.Margin.Top;
                        }
                        else if (targetEdge == "Right")
                        {
                            linie.X2 = sourceBorder.Margin.Left + sourceBorder.Width;
                            linie.Y2 = sourceBorder.Margin.Top + sourceBorder.Height / 2;
                        }
                        else if (targetEdge == "Bottom")
                        {
                            linie.X2 = sourceBorder.Margin.Left + sourceBorder.Width / 2;
                            linie.Y2 = sourceBorder.Margin.Top + sourceBorder.Height;
                        }
                    }
                    else
                    {
                        // Left is the default entry side, overridden below as the positions
                        // dictate.
                        targetEdge = "Left";
                        if (targetBorder.Margin.Left == sourceBorder.Margin.Left)
                        {
                            linie.X2 = linie.X1;
                            // Y2 is still 0 here because it is only set further down, so this test
                            // compares against 0, not the final end point.
                            if (linie.Y2 > linie.Y1)
                                targetEdge = "Top";
                            else
                                targetEdge = "Bottom";
                        }
                        else if (targetBorder.Margin.Left < sourceBorder.Margin.Left)
                            linie.X2 = sourceBorder.Margin.Left;
                        else
                        {
                            linie.X2 = sourceBorder.Margin.Left + sourceBorder.Width;
                            targetEdge = "Right";
                        }


                        // The vertical test runs after the horizontal one and overwrites
                        // targetEdge, so Top or Bottom wins whenever the tops differ.
                        if (targetBorder.Margin.Top == sourceBorder.Margin.Top)
                        {
                            // For equal tops the line is horizontal, and when it runs right to
                            // left it enters on the Right side.
                            linie.Y2 = linie.Y1;
                            if (linie.X2 < linie.X1)
                            {
                                targetEdge = "Right";
                            }
                        }
                        else if (targetBorder.Margin.Top < sourceBorder.Margin.Top)
                        {
                            linie.Y2 = sourceBorder.Margin.Top;
                            targetEdge = "Top";
                        }
                        else
                        {
                            linie.Y2 = sourceBorder.Margin.Top + sourceBorder.Height;
                            targetEdge = "Bottom";
                        }
                    }
                    linie.HorizontalAlignment = HorizontalAlignment.Left;
                    linie.VerticalAlignment = VerticalAlignment.Top;
                    linie.StrokeThickness = 2;

                    // The line is added before the arrowhead so the head draws on top of it.
                    chartDefinition.Parent.Children.Add(linie);

                    // The arrowhead is a closed triangle from the end point: for a Left entry with
                    // end at 100,50 the corners are 100,50, 92,42, 92,58 and back to 100,50.
                    PolyLineSegment polyLineSegment = new PolyLineSegment();
                    polyLineSegment.Points.Add(new Point(linie.X2, linie.Y2));
                    if (targetEdge == "Left")
                    {
                        polyLineSegment.Points.Add(new Point(linie.X2 - 8, linie.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(linie.X2 - 8, linie.Y2 + 8));
                    }
                    else if (targetEdge == "Right")
                    {
                        polyLineSegment.Points.Add(new Point(linie.X2 + 8, linie.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(linie.X2 + 8, linie.Y2 + 8));
                    }
                    else if (targetEdge == "Top")
                    {
                        polyLineSegment.Points.Add(new Point(linie.X2 - 8, linie.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(linie.X2 + 8, linie.Y2 - 8));
                    }
                    else if (targetEdge == "Bottom")
                    {
                        polyLineSegment.Points.Add(new Point(linie.X2 - 8, linie.Y2 + 8));
                        polyLineSegment.Points.Add(new Point(linie.X2 + 8, linie.Y2 + 8));
                    }
                    // Repeating the tip point closes the triangle so Fill covers it.
                    polyLineSegment.Points.Add(new Point(linie.X2, linie.Y2));

                    PathFigure pathFigure = new PathFigure();
                    pathFigure.Segments.Add(polyLineSegment);
                    PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.Figures.Add(pathFigure);

                    Path path = new Path();
                    path.Data = pathGeometry;
                    path.Fill = Brushes.DarkCyan;
                    chartDefinition.Parent.Children.Add(path);
                }

            }


        }
    }
}
