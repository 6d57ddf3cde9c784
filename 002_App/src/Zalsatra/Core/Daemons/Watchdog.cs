/*
 * Runs as a periodic cancellable task that times how long it has been running and can close the
 * application. OnStart starts a stopwatch shared by the whole class. Each RunCycle call advances a
 * shared counter, and on cycles that are multiples of 600 it checks the device settings and the
 * elapsed time, then shows the shutdown message and closes the application. CheckDataSources
 * separately gives each unchecked data source a status based on whether it is enabled.
 */
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.DataSource.AInOut.Ain.Lis;
using Zalsatra.Core.GpkgGeometry;
using Zalsatra.Core.ZalsatraDialogs;
using Zalsatra.Directives;
using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;

namespace Zalsatra.Core.Daemons
{
    public sealed class Watchdog : CancellableTask
    {
        #region Private Class Members
        /// <summary>
        /// Counts RunCycle calls across all instances; the shutdown check runs only on cycles 0,
        /// 600, 1200 and so on.
        /// </summary>
        private static uint CounterMod = 0;

        /// <summary>
        /// Static, so every instance and FormatElapsedTime share one timer; until OnStart runs,
        /// Elapsed stays zero and the shutdown check cannot pass.
        /// </summary>
        private static readonly Stopwatch myStopWatch = new Stopwatch();
        #endregion

        #region Sealed Overridden Members

        /// <summary>
        ///     The name of the daemon (process).
        /// </summary>
        public override string GetName()
        {
            return LanguagesManager.GetInstance().GetString("WatchdogName");
        }

        public override int GetPollingInterval()
        {
            return 1000;
        }

        private static Stopwatch GetStopWatch()
        {
            return myStopWatch;
        }

        #endregion Sealed Overridden Members

        #region Internal Methods and Properties

        public static string FormatElapsedTime()
        {
            TimeSpan ts = GetStopWatch().Elapsed;

            // Hours is only the hours component, so whole days are dropped; milliseconds divided
            // by 10 gives hundredths, so 457 ms prints as 45.
            return string.Format("{0}h:{1}m:{2}s:{3}ms", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
        }

        [STAThread]
        public static void CheckDataSources()
        {
            // Any exception ends the loop, leaves the later sources unchanged, and is not
            // rethrown.
            try
            {
                foreach (GDataSource ds in AppHost.GetMessageHub().GetDataSources())
                {
                    if (ds.GetStatus() != CheckStatus.Unchecked)
                        continue;

                    ds.SetStatus(CheckStatus.CheckInProcess);

                    if (ds.IsEnabled())
                    {
                        ds.SetStatus(CheckStatus.CheckedOk);
                    }
                    else
                    {
                        ds.SetStatus(CheckStatus.CheckedError);
                    }
                }
            }
            catch
            {
                ;
            }
        }

        private void ShutdownIfTooLongRunning()
        {
            // The run state is set before the UI shutdown is queued, so code that reads the state
            // sees Closing first.
            AppHost.SetRunState(AppHost.ApplicationMode.Closing);
            // Invoke runs the shutdown on the UI dispatcher thread and blocks this task until it
            // returns; the null-conditional skips the call if Application.Current is gone by then.
            Application.Current.Dispatcher.Invoke(() => Application.Current?.Shutdown());
        }
        #endregion
        #region Sealed Overridden Methods
        public override void OnStart()
        {
            GetStopWatch().Start();
        }

        /// <summary>
        ///     The function to be called periodically.
        /// </summary>
        [STAThread]
        public override void RunCycle()
        {
            // TimeSpan(long) takes ticks, so 60000L is 6 milliseconds; because the counter starts
            // at 0, the check can fire on the first cycle after start.
            if (DeviceSettings.GetIsEnabled() && (CounterMod % 600 == 0) && GetStopWatch().Elapsed > new TimeSpan(60000L))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, ProjectDescriptor.GetShutdownMessage(), null, null, MessageOptions.None);
                ShutdownIfTooLongRunning();
            }
            CounterMod++;
        }

        public enum CheckStatus
        {
            Unchecked,
            CheckInProcess,
            CheckedOk,
            CheckedError
        }

        #endregion Sealed Overridden Methods
    }
}
