using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The message list a command fills while it runs (ItemUpdater: errors and warnings with the
    /// point they name), kept as history once the command ends (Commit) while Reset drops only
    /// the messages of the command still running. The list is static: this runs alone.
    /// </summary>
    [Collection("Reports")]
    public class CommandMessagesTests
    {
        [Fact]
        public void MessagesStayAsHistoryAndResetDropsOnlyTheRunningCommandsOnes()
        {
            ItemUpdater.Initialize();
            ItemUpdater.ReportWarning("locked", 12);
            ItemUpdater.ReportError("missing");
            Assert.Equal(2, ItemUpdater.GetEntries().Count);
            Assert.Equal("12", ItemUpdater.GetEntries()[0].GetLabel());
            Assert.Equal(LogLevel3.Error, ItemUpdater.GetEntries()[1].GetKind());
            Assert.Equal(InfoLevel.Live, ItemUpdater.GetEntries()[1].GetLevel());

            ItemUpdater.Commit();
            ItemUpdater.Report("next command");
            ItemUpdater.Reset();
            Assert.Equal(new[] { "locked", "missing" }, ItemUpdater.GetEntries().ConvertAll(e => e.GetMessage()));
            Assert.All(ItemUpdater.GetEntries(), e => Assert.Equal(InfoLevel.History, e.GetLevel()));
        }
    }
}
