using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The page count of a printed report: full pages plus extra pages, and one more page when
    /// there are extras.
    /// </summary>
    public class PageRangeTests
    {
        [Fact]
        public void ExtraPagesAddOneMorePage()
        {
            var range = new PageRange();
            range.SetFullPages(10);
            Assert.Equal(10, range.GetTotalPages());
            range.SetExtraPages(3);
            Assert.Equal(14, range.GetTotalPages());
        }

        [Fact]
        public void SummaryIsRebuiltAfterACountChanges()
        {
            var range = new PageRange();
            range.SetFullPages(2);
            string before = range.GetSummary();
            Assert.Same(before, range.GetSummary());
            range.SetExtraPages(1);
            Assert.NotEqual(before, range.GetSummary());
        }
    }
}
