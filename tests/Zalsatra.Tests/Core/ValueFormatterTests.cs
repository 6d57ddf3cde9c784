using System.Globalization;
using Xunit;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// ValueFormatter's number parsing and precise formats. (Digits that the hidden-string stand-in
    /// gives as angle marks fail the character scan here, so the parsed input keeps to the digit 2.)
    /// </summary>
    public class ValueFormatterTests
    {
        public ValueFormatterTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void DecimalPointIsReadAsTheDecimalMarkInACommaCulture()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var formatter = new ValueFormatter(new DataTypeTable(DataTypeTable.InitMode.DefaultValues));
                double result;
                Assert.True(formatter.TryParseDouble("2.2", out result, ValueFormatter.ParseOptions.None));
                Assert.Equal(2.2, result);
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void PreciseFormatGivesTheRequestedDecimalPlaces()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var formatter = new ValueFormatter(new DataTypeTable(DataTypeTable.InitMode.DefaultValues));
                Assert.Equal("1,234.568", formatter.Format(1234.5678, 3));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }
}
