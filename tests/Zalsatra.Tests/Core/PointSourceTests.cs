using System.Collections.Generic;
using System.IO;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// The data source that holds points (CacheableSource), opened from a data file as the program
    /// opens it (DataSourceManager.CreateDataSource on the file's engine): walked with its cursor
    /// through its indexes, searched by point id, points removed and put back.
    /// Not here, because they read AppHost (whose static fields cannot initialise here: WindowManager
    /// loads PresentationFramework): adding a point
    /// (InsertAtCore reads the user settings), editing one (Update: OnObjectAttached reads them), and
    /// every cursor made without an index (an external source orders by AppHost.GetTableOrdering),
    /// which FindPoint (CursorRange.Seek) and DeleteAt make.
    /// </summary>
    public class PointSourceTests
    {
        public PointSourceTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        internal static GPoint Pt(long id, double x, double y)
        {
            var p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        // Points 3, 1, 2 in this storage order, at X 100, 150.5, 10.
        private static GPathName NewFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-points-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var path = new GPathName(Path.Combine(folder, "points.dat"));
            IDataSourceAccess engine = ContentFactory.CreateForContents(GDataSource.DataContentsTypes.Coords, GDataSource.StorageFormat.LowArrayVer1);
            Assert.True(engine.TryExport(path, GDataSource.DataContentsTypes.Coords, null));
            Assert.True(engine.TryWriteObjects(null, new List<GDataObject> { Pt(3, 100.0, 200.0), Pt(1, 150.5, 250.0), Pt(2, 10.0, 20.0) }, StorageIndex.End));
            return path;
        }

        internal static CacheableSource Open(GPathName path)
        {
            var file = new FileHandle(path);
            var context = new DataSourceContext();
            Assert.True(new DataSourceFileWriter().TryQuery(file, context, IDataSourceAccess.Progress.Silent));
            var source = (CacheableSource)DataSourceManager.CreateDataSource(context);
            Assert.True(source.GetEngine().TryImport(source, new DocumentState(), null, file, Conversion.ImportMode.Normal));
            return source;
        }

        private static string Walk(GDataSourceCursor cursor)
        {
            string ids = string.Empty;
            while (cursor.SkipForward())
                ids += cursor.GetPointKey() + " ";
            return ids.TrimEnd();
        }

        private static GDataSourceCursor Cursor(CacheableSource source, DataType order, GDataSourceCursor.CursorTypes type = GDataSourceCursor.CursorTypes.FullCursor)
        {
            return new GDataSourceCursor(source, type, source.CreateIndex(order));
        }

        [Fact]
        public void CursorWalksThePointsInIdAndInCoordinateOrder()
        {
            CacheableSource source = Open(NewFile());
            Assert.Equal("1 2 3", Walk(Cursor(source, DataType.CompleteNum)));
            Assert.Equal("2 3 1", Walk(Cursor(source, DataType.X)));

            // Backwards from the last point in id order; storage position 0 holds point 3.
            GDataSourceCursor cursor = Cursor(source, DataType.CompleteNum);
            Assert.True(cursor.MoveLast());
            Assert.Equal("3", cursor.GetPointKey().ToString());
            Assert.Equal(0, cursor.GetStorageIndex().GetValue());
            Assert.True(cursor.SkipBackward());
            Assert.Equal(10.0, (double)cursor.GetFullRecord().GetCoordinateA());
            Assert.True(cursor.SetPosition(new StorageIndex(1)));
            Assert.Equal("1", cursor.GetPointKey().ToString());
        }

        [Fact]
        public void IndexFindsAPointByItsId()
        {
            CacheableSource source = Open(NewFile());
            DataSourceIndex byId = source.CreateIndex(DataType.CompleteNum);
            CursorIndex at = byId.getCoordCursor(new GPntId(2), out bool found);
            Assert.True(found);
            Assert.Equal(1, at.GetIndex());
            Assert.Equal(2, byId.FromCursorToStorageIndex(at).GetValue());
            byId.getCoordCursor(new GPntId(9), out found);
            Assert.False(found);
            Assert.False(byId.isSortedByCoords());
            Assert.True(source.CreateIndex(DataType.X).isSortedByCoords());
        }

        [Fact]
        public void SearchCursorSkipsADeactivatedPointAndFullCursorKeepsIt()
        {
            CacheableSource source = Open(NewFile());
            GDataSourceCursor cursor = Cursor(source, DataType.CompleteNum);
            Assert.True(cursor.SetPosition(new StorageIndex(2)));
            cursor.SetAttributes(DataObjectAttributes.Deactivated, true);

            Assert.Equal("1 3", Walk(Cursor(source, DataType.CompleteNum, GDataSourceCursor.CursorTypes.SearchCursor)));
            Assert.Equal("1 2 3", Walk(Cursor(source, DataType.CompleteNum)));
        }

        [Fact]
        public void SelectionIsToggledAndCountedThroughRemoval()
        {
            CacheableSource source = Open(NewFile());
            var selected = GDataObject.ElementSelectionStates.Selected;
            Assert.Equal(selected, source.ToggleSelection(new StorageIndex(0), GDataObject.ElementSelectionStates.Toggle, ObjectFlags.Quiet));
            // Selecting a selected point again does not count it twice.
            source.ToggleSelection(new StorageIndex(0), selected, ObjectFlags.Quiet);
            source.ToggleSelection(new StorageIndex(2), selected, ObjectFlags.Quiet);
            Assert.Equal(2, source.CountItems(DataScope.Selected));
            Assert.Equal(GDataObject.ElementSelectionStates.Unselected, source.ToggleSelection(new StorageIndex(2), GDataObject.ElementSelectionStates.Toggle, ObjectFlags.Quiet));
            Assert.Equal(1, source.CountItems(DataScope.Selected));

            // Removing the selected point takes it off the count; putting it back counts it again.
            GPoint three = source.FindPoint(new StorageIndex(0)).GetTypedItem();
            Assert.True(source.Delete(three, new StorageIndex(0), null, null));
            Assert.Equal(0, source.CountItems(DataScope.Selected));
            Assert.True(source.Restore(three, new StorageIndex(0), null));
            Assert.Equal(1, source.CountItems(DataScope.Selected));
        }

        [Fact]
        public void RemovedPointLeavesSourceIndexAndFileAndComesBackOnRestore()
        {
            GPathName path = NewFile();
            CacheableSource source = Open(path);
            GPoint one = source.FindPoint(new StorageIndex(1)).GetTypedItem();

            Assert.True(source.Delete(one, new StorageIndex(1), null, null));
            Assert.Equal(2, source.CountItems(DataScope.All));
            Assert.Equal("2 3", Walk(Cursor(source, DataType.CompleteNum)));
            // The index follows: point 2, first in id order, moved down from storage 2 to 1.
            DataSourceIndex byId = source.CreateIndex(DataType.CompleteNum);
            Assert.Equal(0, byId.getCoordCursor(new GPntId(2), out _).GetIndex());
            Assert.Equal(1, byId.FromCursorToStorageIndex(new CursorIndex(0)).GetValue());
            // The file holds the point as deleted: it opens without it.
            Assert.Equal("2 3", Walk(Cursor(Open(path), DataType.CompleteNum)));

            Assert.True(source.Restore(one, new StorageIndex(1), null));
            Assert.Equal("1 2 3", Walk(Cursor(source, DataType.CompleteNum)));
            // A copy of the point goes back into its slot, no longer marked deleted.
            GPoint back = source.FindPoint(new StorageIndex(1));
            Assert.Equal("1", back.PntId().ToString());
            Assert.False(back.IsDeleted());
            Assert.Equal("1 2 3", Walk(Cursor(Open(path), DataType.CompleteNum)));
        }
    }
}
