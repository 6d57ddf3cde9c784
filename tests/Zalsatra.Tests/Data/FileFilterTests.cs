using Xunit;

namespace Zalsatra.Tests.Data
{
    // The masks of the open/save/import file filters (FileExtension): the prefix is added once and
    // masks compare without regard to case.
    public class FileFilterTests
    {
        [Fact]
        public void ExtensionGetsItsPrefixOnce()
        {
            string once = new FileExtension("txt").GetPath();

            Assert.EndsWith("txt", once);
            Assert.NotEqual("txt", once);
            Assert.Equal(once, new FileExtension(once).GetPath());
        }

        [Fact]
        public void ExtensionsCompareIgnoringCase()
        {
            Assert.True(new FileExtension("TXT") == new FileExtension("txt"));
            Assert.False(new FileExtension("txt") == new FileExtension("csv"));
            Assert.Null(new FileExtension(null).GetPath());
        }
    }
}
