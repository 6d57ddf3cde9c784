using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // File new, save and open in the program's data file (DataSourceFileWriter, the engine
    // ContentFactory gives the first storage format): the engine writes the new empty file, written
    // points go into it at once, a saved list is written whole, and the file, probed as
    // DefaultSettingsProvider.CreateAnchor probes it, is read into the source that
    // DataSourceManager.CreateDataSource makes. (GDataSource.Execute wraps the engine's import in a
    // wait cursor, which loads WPF: the import under it is called directly. A coordinate list
    // reads AppHost on insert (user settings) and on save (table order), so its points are
    // written by the engine.)
    public class DataFileTests
    {
        public DataFileTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        static GPathName NewFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return new GPathName(Path.Combine(folder, "list.dat"));
        }

        static GPoint Pt(long id, double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        static IDataSourceAccess NewList(GPathName path)
        {
            IDataSourceAccess engine = ContentFactory.CreateForContents(GDataSource.DataContentsTypes.Coords, GDataSource.StorageFormat.LowArrayVer1);
            Assert.True(engine.TryExport(path, GDataSource.DataContentsTypes.Coords, null));
            return engine;
        }

        static CacheableSource Open(GPathName path)
        {
            FileHandle file = new FileHandle(path);
            DataSourceContext context = new DataSourceContext();
            Assert.True(new DataSourceFileWriter().TryQuery(file, context, IDataSourceAccess.Progress.Silent));
            Assert.Equal(GDataSource.DataContentsTypes.Coords, context.GetContentsType());
            CacheableSource source = (CacheableSource)DataSourceManager.CreateDataSource(context);
            Assert.True(source.GetEngine().TryImport(source, new DocumentState(), null, file, Conversion.ImportMode.Normal));
            return source;
        }

        [Fact]
        public void NewFileTakesPointsAndOpensAgain()
        {
            GPathName path = NewFile();
            IDataSourceAccess engine = NewList(path);
            Assert.True(engine.TryWriteObjects(null, new List<GDataObject> { Pt(1, 100.0, 200.0), Pt(2, 150.5, 250.25) }, StorageIndex.End));

            CacheableSource source = Open(path);

            Assert.Equal(2, source.CountItems(DataScope.All));
            GPoint second = source.FindPoint((StorageIndex)1);
            Assert.Equal(2L, (long)second.GetEngineId());
            Assert.Equal(150.5, second.GetXValue());
            Assert.Equal(250.25, second.GetYValue());
        }

        [Fact]
        public void SavedEditReplacesThePointWithItsEngineId()
        {
            GPathName path = NewFile();
            IDataSourceAccess engine = NewList(path);
            GPoint first = Pt(1, 100.0, 200.0);
            Assert.True(engine.TryWriteObjects(null, new List<GDataObject> { first, Pt(2, 150.0, 250.0) }, StorageIndex.End));

            first.SetXValue(101.0);
            Assert.True(engine.TryWriteObject(first, null));

            CacheableSource source = Open(path);
            Assert.Equal(2, source.CountItems(DataScope.All));
            Assert.Equal(101.0, source.FindPoint((StorageIndex)0).GetXValue());
        }

        [Fact]
        public void SavedPolarListOpensWithItsRecords()
        {
            // File new of a polar list as DataSourceManager makes it, two records, then Save (the
            // whole source is written by the engine) and open.
            DataSourceContext context = new DataSourceContext();
            context.SetContentsType(GDataSource.DataContentsTypes.Polar);
            context.SetFormat(GDataSource.StorageFormat.LowArrayVer1);
            GDataSource list = DataSourceManager.CreateDataSource(context);
            GPathName path = NewFile();
            Assert.True(list.GetEngine().TryExport(path, GDataSource.DataContentsTypes.Polar, list));
            foreach (long id in new long[] { 1, 11 })
            {
                GMeasData record = new GMeasData();
                record.SetPntId(new GPntId(id));
                record.SetAttribute(DataObjectAttributes.Station, id == 1);
                list.InsertObject(record, null, new StorageIndex((int)id / 10), GDataSource.SourceKind.PointId);
            }

            Assert.True(list.Save());

            FileHandle file = new FileHandle(path);
            DataSourceContext found = new DataSourceContext();
            Assert.True(new DataSourceFileWriter().TryQuery(file, found, IDataSourceAccess.Progress.Silent));
            Assert.Equal(GDataSource.DataContentsTypes.Polar, found.GetContentsType());
            GDataSource opened = DataSourceManager.CreateDataSource(found);
            Assert.True(opened.GetEngine().TryImport(opened, new DocumentState(), null, file, Conversion.ImportMode.Normal));
            Assert.Equal(2, opened.CountItems(DataScope.All));
            GDataSourceCursor cursor = new GDataSourceCursor(opened, GDataSourceCursor.CursorTypes.FullCursor, null);
            Assert.True(cursor.MoveLast());
            Assert.Equal("11", cursor.GetMeasData().PntId().ToString());
            Assert.Equal("1", cursor.GetMeasData().GetStationId().ToString());
        }
    }
}
