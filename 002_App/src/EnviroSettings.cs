/// <summary>
/// The environment options of the user settings (ProjectSettings.GetGeneralEnviroSettings): the unit angles
/// are shown in (MeasurementCorrector).
/// </summary>
[Setting(Section = "GeneralEnviroSettings")]
public sealed class EnviroSettings : ConfigurableItem
{
    private AngleUnit angleDispMode;

    [Setting(Key = "AngleDispMode")]
    public AngleUnit AngleDispMode
    {
        get { return angleDispMode; }
        set { angleDispMode = value; }
    }
}
