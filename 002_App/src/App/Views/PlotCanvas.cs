/*
 * Draws survey items from the pending request list onto a WPF canvas and handles zoom and
 * zoom-window mouse interaction. Plot coordinates map to pixels through Scale, CenterX/CenterY and
 * a pixel origin at the middle of the control. Plot X runs down the screen and plot Y to the left,
 * unless the axes setting is Inverted. Each OnRender calls RenderAll, which runs ComputeExtent
 * (through FitAll when zoom is automatic) to gather bounds, symbol scales and the typeface. It
 * then draws each item by category and adds sample ellipse and vector symbols. Mouse and wheel
 * handlers change Scale and the center and request a redraw; a zoom-window drag builds
 * selectionRect while the mouse moves and applies it on release.
 */
using System;

using Zalsatra.Core.BaseTypes;

namespace App.Views {
public sealed partial class PlotCanvas : System.Windows.Controls.Canvas {
    /// <summary>
    /// Builds the pen table first, because GetPen indexes it during every render, then makes the
    /// canvas focusable and stretched and wires mouse and size events; the origin stays at 0,0
    /// until the first SizeChanged event centers it.
    /// </summary>
    public PlotCanvas () {
        InitPens ();

        base.Focusable = true;
        // Transparent brushes are skipped by HitTest.
        base.Background = System.Windows.Media.Brushes.White;
        base.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
        base.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

        base.SizeChanged += HandleSizeChanged;
        base.MouseDown += HandleMouseDown;
        base.MouseUp += HandleMouseUp;
        base.MouseMove += HandleMouseMove;
        base.MouseWheel += HandleMouseWheel;
    }

    // colors and styles for networks
    private static System.Windows.Media.Color[] colors = new System.Windows.Media.Color[] {
        System.Windows.Media.Color.FromRgb(0, 0, 0),
        System.Windows.Media.Color.FromRgb(255, 0, 0),
        System.Windows.Media.Color.FromRgb(0, 128, 0),
        System.Windows.Media.Color.FromRgb(0, 0, 255),
        System.Windows.Media.Color.FromRgb(116, 116, 116), // 50%
    };
    /// <summary>
    /// Factor applied per zoom step: ZoomIn multiplies Scale by it, ZoomOut divides by it, and
    /// ZoomAt raises it to the step count, so with 2.0 three wheel notches give a factor of 8.
    /// </summary>
    private double                   zoomStep         = 2.0;  // zoom increment
    /// <summary>
    /// Chooses what a mouse press does in HandleMouseDown: zoom in, zoom out, or start a
    /// zoom-window drag.
    /// </summary>
    private ToolMode          toolMode;
    /// <summary>
    /// When false, every render refits the view to all items through FitAll; each zoom method sets
    /// it to true, so the user's Scale and center survive later renders.
    /// </summary>
    private bool              manualZoom;

    /// <summary>
    /// The first index is the item's format (0 to 4, matching colors) and the second is its mode (0
    /// Solid, 1 Dash, 2 Dot, 3 DashDot).
    /// </summary>
    private System.Windows.Media.Pen  [,]     pens;   // four different pen styles for each of the five layers
    /// <summary>
    /// True between a zoom-window press and its release; HandleMouseUp acts only while it is set,
    /// and HandleMouseMove also needs a start point.
    /// </summary>
    private bool              dragging;
    /// <summary>
    /// Press position in canvas pixels; when it has no value, HandleMouseMove draws no rectangle.
    /// </summary>
    private System.Nullable<System.Windows.Point> dragStart;
    private System.Nullable<System.Windows.Point> dragEnd;
    /// <summary>
    /// Rubber-band rectangle child; a new one replaces the old one on each mouse move, and
    /// ZoomToRect removes it.
    /// </summary>
    private RectangleVisualHost                 selectionVisual;

    // scale and plot coordinates of the view center
    public double Scale;
    /// <summary>
    /// Plot point drawn at the pixel origin (originX, originY).
    /// </summary>
    public double CenterX;
    public double CenterY;

    /// <summary>
    /// Each ToScreen call sets these to 1 for normal axes and -1 for inverted ones.
    /// </summary>
    private double directionX;
    private double directionY;

    // margin around the drawing in pixels
    private int margin = 40;
    /// <summary>
    /// Screen rectangle inside the border that FitAll and ZoomToRect fit the data into; only
    /// ComputeExtent with the Screen flag updates it.
    /// </summary>
    private System.Windows.Rect plotArea;
    /// <summary>
    /// Static sizes used in place of fixed pixel counts when drawing without the Screen flag:
    /// marker arms, label offsets and arrow heads are multiplied by them.
    /// </summary>
    private static double scaleX;
    private static double scaleY;

    public ToolMode GetToolMode () {
        return toolMode;
    }
    /// <summary>
    /// Only stores the mode; it takes effect on the next mouse press.
    /// </summary>
    public void SetToolMode (ToolMode value) {
        toolMode = value;
    }
    public bool GetManualZoom () {
        return manualZoom;
    }
    public void SetManualZoom (bool value) {
        manualZoom = value;
    }
    public double GetZoomStep () {
        return zoomStep;
    }
    /// <summary>
    /// Takes effect on the next zoom; a value of 1 leaves Scale unchanged, and a value below 1
    /// swaps the effect of zooming in and out.
    /// </summary>
    public void SetZoomStep (double value) {
        zoomStep = value;
    }

    // on a mouse drag sequence
    private bool IsDragging () {
        return dragging;
    }
    private void SetDragging (bool value) {
        dragging = value;
    }
    private System.Nullable<System.Windows.Point> GetDragStart () {
        return dragStart;
    }
    private void SetDragStart (System.Nullable<System.Windows.Point> value) {
        dragStart = value;
    }
    private System.Nullable<System.Windows.Point> GetDragEnd () {
        return dragEnd;
    }
    private void SetDragEnd (System.Nullable<System.Windows.Point> value) {
        dragEnd = value;
    }

    // creates the pens for every layer and line style
    public void InitPens () {
        int layer, i;
        System.Windows.Media.DashStyle dashStyle;

        // Allocates 5 layers by 4 styles, matching the five colors; each pen is 1.0 wide and drawn
        // in its layer's color.
        pens = new System.Windows.Media.Pen [5, 4];
        for (layer = 0; layer < 5; layer++) {
            for (i = 0; i < 4; i++) {                           // four style for each layer
                // Style 0 keeps Solid, and styles 1, 2 and 3 override it below.
                dashStyle = System.Windows.Media.DashStyles.Solid;
                if (i == 1) dashStyle = System.Windows.Media.DashStyles.Dash;
                if (i == 2) dashStyle = System.Windows.Media.DashStyles.Dot;
                if (i == 3) dashStyle = System.Windows.Media.DashStyles.DashDot;
                pens[layer,i] = new System.Windows.Media.Pen (new System.Windows.Media.SolidColorBrush (colors[layer]), 1.0);
                pens[layer,i].DashStyle = dashStyle;
                // Round caps give each dash and dot rounded ends.
                pens[layer,i].DashCap = System.Windows.Media.PenLineCap.Round;
            }
        }
    }

    // offset of origin in pixels
    private double originX = 0.0;
    /// <summary>
    /// Pixel position where CenterX/CenterY is drawn; HandleSizeChanged sets it to the middle of
    /// the control.
    /// </summary>
    public double GetOriginX () {
        return originX;
    }
    public void SetOriginX (double value) {
        originX = value;
    }

