/// <summary>
/// The estimation options of the user settings (ProjectSettings.GetEstimationSettings): whether manual
/// estimation is on (StationDistanceView turns it off).
/// </summary>
[Setting(apal = "EstimationSettings")]
public sealed class EstimationSettings : ConfigurableItem
{
    private bool enableManualEstimation;

    [Setting(apan = "EnableManualEstimation")]
    public bool EnableManualEstimation
    {
        get { return enableManualEstimation; }
        set { enableManualEstimation = value; }
    }
}
