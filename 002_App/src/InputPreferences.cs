/// <summary>
/// The input preferences of the user settings (ProjectSettings.GetInputPreferences) on the options page of
/// OptionsWindow: automatic processing and long click.
/// </summary>
[Setting(Section = "InputPreferences")]
public sealed class InputPreferences : ConfigurableItem
{
    private bool automaticProcessing;
    private bool longClick;

    [Setting(Key = "AutomaticProcessing")]
    public bool AutomaticProcessing
    {
        get { return automaticProcessing; }
        set { automaticProcessing = value; }
    }

    [Setting(Key = "LongClick")]
    public bool LongClick
    {
        get { return longClick; }
        set { longClick = value; }
    }
}
