using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class PointTextFormatter : TextFormatBase, IPointValidator
{
    static private FilterBuilder mv_PromptTypeInfoObject;

    public PointTextFormatter()
    {
    }

    public static readonly UniqueId PointFormat = new UniqueId();

    /// <summary>
    /// How FormatText writes a line; None writes the record as it stands.
    /// </summary>
    [System.Flags]
    public enum TextOptions
    {
        None = 0,
    }

    /// <summary>
    /// The content name of the text coordinates format that this formatter describes (the one
    /// the clipboard's text is written in and read back with).
    /// </summary>
    public static string GetTextContentName()
    {
        return new PointTextFormatter().GetMessage().GetFilters()[0].GetContent();
    }

    /// <summary>
    /// One clipboard text line of a point: its id, then B, A, C and the precision digit, those the
    /// point has and the filter shows, each behind a separator, ending with the line end (the
    /// order of the prompt line of TryValidate). The point is not changed.
    /// </summary>
    public static string FormatText(GPoint point, DataTypeFilter filter, ValueFormatter formatter, TextOptions options)
    {
        if (point == null) return null;
        StringBuilder sb = new StringBuilder();
        AppendField(sb, formatter.Format(point.PntId(), ValueFormatter.FormatOptions.Full));
        if (point.HasCoordinateB() && IsShown(filter, DataType.Y))
            AppendField(sb, formatter.Format(point.GetCoordinateB()));
        if (point.HasCoordinateA() && IsShown(filter, DataType.X))
            AppendField(sb, formatter.Format(point.GetCoordinateA()));
        if (point.HasCoordinateC() && IsShown(filter, DataType.Z))
            AppendField(sb, formatter.Format(point.GetCoordinateC()));
        if (point.GetPrecision() != null && point.GetPrecision().IsPrecisionDigit() && IsShown(filter, DataType.Prec))
            AppendField(sb, formatter.Format(point.GetPrecision()));
        sb.Append(CacheDecoder.LookupString(1405699715));
        return sb.ToString();
    }

    /// <summary>
    /// One clipboard text line of a measurement: the target's id, then the horizontal angle, the
    /// zenith angle, the distance, the target height and the height difference, those it has and
    /// the filter shows (the order of RecordFormat.FormatMeasData), ending with the line end.
    /// </summary>
    public static string FormatText(GMeasData data, DataTypeFilter filter, ValueFormatter formatter, TextOptions options)
    {
        if (data == null) return null;
        StringBuilder sb = new StringBuilder();
        AppendField(sb, formatter.Format(data.PntId(), ValueFormatter.FormatOptions.Full));
        if (data.HasHzAngle() && IsShown(filter, DataType.HzAngle))
            AppendField(sb, formatter.Format(data.GetHzAngle()));
        if (data.HasZenithAngle() && IsShown(filter, DataType.ZAngle))
            AppendField(sb, formatter.Format(data.GetZenithAngle()));
        if (data.HasDistance() && IsShown(filter, DataType.Distance))
            AppendField(sb, formatter.Format(data.GetDistance()));
        if (data.HasTargetHeight() && IsShown(filter, DataType.SignalHeight))
            AppendField(sb, formatter.Format(data.GetTargetHeight()));
        if (data.HasHeightDifference() && IsShown(filter, DataType.HeightDifference))
            AppendField(sb, formatter.Format(data.GetHeightDifference()));
        sb.Append(CacheDecoder.LookupString(1405699715));
        return sb.ToString();
    }

    private static bool IsShown(DataTypeFilter filter, DataType type)
    {
        return filter == null || filter.IsTypeAllowed(type);
    }

    /// <summary>
    /// A separator is put in front of every piece except the first (as AppendNotEmpty does).
    /// </summary>
    private static void AppendField(StringBuilder sb, string text)
    {
        if (sb.Length > 0)
            sb.Append(CacheDecoder.LookupString(1405721312));
        sb.Append(text);
    }

    /// <summary>
    /// Method to return object containing information about the command
    /// </summary>
    public FilterBuilder GetMessage()
    {
        if (mv_PromptTypeInfoObject == null)
        {
            // Create and configure a new instance of the FilterBuilder class
            mv_PromptTypeInfoObject = new FilterBuilder();
            mv_PromptTypeInfoObject.SetOwner(ExportService.ExportGranularity.PerObject);
            // Create and configure a new instance of the BindingDescriptor class
            FilterBuilder t_PromptType = mv_PromptTypeInfoObject;
            BindingDescriptor t_XmlData = new BindingDescriptor();
            t_XmlData.SetContentsType(GDataSource.DataContentsTypes.Coords);
            t_XmlData.SetStyle(FieldDescriptor.ColumnStyle.Delimited);
            t_XmlData.SetSource(FileCategory.Coordinates);
            t_XmlData.SetKind(PluginLoader.LoadMode.Ignore);
            t_XmlData.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405722434) });
            t_XmlData.SetPrefix(ResourceStrings.ResourceText050());
            t_XmlData.SetBinding(PointFormat);
            t_XmlData.SetContent(CacheDecoder.LookupString(1405722453));
            t_XmlData.SetIndex(41010);
            t_XmlData.SetMode(Marker.ExportFormat.Ignore);
            t_PromptType.AddFilter(t_XmlData);
        }
        return mv_PromptTypeInfoObject;
    }

    public override bool IsValid(ViewContext p_MenuData)
    {
        GetRule().GetDisplaySettings().SetAllCoordinates(2);
        GetRule().GetDisplaySettings().IsCompact = true;
        return true;
    }

    /// <summary>
    /// A separator is put in front of every piece except the first.
    /// </summary>
    private void AppendNotEmpty(System.Text.StringBuilder p_SB, string p_Text)
    {
        if (p_SB.Length > 0)
            p_SB.Append(CacheDecoder.LookupString(1405721312));
        p_SB.Append(p_Text);
    }

    /// <summary>
    /// Method to build the prompt text for the current stage.
    /// </summary>
    public override bool TryValidate(ViewContext p_MenuData, IPointData p_Data, out string p_Comment)
    {
        p_Comment = null;
        if (p_MenuData.GetFormat() == Format.Begin)
        {
            if (p_MenuData.GetPalette() == CursorPhase.First)
            {
                string t_NameOfFirstElement = p_MenuData.GetLayout().GetTitle().ToUpper();
                p_Comment = string.Format(CacheDecoder.LookupString(1405722283), t_NameOfFirstElement);

                return true;
            }
            if (p_MenuData.GetPalette() == CursorPhase.Cursor)
            {
                p_Comment = CacheDecoder.LookupString(1405722298);
                return true;
            }
        }
        else if (p_MenuData.GetFormat() == Format.Processing)
        {
            System.Text.StringBuilder t_SB = new System.Text.StringBuilder();

            GPoint t_PtObj = p_Data as GPoint;
            // Missing X, Y and Z are written back into the point as 0, and a missing precision
            // digit as '3'. This changes the passed point, not just the text.
            AppendNotEmpty(t_SB, GetRule().Format(t_PtObj.PntId(), ValueFormatter.FormatOptions.Full));
            if (!t_PtObj.HasCoordinateA())
                t_PtObj.SetXValue(0d);
            if (!t_PtObj.HasCoordinateB())
                t_PtObj.SetYValue(0d);
            if (!t_PtObj.HasCoordinateC())
                t_PtObj.SetZValue(0d);
            if (!t_PtObj.GetPrecision().IsPrecisionDigit())
                t_PtObj.SetPrecision((GPntPrec)'3');

            AppendNotEmpty(t_SB, GetRule().Format(t_PtObj.GetCoordinateB()));
            AppendNotEmpty(t_SB, GetRule().Format(t_PtObj.GetCoordinateA()));
            AppendNotEmpty(t_SB, GetRule().Format(t_PtObj.GetPrimaryGeometry().GetCoordinateC()));
            AppendNotEmpty(t_SB, GetRule().Format(t_PtObj.GetPrimaryGeometry().GetPrecision()));
            t_SB.Append(CacheDecoder.LookupString(1405699715));

            p_Comment = t_SB.ToString();
            return true;
        }
        return true;
    }
}
