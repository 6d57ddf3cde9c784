/// <summary>
/// The start options of the user settings (ProjectSettings.GetStartupSettings): the start page and the
/// update check at start (ProxySettings turns both off).
/// </summary>
[Setting(Section = "StartupSettings")]
public sealed class StartupSettings : ConfigurableItem
{
    private bool showStartPage;
    private bool autoUpdate;

    [Setting(Key = "ShowStartPage")]
    public bool ShowStartPage
    {
        get { return showStartPage; }
        set { showStartPage = value; }
    }

    [Setting(Key = "AutoUpdate")]
    public bool AutoUpdate
    {
        get { return autoUpdate; }
        set { autoUpdate = value; }
    }
}
