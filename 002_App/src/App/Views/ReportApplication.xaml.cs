/*
 * Starts the report application from a looked-up startup page. It installs a process-wide handler
 * for unhandled exceptions and then runs host initialization.
 */
using System;
using System.Windows;

namespace App.Views
{
    public sealed partial class ReportApplication : Application
    {
        public ReportApplication()
        {
            StartupUri = new Uri(CacheDecoder.LookupString(1405706894), UriKind.Relative);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exc = (Exception)e.ExceptionObject;
            // The report holds the message and stack trace plus one level of inner exception. It
            // is shown through the session when one exists, otherwise in a plain message box.
            string rep = exc.Message + "\n" + exc.StackTrace;
            if (exc.InnerException != null)
                rep += "\n" + exc.InnerException.Message + "\n" + exc.InnerException.StackTrace;
            if (AppHost.GetSession() != null)
                AppHost.GetSession().ShowMessage(LogLevel3.Error, rep, null, null, MessageOptions.None);
            else
                MessageBox.Show(rep, CacheDecoder.LookupString(1405810923));
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Registered before host initialization, so unhandled exceptions raised during
            // initialization reach the handler.
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            AppHost.InitializeApplication();
        }
    }
}
