/*
 * Draws each wire of a flow as a straight dark-cyan line with an arrowhead at the target, on the
 * chart's parent panel. It takes its boxes from chartDefinition.Interfaces and
 * chartDefinition.Steps, so InterfacesRenderer and StepsRenderer must run on the same chart first.
 * Each end comes from a box's Margin (its top-left corner), Width and Height: either at an edge
 * named in the wire's attributes, or chosen from how the two boxes sit relative to each other.
 * Unlike the other renderers it raises no event, so it ends the chain.
 */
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
                // Invoke blocks until the UI thread has run the call, and the return stops this
                // thread from drawing as well.
                chartDefinition.Parent.Dispatcher.Invoke(new Action<ChartDefinition>(In_Input), chartDefinition);
                return;
            }


            foreach (var wire in chartDefinition.FlowDefinition.Wires.Collection)
            {
                Border sourceBorder = null;
                Border targetBorder = null;
                // A source step named "In" is looked up first as an interface pin; if no interface
                // has that pin, "In" is then tried as a step name.
                if (wire.Source.Step == "In" && chartDefinition.Interfaces.ContainsKey(wire.Source.Pin))
                    sourceBorder = chartDefinition.Interfaces[wire.Source.Pin];
                else if (chartDefinition.Steps.ContainsKey(wire.Source.Step))
                    sourceBorder = chartDefinition.Steps[wire.Source.Step];

                // Likewise, a target step named "Out" is tried as an interface pin before falling
                // back to the steps map.
                if (wire.Target.Step == "Out" && chartDefinition.Interfaces.ContainsKey(wire.Target.Pin))
                    targetBorder = chartDefinition.Interfaces[wire.Target.Pin];
                else if (chartDefinition.Steps.ContainsKey(wire.Target.Step))
                    targetBorder = chartDefinition.Steps[wire.Target.Step];

                // A wire whose source or target cannot be found is skipped without any message.
                if (sourceBorder != null && targetBorder != null)
                {

                    Line line = new Line();
                    line.Stroke = Brushes.DarkCyan;

                    // A named SourceEdge puts the start at the middle of that edge. A value other
                    // than Left, Top, Right or Bottom leaves X1 and Y1 at their default of 0.
                    if (wire.Attributes.ContainsKey("SourceEdge"))
                    {
                        string sourceEdge = wire.Attributes["SourceEdge"].Value;

                        if (sourceEdge == "Left")
                        {
                            line.X1 = sourceBorder.Margin.Left;
                            line.Y1 = sourceBorder.Margin.Top + sourceBorder.Height / 2;
                        }
                        else if (sourceEdge == "Top")
                        {
                            line.X1 = sourceBorder.Margin.Left + sourceBorder.Width / 2;
                            line.Y1 = sourceBorder.Margin.Top;
                        }
                        else if (sourceEdge == "Right")
                        {
                            line.X1 = sourceBorder.Margin.Left + sourceBorder.Width;
                            line.Y1 = sourceBorder.Margin.Top + sourceBorder.Height / 2;
                        }
                        else if (sourceEdge == "Bottom")
                        {
                            line.X1 = sourceBorder.Margin.Left + sourceBorder.Width / 2;
                            line.Y1 = sourceBorder.Margin.Top + sourceBorder.Height;
                        }
                    }
                    else
                    {
                        // Without a SourceEdge, each axis is chosen on its own by comparing the
                        // two boxes' margins: the start goes on the facing side, or in the middle
                        // when the boxes line up. Example: a source at left 10, top 10, size 100
                        // by 50, and a target at left 200, top 10, give X1 = 10 + 100 = 110 and,
                        // since the tops are equal, Y1 = 10 + 50 / 2 = 35.
                        if (sourceBorder.Margin.Left == targetBorder.Margin.Left)
                            line.X1 = sourceBorder.Margin.Left + sourceBorder.Width / 2;
                        else if (sourceBorder.Margin.Left < targetBorder.Margin.Left)
                            line.X1 = sourceBorder.Margin.Left + sourceBorder.Width;
                        else
                            line.X1 = sourceBorder.Margin.Left;

                        if (sourceBorder.Margin.Top == targetBorder.Margin.Top)
                            line.Y1 = sourceBorder.Margin.Top + sourceBorder.Height / 2;
                        else if (sourceBorder.Margin.Top < targetBorder.Margin.Top)
                            line.Y1 = sourceBorder.Margin.Top + sourceBorder.Height;
                        else
                            line.Y1 = sourceBorder.Margin.Top;

                    }

                    // targetEdge outlives the end-point calculation because it also decides which
                    // way the arrowhead opens.
                    string targetEdge;
                    if (wire.Attributes.ContainsKey("TargetEdge"))
                    {
                        targetEdge = wire.Attributes["TargetEdge"].Value;

                        // These are the same edge midpoints as for the source. An unrecognized
                        // value leaves X2 and Y2 at 0 and adds no arrowhead sides.
                        if (targetEdge == "Left")
                        {
                            line.X2 = targetBorder.Margin.Left;
                            line.Y2 = targetBorder.Margin.Top + targetBorder.Height / 2;
                        }
                        else if (targetEdge == "Top")
                        {
                            line.X2 = targetBorder.Margin.Left + targetBorder.Width / 2;
                            line.Y2 = targetBorder.Margin.Top;
                        }
                        else if (targetEdge == "Right")
                        {
                            line.X2 = targetBorder.Margin.Left + targetBorder.Width;
                            line.Y2 = targetBorder.Margin.Top + targetBorder.Height / 2;
                        }
                        else if (targetEdge == "Bottom")
                        {
                            line.X2 = targetBorder.Margin.Left + targetBorder.Width / 2;
                            line.Y2 = targetBorder.Margin.Top + targetBorder.Height;
                        }
                    }
                    else
                    {
                        // The horizontal comparison picks a first edge, and the vertical
                        // comparison below overrides it whenever the tops differ.
                        targetEdge = "Left";
                        if (sourceBorder.Margin.Left == targetBorder.Margin.Left)
                        {
                            line.X2 = line.X1;
                            if (line.Y2 > line.Y1)
                                targetEdge = "Top";
                            else
                                targetEdge = "Bottom";
                        }
                        else if (sourceBorder.Margin.Left < targetBorder.Margin.Left)
                            line.X2 = targetBorder.Margin.Left;
                        else
                        {
                            line.X2 = targetBorder.Margin.Left + targetBorder.Width;
                            targetEdge = "Right";
                        }


                        // Continuing the example: lefts 10 < 200 gave X2 = 200 and edge Left.
                        // Equal tops give Y2 = Y1 = 35, and since 200 is not less than 110 the
                        // edge stays Left, so the line runs from (110, 35) to (200, 35).
                        if (sourceBorder.Margin.Top == targetBorder.Margin.Top)
                        {
                            line.Y2 = line.Y1;
                            if (line.X2 < line.X1)
                            {
                                targetEdge = "Right";
                            }
                        }
                        else if (sourceBorder.Margin.Top < targetBorder.Margin.Top)
                        {
                            line.Y2 = targetBorder.Margin.Top;
                            targetEdge = "Top";
                        }
                        else
                        {
                            line.Y2 = targetBorder.Margin.Top + targetBorder.Height;
                            targetEdge = "Bottom";
                        }
                    }
                    // Left and top alignment make the line's coordinates relative to the parent's
                    // top-left corner, the same origin as the boxes' margins.
                    line.HorizontalAlignment = HorizontalAlignment.Left;
                    line.VerticalAlignment = VerticalAlignment.Top;
                    line.StrokeThickness = 2;

                    // The line is added after whatever the panel already holds, so with equal
                    // ZIndex it draws above those elements.
                    chartDefinition.Parent.Children.Add(line);

                    // The arrowhead points run from the tip to two corners 8 units out on the side
                    // beyond the target edge, then back to the tip. For edge Left and tip (200,
                    // 35), the corners are (192, 27) and (192, 43).
                    PolyLineSegment polyLineSegment = new PolyLineSegment();
                    polyLineSegment.Points.Add(new Point(line.X2, line.Y2));
                    if (targetEdge == "Left")
                    {
                        polyLineSegment.Points.Add(new Point(line.X2 - 8, line.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(line.X2 - 8, line.Y2 + 8));
                    }
                    else if (targetEdge == "Right")
                    {
                        polyLineSegment.Points.Add(new Point(line.X2 + 8, line.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(line.X2 + 8, line.Y2 + 8));
                    }
                    else if (targetEdge == "Top")
                    {
                        polyLineSegment.Points.Add(new Point(line.X2 - 8, line.Y2 - 8));
                        polyLineSegment.Points.Add(new Point(line.X2 + 8, line.Y2 - 8));
                    }
                    else if (targetEdge == "Bottom")
                    {
                        polyLineSegment.Points.Add(new Point(line.X2 - 8, line.Y2 + 8));
                        polyLineSegment.Points.Add(new Point(line.X2 + 8, line.Y2 + 8));
                    }
                    polyLineSegment.Points.Add(new Point(line.X2, line.Y2));

                    PathFigure pathFigure = new PathFigure();
                    pathFigure.Segments.Add(polyLineSegment);
                    PathGeometry pathGeometry = new PathGeometry();
                    pathGeometry.Figures.Add(pathFigure);

                    Path path = new Path();
                    path.Data = pathGeometry;
                    // The head is filled with the line's colour so head and shaft match.
                    path.Fill = Brushes.DarkCyan;
                    chartDefinition.Parent.Children.Add(path);
                }

            }


        }
    }
}
