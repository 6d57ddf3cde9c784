/*
 * Main creates the application, loads its startup component once and runs it, and OnStartup
 * registers a process-wide handler for unhandled exceptions before it initializes AppContext. The
 * handler puts together the exception's message and stack trace, plus those of the inner exception
 * when there is one. It shows the result through the main window when one exists, and otherwise in
 * a plain message box.
 */
using System;
using System.Windows;

namespace Views;

/// <summary>
/// Interakční logika pro App.xaml
/// </summary>
public sealed class App : Application {
    /// <summary>
    /// Set on the first LoadStartupComponent call, so any later call returns without setting
    /// StartupUri or loading the component again.
    /// </summary>
    private bool contentLoaded;

    static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e) {
        Exception exception = (Exception)e.ExceptionObject;
        string message = exception.Message + StringLookup.Get(-1417702446) + exception.StackTrace;
        if (exception.InnerException != null) {
            message += StringLookup.Get(-1417925274) + exception.InnerException.Message + StringLookup.Get(-1417702446) + exception.InnerException.StackTrace;
        }
        // Falls back to a message box when the exception occurs before a main window exists, or
        // after it is gone.
        if (AppContext.GetMainWindow() != null) {
            AppContext.GetMainWindow().ShowMessage(LogSeverity.Chyba, message, null, null, MessageOptions.None);
        } else {
            MessageBox.Show(message, StringLookup.Get(-1417925496));
        }
    }

    protected override void OnStartup(StartupEventArgs e) {
        base.OnStartup(e);
        // Registered after base.OnStartup and before AppContext.Initialize, so an exception
        // escaping initialization already reaches the handler.
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
        AppContext.Initialize();
    }

    public void LoadStartupComponent() {
        if (contentLoaded) {
            return;
        }
        contentLoaded = true;
        StartupUri = new Uri(StringLookup.Get(-1417692484), UriKind.Relative);
        Uri resourceLocator = new(StringLookup.Get(-1417925419), UriKind.Relative);
        LoadComponent(this, resourceLocator);
    }

    [STAThread]
    public static void Main() {
        App app = new();
        // StartupUri must be set before Run, because Run opens the window it names.
        app.LoadStartupComponent();
        app.Run();
    }
}
