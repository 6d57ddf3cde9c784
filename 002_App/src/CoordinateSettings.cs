/// <summary>
/// The coordinate options of the user settings (ProjectSettings.GetCoordinateSettings) that CacheableSource
/// reads: the default X and Y precision (used where a source has no override of its own), and whether
/// points are converted, their precision normalized and dragging tracked.
/// </summary>
[Setting(Section = "CoordinateSettings")]
public sealed class CoordinateSettings : ConfigurableItem
{
    private int defaultX;
    private int defaultY;
    private bool autoConvertPoints;
    private bool normalizePrecision;
    private bool autoDragPoints;

    [Setting(Key = "DefaultX")]
    public int DefaultX
    {
        get { return defaultX; }
        set { defaultX = value; }
    }

    [Setting(Key = "DefaultY")]
    public int DefaultY
    {
        get { return defaultY; }
        set { defaultY = value; }
    }

    [Setting(Key = "AutoConvertPoints")]
    public bool AutoConvertPoints
    {
        get { return autoConvertPoints; }
        set { autoConvertPoints = value; }
    }

    [Setting(Key = "NormalizePrecision")]
    public bool NormalizePrecision
    {
        get { return normalizePrecision; }
        set { normalizePrecision = value; }
    }

    [Setting(Key = "AutoDragPoints")]
    public bool AutoDragPoints
    {
        get { return autoDragPoints; }
        set { autoDragPoints = value; }
    }
}
