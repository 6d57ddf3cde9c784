/// <summary>
/// The measurement import options of the user settings (ProjectSettings.GetMeasureOptions): lines skipped
/// at the start, whether angles are counted, and the default angle and distance modes; also the active
/// instrument setup (GetTheodoliteConfig) and its name.
/// </summary>
[Setting(Section = "MeasureOptions")]
public sealed class TheodoliteConfig : ConfigurableItem
{
    private int skipLines;
    [Setting(Key = "SkipLines")]
    public int SkipLines
    {
        get { return skipLines; }
        set { skipLines = value; }
    }

    private bool countAngles;
    [Setting(Key = "CountAngles")]
    public bool CountAngles
    {
        get { return countAngles; }
        set { countAngles = value; }
    }

    private int angleMode;
    [Setting(Key = "AngleMode")]
    public int AngleMode
    {
        get { return angleMode; }
        set { angleMode = value; }
    }

    private int distanceMode;
    [Setting(Key = "DistanceMode")]
    public int DistanceMode
    {
        get { return distanceMode; }
        set { distanceMode = value; }
    }

    /// <summary>
    /// The name of the active instrument setup (ProjectStore.LoadProject loads the setup by it).
    /// </summary>
    private string activeTheodolite;
    [Setting(Key = "ActiveTheodolite")]
    public string ActiveTheodolite
    {
        get { return activeTheodolite; }
        set { activeTheodolite = value; }
    }

    /// <summary>
    /// The active instrument setup the views keep here and the station computations read.
    /// </summary>
    private StationSetup settings = new StationSetup();

    public StationSetup GetSettings()
    {
        return settings;
    }

    public void SetSettings(StationSetup value)
    {
        settings = value;
    }
}
