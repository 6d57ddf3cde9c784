using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Data
{
    // The code table command loads a point code table file ("code=description" a line) into
    // PointCodeTable; a description is then looked up for its code.
    public class CodeTableFileTests
    {
        static GPathName Write(string text)
        {
            string folder = Path.Combine(Path.GetTempPath(), "zal-data-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "codes.txt");
            File.WriteAllText(path, text);
            return new GPathName(path);
        }

        [Fact]
        public void LoadedTableFindsTheCodeOfADescription()
        {
            PointCodeTable table = new PointCodeTable();

            Assert.True(table.LoadFromFile(Write("10 =Tree\r\n\r\n20=Fence\r\n")));

            Assert.True(table.IsActive());
            Assert.Equal(2, table.GetEntryCount());
            Assert.Equal("Tree", table.GetEntries()[0].GetValue());
            Assert.Equal(LookupResult.Found, table.LookupEntry(" fence ", out string code));
            Assert.Equal("20", code);
            Assert.Equal(LookupResult.NotFound, table.LookupEntry("Wall", out code));
            Assert.Equal("Wall", code);
        }

        [Fact]
        public void LoadWithoutAPathLeavesAnEmptyInactiveTable()
        {
            PointCodeTable table = new PointCodeTable();
            Assert.True(table.LoadFromFile(Write("10=Tree\n")));

            Assert.False(table.LoadFromFile(null));

            Assert.False(table.IsActive());
            Assert.Equal(0, table.GetEntryCount());
            Assert.Equal(LookupResult.Inactive, table.LookupEntry("Tree", out string code));
        }
    }
}
