public sealed class CoordinateExportFormat : TextFormatBase, IPointValidator {
    private static FilterBuilder filters;
    private static SourceInfo2 coordinateLayout;
    private static SourceInfo2 codeLayout;
    private string pointTemplate;
    private string heightTemplate;
    private string codeTemplate;
    private int numberWidth;
    private int pointCounter;
    private readonly double scale = 1000d;
    public CoordinateExportFormat() {
    }
    public static readonly UniqueId CoordsContentType = new UniqueId();
    public static readonly UniqueId CodesContentType = new UniqueId();
    /// <summary>
    /// Built once and cached in a static, so every instance shares the same two export descriptors.
    /// They differ only in prefix text, binding, index and column layout.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public FilterBuilder GetMessage() {
        if (filters == null) {
            filters = new FilterBuilder();
            filters.SetOwner(ExportService.ExportGranularity.PerObject);
            FilterBuilder coordsFilters = filters;
            BindingDescriptor descriptor = new BindingDescriptor();
            descriptor.SetContentsType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Delimited);
            descriptor.SetSource(FileCategory.Text);
            // On .NET 5, code page 1250 is available only after a code-pages encoding provider has
            // been registered.
            descriptor.SetEncoding(System.Text.Encoding.GetEncoding(1250));
            descriptor.SetKind(PluginLoader.LoadMode.Export);
            descriptor.SetSegments(new FileExtension[]{(FileExtension)"txt"});
            descriptor.SetPrefix(ResourceStrings.ResourceText036());
            descriptor.SetBinding(CoordsContentType);
            descriptor.SetContent("Zavináč [Benešov] 2021-11-10");
            descriptor.SetIndex(11010);
            descriptor.SetMode(Marker.ExportFormat.Text);
            descriptor.SetFormat(CoordinateLayout);
            coordsFilters.AddFilter(descriptor);
            FilterBuilder codesFilters = filters;
            descriptor = new BindingDescriptor();
            descriptor.SetContentsType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Delimited);
            descriptor.SetSource(FileCategory.Text);
            descriptor.SetEncoding(System.Text.Encoding.GetEncoding(1250));
            descriptor.SetKind(PluginLoader.LoadMode.Export);
            descriptor.SetSegments(new FileExtension[]{(FileExtension)"txt"});
            descriptor.SetPrefix(ResourceStrings.ResourceText035());
            descriptor.SetBinding(CodesContentType);
            descriptor.SetContent("Zavináč [Posázaví] 2021-11-10");
            descriptor.SetIndex(11020);
            descriptor.SetMode(Marker.ExportFormat.Text);
            descriptor.SetFormat(CodeLayout);
            codesFilters.AddFilter(descriptor);
        }
        return filters;
    }
    /// <summary>
    /// Lazily built and shared: alpha id and code at width 8, coordinates at 5.
    /// </summary>
    public static SourceInfo2 CoordinateLayout {
        get {
            if (coordinateLayout == null) {
                SourceInfo2 layout = new SourceInfo2();
                layout.GetColumns().Add(new DisplayFormat(ItemKind.AlphaId, 8));
                layout.GetColumns().Add(new DisplayFormat(ItemKind.Code, 8));
                layout.GetColumns().Add(new DisplayFormat(ItemKind.Coordinate, 5));
                coordinateLayout = layout;
            }
            return coordinateLayout;
        }
    }
    /// <summary>
    /// Code layout: alpha id and code at width 16 and no coordinate column.
    /// </summary>
    public static SourceInfo2 CodeLayout {
        get {
            if (codeLayout == null) {
                SourceInfo2 layout = new SourceInfo2();
                layout.GetColumns().Add(new DisplayFormat(ItemKind.AlphaId, 16));
                layout.GetColumns().Add(new DisplayFormat(ItemKind.Code, 16));
                codeLayout = layout;
            }
            return codeLayout;
        }
    }
    /// <summary>
    /// Runs at the start of each export. It picks the number width from the binding (coordinates 8,
    /// otherwise 16) and restarts the point counter, so numbering begins at 1 in every file.
    /// </summary>
    public override bool IsValid(ViewContext context) {
        numberWidth = context.GetData().GetBinding() == CoordsContentType ? 8 : 16;
        pointCounter = 0;
        string zeros = new string('0', numberWidth);
        string header = "\"H\";" + zeros + "," + zeros;
        pointTemplate = "\"S\"," + header + ",," + header + ",";
        heightTemplate = "\"P\",," + header + ",";
        codeTemplate = "\"A\",";
        // For the codes binding, the point record is preceded by an extra leading block.
        if (context.GetData().GetBinding() == CodesContentType) {
            pointTemplate = "P;\"PL\";" + pointTemplate;
        }
        return true;
    }
    /// <summary>
    /// Returns null for points that are not fixed. Those are skipped and do not advance the
    /// counter.
    /// </summary>
    private string FormatPoint(ViewContext context, Zalsatra.Core.BaseTypes.GPoint point) {
        if (!point.IsFixed()) {
            return null;
        }
        string number = GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.Raw);
        // Keeps the rightmost characters, then left-pads with zeros to the full width. For
        // example, width 8 and "123" give "00000123".
        TextFormatBase.Truncate(ref number, numberWidth, TextFormatBase.TruncateMode.Left);
        if (number.Length < numberWidth) {
            number = new string('0', numberWidth - number.Length) + number;
        }
        // The point itself is modified: its X, Y and, when present, Z values are overwritten with
        // the coordinates multiplied by 1000.
        point.SetXValue((double)point.GetCoordinateA() * scale);
        point.SetYValue((double)point.GetCoordinateB() * scale);
        if (point.HasCoordinateC()) {
            point.SetZValue((double)point.GetCoordinateC() * scale);
        }
        pointCounter++;
        System.Text.StringBuilder line = new System.Text.StringBuilder();
        line.Append(string.Format(pointTemplate, new object[]{pointCounter, number, (double)point.GetCoordinateB(), (double)point.GetCoordinateA()}));
        if (point.HasCoordinateC()) {
            line.Append(string.Format(heightTemplate, (double)point.GetCoordinateC()));
        }
        if (point.IsPntCodeValid()) {
            string code = point.GetCode().GetCode();
            // The code is cut from the right, so its start is kept, then zero-padded on the left
            // to the same width as the number.
            TextFormatBase.Truncate(ref code, numberWidth, TextFormatBase.TruncateMode.Right);
            if (code.Length < numberWidth) {
                code = new string('0', numberWidth - code.Length) + code;
            }
            line.Append(string.Format(codeTemplate, code));
        }
        // Lines always end with CRLF, whatever the platform's newline.
        line.Append("\r\n");
        return line.ToString();
    }
    /// <summary>
    /// Only record-format items produce output. A non-GPoint record is logged and rejected. Any
    /// other format succeeds with a null line.
    /// </summary>
    public override bool TryValidate(ViewContext context, IPointData data, out string line) {
        line = null;
        if (context.GetFormat() == Format.Record) {
            if (data is Zalsatra.Core.BaseTypes.GPoint) {
                line = FormatPoint(context, data as Zalsatra.Core.BaseTypes.GPoint);
                return true;
            }
            Logger.Log("Must be GPoint: ", data, null, Logger.LogOptions.None);
            return false;
        }
        return true;
    }
}
