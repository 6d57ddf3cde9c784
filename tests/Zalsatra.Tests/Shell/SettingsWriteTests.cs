using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// Settings OK (ConnectedView.ConfirmClose): the pages mark the items they applied modified, and
    /// SettingsManager.ResetProfile synchronizes the tracker (SyncService.Synchronize, on a worker
    /// thread there): an item marked modified is written (NotifyChanged), the others are read.
    /// An item's values go through ConfigurableItem.FormatPropertyValue / TrySetPropertyValue,
    /// whose type switch names System.Windows.Point (WindowsBase, not on Linux), so the items here
    /// carry no marked property and tell which way they went by the hooks each way runs
    /// (OnBeforeSave before a write, OnAfterLoad after a read) and by the modified mark the write
    /// clears. The store is the one SyncService gives a context on a path.
    /// </summary>
    [Collection("Logger")]
    public class SettingsWriteTests
    {
        [Setting(Section = "SettingsWriteTests")]
        private sealed class Item : ConfigurableItem
        {
            public bool Saved;
            public bool Loaded;

            public Item(SyncService tracker) : base(tracker)
            {
            }

            public override void OnBeforeSave() => Saved = true;

            public override void OnAfterLoad() => Loaded = true;
        }

        [Fact]
        public void SynchronizeWritesTheModifiedItemAndReadsTheOthers()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalsatra-settingswrite-" + System.Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                var context = new DocumentContext();
                context.SetPath(new GPathName(file));
                var tracker = new SyncService();
                // A page applied the first item; the second one's page was not applied.
                var applied = new Item(tracker);
                applied.SetModified(true);
                var other = new Item(tracker);

                tracker.Synchronize(context);

                Assert.True(applied.Saved);
                Assert.False(applied.Loaded);
                Assert.False(applied.IsModified());
                Assert.True(other.Loaded);
                Assert.False(other.Saved);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
