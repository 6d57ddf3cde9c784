using System;
using Xunit;

namespace Zalsatra.Tests.ViewsA
{
    /// <summary>
    /// End point of a clothoid transition (BendCalculator's spiral offsets): the Fresnel integrals
    /// for parameter a and length L.
    /// </summary>
    public class AlignmentCalculatorTests
    {
        [Fact]
        public void ShortSpiralFollowsTheFirstSeriesTerms()
        {
            // a = 30, L = 4.5: x = L - L^5/(40 a^4), y = L^3/(6 a^2) = 0.016875.
            AlignmentCalculator.ComputeFresnelIntegrals(30, 4.5, out double x, out double y);
            Assert.Equal(4.5 - Math.Pow(4.5, 5) / (40 * Math.Pow(30, 4)), x, 8);
            Assert.Equal(0.016875, y, 6);
        }

        [Fact]
        public void LongSpiralMatchesTabulatedFresnelValues()
        {
            // a = 1, L = √π: x = √π·C(1), y = √π·S(1) with C(1) = 0.7798934, S(1) = 0.4382591.
            AlignmentCalculator.ComputeFresnelIntegrals(1, Math.Sqrt(Math.PI), out double x, out double y);
            Assert.Equal(Math.Sqrt(Math.PI) * 0.7798934, x, 6);
            Assert.Equal(Math.Sqrt(Math.PI) * 0.4382591, y, 6);
        }

        [Fact]
        public void NegativeParameterTurnsTheOtherWay()
        {
            AlignmentCalculator.ComputeFresnelIntegrals(-30, 4.5, out double x, out double y);
            Assert.Equal(-0.016875, y, 6);
            Assert.True(x > 4.49);
        }
    }
}
