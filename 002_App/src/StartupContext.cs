/// <summary>
/// The language the program is started in: the application class hands it to AppBootstrap before
/// any start-up handler runs, and AppBootstrap keeps it as the process-wide host setting.
/// </summary>
public enum StartupContext
{
    Russian,
}
