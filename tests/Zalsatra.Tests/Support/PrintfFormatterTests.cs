using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The printf-style formatter's value conversions; the conversion-spec pattern itself comes
    /// through hidden text, so these take the paths that do not rest on it.
    /// </summary>
    public class PrintfFormatterTests
    {
        [Fact]
        public void UnsignedConversionReinterpretsAtTheSameWidth()
        {
            Assert.Equal(4294967295u, PrintfFormatter.ToUnsignedValue(-1));
            Assert.Equal((byte)255, PrintfFormatter.ToUnsignedValue((sbyte)-1));
            Assert.Equal(3ul, PrintfFormatter.ToUnsignedValue(3.9d));
            Assert.Null(PrintfFormatter.ToUnsignedValue("x"));
        }

        [Fact]
        public void RoundingGoesToEvenAndNarrowsFloatingTypes()
        {
            Assert.Equal(2L, PrintfFormatter.RoundValue(2.5d, true));
            Assert.Equal(4L, PrintfFormatter.RoundValue(3.5d, true));
            Assert.Equal(2, PrintfFormatter.RoundValue(2.7f, false));
            Assert.Equal(7, PrintfFormatter.RoundValue(7, true));
            Assert.Equal(-1L, PrintfFormatter.ToInt64Value(ulong.MaxValue, true));
            Assert.Equal(0L, PrintfFormatter.ToInt64Value("12", true));
        }

        [Fact]
        public void SignRulesTreatZeroAndUnsignedAsTheFlagSays()
        {
            Assert.True(PrintfFormatter.IsSignPositive(0, true));
            Assert.False(PrintfFormatter.IsSignPositive(0, false));
            Assert.False(PrintfFormatter.IsSignPositive(-0.5d, true));
            Assert.False(PrintfFormatter.IsSignPositive((byte)0, false));
            Assert.True(PrintfFormatter.IsSignPositive((uint)5, false));
            Assert.False(PrintfFormatter.IsSignPositive("5", true));
            Assert.True(PrintfFormatter.IsNumericValue(1.5m));
            Assert.False(PrintfFormatter.IsNumericValue('c'));
        }
    }
}
