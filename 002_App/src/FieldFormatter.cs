using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Brings an exported record to the column layout of its text format (BindingDescriptor.GetFormat)
/// before the writer renders it: the coordinates are rounded to the digits of the layout's
/// coordinate column.
/// </summary>
public static class FieldFormatter
{
	public static void Apply(GDataObject entity, SourceInfo2 layout, ViewOptions options, ValueFormatter rule)
	{
		GPoint pt = entity as GPoint;
		if (pt == null || layout == null)
			return;
		DisplayFormat column = layout.GetFormat(ItemKind.Coordinate);
		if (column == null || column.Digits() <= 0)
			return;
		double scale = column.Scale();
		if (pt.HasCoordinateA())
			pt.SetXValue(Math.Round((double)pt.GetCoordinateA() * scale) / scale);
		if (pt.HasCoordinateB())
			pt.SetYValue(Math.Round((double)pt.GetCoordinateB() * scale) / scale);
		if (pt.HasCoordinateC())
			pt.SetZValue(Math.Round((double)pt.GetCoordinateC() * scale) / scale);
	}
}
