/// <summary>
/// The point settings of the user settings (ProjectSettings.PointSettings): the options part of
/// App.Views.PointSettingsWindow, restored when the page is shown and written when it is saved.
/// </summary>
[Setting(apal = "PointSettings")]
public sealed class PointDataSettings : ConfigurableItem
{
    /// <summary>The options box is checked.</summary>
    private bool useOptions;
    [Setting(apan = "UseOptions")]
    public bool UseOptions
    {
        get { return useOptions; }
        set { useOptions = value; }
    }

    /// <summary>The enabling choice of the flag (else the disabling one).</summary>
    private bool flagEnabled;
    [Setting(apan = "FlagEnabled")]
    public bool FlagEnabled
    {
        get { return flagEnabled; }
        set { flagEnabled = value; }
    }

    /// <summary>Which of the three option boxes is checked.</summary>
    private ProxyTypes.OptionMode mode = ProxyTypes.OptionMode.First;
    [Setting(apan = "Mode")]
    public ProxyTypes.OptionMode Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    /// <summary>The text of the option value field.</summary>
    private string optionValue;
    [Setting(apan = "OptionValue")]
    public string OptionValue
    {
        get { return optionValue; }
        set { optionValue = value; }
    }
}
