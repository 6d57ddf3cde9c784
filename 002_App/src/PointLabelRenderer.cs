/*
 * Turns points into numbered fixed-width text lines for an export, preceded by a header line.
 * GetMessage lazily builds one shared FilterBuilder whose descriptor binds to ValueConverter and
 * takes its column layout from GetColumns. IsValid must run before any point is formatted, because
 * it builds the line pattern that FormatPoint fills. TryValidate then emits the header, which
 * resets the running line number, and one line per data item, with the number rising by 10 each
 * time.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;

public sealed class PointLabelRenderer : TextFormatBase, IPointValidator
{
    /// <summary>
    /// Static, so every instance shares the builder made by the first GetMessage call.
    /// </summary>
    private static FilterBuilder filterBuilder;
    private static SourceInfo2 columns;
    /// <summary>
    /// Set by IsValid and read by FormatPoint; it is null until IsValid has run.
    /// </summary>
    private string lineFormat;
    private int lineNumber;
    public static readonly UniqueId ValueConverter = new UniqueId();

    public PointLabelRenderer()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public FilterBuilder GetMessage()
    {
        // Only the first call fills the builder, so its single filter is never added twice and
        // later calls return the same object.
        if (filterBuilder == null)
        {
            filterBuilder = new FilterBuilder();
            filterBuilder.SetOwner(ExportService.ExportGranularity.PerObject);
            FilterBuilder builder = filterBuilder;
            BindingDescriptor descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Coords);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Fixed);
            descriptor.SetSource(FileCategory.Text);
            descriptor.SetEncoding(System.Text.Encoding.GetEncoding(1250));
            descriptor.SetKind(PluginLoader.LoadMode.Export);
            descriptor.SetSegments(new FileExtension[]
            {
                (FileExtension)CacheDecoder.LookupString(1405721510)
            });
            descriptor.SetPrefix(ResourceStrings.ResourceText038());
            descriptor.SetBinding(ValueConverter);
            descriptor.SetContent(CacheDecoder.LookupString(1405721535));
            descriptor.SetIndex(14010);
            descriptor.SetMode(Marker.ExportFormat.Text);
            descriptor.SetFormat(GetColumns());
            builder.AddFilter(descriptor);
        }
        return filterBuilder;
    }

    public static SourceInfo2 GetColumns()
    {
        if (columns == null)
        {
            columns = new SourceInfo2();
            // Two columns: a number 10 wide, then a code 64 wide.
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Number, 10));
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Code, 64));
        }
        return columns;
    }

    public override bool IsValid(ViewContext context)
    {
        GetRule().GetDisplaySettings().SetAllCoordinates(new int?(3));
        GetRule().GetDisplaySettings().IsCompact = false;
        // The pattern repeats the same column piece three times, each piece built from two runs of
        // eight zeros with looked-up text around them.
        string zeros = new string('0', 8) + CacheDecoder.LookupString(1405721480);
        string column = CacheDecoder.LookupString(1405721475) + zeros + CacheDecoder.LookupString(1405720047) + zeros;
        this.lineFormat = CacheDecoder.LookupString(1405721494) + column + CacheDecoder.LookupString(1405721571) + column + CacheDecoder.LookupString(1405721591) + column + CacheDecoder.LookupString(1405721547);
        return true;
    }

    private string FormatPoint(ViewContext context, GPoint point, ContentDocument document)
    {
        // A point that is not fixed yields a null line, and TryValidate still reports that as
        // success.
        if (!point.IsFixed())
        {
            return null;
        }
        if (!point.HasCoordinateC())
        {
            // A copy made for the export is given height 0, so the point itself keeps no height.
            point = new GPoint(point);
            point.SetZValue(0.0);
        }
        string id = GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.Plain);
        Pad(ref id, 10, TextFormatBase.PadMode.Left);
        // The inner Format fills the pattern with the line number, padded id and three coordinates
        // as doubles; the outer call passes no arguments, so any placeholder left after the first
        // pass throws FormatException.
        string result = string.Format(string.Format(this.lineFormat, new object[]
        {
            this.lineNumber,
            id,
            (double)point.GetCoordinateA(),
            (double)point.GetCoordinateB(),
            (double)point.GetCoordinateC()
        }), Array.Empty<object>());
        // Example: after a header the first point is numbered 22, the next 32, then 42.
        this.lineNumber += 10;
        return result;
    }

    public override bool TryValidate(ViewContext context, IPointData data, out string line)
    {
        line = null;
        switch (context.GetFormat())
        {
            case Format.Header:
                // A non-zero palette skips the header: the method returns true with a null line
                // and leaves the line number unchanged.
                if (context.GetPalette() != 0)
                {
                    break;
                }
                // The header itself carries 11, and the first point then starts at 22.
                this.lineNumber = 11;
                string text = AppHost.GetUserSettings().GetProjectInfo().Name.ToUpper();
                // The project name is uppercased and padded on the right to width 10, while point
                // ids are padded on the left.
                Pad(ref text, 10, TextFormatBase.PadMode.Right);
                line = string.Format(CacheDecoder.LookupString(1405721566), this.lineNumber, text);
                this.lineNumber = 22;
                return true;
            case Format.Data:
                {
                    GPoint gPoint = data as GPoint;
                    if (gPoint != null)
                    {
                        line = this.FormatPoint(context, gPoint, context.GetLayout());
                        return true;
                    }
                    // Any data item that is not a GPoint is logged and reported as a failure with
                    // a null line.
                    Logger.Log(CacheDecoder.LookupString(1405721386), data, null, Logger.LogOptions.None);
                    return false;
                }
            default:
                // Other formats produce no line but still count as handled.
                return true;
        }
        return true;
    }
}
