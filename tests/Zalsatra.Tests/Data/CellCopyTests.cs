using System.Collections.Generic;
using Xunit;

namespace Zalsatra.Tests.Data
{
    // Copied cell lines are handed on joined by tabs (TabSeparatedLines), the text is made once.
    public class CellCopyTests
    {
        [Fact]
        public void LinesAreJoinedByTabsOnce()
        {
            var lines = new TabSeparatedLines();
            lines.SetLines(new List<string> { "1", "100.00", "200.00" });

            Assert.Equal("1\t100.00\t200.00", lines.GetText());

            lines.GetLines().Add("later");
            Assert.Equal("1\t100.00\t200.00", lines.Join());
        }

        [Fact]
        public void NoLinesGiveEmptyText()
        {
            Assert.Equal(string.Empty, new TabSeparatedLines().Join());
        }
    }
}
