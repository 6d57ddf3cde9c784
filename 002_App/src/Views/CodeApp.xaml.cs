/*
 * Points the WPF application at its startup page through a looked-up string, and on startup hooks
 * an app-domain-wide handler for unhandled exceptions before calling AppContext.Initialize. The
 * handler reports the exception's message and stack trace, plus those of the inner exception when
 * present.
 */
using System;
using System.Windows;

namespace Views
{
    public sealed partial class StartupApp : Application
    {
        public StartupApp()
        {
            StartupUri = new Uri(StringLookup.Get(-1417692484), UriKind.Relative);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Registered before AppContext.Initialize so that unhandled failures during
            // initialization are reported too.
            System.AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;
            AppContext.Initialize();
        }

        static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception ex = (Exception)args.ExceptionObject;
            string TextError = ex.Message + StringLookup.Get(-1417702446) + ex.StackTrace;
            if (ex.InnerException != null)
            {
                TextError += StringLookup.Get(-1417925274) + ex.InnerException.Message + StringLookup.Get(-1417702446) + ex.InnerException.StackTrace;
            }
            // Before initialization the messenger can be null, so a plain message box is the
            // fallback.
            if (AppContext.GetMessenger() != null)
            {
                AppContext.GetMessenger().ShowMessage(LogSeverity.Error, TextError, null, null, MessageOptions.Error);
            }
            else
            {
                MessageBox.Show(TextError, StringLookup.Get(-1417925496));
            }
        }
    }
}
