/*
 * Exports fixed points as fixed-width text through one of two bindings, areaFilter or pointFilter,
 * each with its own header and line layout. GetMessage builds one filter holding a descriptor for
 * each binding. TryValidate turns a header or record request into one line of text and uses the
 * binding on the context's data to choose the layout. The filter and both column sets are static
 * and built lazily, so every instance shares them and later calls return the same objects. Points
 * that are not fixed produce no text, while unknown bindings and non-point data are logged and
 * reported as failures.
 */
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

#pragma warning disable CS1591
public sealed class CoordinateExporter : ExporterBase, IPointValidator
{
    /// <summary>
    /// Shared by every instance and built on the first GetMessage call.
    /// </summary>
    private static FilterBuilder myFilter;
    private static SourceInfo2 myCoordinateColumns;
    private static SourceInfo2 myCodeColumns;

    public CoordinateExporter()
    {
    }

    /// <summary>
    /// Tokens compared with == in TryValidate to tell which descriptor a context's data belongs to.
    /// </summary>
    public static readonly UniqueId pointFilter = new UniqueId();
    public static readonly UniqueId areaFilter = new UniqueId();

    /// <summary>
    /// Both descriptors share the contents type, fixed column style, coordinates category, code
    /// page 1250 and data load mode. They differ in prefix text, binding, content string, index
    /// (15010 versus 15020) and column set.
    /// </summary>
    public FilterBuilder GetMessage()
    {
        if (myFilter == null)
        {
            myFilter = new FilterBuilder();
            myFilter.SetOwner(ExportService.ExportGranularity.PerObject);

            BindingDescriptor descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Coords);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Fixed);
            descriptor.SetSource(FileCategory.Coordinates);
            descriptor.SetEncoding(Encoding.GetEncoding(1250));
            descriptor.SetKind(PluginLoader.LoadMode.Data);
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405721146) });
            descriptor.SetPrefix(ResourceStrings.ResourceText039());
            descriptor.SetBinding(areaFilter);
            descriptor.SetContent(CacheDecoder.LookupString(1405721101));
            descriptor.SetIndex(15010);
            descriptor.SetMode(Marker.ExportFormat.Columns);
            // The columns here are 4, 10 and 6 wide; the 4 and 10 match the number and code widths
            // that FormatAreaPoint fits.
            descriptor.SetFormat(CreateCoordinateColumns());
            myFilter.AddFilter(descriptor);

            descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Coords);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Fixed);
            descriptor.SetSource(FileCategory.Coordinates);
            descriptor.SetEncoding(Encoding.GetEncoding(1250));
            descriptor.SetKind(PluginLoader.LoadMode.Data);
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405721146) });
            descriptor.SetPrefix(ResourceStrings.ResourceText040());
            descriptor.SetBinding(pointFilter);
            descriptor.SetContent(CacheDecoder.LookupString(1405721108));
            descriptor.SetIndex(15020);
            descriptor.SetMode(Marker.ExportFormat.Columns);
            // The point layout uses 16-wide number and code columns, the same widths FormatPoint
            // fits.
            descriptor.SetFormat(CreateCodeColumns());
            myFilter.AddFilter(descriptor);
        }
        return myFilter;
    }

    public static SourceInfo2 CreateCoordinateColumns()
    {
        // Cached after the first call, so every caller receives the same instance, and changing
        // its columns affects all later exports.
        if (myCoordinateColumns == null)
        {
            SourceInfo2 columns = new SourceInfo2();
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Number, 4));
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Code, 10));
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Coordinate, 6));
            myCoordinateColumns = columns;
        }
        return myCoordinateColumns;
    }

    public static SourceInfo2 CreateCodeColumns()
    {
        if (myCodeColumns == null)
        {
            SourceInfo2 columns = new SourceInfo2();
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Number, 16));
            columns.GetColumns().Add(new DisplayFormat(ItemKind.Code, 16));
            myCodeColumns = columns;
        }
        return myCodeColumns;
    }

    private static string CreateAreaHeader(ViewContext context)
    {
        // The name is the layout's base file name upper-cased and fitted to 10 characters, left
        // aligned. The two header methods differ only in the first format string.
        string name = context.GetLayout().GetPath().GetBaseName().GetPathString().ToUpper();
        ExporterBase.FitToWidth(ref name, 10, ExporterBase.PadMode.AlignLeft);
        return string.Format(CacheDecoder.LookupString(1405721187), CacheDecoder.LookupString(1405721170), CacheDecoder.LookupString(1405720994))
            + string.Format(CacheDecoder.LookupString(1405721014), name);
    }

    private static string CreatePointHeader(ViewContext context)
    {
        string name = context.GetLayout().GetPath().GetBaseName().GetPathString().ToUpper();
        ExporterBase.FitToWidth(ref name, 10, ExporterBase.PadMode.AlignLeft);
        return string.Format(CacheDecoder.LookupString(1405720982), CacheDecoder.LookupString(1405721170), CacheDecoder.LookupString(1405720994))
            + string.Format(CacheDecoder.LookupString(1405721014), name);
    }

    private string FormatAreaPoint(ViewContext context, GPoint point)
    {
        // The point number is formatted short by the exporter's rule and right-aligned in 4
        // characters; coordinates go to the format string in B, A, C order.
        string number = GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.Short);
        ExporterBase.FitToWidth(ref number, 4, ExporterBase.PadMode.AlignRight);
        string line = string.Format(CacheDecoder.LookupString(1405721029), number, (double)point.GetCoordinateB(), (double)point.GetCoordinateA(), (double)point.GetCoordinateC());
        string code = point.GetCode().GetCode();
        ExporterBase.FitToWidth(ref code, 10, ExporterBase.PadMode.AlignLeft);
        return line + string.Format(CacheDecoder.LookupString(1405720844), code);
    }

    private string FormatPoint(ViewContext context, GPoint point)
    {
        // Unlike the area layout, the number is left-aligned in 16 characters and the code is
        // fitted to 16.
        string number = GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.Short);
        ExporterBase.FitToWidth(ref number, 16, ExporterBase.PadMode.AlignLeft);
        string line = string.Format(CacheDecoder.LookupString(1405720832), number, (double)point.GetCoordinateB(), (double)point.GetCoordinateA(), (double)point.GetCoordinateC());
        string code = point.GetCode().GetCode();
        ExporterBase.FitToWidth(ref code, 16, ExporterBase.PadMode.AlignLeft);
        return line + string.Format(CacheDecoder.LookupString(1405720844), code);
    }

    public override bool TryValidate(ViewContext context, IPointData data, out string text)
    {
        text = null;
        // Headers are produced only for palette 0. A header request with any other palette falls
        // through to the final return and succeeds with null text.
        if (context.GetFormat() == Format.Header && context.GetPalette() == 0)
        {
            if (context.GetData().GetBinding() == areaFilter)
            {
                text = CreateAreaHeader(context);
            }
            else if (context.GetData().GetBinding() == pointFilter)
            {
                text = CreatePointHeader(context);
            }
            else
            {
                Logger.Log(CacheDecoder.LookupString(1405720907), context.GetData().GetBinding(), null, Logger.LogOptions.None);
                return false;
            }
            return true;
        }

        if (context.GetFormat() == Format.Record)
        {
            GPoint point = data as GPoint;
            if (point != null)
            {
                // Points that are not fixed are skipped: the method returns true with null text,
                // so no line is written and nothing counts as a failure.
                if (!point.IsFixed())
                {
                    return true;
                }
                // Points without a Z value get Z set to 0 on the point object itself before
                // formatting.
                if (!point.HasCoordinateC())
                {
                    point.SetZValue(0d);
                }
                if (context.GetData().GetBinding() == areaFilter)
                {
                    text = FormatAreaPoint(context, point);
                }
                else if (context.GetData().GetBinding() == pointFilter)
                {
                    text = FormatPoint(context, point);
                }
                else
                {
                    Logger.Log(CacheDecoder.LookupString(1405720742), context.GetData().GetBinding(), null, Logger.LogOptions.None);
                    return false;
                }
                return true;
            }
            // Record data that is not a GPoint is logged and fails.
            Logger.Log(CacheDecoder.LookupString(1405720705), data, null, Logger.LogOptions.None);
            return false;
        }
        // Any other format is accepted with no text.
        return true;
    }
} // of class 'CoordinateExporter'
