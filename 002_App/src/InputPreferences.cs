/// <summary>
/// The input preferences of the user settings (ProjectSettings.GetInputPreferences) on the options page of
/// OptionsWindow: automatic processing and long click.
/// </summary>
[Setting(apal = "InputPreferences")]
public sealed class InputPreferences : ConfigurableItem
{
    private bool automaticProcessing;
    private bool longClick;

    [Setting(apan = "AutomaticProcessing")]
    public bool AutomaticProcessing
    {
        get { return automaticProcessing; }
        set { automaticProcessing = value; }
    }

    [Setting(apan = "LongClick")]
    public bool LongClick
    {
        get { return longClick; }
        set { longClick = value; }
    }
}
