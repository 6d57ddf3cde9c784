/// <summary>
/// The protocol column options of the user settings (ProjectSettings.GetProtocolColumns): whether
/// the point-pair table of the distance check keeps both points' coordinate columns
/// (DistanceCheck.CheckPointPairs), and whether polar results leave out their height columns
/// (PolarPointTask.BuildDisplay).
/// </summary>
[Setting(Section = "ProtocolColumnSettings")]
public sealed class ProtocolColumnSettings : ConfigurableItem
{
    private bool showPairCoordinates;
    private bool omitHeights;

    [Setting(Key = "ShowPairCoordinates")]
    public bool ShowPairCoordinates
    {
        get { return showPairCoordinates; }
        set { showPairCoordinates = value; }
    }

    [Setting(Key = "OmitHeights")]
    public bool OmitHeights
    {
        get { return omitHeights; }
        set { omitHeights = value; }
    }
}
