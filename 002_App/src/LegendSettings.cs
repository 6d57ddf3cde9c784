/// <summary>
/// The legend options of the user settings (ProjectSettings.GetLegendSettings) that ResultsPage reads and
/// writes: whether the details are hidden.
/// </summary>
[Setting(Section = "LegendSettings")]
public sealed class LegendSettings : ConfigurableItem
{
    private bool hideDetails;

    [Setting(Key = "HideDetails")]
    public bool HideDetails
    {
        get { return hideDetails; }
        set { hideDetails = value; }
    }
}
