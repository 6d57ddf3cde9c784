using System.Collections.Generic;

/// <summary>
/// The badge sections at the left of a data source grid (DataSourceView) in their order, with the
/// spacing between them, their offset from the row top and the width they take together. The
/// constants are the section indexes of the point layout, the measurement layout and the brush
/// indexes of the line badge, in the order DataSourceView builds them.
/// </summary>
public sealed class ColumnLayout
{
    public const int PointLockSection = 0;
    public const int PointMarkSection = 1;
    public const int PointChangeSection = 2;

    public const int MeasLockSection = 0;
    public const int MeasLineSection = 1;

    public const int StationLine = 0;
    public const int ControlLine = 1;
    public const int OtherLine = 2;

    public readonly List<BrushFilter> Sections = new List<BrushFilter>();

    private double spacing;
    private double topOffset;
    private double width;

    public double GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(double value)
    {
        spacing = value;
    }

    public double GetTopOffset()
    {
        return topOffset;
    }

    public void SetTopOffset(double value)
    {
        topOffset = value;
    }

    /// <summary>
    /// Width of the badge area: the right edge of the last shown section plus one spacing.
    /// </summary>
    public double GetWidth()
    {
        return width;
    }

    public void SetWidth(double value)
    {
        width = value;
    }
}
