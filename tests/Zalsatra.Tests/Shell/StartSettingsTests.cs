using System.IO;
using System.Reflection;
using Xunit;
using Zalsatra.Core.Io;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The start's settings store and its licence check: settings kept on the settings file's path
    /// (SettingsManager.ChangeSettingsPath -> SaveProfile -> SyncService, and every settings save
    /// through NotifyChanged), and the licence thread that the start's check runs
    /// (AppHost.HandleSessionEnd -> PrinterHelper.ShowLicenseDialogAsync).
    /// Logger is written, so these run in Logger's collection.
    /// </summary>
    [Collection("Logger")]
    public class StartSettingsTests
    {
        private static string NewFile()
        {
            return Path.Combine(Path.GetTempPath(), "zalsatra-appsettings-" + System.Guid.NewGuid().ToString("N") + ".xml");
        }

        private static DocumentContext OnPath(string file)
        {
            var context = new DocumentContext();
            context.SetPath(new GPathName(file));
            return context;
        }

        /// <summary>
        /// An item's values go through ConfigurableItem.FormatPropertyValue / TrySetPropertyValue,
        /// whose type switch names System.Windows.Point (WindowsBase, not on Linux): the store that
        /// SyncService gives a context on a path is tested, as both directions use it.
        /// </summary>
        [Fact]
        public void SettingsSavedOnAPathAreReadBackFromThatPath()
        {
            string file = NewFile();
            try
            {
                DocumentContext context = OnPath(file);
                IProjectFileService store = new SyncService().Begin(context);
                // The store on the path stays with the context: ChangeSettingsPath makes it the program's store.
                Assert.Same(store, context.GetProjection());
                Assert.Equal(file, store.GetProjectPath().GetFullPath());
                store.TryFindFile(null, "LimitValue", "GeneralOptions", "17");

                Assert.Equal("17", new SyncService().Begin(OnPath(file)).ResolvePath(null, "LimitValue", "GeneralOptions"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The start's check (ShowLicenseDialogAsync) first shows the expiry of the built-in date
        /// through AppHost's session, which cannot initialise here; the licence thread it then starts
        /// (InitializeLicense) is run here with the start's module. The offline licence and the
        /// start's provider (OfflineChecker: the licence settings ask for no hardware key) refuse,
        /// and the module is told to go on restricted (the main window's handler sets
        /// DeviceSettings' restricted mode from it; kept here, so no other test runs restricted).
        /// </summary>
        [Fact]
        public void TheLicenceThreadRefusesAndSetsTheRestrictedMode()
        {
            Zalsatra.Tests.Core.QuietReporter.Install();
            bool? restricted = null;
            var module = new ModuleInfo(ModuleId.MODULE_MAIN, (int)GlobalState.Instance.Major, enabled => restricted = enabled);
            MethodInfo thread = typeof(PrinterHelper).GetMethod("InitializeLicense", BindingFlags.NonPublic | BindingFlags.Static);

            thread.Invoke(null, new object[] { module });

            Assert.True(restricted);
            Assert.True(PrinterHelper.IsReady());
            Assert.Equal("0", PrinterHelper.GetRemainingUsesText());
        }
    }
}
