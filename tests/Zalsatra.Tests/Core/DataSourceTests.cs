using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// The data source that holds the measurements of a polar list, made as the program makes it
    /// (DataSourceManager.CreateDataSource: a GDataSource_MeasData on the data file engine): records
    /// inserted where the edit dialogs insert them, found, walked with its cursor and removed.
    /// The points source (CacheableSource) reads the user settings on every insert (AppHost), whose
    /// type cannot start here.
    /// </summary>
    public class DataSourceTests
    {
        public DataSourceTests()
        {
            QuietReporter.Install();
        }

        internal static GMeasData Meas(long id, bool station)
        {
            var m = new GMeasData();
            m.SetPntId(new GPntId(id));
            m.SetAttribute(DataObjectAttributes.Station, station);
            return m;
        }

        private static GDataSource NewPolarList()
        {
            var context = new DataSourceContext();
            context.SetContentsType(GDataSource.DataContentsTypes.Polar);
            context.SetFormat(GDataSource.StorageFormat.LowArrayVer1);
            GDataSource source = DataSourceManager.CreateDataSource(context);
            string file = Path.Combine(Path.GetTempPath(), "zal-polar-" + Path.GetRandomFileName());
            Assert.True(source.GetEngine().TryExport(new GPathName(file), GDataSource.DataContentsTypes.Polar, source));
            // Station 1 with target 11, station 2 with target 12, each put behind the last record.
            long[] ids = { 1, 11, 2, 12 };
            for (int i = 0; i < ids.Length; i++)
                Assert.Equal(i, source.InsertObject(Meas(ids[i], ids[i] < 10), null, new StorageIndex(i), GDataSource.SourceKind.PointId).GetValue());
            return source;
        }

        private static List<string> Walk(GDataSource source)
        {
            var ids = new List<string>();
            var cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
            while (cursor.SkipForward())
                ids.Add(cursor.GetMeasData().PntId().ToString());
            return ids;
        }

        [Fact]
        public void MeasurementsAreAddedFoundWalkedAndRemoved()
        {
            GDataSource source = NewPolarList();
            Assert.Equal(4, source.CountItems(DataScope.All));
            Assert.Equal(new List<string> { "1", "11", "2", "12" }, Walk(source));

            // A target takes the nearest station above it.
            var cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
            Assert.True(cursor.SetPosition(new StorageIndex(3)));
            Assert.Equal(new GPntId(2), cursor.GetMeasData().GetStationId());

            // Backwards from the last record.
            Assert.True(cursor.MoveLast());
            Assert.Equal(new GPntId(12), cursor.GetMeasData().PntId());
            Assert.True(cursor.SkipBackward());
            Assert.Equal(new GPntId(2), cursor.GetMeasData().PntId());

            GDataSourceCursor station = source.FindStation(new GPntId(2));
            Assert.Equal(2, station.GetStorageIndex().GetValue());
            Assert.Null(source.FindStation(new GPntId(11)));

            Assert.True(source.DeleteAt(new StorageIndex(1), null, NotifyMode.Immediate, DeleteOptions.None));
            Assert.Equal(new List<string> { "1", "2", "12" }, Walk(source));
        }

        [Fact]
        public void TheCursorMovedToAnotherRecordReadsThatRecord()
        {
            var cursor = new GDataSourceCursor(NewPolarList(), GDataSourceCursor.CursorTypes.FullCursor, null);
            Assert.True(cursor.TrySetCursor(new StorageIndex(0)));
            Assert.Equal(new GPntId(1), cursor.GetItem().GetId());
            Assert.True(cursor.TrySetCursor(new StorageIndex(3)));
            Assert.Equal(new GPntId(12), cursor.GetItem().GetId());
        }

        [Fact]
        public void AReadOnlyCursorWalksAListWithoutIndexInStorageOrder()
        {
            var cursor = new GDataSourceCursor(NewPolarList(), GDataSourceCursor.eOptions.eOptions_readOnly);
            Assert.True(cursor.SkipForward());
            Assert.Equal(new GPntId(1), cursor.GetItem().GetId());
        }

        [Fact]
        public void ACursorOverRecordsIsNotEmpty()
        {
            Assert.False(new GDataSourceCursor(NewPolarList(), GDataSourceCursor.CursorTypes.FullCursor, null).IsEmpty());
        }

        [Fact]
        public void ALockedRecordIsRemovedOnlyWhenTheLockIsIgnored()
        {
            GDataSource source = NewPolarList();
            var cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
            Assert.True(cursor.SetPosition(new StorageIndex(0)));
            cursor.SetAttributes(DataObjectAttributes.Locked, true);

            Assert.False(source.DeleteAt(new StorageIndex(0), null, NotifyMode.Immediate, DeleteOptions.None));
            Assert.Equal(4, source.CountItems(DataScope.All));
            // The refusal is a warning in the command's message list, naming the point.
            Assert.Contains(ItemUpdater.GetEntries().ToArray(), e => e.GetMessage() == ErrorIds.PointLockedForDelete() && e.GetKind() == LogLevel3.Warning && e.GetLabel() == "1");
            Assert.True(source.DeleteAt(new StorageIndex(0), null, NotifyMode.Immediate, DeleteOptions.IgnoreLock));
            Assert.Equal(new List<string> { "11", "2", "12" }, Walk(source));
        }
    }
}
