/*
 * Hosts one drawn rectangle as a WPF element. The constructor draws a 1-unit black outline with no
 * fill into a DrawingVisual, and the two overrides expose that visual so WPF can render it.
 */
using System;
using System.Windows;
using System.Windows.Media;

public sealed class RectangleVisualHost : FrameworkElement
{
    private VisualCollection visuals;

    public RectangleVisualHost(Rect bounds)
    {
        // Passing this makes the element the parent of the visuals it holds.
        visuals = new VisualCollection(this);
        visuals.Add(CreateRectangleVisual(bounds));
    }

    protected override int VisualChildrenCount
    {
        get { return visuals.Count; }
    }

    private Visual CreateRectangleVisual(Rect bounds)
    {
        DrawingVisual visual = new DrawingVisual();
        using (DrawingContext context = visual.RenderOpen())
        {
            context.DrawRectangle(null, new Pen(Brushes.Black, 1d), bounds);
        }
        return visual;
    }

    protected override Visual GetVisualChild(int index)
    {
        if (index < 0 || index >= visuals.Count)
        {
            throw new ArgumentOutOfRangeException();
        }
        return visuals[index];
    }
}
