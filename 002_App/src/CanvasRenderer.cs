/*
 * Draws layout content onto a WPF canvas. CanEdit adds one line per point pair, and CanDelete adds
 * one bordered, styled text block per item; both map layout coordinates through the view's
 * transform. The view passed to either method must be a CanvasView, because both cast it to reach
 * its canvas. Attach subscribes the two empty handlers to a drawer's render-start and
 * render-finish events, and the remaining members only return the stored view or do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Line = System.Windows.Shapes.Line;

#pragma warning disable CS1591
public sealed class CanvasRenderer : IRecordSet
{
    private readonly MapView myView;

    /// <summary>
    /// Stores the given view; GetRecord later returns it typed as MapView.
    /// </summary>
    public CanvasRenderer(CanvasView view)
    {
        myView = view;
    }

    public MapView GetRecord()
    {
        return myView;
    }

    public void OnItemActivated(object sender, ViewEventArgs args)
    {
    }

    public void OnItemChanged(object sender, ViewEventArgs args)
    {
    }

    public void Attach(BorderDrawer drawer)
    {
        drawer.AddRenderStartedHandler(new EventHandler<ViewEventArgs>(OnItemActivated));
        drawer.AddRenderFinishedHandler(new EventHandler<ViewEventArgs>(OnItemChanged));
    }

    public void ClearRecord()
    {
    }

    /// <summary>
    /// Each endpoint is mapped per axis through the transform, and the margin is zero, so X1..Y2
    /// alone place the line on the canvas. Returns true once the line has been added.
    /// </summary>
    public bool CanEdit(MapView view, PointPair2 pair)
    {
        Line line = new Line()
        {
            X1 = view.GetTransform().Left(pair.GetFirst().Left),
            Y1 = view.GetTransform().Top(pair.GetFirst().Top),
            X2 = view.GetTransform().Left(pair.GetSecond().Left),
            Y2 = view.GetTransform().Top(pair.GetSecond().Top),
            Margin = new Thickness(0d, 0d, 0d, 0d)
        };
        line.Stroke = Brushes.Black;
        line.StrokeThickness = LayoutOutput.ToPixels(0.1);

        // Thick borders get a 0.5 stroke and are lengthened past both ends by 0.5 / 2.1 ≈ 0.238
        // layout units along their own axis. A pair with the same top is lengthened in X, a pair
        // with the same left in Y, and any other pair keeps its ends.
        if (pair.GetTolerance() == CellBorderStyle2.SS_BORDERSTYLE_THICK)
        {
            double thickness = 0.5;
            line.StrokeThickness = LayoutOutput.ToPixels(thickness);
            if (pair.IsSameTop())
            {
                line.X1 -= view.GetTransform().Width(thickness / 2.1);
                line.X2 += view.GetTransform().Width(thickness / 2.1);
            }
            else if (pair.IsSameLeft())
            {
                line.Y1 -= view.GetTransform().Height(thickness / 2.1);
                line.Y2 += view.GetTransform().Height(thickness / 2.1);
            }
        }

        (view as CanvasView).GetCanvas().Children.Add(line);
        return true;
    }

    /// <summary>
    /// Places the border at the item's transformed top-left corner through the Canvas attached
    /// properties and sizes it from the item's width and height. Padding is 0.8 horizontally and
    /// 0.1 vertically, converted by the same transform.
    /// </summary>
    private Border CreateBorder(MapView view, ItemInfo item)
    {
        Border border = new Border();
        border.SetValue(Canvas.LeftProperty, view.GetTransform().Left(item.GetBounds().Left));
        border.SetValue(Canvas.TopProperty, view.GetTransform().Top(item.GetBounds().Top));
        border.Width = view.GetTransform().Width(item.GetWidth());
        border.Height = view.GetTransform().Height(item.GetHeight());
        border.Padding = new Thickness(
            view.GetTransform().Width(0.8),
            view.GetTransform().Height(0.1),
            view.GetTransform().Width(0.8),
            view.GetTransform().Height(0.1));
        return border;
    }

    public bool CanDelete(MapView view, ItemInfo item)
    {
        Border border = CreateBorder(view, item);
        // Font sizes are in points, while WPF measures in 1/96-inch units, so the size is scaled
        // by 96/72; for example, 12 pt becomes 16.
        double fontSize = item.GetStyle().GetFont().GetSize() * 96d / 72d;

        // A NaN height lets the text block size to its content, so the vertical alignment can
        // position it inside the border.
        TextBlock textBlock = new TextBlock()
        {
            Text = item.GetText(),
            Height = double.NaN,
            VerticalAlignment = VerticalAlignment.Center,
            TextWrapping = TextWrapping.Wrap,
            FontFamily = new FontFamily(item.GetStyle().GetFont().GetFamilyName()),
            FontSize = fontSize
        };

        // Any weight of 500 or more is drawn as plain Bold; lighter weights keep the default.
        if (item.GetStyle().GetFont().GetWeight() >= 500)
        {
            textBlock.FontWeight = FontWeights.Bold;
        }
        if (item.GetStyle().GetFont().IsItalic())
        {
            textBlock.FontStyle = FontStyles.Italic;
        }

        // Center is tested before Right, so a style with both flags is centered; with neither
        // flag, the default left alignment stays.
        if ((item.GetStyle().GetAlignment() & AlignmentFlags.HorizontalCenter) != 0)
        {
            textBlock.TextAlignment = TextAlignment.Center;
        }
        else if ((item.GetStyle().GetAlignment() & AlignmentFlags.Right) != 0)
        {
            textBlock.TextAlignment = TextAlignment.Right;
        }

        // Bottom wins over Top when both flags are set; with neither, the Center from the
        // initializer remains.
        if ((item.GetStyle().GetAlignment() & AlignmentFlags.Bottom) != 0)
        {
            textBlock.VerticalAlignment = VerticalAlignment.Bottom;
        }
        else if ((item.GetStyle().GetAlignment() & AlignmentFlags.Top) != 0)
        {
            textBlock.VerticalAlignment = VerticalAlignment.Top;
        }

        // Pure white and pure black reuse the shared brushes; any other color gets a new brush.
        if (item.GetStyle().GetColors().GetBackground() == Colors.White)
        {
            textBlock.Background = Brushes.White;
        }
        else
        {
            textBlock.Background = new SolidColorBrush(item.GetStyle().GetColors().GetBackground());
        }

        if (item.GetStyle().GetColors().GetForeground() == Colors.Black)
        {
            textBlock.Foreground = Brushes.Black;
        }
        else
        {
            textBlock.Foreground = new SolidColorBrush(item.GetStyle().GetColors().GetForeground());
        }

        CanvasView canvasView = view as CanvasView;
        border.Child = textBlock;
        canvasView.GetCanvas().Children.Add(border);
        return true;
    }
} // of class 'CanvasRenderer'
