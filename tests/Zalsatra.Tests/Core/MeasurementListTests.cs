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
    /// The measurement list (GDataSource_MeasData on the data file engine, as
    /// DataSourceManager.CreateDataSource makes it) in the jobs DataSourceTests leaves: a batch of
    /// records pasted at a position, an edited record written back, the selected records deleted,
    /// the targets tied to their station, and repeated stations found.
    /// </summary>
    public class MeasurementListTests
    {
        public MeasurementListTests()
        {
            QuietReporter.Install();
        }

        // Stations are the ids below 10, each followed by its targets.
        internal static GDataSource NewPolarList(GPathName file, params long[] ids)
        {
            var context = new DataSourceContext();
            context.SetContentsType(GDataSource.DataContentsTypes.Polar);
            context.SetFormat(GDataSource.StorageFormat.LowArrayVer1);
            GDataSource source = DataSourceManager.CreateDataSource(context);
            Assert.True(source.GetEngine().TryExport(file, GDataSource.DataContentsTypes.Polar, source));
            for (int i = 0; i < ids.Length; i++)
                source.InsertObject(DataSourceTests.Meas(ids[i], ids[i] < 10), null, new StorageIndex(i), GDataSource.SourceKind.PointId);
            return source;
        }

        internal static GPathName NewFile()
        {
            return new GPathName(Path.Combine(Path.GetTempPath(), "zal-meas-" + Path.GetRandomFileName()));
        }

        private static GDataSource Open(GPathName path)
        {
            var file = new FileHandle(path);
            var context = new DataSourceContext();
            Assert.True(new DataSourceFileWriter().TryQuery(file, context, IDataSourceAccess.Progress.Silent));
            GDataSource source = DataSourceManager.CreateDataSource(context);
            Assert.True(source.GetEngine().TryImport(source, new DocumentState(), null, file, Conversion.ImportMode.Normal));
            return source;
        }

        private static string Walk(GDataSource source)
        {
            string ids = string.Empty;
            var cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
            while (cursor.SkipForward())
                ids += cursor.GetMeasData().PntId() + " ";
            return ids.TrimEnd();
        }

        private static GDataSourceCursor At(GDataSource source, int index)
        {
            var cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
            Assert.True(cursor.SetPosition(new StorageIndex(index)));
            return cursor;
        }

        [Fact]
        public void BatchLandsInOrderAtThePositionAndSelectionIsCounted()
        {
            GPathName path = NewFile();
            GDataSource source = NewPolarList(path, 1, 11, 2, 12);
            GMeasData selected = DataSourceTests.Meas(13, false);
            selected.SetAttribute(DataObjectAttributes.Selected, true);

            Assert.Equal(2, source.InsertObjects(new List<GDataObject> { selected, DataSourceTests.Meas(14, false) }, new StorageIndex(2), GDataSource.SourceKind.Default).GetValue());

            Assert.Equal("1 11 13 14 2 12", Walk(source));
            Assert.Equal(1, source.CountItems(DataScope.Selected));
            Assert.Equal(6, Open(path).CountItems(DataScope.All));
        }

        [Fact]
        public void EditedRecordIsWrittenBackUnlessDeactivated()
        {
            GPathName path = NewFile();
            GDataSource source = NewPolarList(path, 1, 11, 12);
            GMeasData edit = At(source, 1).GetMeasData();
            edit.SetTargetHeight(new GHeight(1.6));
            Assert.True(At(source, 1).Update(edit, null, NotifyMode.Immediate, GDataSource.StoreOptions.None));
            Assert.Equal(1.6, At(source, 1).GetMeasData().GetTargetHeight().GetValue(), 9);
            Assert.Equal(1.6, At(Open(path), 1).GetMeasData().GetTargetHeight().GetValue(), 9);

            // The edit refuses a deactivated record (GDataObject.IsLocked reads Deactivated): it
            // is reported as locked and kept as it was, unless the lock is ignored.
            At(source, 2).SetAttributes(DataObjectAttributes.Deactivated, true);
            GMeasData refused = At(source, 2).GetMeasData();
            refused.SetTargetHeight(new GHeight(2.0));
            At(source, 2).Update(refused, null, NotifyMode.Immediate, GDataSource.StoreOptions.None);
            Assert.False(At(source, 2).GetMeasData().GetTargetHeight().IsReady());
            Assert.Contains(ItemUpdater.GetEntries().ToArray(), e => e.GetMessage() == ErrorIds.PointLocked() && e.GetLabel() == "12");
            At(source, 2).Update(refused, null, NotifyMode.Immediate, GDataSource.StoreOptions.IgnoreLock);
            Assert.Equal(2.0, At(source, 2).GetMeasData().GetTargetHeight().GetValue(), 9);
        }

        [Fact]
        public void SelectedRecordsAreDeleted()
        {
            GDataSource source = NewPolarList(NewFile(), 1, 11, 12, 2, 13);
            At(source, 1).SetAttributes(DataObjectAttributes.Selected, true);
            At(source, 2).SetAttributes(DataObjectAttributes.Selected, true);
            At(source, 4).SetAttributes(DataObjectAttributes.Selected, true);

            Assert.True(source.ClearSelection());
            Assert.Equal("1 2", Walk(source));
        }

        [Fact]
        public void TargetsTakeTheStationAboveAsReference()
        {
            var source = (GDataSource_MeasData)NewPolarList(NewFile(), 1, 11, 12, 2, 13);
            source.RecalculatePointIds();
            Assert.Equal("1", At(source, 1).GetMeasData().GetReferenceId().ToString());
            Assert.Equal("1", At(source, 2).GetMeasData().GetReferenceId().ToString());
            Assert.Equal("2", At(source, 4).GetMeasData().GetReferenceId().ToString());
        }

        [Fact]
        public void PointGroupTakesTheStationAboveTheGivenRecord()
        {
            var source = (GDataSource_MeasData)NewPolarList(NewFile(), 1, 11, 12, 2);
            Assert.True(source.SelectPointGroup(new CursorIndex(1)));
            Assert.Equal("1", At(source, 2).GetMeasData().GetReferenceId().ToString());
        }

        [Fact]
        public void ListSavedUnderANewNameHoldsItsRecords()
        {
            var source = (GDataSource_MeasData)NewPolarList(NewFile(), 1, 11);
            GPathName copy = NewFile();
            Assert.True(source.ExportToPath(copy));
            Assert.Equal("1 11", Walk(Open(copy)));
        }

        [Fact]
        public void TemporaryFlagIsKeptOnTheStoredRecord()
        {
            GDataSource source = NewPolarList(NewFile(), 1, 11);
            source.SetTemporaryAttributes(new StorageIndex(1), DataObjectTemporaryAttributes.Used, true);
            Assert.True(source.HasTemporaryAttribute(new StorageIndex(1), DataObjectTemporaryAttributes.Used));
        }

        [Fact]
        public void StationsMeasuredTwiceAreListed()
        {
            var source = (GDataSource_MeasData)NewPolarList(NewFile(), 1, 11, 2, 12, 1, 13);
            Assert.True(source.CollectMatchingPoints(out List<IKeyedItem> twice));
            Assert.Equal(new[] { "1" }, twice.ConvertAll(k => k.ToString()).ToArray());
            var once = (GDataSource_MeasData)NewPolarList(NewFile(), 1, 11, 2, 12);
            Assert.False(once.CollectMatchingPoints(out _));
        }
    }
}
