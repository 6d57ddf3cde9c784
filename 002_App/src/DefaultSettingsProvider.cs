/*
 * Builds the fixed list of file-type entries that can be opened or saved, and picks a storage
 * backend for a given file. GetItems builds the entries once and caches them in a static field, so
 * every instance shares the same list. CreateAnchor tries two backends in a fixed order and hands
 * the first one that accepts the file to the returned context. The two status methods only log the
 * instance and report success.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Lists the file types that can be opened or saved, and finds the storage backend that can read a
/// given file. Each carries Number, the flag by which the Open dialog (GDataSource.GetUnknownFormat)
/// and the data-file pickers list the formats that can be opened.
/// </summary>
public sealed class DefaultSettingsProvider : FieldParserBase, IRepository
{
    /// <summary>
    /// Lazily filled by GetItems and shared by all instances. Once set, it is returned as is, so
    /// changes a caller makes to the list or its entries are seen by every later caller.
    /// </summary>
    private static List<ArchiveEntry> items;

    /// <summary>
    /// One id per entry, each passed to that entry's SetBinding. They are static, so every instance
    /// binds the same ids.
    /// </summary>
    private static readonly UniqueId allDataId = new UniqueId();

    private static readonly UniqueId dataFilesId = new UniqueId();

    private static readonly UniqueId coordsId = new UniqueId();

    private static readonly UniqueId measClassId = new UniqueId();

    private static readonly UniqueId reportId = new UniqueId();

    private static readonly UniqueId projectId = new UniqueId();

    private static readonly UniqueId secondTextId = new UniqueId();

    private static readonly UniqueId textId = new UniqueId();

    private static readonly UniqueId plainTextId = new UniqueId();

    public DefaultSettingsProvider()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public List<ArchiveEntry> GetItems()
    {
        // The list is built only on the first call. Later calls skip this block and return the
        // cached list.
        if (items == null)
        {
            List<ArchiveEntry> list = new List<ArchiveEntry>();
            // The first entry lists six extensions: the four data-file extensions of the second
            // entry, plus the default names of TextContentHandler and FileDataSource. It is the
            // only entry with the Combined flag, and CreateAnchor always attaches this entry.
            ArchiveEntry allDataEntry = new ArchiveEntry();
            allDataEntry.SetContentsType(GDataSource.DataContentsTypes.Unknown);
            allDataEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number | FieldDescriptor.ColumnFlags.Combined);
            allDataEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            allDataEntry.SetSegments(new FileExtension[]
            {
                DataSourceFileWriter.GetCoordsContentName(),
                SqliteDataStore.GetCoordsContentName(),
                DataSourceFileWriter.GetMeasContentName(),
                SqliteDataStore.GetMeasContentName(),
                TextContentHandler.GetDefaultName(),
                FileDataSource.GetDefaultName()
            });
            allDataEntry.SetPrefix(ResourceStrings.ResourceText012());
            allDataEntry.SetBinding(allDataId);
            allDataEntry.SetContent(CacheDecoder.LookupString(1405643599));
            // SetIndex values rise by 10 in list order, from 1010 to 1080. The last entry gets
            // 1000000.
            allDataEntry.SetIndex(1010);
            list.Add(allDataEntry);
            // Same four data-file extensions as the first entry, without the text and project
            // defaults. Its content type is also Unknown.
            ArchiveEntry dataFilesEntry = new ArchiveEntry();
            dataFilesEntry.SetContentsType(GDataSource.DataContentsTypes.Unknown);
            dataFilesEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            dataFilesEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            dataFilesEntry.SetSegments(new FileExtension[]
            {
                DataSourceFileWriter.GetCoordsContentName(),
                SqliteDataStore.GetCoordsContentName(),
                DataSourceFileWriter.GetMeasContentName(),
                SqliteDataStore.GetMeasContentName()
            });
            dataFilesEntry.SetPrefix(ResourceStrings.ResourceText013());
            dataFilesEntry.SetBinding(dataFilesId);
            dataFilesEntry.SetContent(CacheDecoder.LookupString(1405643604));
            dataFilesEntry.SetIndex(1020);
            list.Add(dataFilesEntry);
            // Takes only the coordinate half of the data-file extensions, one from each backend.
            // The measurement entry below takes the other half.
            ArchiveEntry coordsEntry = new ArchiveEntry();
            coordsEntry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            coordsEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            coordsEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            coordsEntry.SetSegments(new FileExtension[]
            {
                DataSourceFileWriter.GetCoordsContentName(),
                SqliteDataStore.GetCoordsContentName()
            });
            coordsEntry.SetPrefix(ResourceStrings.ResourceText015());
            coordsEntry.SetBinding(coordsId);
            coordsEntry.SetContent(CacheDecoder.LookupString(1405719583));
            coordsEntry.SetIndex(1030);
            list.Add(coordsEntry);
            // Holds the measurement-file extensions, one from each backend, under content type
            // MeasClass.
            ArchiveEntry measClassEntry = new ArchiveEntry();
            measClassEntry.SetContentsType(GDataSource.DataContentsTypes.MeasClass);
            measClassEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            measClassEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            measClassEntry.SetSegments(new FileExtension[]
            {
                DataSourceFileWriter.GetMeasContentName(),
                SqliteDataStore.GetMeasContentName()
            });
            measClassEntry.SetPrefix(ResourceStrings.ResourceText118());
            measClassEntry.SetBinding(measClassId);
            measClassEntry.SetContent(CacheDecoder.LookupString(1405643430));
            measClassEntry.SetIndex(1040);
            list.Add(measClassEntry);
            // From here on, each entry has a single extension and calls SetValueType to name the
            // handler type. The first four entries set no value type.
            ArchiveEntry reportEntry = new ArchiveEntry();
            reportEntry.SetContentsType(GDataSource.DataContentsTypes.Report);
            reportEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            reportEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            reportEntry.SetSegments(new FileExtension[]
            {
                CacheDecoder.LookupString(1405744031)
            });
            reportEntry.SetPrefix(ResourceStrings.ResourceText145());
            reportEntry.SetValueType(typeof(TextContentHandler));
            reportEntry.SetBinding(reportId);
            reportEntry.SetContent(CacheDecoder.LookupString(1405720697));
            reportEntry.SetIndex(1050);
            list.Add(reportEntry);
            ArchiveEntry projectEntry = new ArchiveEntry();
            projectEntry.SetContentsType(GDataSource.DataContentsTypes.Project);
            projectEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            projectEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            projectEntry.SetSegments(new FileExtension[]
            {
                CacheDecoder.LookupString(1405739168)
            });
            projectEntry.SetPrefix(ResourceStrings.ResourceText144());
            // The only entry handled by FileDataSource. Its extension is different from
            // FileDataSource.GetDefaultName, which the first entry uses.
            projectEntry.SetValueType(typeof(FileDataSource));
            projectEntry.SetBinding(projectId);
            projectEntry.SetContent(CacheDecoder.LookupString(1405721303));
            projectEntry.SetIndex(1060);
            list.Add(projectEntry);
            ArchiveEntry textEntry = new ArchiveEntry();
            textEntry.SetContentsType(GDataSource.DataContentsTypes.Text);
            textEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            textEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            textEntry.SetSegments(new FileExtension[]
            {
                CacheDecoder.LookupString(1405721367)
            });
            textEntry.SetPrefix(ResourceStrings.ResourceText146());
            textEntry.SetValueType(typeof(TextContentHandler));
            textEntry.SetBinding(textId);
            textEntry.SetContent(CacheDecoder.LookupString(1405720640));
            textEntry.SetIndex(1070);
            list.Add(textEntry);
            // Shares content type Text and handler with the previous entry. It differs only in
            // extension, prefix, binding, content and index.
            ArchiveEntry secondTextEntry = new ArchiveEntry();
            secondTextEntry.SetContentsType(GDataSource.DataContentsTypes.Text);
            secondTextEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number);
            secondTextEntry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            secondTextEntry.SetSegments(new FileExtension[]
            {
                CacheDecoder.LookupString(1405722547)
            });
            secondTextEntry.SetPrefix(ResourceStrings.ResourceText117());
            secondTextEntry.SetValueType(typeof(TextContentHandler));
            secondTextEntry.SetBinding(secondTextId);
            secondTextEntry.SetContent(CacheDecoder.LookupString(1405643445));
            secondTextEntry.SetIndex(1080);
            list.Add(secondTextEntry);
            // Differs from the other text entries in two ways: it has the Generic flag and uses
            // the PlainText import mode instead of Standard.
            ArchiveEntry plainTextEntry = new ArchiveEntry();
            plainTextEntry.SetContentsType(GDataSource.DataContentsTypes.Text);
            plainTextEntry.SetFlags(FieldDescriptor.ColumnFlags.Enabled | FieldDescriptor.ColumnFlags.Number | FieldDescriptor.ColumnFlags.Generic);
            plainTextEntry.SetDataKind(MeasurementImporter2.ImportMode.PlainText);
            plainTextEntry.SetSegments(new FileExtension[]
            {
                CacheDecoder.LookupString(1405721510)
            });
            plainTextEntry.SetPrefix(ResourceStrings.ResourceText088());
            plainTextEntry.SetValueType(typeof(TextContentHandler));
            plainTextEntry.SetBinding(plainTextId);
            plainTextEntry.SetContent(CacheDecoder.LookupString(1405643420));
            plainTextEntry.SetIndex(1000000);
            list.Add(plainTextEntry);
            // The list is stored only after all nine entries are added, so later calls in the same
            // thread never see a partly built list.
            items = list;
        }
        return items;
    }

    /// <summary>
    /// Asks DataSourceFileWriter and then SqliteDataStore to query the file silently. The first
    /// that succeeds becomes the context's Processor, and the context gets the first GetItems entry
    /// as its descriptor. If both refuse, it returns null. Because of the order, a file both
    /// backends accept always gets the file writer.
    /// </summary>
    public override DataSourceContext CreateAnchor(FileHandle l)
    {
        DataSourceContext context = new DataSourceContext();
        IDataSourceAccess writer = new DataSourceFileWriter();
        // A finally block also runs after the return, so this flag stops it from disposing the
        // writer just handed to the context. If TryQuery fails or throws, the writer is disposed.
        bool keepWriter = false;
        try
        {
            if (writer.TryQuery(l, context, IDataSourceAccess.Progress.Silent))
            {
                // Index 0 is the all-data entry. It is attached whichever backend accepted the
                // file.
                context.SetDescriptor(this.GetItems()[0]);
                context.Processor = writer;
                keepWriter = true;
                return context;
            }
        }
        finally
        {
            if (!keepWriter)
            {
                writer.Dispose();
            }
        }
        // Reached only when the file writer refused the file. The same context object is passed on
        // to this second query.
        SqliteDataStore store = new SqliteDataStore();
        bool keepStore = false;
        try
        {
            if (store.TryQuery(l, context, IDataSourceAccess.Progress.Silent))
            {
                context.SetDescriptor(this.GetItems()[0]);
                context.Processor = store;
                keepStore = true;
                return context;
            }
        }
        finally
        {
            if (!keepStore)
            {
                store.Dispose();
            }
        }
        // Neither backend accepted the file. Both have already been disposed by their finally
        // blocks.
        return null;
    }

    /// <summary>
    /// Ignores both arguments, logs this instance and always reports Ok. GetStatus below does the
    /// same.
    /// </summary>
    public MeasurementImporter2.ImportStatus GetStatusByName(string l, ImportState m)
    {
        Logger.LogObject(this);
        return MeasurementImporter2.ImportStatus.Ok;
    }

    public MeasurementImporter2.ImportStatus GetStatus(ImportState l)
    {
        Logger.LogObject(this);
        return MeasurementImporter2.ImportStatus.Ok;
    }
}
