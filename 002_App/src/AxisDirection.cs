/// <summary>
/// Orientation of the plot axes in the viewer canvas (PlotCanvas): Inverted turns the drawing by
/// 180 degrees (both screen offsets change sign in ToScreen, ToPlot and ZoomAt).
/// </summary>
public enum AxisDirection
{
    Normal = 0,
    Inverted
}
