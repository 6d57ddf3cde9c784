using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// Reading the codes of a point (precision, origin) and the numeric rules the value types rest on.
    /// </summary>
    public class PointCodeTests
    {
        public PointCodeTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void PrecisionReadsDigitsNumbersAndText()
        {
            // 1..8 are stored as the digits '1'..'8', so number, raw char and text agree.
            Assert.Equal(new GPntPrec(3), new GPntPrec((char)3));
            Assert.Equal(new GPntPrec(3), new GPntPrec("35"));
            Assert.Equal(3, (int)new GPntPrec('3'));
            Assert.True(new GPntPrec(5).IsPrecisionDigit());
            // 0 and empty text are unset; '9' is kept but is no precision digit.
            Assert.False(new GPntPrec(0).HasValue());
            Assert.False(new GPntPrec(string.Empty).HasValue());
            Assert.False(new GPntPrec('9').IsPrecisionDigit());
            Assert.Equal(0, new GPntPrec('9').GetDigitValue());
            // Unset sorts before every set precision.
            Assert.Equal(-1, default(GPntPrec).CompareTo(new GPntPrec(1)));
        }

        [Fact]
        public void OriginStoresDigitsAndCodes()
        {
            Assert.Equal('5', (char)new GPntOrigin(5));
            Assert.Equal('A', (char)new GPntOrigin(65));
            Assert.True(new GPntOrigin(0).HasValue());
            Assert.Equal(string.Empty, default(GPntOrigin).ToStringOrEmpty());
        }

        [Fact]
        public void NumericRules()
        {
            Assert.True(MathUtil.IsWithinTolerance(1.0, 1.0005, 0.001));
            Assert.False(MathUtil.IsWithinTolerance(1.0, 1.0, -1));
            Assert.True(MathUtil.IsBetween(5, 9, 1));
            Assert.True(MathUtil.IsBetweenWithMargin(10.5, 0, 10, 1));
            Assert.Equal(1.0, MathUtil.ModuloNearest(7, 3));
            Assert.Equal(-1.0, MathUtil.ModuloNearest(8, 3));
            Assert.Equal(1, MathUtil.Power(7, 0));
            Assert.Equal(1024L, MathUtil.Power(2L, 10));
            Assert.False(MathUtil.TryCotangent(System.Math.PI, out double none));
            Assert.True(MathUtil.TryCotangent(System.Math.PI / 4, out double one));
            Assert.Equal(1.0, one, 12);
            Assert.Equal(3, MathUtil.Clamp(7, 5, 3));
        }
    }
}
