using System;
using Xunit;

namespace Zalsatra.Tests.Calc
{
    public class RunningStatisticsTests
    {
        [Fact]
        public void Mean_and_sample_standard_deviation_of_three_values()
        {
            // 2, 4, 9: total 15, mean 5; deviations -3, -1, 4 -> Σv² = 26, s = √(26 / 2) = √13.
            RunningStatistics s = new RunningStatistics();
            s.AddValue(2);
            s.AddValue(4);
            s.AddValue(9);
            Assert.Equal(3, s.GetSampleCount());
            Assert.Equal(15.0, s.GetTotal(), 12);
            Assert.Equal(5.0, s.GetAverage(), 12);
            Assert.Equal(Math.Sqrt(13.0), s.GetStdDev(), 12);
        }

        [Fact]
        public void Empty_and_single_samples_give_zero()
        {
            RunningStatistics s = new RunningStatistics();
            Assert.Equal(0.0, s.GetAverage());
            Assert.Equal(0.0, s.GetStdDev());
            s.AddValue(7.5);
            Assert.Equal(7.5, s.GetAverage(), 12);
            Assert.Equal(0.0, s.GetStdDev());
        }
    }
}
