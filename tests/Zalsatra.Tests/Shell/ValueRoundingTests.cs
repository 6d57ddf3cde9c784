using System;
using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The rounding of shown values that the start registers (AppHost.RegisterServices:
    /// ValueFormatter's service host, whose scale converter is Rounding.DefaultRounder, a
    /// DecimalRounder): halves go away from zero, and a value whose binary double lies just below
    /// the half (2.155) still rounds up, because it is first rounded to eight more places.
    /// </summary>
    public class ValueRoundingTests
    {
        public ValueRoundingTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        [Fact]
        public void HalvesRoundAwayFromZeroAtTheGivenPlaces()
        {
            IScaleConverter rounder = ValueFormatter.GetCatalog();
            Assert.Equal(2.16, rounder.Round(2.155, 2));
            Assert.Equal(-0.13, rounder.Round(-0.125, 2));
            Assert.Equal(3d, rounder.Round(2.5, 0));
            Assert.Equal(1.004, rounder.Round(1.0044999, 3));
        }

        [Fact]
        public void OnlyRoundingAwayFromZeroIsAccepted()
        {
            Assert.Throws<ArgumentException>(() => new DecimalRounder(DecimalRounder.RoundingMode.Up));
        }
    }
}
