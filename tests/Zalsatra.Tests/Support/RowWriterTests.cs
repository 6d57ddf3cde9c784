using Xunit;

namespace Zalsatra.Tests.Support
{
    public class RowWriterTests
    {
        [Fact]
        public void AppendTextExtendsTheFormat()
        {
            // The slope report's row (SlopeTask) takes a third field this way.
            RowWriter row = new RowWriter("{0} {1}");
            row.AppendText(" {2}");
            row.SetArgument(0, "a");
            row.SetArgument(1, "b");
            row.SetArgument(2, "c");
            Assert.Equal("a b c", (string)row.Build());
        }
    }
}
