using System;

namespace Zalsatra.Core.Daemons
{
    /// <summary>
    /// Daemon started by the main window next to the Watchdog. Each cycle it classifies the data
    /// sources that are still unchecked (Watchdog.CheckDataSources); a source is unchecked again
    /// after its status is reset (CacheableSource). It polls at the Watchdog's interval.
    /// </summary>
    public sealed class MaintenanceDaemon : CancellableTask
    {
        public override string GetName()
        {
            return nameof(MaintenanceDaemon);
        }

        public override int GetPollingInterval()
        {
            return 1000;
        }

        [STAThread]
        public override void RunCycle()
        {
            Watchdog.CheckDataSources();
        }
    }
}
