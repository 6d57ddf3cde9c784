using System.IO;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// Reset layout (CommandBindings.ResetLayout -> the layout settings' Reset): the main window's
    /// layout that the start restores (WindowManagerBase.RestoreLayout reads it from the settings
    /// store, SaveLayout writes it on closing) is cleared, the reset is to be saved, and the closing
    /// does not store the window's layout over it, even after a settings sync has saved the reset. The window parts are WPF; the store is
    /// the program's settings store on a file of its own here, put back afterwards.
    /// </summary>
    public class ResetLayoutTests
    {
        [Fact]
        public void ResetClearsTheLayoutThatTheStartRestores()
        {
            string file = Path.Combine(Path.GetTempPath(), "zalsatra-layout-" + System.Guid.NewGuid().ToString("N") + ".xml");
            IProjectFileService previous = SettingsManager.GetStore();
            try
            {
                IProjectFileService store = new SyncService().Begin(OnPath(file));
                SettingsManager.SetStore(store);
                // A stored layout (SaveLayout formats it with hidden text; any value stands for it).
                SettingsManager.WriteValue(WindowManagerBase.LayoutSection, WindowManagerBase.DefaultCaption, "0,100,50,900,650,0");
                var layout = new WindowLayoutSettings();

                layout.Reset();

                Assert.Null(SettingsManager.ReadValue(WindowManagerBase.LayoutSection, WindowManagerBase.DefaultCaption));
                Assert.Null(layout.Layout);
                Assert.True(layout.IsModified());
                Assert.True(layout.IsReset());
            }
            finally
            {
                SettingsManager.SetStore(previous);
                File.Delete(file);
            }
        }

        private static DocumentContext OnPath(string file)
        {
            var context = new DocumentContext();
            context.SetPath(new GPathName(file));
            return context;
        }
    }
}
