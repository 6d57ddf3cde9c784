using System.IO;
using System.Reflection;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// Transfer of orientation between repeated set-ups (StationCalculator.TransferOrientation):
    /// the pair search. The transfer itself opens a progress window (CopyStations) and its dialog.
    /// </summary>
    public class StationCalculatorTests
    {
        [Fact]
        public void StationPairIsSoughtFromTheCursorOn()
        {
            Zalsatra.Tests.Core.QuietReporter.Install();
            var context = new DataSourceContext();
            context.SetContentsType(GDataSource.DataContentsTypes.Polar);
            context.SetFormat(GDataSource.StorageFormat.LowArrayVer1);
            GDataSource source = DataSourceManager.CreateDataSource(context);
            string file = Path.Combine(Path.GetTempPath(), "zal-stations-" + Path.GetRandomFileName());
            Assert.True(source.GetEngine().TryExport(new GPathName(file), GDataSource.DataContentsTypes.Polar, source));
            // Station 1 once, station 2 twice, each with a target.
            long[] ids = { 1, 11, 2, 12, 2, 13 };
            for (int i = 0; i < ids.Length; i++)
                source.InsertObject(Zalsatra.Tests.Core.DataSourceTests.Meas(ids[i], ids[i] < 10), null, new StorageIndex(i), GDataSource.SourceKind.PointId);

            // The walk goes on after station 1, which has no partner.
            var links = new StationCalculator.LinkSet();
            links.SetCursor(new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null));
            Assert.True(links.Cursor().TrySetCursor(new CursorIndex(1)));
            MethodInfo find = typeof(StationCalculator).GetMethod("FindStationPair", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)find.Invoke(null, new object[] { links }));
            Assert.Equal("2", links.ReferencePoint().ToString());
        }
    }
}
