using Xunit;

namespace Zalsatra.Tests.Data
{
    // The workbook export (ExcelReportWriter, through DocumentSaver) addresses its cells by
    // letter names: bijective base 26. (The rest of the writer opens a copy of the template at a
    // path that is hidden text, and ExcelSheetWriter takes its formats from AppHost, which cannot
    // start here.)
    public class WorkbookColumnTests
    {
        [Theory]
        [InlineData(1, "A")]
        [InlineData(26, "Z")]
        [InlineData(27, "AA")]
        [InlineData(52, "AZ")]
        [InlineData(53, "BA")]
        [InlineData(702, "ZZ")]
        [InlineData(703, "AAA")]
        [InlineData(0, "")]
        public void ColumnNumberGivesItsLetters(int column, string name)
        {
            Assert.Equal(name, ExcelReportWriter.ColumnName(column));
        }
    }
}
