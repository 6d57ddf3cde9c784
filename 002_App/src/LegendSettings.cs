/// <summary>
/// The legend options of the user settings (ProjectSettings.GetLegendSettings) that ResultsPage reads and
/// writes: whether the details are hidden.
/// </summary>
[Setting(apal = "LegendSettings")]
public sealed class LegendSettings : ConfigurableItem
{
    private bool hideDetails;

    [Setting(apan = "HideDetails")]
    public bool HideDetails
    {
        get { return hideDetails; }
        set { hideDetails = value; }
    }
}
