/// <summary>
/// The quick measure options of the user settings (ProjectSettings.GetQuickMeasureSettings) that InfoDialog
/// reads and writes: the offset value and two display options.
/// </summary>
[Setting(Section = "QuickMeasureSettings")]
public sealed class QuickMeasureSettings : ConfigurableItem
{
    private double offsetValue;
    private bool showFirstOption;
    private bool showSecondOption;

    [Setting(Key = "OffsetValue")]
    public double OffsetValue
    {
        get { return offsetValue; }
        set { offsetValue = value; }
    }

    [Setting(Key = "ShowFirstOption")]
    public bool ShowFirstOption
    {
        get { return showFirstOption; }
        set { showFirstOption = value; }
    }

    [Setting(Key = "ShowSecondOption")]
    public bool ShowSecondOption
    {
        get { return showSecondOption; }
        set { showSecondOption = value; }
    }
}