    // offset of origin in pixels
    private double originY = 0.0;
    public double GetOriginY () {
        return originY;
    }
    public void SetOriginY (double value) {
        originY = value;
    }

    /// <summary>
    /// Invalidates the visual so WPF calls OnRender again; changes to Scale or the center stay
    /// invisible until then.
    /// </summary>
    public void Redraw () {
        base.InvalidateVisual ();
    }

    // draw coordinates are inverted
    private void ToScreen (out double screenX, out double screenY, double plotX, double plotY) {
        double dx, dy;

        // Plot Y maps to screen x with its sign flipped, and plot X maps to screen y, both taken
        // relative to the center and scaled. Example: center 0,0, Scale 2, origin 100,50 and plot
        // point 10,5 give dx -10 and dy 20, so screen 90,70 for normal axes and 110,30 for
        // inverted ones.
        dx = -(plotY - CenterY) * Scale;
        dy =  (plotX - CenterX) * Scale;
        // The axis setting is read on every call, so a change to it shows on the next render with
        // no other state to reset.
        AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
        if (orientation != AxisDirection.Inverted) {
            screenX = GetOriginX () + dx;
            screenY = GetOriginY () + dy;
            directionX = directionY = 1.0;
        } else {
            screenX = GetOriginX () - dx;
            screenY = GetOriginY () - dy;
            directionX = directionY = -1.0;
        }
        return;
    }

    // draw coordinates are inverted
    public void ToPlot (double screenX, double screenY, out double plotX, out double plotY) {
        double dx, dy;

        // Exact inverse of ToScreen: screen 90,70 with origin 100,50 and Scale 2 gives dx 10 and
        // dy 5, so plot 10,5 again; Scale must be nonzero.
        dx =  (screenY - GetOriginY ()) / Scale;
        dy = -(screenX - GetOriginX ()) / Scale;
        AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
        if (orientation != AxisDirection.Inverted) {
            plotX = CenterX + dx;
            plotY = CenterY + dy;
        } else {
            plotX = CenterX - dx;
            plotY = CenterY - dy;
        }
        return;
    }

    /// <summary>
    /// Zooms about the current center rather than the cursor, since CenterX/CenterY are left
    /// untouched.
    /// </summary>
    public void ZoomIn () {
        SetToolMode (ToolMode.ZoomIn);
        SetManualZoom (true);
        Scale *= GetZoomStep ();
        Redraw ();
    }

    /// <summary>
    /// Divides Scale by the zoom step about the current center, so with step 2 a Scale of 4 becomes
    /// 2.
    /// </summary>
    public void ZoomOut () {
        SetToolMode (ToolMode.ZoomIn);
        SetManualZoom (true);
        Scale /= GetZoomStep ();
        Redraw ();
    }

    /// <summary>
    /// Zooms by zoomStep raised to steps while keeping the plot point under the given pixel fixed
    /// on screen; negative steps zoom out, and zero leaves Scale unchanged but still sets manual
    /// zoom and redraws.
    /// </summary>
    public void ZoomAt (int steps, double screenX, double screenY) {
        SetManualZoom (true);
        // With step 2, steps 1 gives 2 and steps -1 gives 0.5.
        double coeff    = System.Math.Pow (GetZoomStep (), steps);
        Scale *= coeff;
        // Shifts the center by the cursor offset times (coeff - 1) over the new Scale, using the
        // axis mapping of ToPlot. Example: Scale 1, origin y 100, cursor y 150 and coeff 2 make
        // Scale 2 and add 25 to CenterX, so the cursor's plot X is CenterX + 50 both before and
        // after.
        double dx =  (screenY - GetOriginY ()) * (coeff - 1.0) / Scale;
        double dy = -(screenX - GetOriginX ()) * (coeff - 1.0) / Scale;
        // Inverted axes reverse the pixel-to-plot direction in ToPlot, so the shift is reversed as
        // well.
        if (AppHost.GetUserSettings().GetDisplaySettings().PlotAxes == AxisDirection.Inverted) {
            dx *= -1.0;
            dy *= -1.0;
        }
        CenterX += dx;
        CenterY += dy;
        Redraw ();
    }

    /// <summary>
    /// Fits the plot region under a pixel rectangle into plotArea; clearing the children first
    /// removes the rubber-band visual.
    /// </summary>
    private void ZoomToRect (System.Windows.Rect rect) {
        ClearChildren ();

        double px1, py1;
        double px2, py2;
        // The top-right and bottom-left corners give the plot bounds of the rectangle, and their
        // midpoint becomes the new center.
        ToPlot (rect.Right, rect.Top,    out px1,  out py1);
        ToPlot (rect.Left,  rect.Bottom, out px2, out py2);

        CenterX = ((px1+px2)/2.0); CenterY = ((py1+py2)/2.0);
        // Plot X runs along the screen height and plot Y along its width, so each plotArea side is
        // divided by the matching plot span, and the smaller ratio keeps the whole rectangle
        // visible. Example: a 400 by 600 pixel area with spans 50 in X and 100 in Y gives min(8,
        // 6) = 6; a span of zero makes its ratio infinite, so Math.Min returns the other.
        Scale = Math.Min((plotArea.Bottom - plotArea.Top) / Math.Abs(px2 - px1), (plotArea.Right - plotArea.Left) / Math.Abs(py2 - py1));
        SetManualZoom (true);
        Redraw ();
    }

    /// <summary>
    /// Recomputes bounds through ComputeExtent, then sets Scale and the center so that all items
    /// fill plotArea; it returns true in every case. When ComputeExtent finds no items, the bounds
    /// and extents from the previous pass are used.
    /// </summary>
    private bool FitAll (System.Windows.Media.DrawingContext dc, RenderFlags flags) {
        ComputeExtent (dc, flags);
        // A span below 1e-08 in either direction, as with a single point, would mean dividing by
        // almost zero, so Scale falls back to 1.
        if (MathUtil.IsNearZero (extentX, 1e-08) || MathUtil.IsNearZero (extentY, 1e-08)) {
            Scale = 1.0;
        } else {
            // Same pairing as ZoomToRect: the plot X extent is set against the pixel height and
            // the plot Y extent against the width; both extents already include symbol padding.
            Scale = Math.Min ((plotArea.Bottom - plotArea.Top) / extentX, (plotArea.Right - plotArea.Left) / extentY);
        }
        CenterX = (maxX + minX) / 2.0;
        CenterY = (maxY + minY) / 2.0;
        return true;
    }

    /// <summary>
    /// Builds a normal-weight, normal-style typeface from the font name in the user's plot font
    /// setting.
    /// </summary>
    private static System.Windows.Media.Typeface CreateTypeface (System.Windows.Media.DrawingContext dc, RenderFlags flags) {
        return new System.Windows.Media.Typeface (
            new System.Windows.Media.FontFamily (AppHost.GetUserSettings().GetDisplaySettings().PlotFont.GetFontName()),
            System.Windows.FontStyles.Normal,
            System.Windows.FontWeights.Normal,
            System.Windows.FontStretches.Normal);
    }

    /// <summary>
    /// Set at the start of every ComputeExtent and read by all label drawing, so a render that
    /// skips ComputeExtent uses the typeface from the last pass.
    /// </summary>
    private System.Windows.Media.Typeface typeface;

