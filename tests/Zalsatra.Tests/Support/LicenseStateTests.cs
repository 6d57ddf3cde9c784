using System.Reflection;
using Xunit;

namespace Zalsatra.Tests.Support
{
    /// <summary>
    /// The licence state that the settings hand out (LicenseInfo, read by AppState.IsLicensed) after
    /// the start's check. The licence thread (PrinterHelper.InitializeLicense) is run as
    /// StartSettingsTests runs it, with the main window's handler of the module's state
    /// (MainWindow8.OnModuleStateChanged sets DeviceSettings' restricted mode). The restricted mode
    /// and the licence settings are set back afterwards, and the test runs in Logger's collection,
    /// which runs alone, so no other test runs restricted.
    /// </summary>
    [Collection("Logger")]
    public class LicenseStateTests
    {
        /// <summary>
        /// The licence .cfg says the key needs no activation (its flag, which PrinterHelper.LoadSettings
        /// reads from the config folder through AppHost, is set here on the same settings), and the
        /// check refuses (no offline licence, no session from OfflineChecker).
        /// </summary>
        [Fact]
        public void TheLicenceIsNotValidAfterTheCheckRefuses()
        {
            Zalsatra.Tests.Core.QuietReporter.Install();
            var context = (ExportContext)typeof(PrinterHelper).GetField("context", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            bool activated = context.GetFlagA();
            bool restricted = DeviceSettings.GetIsEnabled();
            try
            {
                context.SetFlagA(true);
                var module = new ModuleInfo(ModuleId.MODULE_MAIN, (int)GlobalState.Instance.Major, DeviceSettings.SetIsEnabled);
                MethodInfo thread = typeof(PrinterHelper).GetMethod("InitializeLicense", BindingFlags.NonPublic | BindingFlags.Static);

                thread.Invoke(null, new object[] { module });

                Assert.False(new ProjectSettings().GetLicenseInfo().IsValid);
            }
            finally
            {
                context.SetFlagA(activated);
                DeviceSettings.SetIsEnabled(restricted);
            }
        }

        /// <summary>
        /// The report module's check (PrinterHelper.TryUnlock, kept by ReportData.Prepare) passes
        /// while the licence settings ask for no module check; in the restricted mode that the
        /// refusal sets, the report program still gets the remaining-uses key, not the licensed one.
        /// </summary>
        [Fact]
        public void TheReportIsNotLicensedInTheRestrictedMode()
        {
            bool restricted = DeviceSettings.GetIsEnabled();
            try
            {
                DeviceSettings.SetIsEnabled(true);
                var report = new ReportData(null);
                typeof(ReportData).GetField("licensed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(report, PrinterHelper.TryUnlock(report.GetSettings()));

                Assert.False(report.IsLicensed());
            }
            finally
            {
                DeviceSettings.SetIsEnabled(restricted);
            }
        }
    }
}
