using System.IO;
using System.Text;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // A delimited text table (the dictionary import's sheets, DictionaryImporter.OpenTable) is
    // read by CsvDocument: the first line names the columns, cells are found by header and value.
    // (The texts hold no digits or blanks: the program's own field breaks are hidden text.)
    public class DelimitedTableTests
    {
        public DelimitedTableTests()
        {
            // The start registers the code pages (AppHost.ApplyCulture); the table reads code page 1250.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Zalsatra.Tests.Core.QuietReporter.Install();
        }

        static GPathName Write(string text)
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "table.csv");
            File.WriteAllText(path, text);
            return new GPathName(path);
        }

        [Fact]
        public void CellsAreFoundByHeaderAndShortRowsArePadded()
        {
            CsvDocument table = new CsvDocument(";");

            Assert.True(table.Load(Write("name;office\r\nab;\"x;y\"\r\nef\r\n")));

            Assert.Equal(2, table.GetColumnCount());
            Assert.Equal(2, table.GetRowCount());
            Assert.Equal(1, table.IndexOfHeader("office"));
            Assert.Equal("x;y", table.GetCell(0, "office"));
            Assert.Equal(string.Empty, table.GetCell(1, 1));
            Assert.Equal(1, table.FindRow("ef", "name"));
            Assert.Equal(-1, table.FindRow("EF", "name"));
        }

        [Fact]
        public void RowWiderThanTheHeaderOrNoRowFailsTheLoad()
        {
            Assert.False(new CsvDocument(";").Load(Write("name;office\r\nab;cd;ef\r\n")));
            Assert.False(new CsvDocument(";").Load(Write("name;office\r\n")));
        }

        [Fact]
        public void BlankLinesTakeNoRowAndAOneLetterLastLineIsRead()
        {
            CsvDocument table = new CsvDocument(";");

            Assert.True(table.Load(Write("name;office\r\nab;cd\r\n\r\ne")));

            Assert.Equal(2, table.GetRowCount());
            Assert.Equal("e", table.GetCell(1, 0));
        }
    }
}