    /// <summary>
    /// Absolute plot spans of the current bounds in X and Y.
    /// </summary>
    private double extentX;
    private double extentY;

    /// <summary>
    /// Pixel height and width of the area that ComputeExtent computes after any border is removed.
    /// </summary>
    private double areaHeight;
    private double areaWidth;
    /// <summary>
    /// Plot bounds of all non-legend items, widened by symbol sizes and the legend strip; RenderAll
    /// places legend text and sample symbols from them.
    /// </summary>
    private double minX;
    private double maxX;
    private double minY;
    private double maxY;
    /// <summary>
    /// Normalized pixel rectangle of the current drag; HandleMouseUp passes it to ZoomToRect.
    /// </summary>
    private System.Windows.Rect selectionRect;

    /// <summary>
    /// Largest ellipse axis value and largest vector length among the items; zero means there is no
    /// such item, and RenderAll then draws no sample symbol.
    /// </summary>
    private double maxEllipseSize;
    private double maxVectorLength;
    /// <summary>
    /// Factors from data size to plot size for ellipses, for vectors, and for both together; each
    /// keeps its earlier value when a pass has no ellipse or vector to compute it from.
    /// </summary>
    private double ellipseScale;
    private double vectorScale;
    private double symbolScale;
    /// <summary>
    /// Scratch value holding the plot size that the largest symbol should reach.
    /// </summary>
    private double targetSize;

    /// <summary>
    /// Format and mode copied to the sample symbols: the ellipse format comes from the first
    /// ellipse, and the other three come from the last item of their kind.
    /// </summary>
    private ViewerCommands.LabelAlignment ellipseLayer;
    private ViewerCommands.LabelAlignment vectorLayer;
    private ViewerCommands.LabelPlacement ellipseStyle;
    private ViewerCommands.LabelPlacement vectorStyle;

    /// <summary>
    /// Walks the pending items to find plot bounds and symbol scales, pads the bounds so symbols
    /// and a legend strip fit, and sets typeface, plotArea and the area size along the way. Returns
    /// false when there is no non-legend item, leaving the earlier bounds untouched.
    /// </summary>
    private bool ComputeExtent (System.Windows.Media.DrawingContext dc, RenderFlags flags) {
        int t;
        ItemList3<SurveyRecord> items;
        bool found = false;
        double left, top, right, bottom;
        double size, length, maxSize;
        int ellipseCount, vectorCount, border, on;
        int legendIndex = 0;

        ellipseCount = vectorCount = 0;
        maxEllipseSize = maxVectorLength = 0.0;
        typeface = CreateTypeface (dc, RenderFlags.Print);
        // The border is twice the margin, 80 pixels with margin 40, on each side of the screen
        // area.
        border = 2 * margin;

        // Numbers legend text items 0, 1, 2 and so on in list order; RenderAll spaces them by this
        // index.
        items = ViewerCommands.GetPendingRequests ();
        for (on = 0; on < items.GetCount (); on++) {
            if (items[on].GetCategory() == ViewerCommands.ObjectKind.Text && (items[on].GetRecord().GetAttributes().GetFlag() & TextGeometry.ItemFlag.Legend) != 0) {
                items[on].GetRecord().GetAttributes().SetLegendIndex(legendIndex++);
            }
        }

        left = 0.0; top = 0.0; right = base.ActualWidth; bottom =  base.ActualHeight;
        System.Windows.Rect area = new System.Windows.Rect(left, top, right, bottom);

        // Only on screen is the border removed and plotArea updated. Example: a width of 500 gives
        // left 80 and right 420, while a width under 160 collapses to a zero-width strip in the
        // middle.
        if ((flags & RenderFlags.Screen) != 0) {
            if (right-left < 2*border) {
                right = left = (right+left)/2.0;
            } else {
                left += border; right -= border;
            }
            if (bottom-top < 2*border) {
                top = bottom = (top+bottom)/2.0;
            } else {
                top += border; bottom -= border;
            }
            area = new System.Windows.Rect (left, top, right-left, bottom-top);
            plotArea = area;
        }

        // Without the Screen flag, the area is the whole control.
        area = new System.Windows.Rect (left, top, right-left, bottom-top);
        areaHeight = area.Bottom-area.Top; areaWidth = area.Right-area.Left;

        if (items == null) {
            return false;
        }

        // Legend text items are left out of the bounds, because RenderAll places them from these
        // bounds.
        for (t = 0; t < items.GetCount(); t++) {
            if (! (items[t].GetCategory() == ViewerCommands.ObjectKind.Text && (items[t].GetRecord().GetAttributes().GetFlag () & TextGeometry.ItemFlag.Legend) != 0)) {
                // The first qualifying item seeds minX, maxX, minY and maxY from its X, Y, Z and W
                // coordinates in that order; later items only widen them.
                if (! found) {
                    minX = items[t].GetCoordinateX(); maxX = items[t].GetCoordinateY();
                    minY = items[t].GetCoordinateZ(); maxY = items[t].GetCoordinateW();
                    found = true;
                } else {
                    minX = System.Math.Min(minX, items[t].GetCoordinateX());
                    maxX = System.Math.Max(maxX, items[t].GetCoordinateY());
                    minY = System.Math.Min(minY, items[t].GetCoordinateZ());
                    maxY = System.Math.Max(maxY, items[t].GetCoordinateW());
                }

                if (items[t].GetCategory() == ViewerCommands.ObjectKind.Ellipse) {
                    // An ellipse's size is the larger of its two axis values from the source.
                    size = System.Math.Max (items[t].GetRecord().GetSource().GetLatitude(), items[t].GetRecord().GetSource().GetLongitude());
                    maxEllipseSize = System.Math.Max (maxEllipseSize, size);
                    ellipseCount++;
                    if (ellipseCount == 1) {
                        ellipseLayer = items[t].GetFormat();
                    }
                    ellipseStyle = items[t].GetMode();
                }

                if (items[t].GetCategory() == ViewerCommands.ObjectKind.Vector) {
                    // A vector's length is the Euclidean norm of its easting and northing.
                    length = System.Math.Sqrt (items[t].GetRecord().GetDescriptor().Easting()*items[t].GetRecord().GetDescriptor().Easting() + items[t].GetRecord().GetDescriptor().Northing()*items[t].GetRecord().GetDescriptor().Northing());
                    maxVectorLength = System.Math.Max (maxVectorLength, length);
                    vectorCount++;
                    vectorLayer = items[t].GetFormat();
                    vectorStyle = items[t].GetMode();
                }
            }
        }
        if (! found) {
            return false;
        }

        // Spans before any symbol padding; maxSize, the larger of the two signed spans, sets the
        // target symbol sizes.
        extentX = System.Math.Abs (maxX-minX);
        extentY = System.Math.Abs (maxY-minY);
        maxSize  = Math.Max (maxX - minX, maxY - minY);

        // Ellipses aim for a fifteenth of the span and vectors for a tenth, and above ten items
        // the target is divided by log10 of the count. Example: span 300 with 100 ellipses gives
        // 300 / 15 / 2 = 10.
        if (! MathUtil.IsWithinTolerance (maxEllipseSize, 0.0, 1e-08)) {
            targetSize = maxSize / 15.0;
            if (ellipseCount > 10) {
                targetSize /= System.Math.Log10 (ellipseCount);
            }
            // Maps the largest ellipse to the target size; this runs only when some ellipse has a
            // nonzero size, so there is no division by zero.
            ellipseScale = targetSize / maxEllipseSize;
        }
        if (! MathUtil.IsWithinTolerance (maxVectorLength, 0.0, 1e-08)) {
            targetSize = maxSize / 10.0;
            if (vectorCount > 10) {
                targetSize /= System.Math.Log10 (vectorCount);
            }
            vectorScale = targetSize / maxVectorLength;
        }
        // With both kinds present the smaller scale wins, so ellipses and vectors share one
        // symbolScale; with one kind, its own scale is used; with neither, symbolScale keeps its
        // previous value.
        if (ellipseCount > 0) {
            symbolScale = ellipseScale;
            if (vectorCount > 0) {
                symbolScale = System.Math.Min (ellipseScale, vectorScale);
            }
        }
        if (vectorCount > 0) {
            symbolScale = vectorScale;
            if (ellipseCount > 0) {
                symbolScale = System.Math.Min (ellipseScale, vectorScale);
            }
        }
        // The next two passes widen the bounds by each symbol's scaled size around its position,
        // so symbols near the edge stay inside the fitted view.
        for (t = 0; t < items.GetCount(); t++) {
            if (items[t].GetCategory() == ViewerCommands.ObjectKind.Ellipse) {
                size = System.Math.Max (items[t].GetRecord().GetSource().GetLatitude(), items[t].GetRecord().GetSource().GetLongitude());
                maxEllipseSize = System.Math.Max (maxEllipseSize, size);
                minX = System.Math.Min (minX, (double)items[t].GetRecord().GetSource().GetGeometry().GetCoordinateA()-size*symbolScale);
                maxX = System.Math.Max (maxX, (double)items[t].GetRecord().GetSource().GetGeometry().GetCoordinateA()+size*symbolScale);
                minY = System.Math.Min (minY, (double)items[t].GetRecord().GetSource().GetGeometry().GetCoordinateB()-size*symbolScale);
                maxY = System.Math.Max (maxY, (double)items[t].GetRecord().GetSource().GetGeometry().GetCoordinateB()+size*symbolScale);
            }
        }
        for (t = 0; t < items.GetCount(); t++) {
            if (items[t].GetCategory() == ViewerCommands.ObjectKind.Vector) {
                length = Math.Sqrt (items[t].GetRecord().GetDescriptor().Easting()*items[t].GetRecord().GetDescriptor().Easting() + items[t].GetRecord().GetDescriptor().Northing()*items[t].GetRecord().GetDescriptor().Northing());
                maxVectorLength = System.Math.Max (maxVectorLength, length);
                minX = System.Math.Min (minX, items[t].GetRecord().GetDescriptor().Point().GetXValue()- length*symbolScale);
                maxX = System.Math.Max (maxX, items[t].GetRecord().GetDescriptor().Point().GetXValue()+ length*symbolScale);
                minY = System.Math.Min (minY, items[t].GetRecord().GetDescriptor().Point().GetYValue()- length*symbolScale);
                maxY = System.Math.Max (maxY, items[t].GetRecord().GetDescriptor().Point().GetYValue()+ length*symbolScale);
            }
        }
        // Adds a strip of 2.1 times the largest scaled symbol on the side of maximum plot X
        // (minimum when inverted), sized by the ellipse when both kinds exist; RenderAll draws its
        // sample symbols there.
        AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
        if (orientation != AxisDirection.Inverted) {
            if (maxEllipseSize > 0.0) {
                maxX += 2.1 * maxEllipseSize * symbolScale;
            } else if (maxVectorLength > 0.0) {
                maxX += 2.1 * maxVectorLength * symbolScale;
            }
        } else {
            if (maxEllipseSize > 0.0) {
                minX -= 2.1 * maxEllipseSize * symbolScale;
            } else if (maxVectorLength > 0.0) {
                minX -= 2.1 * maxVectorLength * symbolScale;
            }
        }
        // Extents are recomputed so that FitAll fits the padded bounds.
        extentX = System.Math.Abs (maxX-minX);
        extentY = System.Math.Abs (maxY-minY);
        maxSize  = Math.Max (maxX - minX, maxY - minY);

        return true;
    }

