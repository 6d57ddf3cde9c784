/// <summary>
/// The graphics options of the user settings (ProjectSettings.GetGraphics): whether ViewerCommands shows the
/// graphic window by itself when there are requests.
/// </summary>
[Setting(Section = "GraphicsSettings")]
public sealed class GraphicsSettings : ConfigurableItem
{
    private bool autoShowWindow;

    [Setting(Key = "AutoShowWindow")]
    public bool AutoShowWindow
    {
        get { return autoShowWindow; }
        set { autoShowWindow = value; }
    }
}
