using System;
using System.Collections.Generic;
using System.Windows.Media;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// One badge section at the left of a data source grid row (lock, deactivated, changed, line
/// kind): whether it is shown, its brushes, its left edge (MinScale) and size (MaxScale), and what
/// a click on it does to the row (Filter; null when a click does nothing).
/// </summary>
public sealed class BrushFilter
{
    public bool Enabled;
    public double MinScale;
    public double MaxScale;
    public readonly Func<GDataSourceCursor, bool> Filter;
    public readonly List<DrawingBrush> Brushes;

    public BrushFilter(bool enabled, Func<GDataSourceCursor, bool> filter, List<DrawingBrush> brushes)
    {
        Enabled = enabled;
        Filter = filter;
        Brushes = brushes;
    }
}
