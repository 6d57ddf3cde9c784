/// <summary>
/// The number display options of the user settings (ProjectSettings.GetLineOptions): decimals and units
/// of each kind of value, how point numbers are shown, and the distance scale (AppHost.OnConfigurationChanged
/// and MeasurementConverter read them); the settings dialog's display page (ConnectedView, page 2xx) edits
/// them together with its view flags, and pages 9/10 store the active layout and report names here.
/// </summary>
[Setting(Section = "LineOptions")]
public sealed class InstrumentSettings : ConfigurableItem
{
    private int coordinateDecimals;
    [Setting(Key = "CoordinateDecimals")]
    public int CoordinateDecimals
    {
        get { return coordinateDecimals; }
        set { coordinateDecimals = value; }
    }

    private int heightDecimals;
    [Setting(Key = "HeightDecimals")]
    public int HeightDecimals
    {
        get { return heightDecimals; }
        set { heightDecimals = value; }
    }

    private int geographicDecimals;
    [Setting(Key = "GeographicDecimals")]
    public int GeographicDecimals
    {
        get { return geographicDecimals; }
        set { geographicDecimals = value; }
    }

    private int angleDecimals;
    [Setting(Key = "AngleDecimals")]
    public int AngleDecimals
    {
        get { return angleDecimals; }
        set { angleDecimals = value; }
    }

    private int distanceDecimals;
    [Setting(Key = "DistanceDecimals")]
    public int DistanceDecimals
    {
        get { return distanceDecimals; }
        set { distanceDecimals = value; }
    }

    private int areaDecimals;
    [Setting(Key = "AreaDecimals")]
    public int AreaDecimals
    {
        get { return areaDecimals; }
        set { areaDecimals = value; }
    }

    private int volumeDecimals;
    [Setting(Key = "VolumeDecimals")]
    public int VolumeDecimals
    {
        get { return volumeDecimals; }
        set { volumeDecimals = value; }
    }

    private AngleUnit angleUnit;
    [Setting(Key = "AngleUnit")]
    public AngleUnit AngleUnit
    {
        get { return angleUnit; }
        set { angleUnit = value; }
    }

    private AngleUnit geographicUnit;
    [Setting(Key = "GeographicUnit")]
    public AngleUnit GeographicUnit
    {
        get { return geographicUnit; }
        set { geographicUnit = value; }
    }

    private DistanceUnit distanceUnit;
    [Setting(Key = "DistanceUnit")]
    public DistanceUnit DistanceUnit
    {
        get { return distanceUnit; }
        set { distanceUnit = value; }
    }

    private bool flagA;
    [Setting(Key = "FlagA")]
    public bool FlagA
    {
        get { return flagA; }
        set { flagA = value; }
    }

    private bool isLocked;
    [Setting(Key = "IsLocked")]
    public bool IsLocked
    {
        get { return isLocked; }
        set { isLocked = value; }
    }

    private bool isVisible;
    [Setting(Key = "IsVisible")]
    public bool IsVisible
    {
        get { return isVisible; }
        set { isVisible = value; }
    }

    private bool useDefault;
    [Setting(Key = "UseDefault")]
    public bool UseDefault
    {
        get { return useDefault; }
        set { useDefault = value; }
    }

    private bool omitUnitHeight;
    [Setting(Key = "OmitUnitHeight")]
    public bool OmitUnitHeight
    {
        get { return omitUnitHeight; }
        set { omitUnitHeight = value; }
    }

    private bool omitDefaultDistrict;
    [Setting(Key = "OmitDefaultDistrict")]
    public bool OmitDefaultDistrict
    {
        get { return omitDefaultDistrict; }
        set { omitDefaultDistrict = value; }
    }

    private bool keepDefaultZone;
    [Setting(Key = "KeepDefaultZone")]
    public bool KeepDefaultZone
    {
        get { return keepDefaultZone; }
        set { keepDefaultZone = value; }
    }

    private bool scaleApplied;
    [Setting(Key = "ScaleApplied")]
    public bool ScaleApplied
    {
        get { return scaleApplied; }
        set { scaleApplied = value; }
    }

    /// <summary>Displayed distances are the stored ones times this factor while ScaleApplied is on.</summary>
    private double scaleFactor = 1.0;
    [Setting(Key = "ScaleFactor")]
    public double ScaleFactor
    {
        get { return scaleFactor; }
        set { scaleFactor = value; }
    }

    private bool autoZoom;
    [Setting(Key = "AutoZoom")]
    public bool AutoZoom
    {
        get { return autoZoom; }
        set { autoZoom = value; }
    }

    private bool capturedPointsAdmin;
    [Setting(Key = "CapturedPointsAdmin")]
    public bool CapturedPointsAdmin
    {
        get { return capturedPointsAdmin; }
        set { capturedPointsAdmin = value; }
    }

    private bool autoConnect;
    [Setting(Key = "AutoConnect")]
    public bool AutoConnect
    {
        get { return autoConnect; }
        set { autoConnect = value; }
    }

    private bool showMarkerLabels;
    [Setting(Key = "ShowMarkerLabels")]
    public bool ShowMarkerLabels
    {
        get { return showMarkerLabels; }
        set { showMarkerLabels = value; }
    }

    private bool useCapitalization;
    [Setting(Key = "UseCapitalization")]
    public bool UseCapitalization
    {
        get { return useCapitalization; }
        set { useCapitalization = value; }
    }

    private bool visualizeSignificance;
    [Setting(Key = "VisualizeSignificance")]
    public bool VisualizeSignificance
    {
        get { return visualizeSignificance; }
        set { visualizeSignificance = value; }
    }

    private bool showVectorTriangle;
    [Setting(Key = "ShowVectorTriangle")]
    public bool ShowVectorTriangle
    {
        get { return showVectorTriangle; }
        set { showVectorTriangle = value; }
    }

    /// <summary>How values are taken on the settings dialog's display page (check box 209/2: automatic).</summary>
    public enum MeasureMode
    {
        Manual,
        Automatic,
        AlwaysZero,
        ZeroIfMissing,
        Reset
    }

    private MeasureMode mode = MeasureMode.Manual;
    [Setting(Key = "Mode")]
    public MeasureMode Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    /// <summary>The header of the active layout and of the active report format (settings dialog pages 9 and 10).</summary>
    private string layoutName = string.Empty;
    [Setting(Key = "LayoutName")]
    public string LayoutName
    {
        get { return layoutName; }
        set { layoutName = value; }
    }

    private string reportName = string.Empty;
    [Setting(Key = "ReportName")]
    public string ReportName
    {
        get { return reportName; }
        set { reportName = value; }
    }

    /// <summary>The name of the key-in format (RecordFormatter.FormatHost.key_in) that CoordinateFormHandler parses typed lines with.</summary>
    private string keyInName = string.Empty;
    [Setting(Key = "KeyInName")]
    public string KeyInName
    {
        get { return keyInName; }
        set { keyInName = value; }
    }

    public bool IsScaleApplied()
    {
        return ScaleApplied;
    }

    public double GetScaleFactor()
    {
        return ScaleFactor;
    }
}