    // point

    private void DrawPointItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags) {
        double x, y;
        System.Windows.Media.Pen pen;
        System.Windows.Point pt1, pt2;
        System.Windows.Media.FormattedText ftxt;
        int deltaY;

        // The item's format selects both the color and, through GetPen, the pen row, so it must be
        // 0 to 4.
        ViewerCommands.LabelAlignment layer = item.GetFormat();
        // The marker shape is fixed here to the small diagonal cross; the switch below picks arm
        // lengths per shape.
        ViewerCommands.MarkerShape design = ViewerCommands.MarkerShape.SmallDiagonalCross;

        // The label sits this far below the marker: 6 pixels on screen, and twice scaleY
        // otherwise.
        if ((flags & RenderFlags.Print) != 0) deltaY = (int) (2.0 * scaleY);
        else deltaY = 6;

        var color = colors[(int) layer];

        pen = GetPen (item, flags);
        // The marker is centered on the screen position of the record point.
        ToScreen (out x, out y,
                item.GetRecord().GetPoint().GetXValue(),
                item.GetRecord().GetPoint().GetYValue());

        switch (design) {
            // A one-pixel diagonal line serves as the dot.
            case ViewerCommands.MarkerShape.Dot:
            pt1 = new System.Windows.Point (x, y);
            pt2 = new System.Windows.Point (x + 1.0, y + 1.0);
            dc.DrawLine (pen, pt1, pt2);
            break;

            case ViewerCommands.MarkerShape.SmallCross:
            case ViewerCommands.MarkerShape.Cross:
            int deltaX, deltaY2;
            // On screen the arm length is a fixed pixel count; otherwise it is a fraction of
            // scaleX and scaleY, truncated to an integer and then doubled.
            if (design == ViewerCommands.MarkerShape.SmallCross) {
                if ((flags & RenderFlags.Screen) != 0) deltaX = deltaY2 = 2;
                else {
                    deltaX = (int) (0.15 * scaleX);
                    deltaY2 = (int) (0.15 * scaleY);
                    deltaX *= 2; deltaY2 *= 2;
                }
            } else {
                if ((flags & RenderFlags.Screen) != 0) deltaX = deltaY2 = 3;
                else {
                    deltaX = (int) (0.3 * scaleX);
                    deltaY2 = (int) (0.3 * scaleY);
                    deltaX *= 2; deltaY2 *= 2;
                }
            }
            // The extra 1.0 on the far end makes each arm reach one pixel past the symmetric span.
            pt1 = new System.Windows.Point (x - deltaX, y);
            pt2 = new System.Windows.Point (x + deltaX + 1.0, y);
            dc.DrawLine (pen, pt1, pt2);
            pt1 = new System.Windows.Point (x,y - deltaY2);
            pt2 = new System.Windows.Point (x, y + deltaY2 + 1.0);
            dc.DrawLine (pen, pt1, pt2);
            break;

            // The diagonal arms run corner to corner across a box of 2*deltaX by 2*deltaY; for the
            // small shape on screen that box is 4 by 4 pixels.
            case ViewerCommands.MarkerShape.SmallDiagonalCross:
            case ViewerCommands.MarkerShape.DiagonalCross:
            if (design == ViewerCommands.MarkerShape.SmallDiagonalCross) {
                if ((flags & RenderFlags.Screen) != 0) deltaX = deltaY2 = 2;
                else {
                    deltaX = (int) (0.3 * scaleX);
                    deltaY2 = (int) (0.3 * scaleY);
                    deltaX *= 2; deltaY2 *= 2;
                }
            } else {
                if ((flags & RenderFlags.Screen) != 0) deltaX = deltaY2 = 4;
                else {
                    deltaX = (int) (0.3 * scaleX);
                    deltaY2 = (int) (0.3 * scaleY);
                    deltaX *= 2; deltaY2 *= 2;
                }
            }
            pt1 = new System.Windows.Point (x - deltaX, y - deltaY2);
            pt2 = new System.Windows.Point (x + deltaX, y + deltaY2);
            dc.DrawLine (pen, pt1, pt2);
            pt1 = new System.Windows.Point (x + deltaX, y - deltaY2);
            pt2 = new System.Windows.Point (x - deltaX, y + deltaY2);
            dc.DrawLine (pen, pt1, pt2);
            break;

            // Fixed 6-pixel arms, whatever the flags.
            case ViewerCommands.MarkerShape.LargeCross:
            deltaX = deltaY2 = 6;
            pt1 = new System.Windows.Point (x - deltaX, y);
            pt2 = new System.Windows.Point (x + deltaX + 1.0, y);
            dc.DrawLine (pen, pt1, pt2);
            pt1 = new System.Windows.Point (x, y - deltaY2);
            pt2 = new System.Windows.Point (x, y + deltaY2 + 1.0);
            dc.DrawLine (pen, pt1, pt2);
            break;
            // These shapes draw no marker, but the label below is still drawn.
            case ViewerCommands.MarkerShape.Hidden: break;
            case ViewerCommands.MarkerShape.Circle: break;
            case ViewerCommands.MarkerShape.Square: break;
        }

        // The label is the point id in short format, centered horizontally under the marker.
        string str = GeometryFactory.GetFormatter().Format(item.GetRecord().GetPoint().PntId(), ValueFormatter.FormatOptions.Short);
        var brush = new System.Windows.Media.SolidColorBrush(color);
        ftxt = new System.Windows.Media.FormattedText (str,
            System.Globalization.CultureInfo.CurrentCulture,
            System.Windows.FlowDirection.LeftToRight,
            typeface,
            (double)AppHost.GetUserSettings().GetDisplaySettings().PlotFont.GetPointSize(),
            brush);
        ftxt.TextAlignment = System.Windows.TextAlignment.Center;
        // Caps the label height at 240 device-independent units.
        ftxt.MaxTextHeight = 240.0;
        dc.DrawText (ftxt, new System.Windows.Point (x, y + deltaY));
    }

