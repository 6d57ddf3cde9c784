/// <summary>
/// The polar measurement options of the user settings (ProjectSettings.GetPolarSettings): the columns
/// PolarMeasurementDialog shows (DisplayFlags; None = not chosen yet) and the option and three values
/// that PolarSettingsDialog reads and writes.
/// </summary>
[Setting(Section = "PolarSettings")]
public sealed class PolarSettings : ConfigurableItem
{
    private ParameterFlags displayFlags;
    private bool optionEnabled;
    private double value1;
    private double value2;
    private double value3;

    [Setting(Key = "DisplayFlags")]
    public ParameterFlags DisplayFlags
    {
        get { return displayFlags; }
        set { displayFlags = value; }
    }

    [Setting(Key = "OptionEnabled")]
    public bool OptionEnabled
    {
        get { return optionEnabled; }
        set { optionEnabled = value; }
    }

    [Setting(Key = "Value1")]
    public double Value1
    {
        get { return value1; }
        set { value1 = value; }
    }

    [Setting(Key = "Value2")]
    public double Value2
    {
        get { return value2; }
        set { value2 = value; }
    }

    [Setting(Key = "Value3")]
    public double Value3
    {
        get { return value3; }
        set { value3 = value; }
    }
}
