using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// A levelling line (HeightProfile.Compute): the sums of the readings, the misclosure against a
    /// known end and its even spread over the setups with a back reading.
    /// </summary>
    public class HeightProfileTests
    {
        private static ItemEntry Setup(double back, double fore)
        {
            ItemEntry e = new ItemEntry();
            e.SetBackHeightDiff((GHeight)back);
            e.SetForeHeightDiff((GHeight)fore);
            return e;
        }

        [Fact]
        public void Misclosure_is_spread_evenly_over_the_back_readings()
        {
            // Start 100.000; back 1.500 / fore 1.200, back 1.100 / fore 1.300: difference 2.600 - 2.500
            // = 0.100, so 100.100 by the readings. Known end 100.110: misclosure 0.010, 0.005 for each
            // of the two back readings; instrument heights 101.505 and 101.410; the first point
            // 101.505 - 1.200 = 100.305; the end takes 100.110.
            HeightProfile line = new HeightProfile();
            line.SetStartHeight((GHeight)100d);
            line.SetEndHeight((GHeight)100.110);
            line.Segments().Add(Setup(1.500, 1.200));
            line.Segments().Add(Setup(1.100, 1.300));
            Assert.True(line.Compute(null));
            Assert.Equal(2.6, line.Totals().BackSum(), 9);
            Assert.Equal(2.5, line.Totals().ForeSum(), 9);
            Assert.Equal(0.1, line.Totals().HeightDifference(), 9);
            Assert.Equal(100.1, line.Totals().ComputedEndHeight(), 9);
            Assert.Equal(0.01, line.Totals().Misclosure(), 9);
            Assert.Equal(0.005, line.Totals().Correction(), 9);
            Assert.Equal(101.505, (double)line.Segments()[0].InstrumentHeight(), 9);
            Assert.Equal(101.410, (double)line.Segments()[1].InstrumentHeight(), 9);
            Assert.Equal(100.305, (double)line.Segments()[0].GetHeight(), 9);
            Assert.Equal(100.110, (double)line.Segments()[1].GetHeight(), 9);
        }

        [Fact]
        public void Line_without_back_readings_is_refused_and_an_open_line_has_no_misclosure()
        {
            HeightProfile line = new HeightProfile();
            line.SetStartHeight((GHeight)100d);
            ItemEntry fore = new ItemEntry();
            fore.SetForeHeightDiff((GHeight)1d);
            line.Segments().Add(fore);
            Assert.False(line.Compute(null));

            line.Segments().Add(Setup(2d, 0.5));
            Assert.True(line.Compute(null));
            Assert.Equal(0d, line.Totals().Misclosure());
            Assert.Equal(100.5, line.Totals().ComputedEndHeight(), 9);
        }
    }
}
