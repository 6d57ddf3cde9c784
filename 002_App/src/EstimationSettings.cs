/// <summary>
/// The estimation options of the user settings (ProjectSettings.GetEstimationSettings): whether manual
/// estimation is on (StationDistanceView turns it off).
/// </summary>
[Setting(Section = "EstimationSettings")]
public sealed class EstimationSettings : ConfigurableItem
{
    private bool enableManualEstimation;

    [Setting(Key = "EnableManualEstimation")]
    public bool EnableManualEstimation
    {
        get { return enableManualEstimation; }
        set { enableManualEstimation = value; }
    }
}
