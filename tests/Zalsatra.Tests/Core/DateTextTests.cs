using System;
using System.Globalization;
using Xunit;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// Reading the date and time columns of an imported line (FieldParserBase hands them to
    /// ValueFormatter.ParseDateTimeText) and the blank rule TryParseDate reads dates by.
    /// ValueFormatter's own parsers and formats (numbers, coordinates, angles, distances, point
    /// ids) cannot run here: each formatter holds MeasurementSettings, whose DataTypeTable reads
    /// its column names from StringResources2 (hidden resource base name, no resources in this
    /// build: MissingManifestResourceException in DataTypeTable's type initializer).
    /// </summary>
    public class DateTextTests
    {
        public DateTextTests()
        {
            QuietReporter.Install();
        }

        [Fact]
        public void DateAndTimeColumnsAreJoinedAndRead()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(new DateTime(2026, 12, 13, 10, 5, 0),
                    ValueFormatter.ParseDateTimeText(" 12/13/2026 ", " 10:05 ", ValueFormatter.DateTimeOptions.Invariant, ValueFormatter.ParseOptions.None));
                Assert.Equal(new DateTime(2026, 12, 13),
                    ValueFormatter.ParseDateTimeText("12/13/2026", null, ValueFormatter.DateTimeOptions.Invariant, ValueFormatter.ParseOptions.None));
                // No date, an unreadable date, or a request for the date alone: no time stamp.
                Assert.Equal(default(DateTime),
                    ValueFormatter.ParseDateTimeText(" ", "10:05", ValueFormatter.DateTimeOptions.Invariant, ValueFormatter.ParseOptions.None));
                Assert.Equal(default(DateTime),
                    ValueFormatter.ParseDateTimeText("13/13/2026", "10:05", ValueFormatter.DateTimeOptions.Invariant, ValueFormatter.ParseOptions.None));
                Assert.Equal(default(DateTime),
                    ValueFormatter.ParseDateTimeText("12/13/2026", "10:05", ValueFormatter.DateTimeOptions.Date, ValueFormatter.ParseOptions.None));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void BlanksAfterDotsColonsAndBlanksAreDropped()
        {
            Assert.Equal("1.2.2020 10:5", ValueFormatter.CollapseSpaces("  1. 2. 2020   10: 5 "));
            Assert.Equal("a b", ValueFormatter.CollapseSpaces("a b"));
        }
    }
}
