using System.IO;
using System.Text;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    public class RecordTableTests
    {
        private sealed class Row
        {
            [Column(Name = "A", Quoted = false)]
            public string A { get; set; }

            public string B { get; set; }
        }

        public RecordTableTests()
        {
            // The start registers the code pages (AppHost.ApplyCulture); the table writes code page 1250.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        [Fact]
        public void ColumnWithoutAttributeIsWrittenWithAnEmptyHeader()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "table.csv");
            RecordTable<Row> table = new RecordTable<Row>(";");
            table.AddRow(new Row { A = "x", B = "y" });
            Assert.True(table.WriteFile(new GPathName(path)));
            string[] lines = File.ReadAllLines(path);
            Assert.EndsWith(";", lines[0]);
            Assert.Equal("x;y", lines[1]);
        }
    }
}
