using System;
using System.Windows;

namespace App.Views
{
    public sealed partial class ClientApplication : Application
    {
        public ClientApplication()
        {
            StartupUri = new Uri(CacheDecoder.LookupString(1405706894), UriKind.Relative);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = (Exception)e.ExceptionObject;
            // The message holds the exception text and then its stack trace. Only one level of
            // inner exception is added below.
            string message = string.Concat(exception.Message, CacheDecoder.LookupString(1405700356), exception.StackTrace);
            if (exception.InnerException != null)
            {
                message = string.Concat(new string[] { message, CacheDecoder.LookupString(1405810821), exception.InnerException.Message, CacheDecoder.LookupString(1405700356), exception.InnerException.StackTrace });
            }
            // When a session exists, the error goes through the session's message display. A plain
            // message box is the fallback when the failure comes before a session exists.
            if (AppHost.GetSession() != null)
            {
                AppHost.GetSession().ShowMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
                return;
            }
            MessageBox.Show(message, CacheDecoder.LookupString(1405810923));
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The handler is registered before InitializeApplication, so exceptions raised during
            // that initialization are reported too.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            AppHost.InitializeApplication();
        }
    }
}
