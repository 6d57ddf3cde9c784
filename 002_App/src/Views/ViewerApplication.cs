/*
 * Hooks a WPF application's startup, exit and unhandled exceptions to a shared host and logger,
 * and gives the document viewer a print command that goes through a print service with the
 * viewer's Job.
 */
using System;
using System.Windows;

namespace Views {
    
    
    /// <summary>
    /// ViewerApplication
    /// </summary>
    public sealed partial class ViewerApplication : System.Windows.Application {
        public ViewerApplication() {

            // Runs in the constructor, so the host is set up before the startup and exit handlers
            // call GetInstance.
            ApplicationHost.Initialize(HostMode.Analyze, this);

            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        private void Application_Startup(object sender, System.Windows.StartupEventArgs e) {
            ApplicationHost.GetInstance().OnStartup(sender, e);
        }

        private void Application_Exit(object sender, System.Windows.ExitEventArgs e) {
            ApplicationHost.GetInstance().OnExit(sender, e);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            // An ExceptionObject that is not an Exception becomes null through the as cast.
            Logger.StackTrace(StringLookup.Get(-1417692453) + AppInfo.Describe(), sender, e.ExceptionObject as Exception, Logger.LogSeverity.None);
        }
    }
}

namespace Views {
    
    
    /// <summary>
    /// PrintableDocumentViewer
    /// </summary>
    public sealed class PrintableDocumentViewer : System.Windows.Controls.DocumentViewer {

        public PrintJob Job;
        public PrintableDocumentViewer() {
        }

        protected override void OnPrintCommand() {
            // Replaces the base viewer's printing and passes Job even when it was never assigned.
            PrintService.OnPrintCommand(Job, null, null);
        }
    }
}
