/// <summary>
/// The command-line log option at start (AppHost.InitializeApplication): AppBootstrap sets
/// AppHost.StartupFlags when the option is given (its key is the evaluator's "log" function name)
/// and keeps its value; Run then writes the program's log to the file that value names instead
/// of the default file in the log folder. Without the option, or without a value, nothing changes.
/// </summary>
public static class StartupHandler
{
    public static void Run(bool enabled, string path)
    {
        if (!enabled || string.IsNullOrEmpty(path))
        {
            return;
        }
        Logger.SetLogWriter(new ReportLogger(new LogFileTarget(System.IO.Path.GetFullPath(path))));
    }
}
