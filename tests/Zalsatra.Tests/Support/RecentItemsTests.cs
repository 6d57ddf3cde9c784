using System.Collections.Generic;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// Recent files and combo entries: newest first, no duplicates, capped, blanks ignored.
    /// </summary>
    public class RecentItemsTests
    {
        [Fact]
        public void KeepsNewestFirstAndMovesARepeatToTheFront()
        {
            var recent = new RecentItems<string>();
            recent.AddRecent("a.zal");
            recent.AddRecent("b.zal");
            recent.AddRecent("c.zal");
            recent.AddRecent("a.zal");
            Assert.Equal(new List<string> { "a.zal", "c.zal", "b.zal" }, recent.ToList());
        }

        [Fact]
        public void DropsTheOldestPastCapacityAndIgnoresBlanks()
        {
            var recent = new RecentItems<string>();
            recent.SetCapacity(2);
            recent.AddRecent("a");
            recent.AddRecent(" ");
            recent.AddRecent("b");
            recent.AddRecent("c");
            Assert.Equal(new List<string> { "c", "b" }, recent.ToList());
            recent.Clear();
            Assert.Null(recent.ToList());
        }

        [Fact]
        public void IgnoresANullEntry()
        {
            var recent = new RecentItems<string>();
            recent.AddRecent(null);
            recent.AddRecent("a");
            Assert.Equal(new List<string> { "a" }, recent.ToList());
        }
    }
}
