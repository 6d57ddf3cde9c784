using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // The formats that New, Open, Save As and Export reach. Save As and Export ask the list's
    // CreateContext for a PluginLoader of their mode; PluginLoader keeps a format when its
    // descriptor is valid, shares the list's contents type and shares a flag with the mode. Its
    // scan of the program's types (Assembly.GetTypes) meets the windows' WPF base types, which do
    // not load here, and the lists' CreateContext read AppHost: the loader's rule is applied to the
    // formats the scan finds, through their own registrations. Open lists the formats flagged
    // Number (GDataSource.GetUnknownFormat, the same scan) and opens a recognised data file through
    // the engine that recognised it (DataSourceManager.CreateDataSourceFromRequest; the load itself,
    // GDataSource.Execute, runs the engine's import under a wait cursor, which loads WPF: the import
    // under it is called directly). Export writes the file as ExportService.RunExport does (which
    // itself reads AppHost): the file opened, then given the format's encoding, then the lines.
    // The format labels come from ResourceStrings through the resources shipped in 002_App/res.
    public class FileFormatsTests
    {
        public FileFormatsTests()
        {
            // As AppHost.ApplyCulture does at the start: the formats take code page 1250.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        // Whether PluginLoader offers one of the format's descriptors for a list of the given
        // contents and a load mode (its constructor's own test, without its scan of the assembly).
        static bool Offered(IPointValidator format, GDataSource.DataContentsTypes contents, PluginLoader.LoadMode mode)
        {
            foreach (BindingDescriptor descriptor in format.GetMessage().GetFilters())
            {
                if (PluginLoader.Offers(descriptor, contents, mode))
                    return true;
            }
            return false;
        }

        static GPathName NewFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-formats-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return new GPathName(Path.Combine(folder, name));
        }

        [Fact]
        public void SaveAndExportOfferTheFormatsRegisteredForTheirMode()
        {
            GDataSource.DataContentsTypes coords = GDataSource.DataContentsTypes.Coords;
            IPointValidator dataFile = new DataSourceRegistry();
            IPointValidator[] exports = { new CoordinateExporter(), new CoordinateExportFormat(), new PointLabelRenderer(), new CoordsExportPlugin(), new PointLabelProvider() };

            // Save As of a coordinate list (CommandBindings: Save; CacheableSource's loader for it:
            // DataContainer) offers the data file, and no export format.
            Assert.True(Offered(dataFile, coords, PluginLoader.LoadMode.Save));
            Assert.True(Offered(dataFile, coords, PluginLoader.LoadMode.DataContainer));
            foreach (IPointValidator export in exports)
                Assert.False(Offered(export, coords, PluginLoader.LoadMode.Save));
            // Export (CacheableSource: Undefined) offers every export format, the fixed-column
            // CoordinateExporter among them, and not the data file.
            foreach (IPointValidator export in exports)
            {
                Assert.True(Offered(export, coords, PluginLoader.LoadMode.Export), export.GetType().Name);
                Assert.True(Offered(export, coords, PluginLoader.LoadMode.Undefined), export.GetType().Name);
            }
            Assert.False(Offered(dataFile, coords, PluginLoader.LoadMode.Export));
            // The formats marked Ignore are offered for neither.
            foreach (IPointValidator other in new IPointValidator[] { new PointTextFormatter(), new HeightPointFormatter() })
            {
                Assert.False(Offered(other, coords, PluginLoader.LoadMode.Save));
                Assert.False(Offered(other, coords, PluginLoader.LoadMode.Export));
            }

            // A measurement list's save loader (DataSource) offers its data file; its export loader
            // (ClassEditor) not.
            Assert.True(Offered(dataFile, GDataSource.DataContentsTypes.Polar, PluginLoader.LoadMode.DataSource));
            Assert.False(Offered(dataFile, GDataSource.DataContentsTypes.Polar, PluginLoader.LoadMode.ClassEditor));
            // A text's save (TextDataSource: Write) offers the text formats.
            Assert.True(Offered(new ReportExporter(), GDataSource.DataContentsTypes.Text, PluginLoader.LoadMode.Write));
            Assert.False(Offered(new ReportExporter(), GDataSource.DataContentsTypes.Text, PluginLoader.LoadMode.Read));
        }

        [Fact]
        public void DataFileIsRecognisedInAnOpenedFormatAndOpenedAsAList()
        {
            GPathName path = NewFile("list.dat");
            IDataSourceAccess engine = ContentFactory.CreateForContents(GDataSource.DataContentsTypes.Coords, GDataSource.StorageFormat.LowArrayVer1);
            Assert.True(engine.TryExport(path, GDataSource.DataContentsTypes.Coords, null));
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            point.SetPntId(new GPntId(7));
            point.SetXValue(100.5);
            point.SetYValue(200.25);
            Assert.True(engine.TryWriteObjects(null, new List<GDataObject> { point }, StorageIndex.End));

            // Open: the file is opened for reading and writing and held, then recognised by the
            // default settings (the data file engine reads it by its path beside the held handle).
            DataKey key = new DataKey();
            key.SetFilePath(path);
            key.SetSourceInfo(new FileHandle(path));
            Assert.True(FileAccessHelper.TryOpenForReading(key));
            DataSourceContext context = DataSourceManager.FindDefaultSettings(key.GetSourceInfo());

            Assert.NotNull(context);
            Assert.Equal(GDataSource.DataContentsTypes.Coords, context.GetContentsType());
            Assert.IsType<DataSourceFileWriter>(context.Processor);
            // Its format is one the Open dialog lists, and a native one: it is opened by the
            // engine, not given to the line importer.
            ArchiveEntry format = context.GetDescriptor();
            Assert.Contains(format, new DefaultSettingsProvider().GetItems());
            Assert.NotEqual(FieldDescriptor.ColumnFlags.None, format.GetFlags() & FieldDescriptor.ColumnFlags.Number);
            Assert.Equal(FieldDescriptor.ColumnType.All, format.GetKind());

            GDataSource list = new DataSourceManager().OpenDataSource(key, context);
            Assert.IsType<CacheableSource>(list);
            Assert.True(list.GetEngine().TryImport(list, new DocumentState(), null, key.GetSourceInfo(), Conversion.ImportMode.Normal));
            Assert.Equal(1, list.CountItems(DataScope.All));
            Assert.Equal(100.5, ((CacheableSource)list).FindPoint((StorageIndex)0).GetXValue());
            key.GetSourceInfo().Close();
        }

        [Fact]
        public void ExportWritesTheFileInTheFormatsEncoding()
        {
            // The fixed-column coordinates export (code page 1250), as PluginLoader lists it.
            CoordsExportPlugin plugin = new CoordsExportPlugin();
            BindingDescriptor format = plugin.GetMessage().GetFilters()[0];
            format.SetValueType2(typeof(CoordsExportPlugin));
            format.SetConverter(plugin.GetMessage());
            ContentDocument document = new ContentDocument(new List<FieldDescriptor> { format });
            document.SetFilterIndex(0);
            ExportService export = new ExportService(document);
            // A format makes its own formatter from AppHost.GetFormatSettings() on first use: here
            // it is given the start's one, built from the same default table.
            ((ExporterBase)export.GetProcessor()).SetFormatter(GeometryFactory.GetFormatter());
            ViewContext context = new ViewContext();
            context.SetLayout(document);
            context.SetData(document.ToPlainView());
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            point.SetPntId(new GPntId(7));
            point.SetXValue(100.5);
            point.SetYValue(200.25);
            point.SetPntCode(new GPntCode("žluťoučký"));
            GPathName path = NewFile("export.txt");

            // RunExport's order: the file is checked, then given the format's encoding, then the
            // point's line is written.
            using (FileHandle file = new FileHandle(path))
            {
                Assert.True(file.Prepare());
                file.SetEncoding(document.ToPlainView().GetEncoding());
                Assert.True(export.GetProcessor().IsValid(context));
                context.SetFormat(Format.Plain);
                context.SetPalette(CursorPhase.Item);
                Assert.True(export.ProcessObject(context, point, out string line));
                Assert.True(file.Write(line));
                file.Close();
                Assert.Contains("žluťoučký", line);
                Assert.Equal(Encoding.GetEncoding(1250).GetBytes(line), File.ReadAllBytes(path.GetPath()));
            }
        }
    }
}
