using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The command line read at start (AppBootstrap reads AppHost.GetKeyBindings()): its whitespace,
    /// separators and option prefix come through hidden text, so this takes a single plain word,
    /// whose result rests on none of them.
    /// </summary>
    public class ArgumentParserTests
    {
        [Fact]
        public void APlainWordIsTheFirstItemEnabledAndNotAnOption()
        {
            var parser = new ArgumentParser("Zalsatra");

            LabelInfo item = Assert.Single(parser.GetItems());
            Assert.True(item.GetEnabled());
            Assert.False(item.GetVisible());
            Assert.Equal("Zalsatra", item.GetTitle());
            Assert.True(string.IsNullOrEmpty(item.GetSubtitle()));
        }
    }
}
