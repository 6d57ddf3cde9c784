using Xunit;

namespace Zalsatra.Tests.ViewsB
{
    /// <summary>
    /// A value edited in the record editor (RecordEditor -> ProjectManager.SetFieldValue and the
    /// record's insert) goes into the project's statement as its field writes it
    /// (ConfigEntry.FormatValue): text in single quotes with inner quotes doubled, a number as it
    /// stands, no value as NULL.
    /// </summary>
    public class RecordFieldTests
    {
        [Fact]
        public void TextIsQuotedWithInnerQuotesDoubledAndNoValueIsNull()
        {
            var field = new ConfigEntry(null);
            field.SetFormat(FieldDataType.TEXT);
            Assert.Equal("'O''Neil'", field.FormatValue("O'Neil"));
            Assert.Equal("''", field.FormatValue(string.Empty));
            Assert.Equal("NULL", field.FormatValue(null));
        }

        [Fact]
        public void ANumberStandsBareAndABlankNumberIsNull()
        {
            var field = new ConfigEntry(null);
            field.SetFormat(FieldDataType.FLOAT_NUMBER);
            Assert.Equal("12.5", field.FormatValue(" 12.5 "));
            Assert.Equal("NULL", field.FormatValue("  "));
        }
    }
}
