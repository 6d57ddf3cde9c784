/*
 * Exports text reports by writing the data source's text straight to the target file. GetMessage
 * builds, once, a static per-file filter for TextContentHandler entities with three descriptors: a
 * report type at index 50010, which alone is explicitly enabled, and two text types at 50020 and
 * 50030. Each descriptor has its own extension, prefix, content string and binding. IsValid
 * prepares the formatter, and CanValidate does the writing.
 */
using System.IO;
using Zalsatra.Core.Data.DataSource;

#pragma warning disable CS1591
internal sealed class ReportExporter : ExporterBase, IPointValidator
{
    private static FilterBuilder myFilter;

    public ReportExporter()
    {
    }

    private static readonly UniqueId textBinding = new UniqueId();
    private static readonly UniqueId listBinding = new UniqueId();
    private static readonly UniqueId reportBinding = new UniqueId();

    public FilterBuilder GetMessage()
    {
        if (myFilter == null)
        {
            myFilter = new FilterBuilder();
            myFilter.SetEntityType(typeof(TextContentHandler));
            myFilter.SetOwner(ExportService.ExportGranularity.PerFile);

            BindingDescriptor descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Report);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Free);
            descriptor.SetSource(FileCategory.Reports);
            descriptor.SetKind(PluginLoader.LoadMode.Text);
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405744031) });
            descriptor.SetPrefix(ResourceStrings.ResourceText145());
            descriptor.SetEnabled(true);
            descriptor.SetBinding(reportBinding);
            descriptor.SetContent(CacheDecoder.LookupString(1405720697));
            descriptor.SetIndex(50010);
            myFilter.AddFilter(descriptor);

            descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Text);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Free);
            descriptor.SetSource(FileCategory.Reports);
            descriptor.SetKind(PluginLoader.LoadMode.Text);
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405721367) });
            descriptor.SetPrefix(ResourceStrings.ResourceText146());
            descriptor.SetBinding(textBinding);
            descriptor.SetContent(CacheDecoder.LookupString(1405720640));
            descriptor.SetIndex(50020);
            myFilter.AddFilter(descriptor);

            descriptor = new BindingDescriptor();
            descriptor.SetContentsType(GDataSource.DataContentsTypes.Text);
            descriptor.SetStyle(FieldDescriptor.ColumnStyle.Free);
            descriptor.SetSource(FileCategory.Reports);
            descriptor.SetKind(PluginLoader.LoadMode.Text);
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405686042) });
            descriptor.SetPrefix(ResourceStrings.ResourceText009());
            descriptor.SetBinding(listBinding);
            descriptor.SetContent(CacheDecoder.LookupString(1405722537));
            descriptor.SetIndex(50030);
            myFilter.AddFilter(descriptor);
        }
        return myFilter;
    }

    public override bool IsValid(ViewContext context)
    {
        // Installs a clone of the default formatter first, then sets 2 for all coordinates in its
        // display settings; always returns true.
        SetFormatter(GeometryFactory.GetDefaultFormatter().Clone());
        GetRule().GetDisplaySettings().SetAllCoordinates(new int?(2));
        return true;
    }

    public override bool CanValidate(ViewContext context)
    {
        // FileMode.Create creates a new file or truncates an existing one. If opening fails, the
        // method returns false without writing anything.
        FileHandle file = new FileHandle(context.GetLayout().GetPath());
        file.Open(FileAccess.Write, FileMode.Create, FileHandle.LogWriterMode.Default);
        if (!file.IsOpen())
        {
            return false;
        }
        // The context's data source must be a TextEditorDataSource; otherwise the cast gives null
        // and the call throws. The file is closed before the write result is returned.
        bool written = file.WriteText((context.GetDataSource() as TextEditorDataSource).GetText());
        file.Close();
        return written;
    }
} // of class 'ReportExporter'
