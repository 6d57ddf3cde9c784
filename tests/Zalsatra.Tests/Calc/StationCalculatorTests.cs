using System.Reflection;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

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
            // Station 1 once, station 2 twice, each with a target.
            GDataSource source = Zalsatra.Tests.Core.MeasurementListTests.NewPolarList(Zalsatra.Tests.Core.MeasurementListTests.NewFile(), 1, 11, 2, 12, 2, 13);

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
