/// <summary>
/// The general switches of the user settings (ProjectSettings.GetOptions): whether the contents
/// window's automatic update is off (ContentsSelectionWindow's 'auto update' box) and whether the
/// milder validation warnings are shown too (DrawingElement.ApplyAnnotations).
/// </summary>
[Setting(Section = "Options")]
public sealed class OptionsSettings : ConfigurableItem
{
    private bool autoUpdateOff;
    private bool showAllWarnings;

    [Setting(Key = "AutoUpdateOff")]
    public bool AutoUpdateOff
    {
        get { return autoUpdateOff; }
        set { autoUpdateOff = value; }
    }

    [Setting(Key = "ShowAllWarnings")]
    public bool ShowAllWarningsEnabled
    {
        get { return showAllWarnings; }
        set { showAllWarnings = value; }
    }

    /// <summary>
    /// True when the user asked for all warnings, the milder ones included.
    /// </summary>
    public bool ShowAllWarnings()
    {
        return ShowAllWarningsEnabled;
    }
}
