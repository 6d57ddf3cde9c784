/*
 * Writes coordinate points as text lines for a text-file format, driven by TryValidate for each
 * phase of a document and for each record. GetMessage builds, once per process, the filter
 * description for this format. IsValid copies the planar and height precision from the global
 * display formatter into this rule before output. Each fixed point becomes one line of id,
 * coordinates, precision and optional code name.
 */
using System;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class PointLabelProvider : TextFormatBase, IPointValidator
{
	private static FilterBuilder filterBuilder;

	public PointLabelProvider()
	{
	}

	public static readonly UniqueId emptyKeyMap = new UniqueId();

	/// <summary>
	/// Built lazily into a static field, so every instance returns the same builder with its single
	/// descriptor.
	/// </summary>
	public FilterBuilder GetMessage()
	{
		if (filterBuilder == null)
		{
			filterBuilder = new FilterBuilder();
			filterBuilder.SetOwner(ExportService.ExportGranularity.PerObject);
			FilterBuilder builder = filterBuilder;
			BindingDescriptor descriptor = new BindingDescriptor();
			descriptor.SetContentsType(GDataSource.DataContentsTypes.Coords);
			descriptor.SetStyle(FieldDescriptor.ColumnStyle.Export);
			descriptor.SetSource(FileCategory.TextFile);
			descriptor.SetKind(PluginLoader.LoadMode.Read);
			descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405720304) });
			descriptor.SetPrefix(ResourceStrings.ResourceText031());
			descriptor.SetBinding(emptyKeyMap);
			descriptor.SetContent(CacheDecoder.LookupString(1405720267));
			descriptor.SetIndex(42010);
			descriptor.SetMode(Marker.ExportFormat.Text);
			builder.AddFilter(descriptor);
		}
		return filterBuilder;
	}

	public override bool IsValid(ViewContext context)
	{
		// X precision applies to planar values and Z precision to heights; both are refreshed each
		// time validation runs, and the result is always true.
		GetRule().GetDisplaySettings().SetPlanarValues(new int?(GeometryFactory.GetDisplayFormatter().GetDisplaySettings().GetDisplayPrecision(DataType.X)));
		GetRule().GetDisplaySettings().SetHeightValues(new int?(GeometryFactory.GetDisplayFormatter().GetDisplaySettings().GetDisplayPrecision(DataType.Z)));
		GetRule().GetDisplaySettings().IsCompact = false;
		return true;
	}

	private string FormatPointLine(GPoint point)
	{
		// Points that are not fixed produce no line; TryValidate still reports success with null
		// text.
		if (!point.IsFixed())
		{
			return null;
		}
		string coordinateA = GetRule().Format(point.GetCoordinateA());
		string coordinateB = GetRule().Format(point.GetCoordinateB());
		// Coordinate B is written before A, each preceded by the same separator, after the point
		// id formatted with its prefix.
		StringBuilder line = new StringBuilder(GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.WithPrefix));
		line.Append(CacheDecoder.LookupString(1405720279));
		line.Append(coordinateB);
		line.Append(CacheDecoder.LookupString(1405720279));
		line.Append(coordinateA);
		if (point.HasCoordinateC())
		{
			line.Append(CacheDecoder.LookupString(1405720279));
			line.Append(GetRule().Format(point.GetCoordinateC()));
		}
		line.Append(' ');
		if (point.HasType())
		{
			line.Append(GetRule().Format(point.GetPrecision()));
		}
		else
		{
			// A space stands in for a missing precision code (HasType tests the precision).
			line.Append(' ');
		}
		string codeText = AppHost.GetUiState().GetCodeName(point.GetCode());
		if (!string.IsNullOrWhiteSpace(codeText))
		{
			line.Append(' ');
			line.Append(codeText);
		}
		line.Append(Environment.NewLine);
		return line.ToString();
	}

	public override bool TryValidate(ViewContext context, IPointData data, out string text)
	{
		text = null;
		if (context.GetFormat() == Format.Document)
		{
			if (context.GetPalette() == CursorPhase.Begin)
			{
				// Document begin phase: the header is built from the upper-cased file name, a
				// precision variant and two zero values.
				string fileName = context.GetLayout().GetPath().GetFileName().ToUpper();
				string precision;
				// More than two X decimals picks the first variant; two or fewer picks the second.
				if (GetRule().GetDisplaySettings().GetDisplayPrecision(DataType.X) > 2)
				{
					precision = CacheDecoder.LookupString(1405701377);
				}
				else
				{
					precision = CacheDecoder.LookupString(1405720105);
				}
				text = string.Format(CacheDecoder.LookupString(1405720098), new object[] { fileName, precision, 0d, 0d });
				return true;
			}
			if (context.GetPalette() == CursorPhase.End)
			{
				text = CacheDecoder.LookupString(1405720175);
				return true;
			}
		}
		// Record format: only GPoint data is formatted; anything else is logged and reported as a
		// failure.
		if (context.GetFormat() == Format.Record)
		{
			GPoint point = data as GPoint;
			if (point != null)
			{
				text = FormatPointLine(point);
				return true;
			}
			Logger.Log(CacheDecoder.LookupString(1405720162), data, null, Logger.LogOptions.None);
			return false;
		}
		// Other formats and phases succeed with null text.
		return true;
	}
}