    /// <summary>
    /// Looks up the pen by format row and mode column; a format above 4 or a mode above 3 falls
    /// outside the table.
    /// </summary>
    private System.Windows.Media.Pen GetPen (SurveyRecord item, RenderFlags flags) {
        return pens [(int) item.GetFormat(), (int) item.GetMode()];
    }

    // line
    private void DrawLineItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags) {
        System.Windows.Media.Pen pen;
        double x1, y1, x2, y2;

        pen = GetPen (item, flags);
        // Draws a straight segment between the first two geometries of the record, so the record
        // needs at least two.
        double x = (double)item.GetRecord().GetGeometries()[0].GetCoordinateA(), y = (double)item.GetRecord().GetGeometries()[0].GetCoordinateB();
        ToScreen (out x1, out y1, x, y);
        x = (double)item.GetRecord().GetGeometries()[1].GetCoordinateA();
        y = (double)item.GetRecord().GetGeometries()[1].GetCoordinateB();
        ToScreen (out x2, out y2, x, y);
        var pt1 = new System.Windows.Point (x1, y1);
        var pt2 = new System.Windows.Point (x2, y2);

        dc.DrawLine (pen, pt1, pt2);
    }

    // arc
    private void DrawArcItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags) {
        double phi, px, py, x2, y2;
        double x2_temp = 0.0;
        double y2_temp = 0.0;

        System.Windows.Media.Pen pen;
        pen = GetPen (item, flags);
        // Start angle, end angle and radius of the arc around the target point; the angles are
        // passed to Cos and Sin, so they are in radians.
        double alpha = (double)item.GetRecord().GetTarget().GetStartAngle();
        double beta = (double)item.GetRecord().GetTarget().GetZenithAngle();
        double rad = item.GetRecord().GetTarget().GetInstrumentHeight();
        bool first = true;
        GPoint pt = new GPoint(GDataObject.CreationOptions.None);
        // Samples the arc every 0.05 radians and joins each sample to the one before; the first
        // sample only sets the starting point.
        for (phi = alpha; phi <= beta; phi += 0.05) {
            px = rad * System.Math.Cos (phi);
            py = rad * System.Math.Sin (phi);
            pt.SetXValue(item.GetRecord().GetTarget().GetPoint().GetXValue()+px);
            pt.SetYValue(item.GetRecord().GetTarget().GetPoint().GetYValue()+py);
            ToScreen (out x2, out y2, item.GetRecord().GetTarget().GetPoint().GetXValue()+px, item.GetRecord().GetTarget().GetPoint().GetYValue()+py);
            if (first) {
                first = false;
            } else {
                var pt1 = new System.Windows.Point (x2_temp, y2_temp);
                var pt2 = new System.Windows.Point (x2, y2);
                dc.DrawLine (pen, pt1, pt2);
            }
            x2_temp = x2; y2_temp = y2;
        }
        phi = beta;   // last point where only beta value is considered
        // The stepping usually stops short of beta, so one more segment reaches it exactly.
        // Example: from 0 to 0.12 the loop samples 0, 0.05 and 0.10, then this segment runs to
        // 0.12.
        px = rad * System.Math.Cos (phi);
        py = rad * System.Math.Sin (phi);
        ToScreen (out x2, out y2, item.GetRecord().GetTarget().GetPoint().GetXValue()+px, item.GetRecord().GetTarget().GetPoint().GetYValue()+py);
        {
            var pt1 = new System.Windows.Point (x2_temp, y2_temp);
            var pt2 = new System.Windows.Point (x2, y2);
            dc.DrawLine (pen, pt1, pt2);
        }
    }

    // circle
    private void DrawCircleItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags) {
        double alpha, px, py;
        double x = 0.0;
        double y = 0.0;
        double x2, y2;

        GPoint pt = new GPoint(GDataObject.CreationOptions.None);
        System.Windows.Media.Pen pen;
        pen = GetPen (item, flags);
        // The radius is the reference distance, and the center is the reference point's A and B
        // coordinates.
        double r = item.GetRecord().GetReference().GetDistance();
        bool first = true;
        double d = 0.02;
        // Steps of 0.02 radians run one step past 2π, so the last segment reaches or overlaps the
        // start and the outline closes; with MeasureOnly, nothing is drawn.
        for (alpha = 0.0; alpha <= Math.PI*2.0 + d; alpha += d) {
            px = r * System.Math.Cos (alpha);
            py = r * System.Math.Sin (alpha);
            pt.SetXValue ((double)item.GetRecord().GetReference().GetPoint().GetCoordinateA()+px);
            pt.SetYValue ((double)item.GetRecord().GetReference().GetPoint().GetCoordinateB()+py);
            ToScreen (out x2, out y2, (double)item.GetRecord().GetReference().GetPoint().GetCoordinateA()+px, (double)item.GetRecord().GetReference().GetPoint().GetCoordinateB()+py);

            if (first) {
                first = false;
            } else if ((flags & RenderFlags.MeasureOnly) == 0) {
                var pt1 = new System.Windows.Point (x, y);
                var pt2 = new System.Windows.Point (x2, y2);
                dc.DrawLine (pen, pt1, pt2);
            }
            x = x2; y = y2;
        }
    }

    // error ellipse
    private void DrawEllipseItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags, double tscale0, double conv) {
        double alpha, px, py;
        double x1trf, x2, y2;
        double y1trf;
        double x2_temp, y2_temp;
        // Rotation of the ellipse, turned by a further quarter turn below.
        double rotation = (double)item.GetRecord().GetSource().GetRotation();
        GPoint ptTrf_m = new GPoint(GDataObject.CreationOptions.None);
        GPoint pt = new GPoint(GDataObject.CreationOptions.None);
        // am scales the sine axis and ac the cosine axis; both are multiplied by conv, the plot
        // scale for ellipses.
        double am = item.GetRecord().GetSource().GetLatitude(), ac = item.GetRecord().GetSource().GetLongitude();

        x1trf = 0.0; y1trf = 0.0;
        x2_temp = 0.0; y2_temp = 0.0;
        // tscale0 receives the largest ellipse size; when it is zero, nothing is drawn.
        if (MathUtil.IsWithinTolerance (tscale0, 0.0, 1e-08))
            return;
        System.Windows.Media.Pen pen = GetPen (item, flags);
        // Rotates each sample by rotation + π/2 with the standard 2D rotation matrix.
        double sinRot = System.Math.Sin (rotation+Math.PI/2.0);
        double cosRot = System.Math.Cos (rotation+Math.PI/2.0);
        // Samples every 0.05 radians; the last sample falls just short of 2π, so the first point
        // is kept and a closing segment after the loop joins the two.
        for (alpha = 0.0; alpha <= Math.PI*2.0; alpha += 0.05) {
            double x = ac*System.Math.Cos (alpha)*conv;
            double y = am*System.Math.Sin (alpha)*conv;
            px = x * cosRot - y * sinRot;
            py = x * sinRot + y * cosRot;
            ptTrf_m.SetXValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA()+px);
            ptTrf_m.SetYValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()+py);
            ToScreen (out x2, out y2, (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA()+px, (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()+py);
            // alpha starts at exactly 0.0, so this test matches only the first sample.
            if (alpha == 0.0) {
                x1trf = x2;
                y1trf = y2;
            } else {
                if ((flags & RenderFlags.MeasureOnly) == 0) {
                    var pt1 = new System.Windows.Point (x2_temp, y2_temp);
                    var pt2 = new System.Windows.Point (x2, y2);
                    dc.DrawLine (pen, pt1, pt2);
                }
            }
            x2_temp = x2;
            y2_temp = y2;
            pt = ptTrf_m;
        }
        if ((flags & RenderFlags.MeasureOnly) == 0) {
            var pt1 = new System.Windows.Point (x2_temp, y2_temp);
            var pt2 = new System.Windows.Point (x1trf, y1trf);
            dc.DrawLine (pen, pt1, pt2);
        }
        // With ShowDimension set, a line along plot Y spans the am axis, 2 * am * conv in plot
        // units, and the center is labeled d= followed by the am value.
        if ((item.GetRecord().GetSource().GetOptions() & GeometryPoint.LabelFlag.ShowDimension) != 0) {
            // A measure-only pass only stores the end points and draws nothing.
            if ((flags & RenderFlags.MeasureOnly) != 0) {
                pt.SetXValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA());
                pt.SetYValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()+am*conv);
                ptTrf_m.SetXValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA());
                ptTrf_m.SetYValue ((double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()-am*conv);
            } else {
                double ox, oy, x, y;
                ToScreen (out ox, out oy, (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA(), (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()+am*conv);
                ToScreen (out x, out y, (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA(), (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB()-am*conv);
                var pt1 = new System.Windows.Point (x, y);
                var pt2 = new System.Windows.Point (ox, oy);
                dc.DrawLine (pen, pt1, pt2);
                string str = String.Format ("d={0}", item.GetRecord().GetSource().GetLatitude());
                var brush = new System.Windows.Media.SolidColorBrush(colors[(int)item.GetFormat()]);
                var ftxt = new System.Windows.Media.FormattedText (str,
                    System.Globalization.CultureInfo.CurrentCulture,
                    System.Windows.FlowDirection.LeftToRight,
                    typeface,
                    (double)AppHost.GetUserSettings().GetDisplaySettings().PlotFont.GetPointSize(),
                    brush);
                ToScreen (out x, out y, (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateA(), (double)item.GetRecord().GetSource().GetGeometry().GetCoordinateB());
                ftxt.TextAlignment = System.Windows.TextAlignment.Center;
                ftxt.MaxTextHeight = 240.0;
                dc.DrawText (ftxt, new System.Windows.Point (x, y));
            }
        }
    }

    // displacement vector with arrow head
    private void DrawVectorItem (
        System.Windows.Media.DrawingContext dc,
        SurveyRecord item, RenderFlags flags, double conv, double scf) {
        // conv receives the largest vector length, and the vector is skipped when it is zero; scf
        // is the plot scale applied to easting and northing.
        if (MathUtil.IsWithinTolerance (conv, 0.0, 1e-08))
            return;
        double deltaX;
        // Head strokes are 5 pixels long on screen, and 6 times scaleX and scaleY otherwise.
        if ((flags & RenderFlags.Screen) == 0) deltaX = 6.0;
        else deltaX = 5.0;

        System.Windows.Media.Pen pen;
        pen = GetPen (item, flags);

        // The tail is the descriptor point, and the tip is moved from it by the scaled easting in
        // X and the scaled northing in Y.
        GPoint pt1 = item.GetRecord().GetDescriptor().Point().GetTypedItem();
        GPoint pt2 = new GPoint(GDataObject.CreationOptions.None);
        pt2.SetXValue(pt1.GetXValue()+item.GetRecord().GetDescriptor().Easting()*scf);
        pt2.SetYValue(pt1.GetYValue()+item.GetRecord().GetDescriptor().Northing()*scf);

        double x1, y1, x2, y2;
        ToScreen (out x1, out y1, pt1.GetXValue(), pt1.GetYValue());
        ToScreen (out x2, out y2, pt2.GetXValue(), pt2.GetYValue());

        double headScaleX, headScaleY;
        AxisDirection orientation;
        var pt1b = new System.Windows.Point (x1, y1);
        var pt2b = new System.Windows.Point (x2, y2);
        dc.DrawLine (pen, pt1b, pt2b);
        if ((flags & RenderFlags.Screen) != 0) {
            headScaleX = headScaleY = 1.0;
        } else {
            headScaleX = scaleX;
            headScaleY = scaleY;
        }

        // The bearing from tip back to tail, turned by a fixed angle each way, gives the two head
        // strokes; when the bearing is not set, only the shaft is drawn.
        GAngle angle = GeometryOps.Bearing(pt2, pt1, CalcOptions.Silent);
        if (angle.IsSet()) {
            double xx, yy;
            xx = System.Math.Sin ((double)(angle+(GAngle)0.3490658503988659))*deltaX*headScaleX;
            yy = System.Math.Cos ((double)(angle+(GAngle)0.3490658503988659))*deltaX*headScaleY;
            orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
            // Normal axes subtract the sine term from x and add the cosine term to y, and inverted
            // axes reverse both, as ToScreen does.
            if (orientation != AxisDirection.Inverted) {
                x1 = x2-xx; y1 = y2+yy;
            } else {
                x1 = x2+xx; y1 = y2-yy;
            }
            pt1b = new System.Windows.Point (x1, y1);
            pt2b = new System.Windows.Point (x2, y2);
            dc.DrawLine (pen, pt1b, pt2b);

            xx = System.Math.Sin ((double)(angle-(GAngle)0.3490658503988659))*deltaX*headScaleX;
            yy = System.Math.Cos ((double)(angle-(GAngle)0.3490658503988659))*deltaX*headScaleY;
            orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
            if (orientation != AxisDirection.Inverted) {
                x1 = x2-xx; y1 = y2+yy;
            } else {
                x1 = x2+xx; y1 = y2-yy;
            }
            pt1b = new System.Windows.Point (x1, y1);
            pt2b = new System.Windows.Point (x2, y2);
            dc.DrawLine (pen, pt1b, pt2b);
        }

        // With ShowLabel set, h= followed by the vector length times 1000, formatted to one
        // decimal in the current culture, is written left-aligned at the tail; a length of 0.0123
        // gives h=12.3.
        if ((item.GetRecord().GetDescriptor().Kind() & PointRecord2.ArcFlag.ShowLabel) != 0) {
            string str = String.Format ("h={0}", (1000.0 * System.Math.Sqrt (MathUtil.Square (item.GetRecord().GetDescriptor().Easting()) + MathUtil.Square (item.GetRecord().GetDescriptor().Northing()))).ToString ("0.0"));
            ToScreen (out x1, out y1, item.GetRecord().GetDescriptor().Point().GetXValue(), item.GetRecord().GetDescriptor().Point().GetYValue());
            var brush = new System.Windows.Media.SolidColorBrush(colors[(int)item.GetFormat()]);
            var ftxt = new System.Windows.Media.FormattedText (str,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                typeface,
                (double)AppHost.GetUserSettings().GetDisplaySettings().PlotFont.GetPointSize(),
                brush);
            ftxt.TextAlignment = System.Windows.TextAlignment.Left;
            ftxt.MaxTextHeight = 240.0;
            dc.DrawText (ftxt, new System.Windows.Point (x1, y1));
        }
    }

    // text label
    private void DrawTextItem (System.Windows.Media.DrawingContext dc, SurveyRecord item, RenderFlags flags) {
        double x, y;

        // Items without text are skipped before any layout.
        if (String.IsNullOrEmpty (item.GetRecord().GetAttributes().GetText())) {
            return;
        }
        // The text is centered on its anchor; RenderAll moves that anchor for legend items.
        ToScreen (out x, out y, item.GetRecord().GetAttributes().GetAnchor().GetXValue(), item.GetRecord().GetAttributes().GetAnchor().GetYValue());
        var brush = new System.Windows.Media.SolidColorBrush(colors[(int)item.GetFormat()]);
        var ftxt = new System.Windows.Media.FormattedText (
            item.GetRecord().GetAttributes().GetText(),  // string
            System.Globalization.CultureInfo.CurrentCulture,
            System.Windows.FlowDirection.LeftToRight,
            typeface, (double)AppHost.GetUserSettings().GetDisplaySettings().PlotFont.GetPointSize(),
            brush);
        ftxt.TextAlignment = System.Windows.TextAlignment.Center;
        ftxt.MaxTextHeight = 240.0;
        dc.DrawText (ftxt, new System.Windows.Point (x, y));
    }

    // draw canvas with data access
    public bool RenderAll (System.Windows.Media.DrawingContext dc, RenderFlags flags) {
        int t;
        ItemList3<SurveyRecord> items;

        // Items are drawn in list order, so later ones paint over earlier ones.
        items = ViewerCommands.GetPendingRequests();

        // set axis parameters
        if ((flags & RenderFlags.MeasureOnly) == 0) {
            if (! GetManualZoom()) {
                FitAll (dc, flags);
            } else {
                ComputeExtent (dc, flags);
            }
        }

        for (t = 0; t < items.GetCount(); t++) {
            switch (items[t].GetCategory()) {
            case ViewerCommands.ObjectKind.Point: DrawPointItem (dc, items[t], flags); break;
            case ViewerCommands.ObjectKind.Line: DrawLineItem (dc, items[t], flags); break;
            case ViewerCommands.ObjectKind.Arc: DrawArcItem (dc, items[t], flags); break;
            case ViewerCommands.ObjectKind.Circle: DrawCircleItem (dc, items[t], flags); break;
            // Ellipses receive the largest ellipse size and the ellipse scale, and vectors the
            // largest vector length and the vector scale, matching each draw method's parameters.
            case ViewerCommands.ObjectKind.Ellipse: DrawEllipseItem (dc, items[t], flags, maxEllipseSize, ellipseScale); break;
            case ViewerCommands.ObjectKind.Vector: DrawVectorItem (dc, items[t], flags, maxVectorLength, vectorScale); break;
            case ViewerCommands.ObjectKind.Text:
                // Legend text is anchored at minimum X (maximum when inverted) and the middle of
                // Y, then stepped by its index, with pixels converted to plot units. Example:
                // margin 40 and Scale 2 give offsets of -40, -20, 0 and 20 for indices 0 to 3.
                if ((items[t].GetRecord().GetAttributes().GetFlag() & TextGeometry.ItemFlag.Legend) != 0) {
                    double dx = ((items[t].GetRecord().GetAttributes().GetLegendIndex() * margin - (2*margin))/Scale);
                    AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
                    if (orientation != AxisDirection.Inverted) {
                        items[t].GetRecord().GetAttributes().GetAnchor().SetXValue(minX);
                        items[t].GetRecord().GetAttributes().GetAnchor().SetYValue((minY+maxY)/2.0);
                        items[t].GetRecord().GetAttributes().GetAnchor().SetXValue(items[t].GetRecord().GetAttributes().GetAnchor().GetXValue()+dx);
                    } else {
                        items[t].GetRecord().GetAttributes().GetAnchor().SetXValue(maxX);
                        items[t].GetRecord().GetAttributes().GetAnchor().SetYValue((minY+maxY)/2.0);
                        items[t].GetRecord().GetAttributes().GetAnchor().SetXValue(items[t].GetRecord().GetAttributes().GetAnchor().GetXValue()-dx);
                    }
                }
            break;
            }
        }

        SurveyRecord new_design;
        // A sample ellipse of the largest size, unrotated and with its dimension shown, is drawn
        // in the strip that ComputeExtent reserved, inset from the maxX/minY corner (minX/maxY
        // when inverted) by its scaled radius.
        if (maxEllipseSize > 0.0) {
            new_design = new SurveyRecord ();
            new_design.GetRecord().SetSource(new GeometryPoint());
            new_design.SetCategory(ViewerCommands.ObjectKind.Ellipse);

            AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
            if (orientation != AxisDirection.Inverted) {
                new_design.GetRecord().GetSource().GetGeometry().SetXValue(maxX-maxEllipseSize*ellipseScale);
                new_design.GetRecord().GetSource().GetGeometry().SetYValue(minY+maxEllipseSize*ellipseScale);
            } else {
                new_design.GetRecord().GetSource().GetGeometry().SetXValue(minX+maxEllipseSize*ellipseScale);
                new_design.GetRecord().GetSource().GetGeometry().SetYValue(maxY-maxEllipseSize*ellipseScale);
            }
            new_design.GetRecord().GetSource().SetLongitude(maxEllipseSize);
            new_design.GetRecord().GetSource().SetLatitude(maxEllipseSize);
            new_design.GetRecord().GetSource().SetRotation((GAngle)0.0);
            new_design.GetRecord().GetSource().SetScale(1.0);
            new_design.GetRecord().GetSource().SetOptions(new_design.GetRecord().GetSource().GetOptions() | GeometryPoint.LabelFlag.ShowDimension);
            new_design.SetFormat(ellipseLayer);
            new_design.SetMode(ellipseStyle);
            DrawEllipseItem (dc, new_design, flags, maxEllipseSize, ellipseScale);
        }
        // A sample vector of the largest length, with easting 0 and its h= label shown, goes in
        // the same corner; the sign of its northing follows the axis setting.
        if (maxVectorLength > 0.0) {
            new_design = new SurveyRecord ();
            new_design.GetRecord().SetDescriptor(new PointRecord2());

            AxisDirection orientation = AppHost.GetUserSettings().GetDisplaySettings().PlotAxes;
            if (orientation != AxisDirection.Inverted) {
                new_design.GetRecord().GetDescriptor().Point().SetXValue(maxX-maxVectorLength*vectorScale);
                new_design.GetRecord().GetDescriptor().Point().SetYValue(minY+maxVectorLength*vectorScale);
                new_design.GetRecord().GetDescriptor().SetNorthing(-maxVectorLength);
            } else {
                new_design.GetRecord().GetDescriptor().Point().SetXValue(minX+maxVectorLength*vectorScale);
                new_design.GetRecord().GetDescriptor().Point().SetYValue(maxY-maxVectorLength*vectorScale);
                new_design.GetRecord().GetDescriptor().SetNorthing(maxVectorLength);
            }
            new_design.GetRecord().GetDescriptor().SetEasting(0.0);
            new_design.GetRecord().GetDescriptor().SetKind(new_design.GetRecord().GetDescriptor().Kind() | PointRecord2.ArcFlag.ShowLabel);
            new_design.SetFormat(vectorLayer);
            new_design.SetMode(vectorStyle);
            DrawVectorItem (dc, new_design, flags, maxVectorLength, vectorScale);
        }

        return true;
    }

    /// <summary>
    /// Clears both drag points and sets the dragging flag; mouse moves draw no rectangle until a
    /// press sets a start point again.
    /// </summary>
    public void ResetInteraction () {
        SetDragStart (new Nullable<System.Windows.Point>());
        SetDragEnd (new Nullable<System.Windows.Point>());
        SetDragging (true);
    }

    /// <summary>
    /// Removes every child of the canvas, including the selection rectangle visual.
    /// </summary>
    private void ClearChildren () {
        base.Children.Clear ();
    }

    private void HandleMouseDown (object sender, System.Windows.Input.MouseButtonEventArgs e) {
        // Zoom tools zoom by one step at the pressed point.
        if (GetToolMode () == ToolMode.ZoomIn) {
            System.Windows.Point pos = e.GetPosition (this);
            ZoomAt (1, pos.X, pos.Y);
        }
        if (GetToolMode () == ToolMode.ZoomOut) {
            System.Windows.Point pos = e.GetPosition (this);
            ZoomAt (-1, pos.X, pos.Y);
        } else if (GetToolMode () == ToolMode.ZoomWindow) {
            // Capturing the mouse keeps move and release events coming even when the pointer
            // leaves the canvas; the start and end points both begin at the press point.
            SetDragging (true);
            base.CaptureMouse ();
            System.Windows.Point pt = e.GetPosition (this);
            SetDragEnd (new Nullable<System.Windows.Point>(pt));
            SetDragStart (new Nullable<System.Windows.Point>(pt));
        }
    }

    /// <summary>
    /// Ends a drag by zooming to the rectangle built by the last mouse move and then clears the
    /// drag state; mouse capture is released on every button release.
    /// </summary>
    private void HandleMouseUp (object sender, System.Windows.Input.MouseButtonEventArgs e) {
        if (IsDragging ()) {
            SetDragEnd (new Nullable<System.Windows.Point>(e.GetPosition (this)));
            SetDragging (false);
            SetDragStart (new Nullable<System.Windows.Point>());
            SetDragEnd (new Nullable<System.Windows.Point>());
            ZoomToRect (selectionRect);
        }
        base.ReleaseMouseCapture ();
    }

    /// <summary>
    /// While dragging from a set start point, builds a rectangle from the component-wise minimum
    /// and maximum of the start and current points, so any drag direction gives a positive size.
    /// Example: start 200,50 and pointer 120,90 give the rectangle from 120,50 to 200,90.
    /// </summary>
    private void HandleMouseMove (object sender, System.Windows.Input.MouseEventArgs e) {
        if (IsDragging ()) {
            if (GetDragStart ().HasValue) {
                SetDragEnd (new Nullable<System.Windows.Point>(e.GetPosition (this)));
                var start = GetDragStart ().Value;
                var end = GetDragEnd ().Value;
                double minXPos = Math.Min(start.X, end.X);
                double minYPos = Math.Min(start.Y, end.Y);
                var start2 = GetDragStart ().Value;
                var end2 = GetDragEnd ().Value;
                double maxXPos = Math.Max(start2.X, end2.X);
                double maxYPos = Math.Max(start2.Y, end2.Y);
                System.Windows.Point pt1= new System.Windows.Point (minXPos, minYPos);
                {
                    System.Windows.Point pt2= new System.Windows.Point (maxXPos, maxYPos);
                    selectionRect = new System.Windows.Rect (pt1, pt2);
                    // A new visual replaces the previous child on every move.
                    selectionVisual = new RectangleVisualHost (selectionRect);
                    ClearChildren ();
                    base.Children.Add (selectionVisual);
                }
            }
        }
    }

    public void HandleMouseWheel (object sender, System.Windows.Input.MouseWheelEventArgs e) {
        // A standard wheel notch reports a delta of 120, so this counts notches; integer division
        // truncates toward zero, so less than 120 units gives zero steps.
        int delta = e.Delta / 120;
        System.Windows.Point pos = e.GetPosition (this);

        ZoomAt (delta, pos.X, pos.Y);
    }

    /// <summary>
    /// Each WPF render pass redraws every item for the screen.
    /// </summary>
    protected override void OnRender (System.Windows.Media.DrawingContext dc) {
        base.OnRender (dc);
        RenderAll (dc, RenderFlags.Screen);
    }

    /// <summary>
    /// Keeps the pixel origin at the middle of the control, so CenterX/CenterY stays centered after
    /// a resize; 800 by 600 gives an origin of 400,300.
    /// </summary>
    public void HandleSizeChanged (object sender, System.Windows.SizeChangedEventArgs e) {
        System.Windows.Point pt = new System.Windows.Point (base.ActualWidth, base.ActualHeight);
        SetOriginX (pt.X/2.0);
        SetOriginY (pt.Y/2.0);
    }
}

}
