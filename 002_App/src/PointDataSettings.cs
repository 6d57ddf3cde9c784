/// <summary>
/// The point settings of the user settings (ProjectSettings.PointSettings): the options part of
/// App.Views.PointSettingsWindow, restored when the page is shown and written when it is saved.
/// </summary>
[Setting(Section = "PointSettings")]
public sealed class PointDataSettings : ConfigurableItem
{
    /// <summary>The options box is checked.</summary>
    private bool useOptions;
    [Setting(Key = "UseOptions")]
    public bool UseOptions
    {
        get { return useOptions; }
        set { useOptions = value; }
    }

    /// <summary>The enabling choice of the flag (else the disabling one).</summary>
    private bool flagEnabled;
    [Setting(Key = "FlagEnabled")]
    public bool FlagEnabled
    {
        get { return flagEnabled; }
        set { flagEnabled = value; }
    }

    /// <summary>Which of the three option boxes is checked.</summary>
    private ProxyTypes.OptionMode mode = ProxyTypes.OptionMode.First;
    [Setting(Key = "Mode")]
    public ProxyTypes.OptionMode Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    /// <summary>The text of the option value field.</summary>
    private string optionValue;
    [Setting(Key = "OptionValue")]
    public string OptionValue
    {
        get { return optionValue; }
        set { optionValue = value; }
    }
}
