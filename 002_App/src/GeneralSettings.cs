using Zalsatra.Core.Io;

/// <summary>
/// The general options of the user settings (ProjectSettings.GetGeneralSettings): whether the program
/// asks its confirmations (ConfirmationDialog stores the opposite of its skip box here; the main
/// window saves the group on closing), and the first page of the settings dialog (ConnectedView:
/// units, point numbers, offsets, input preferences, colours and files of the data sources, overtype).
/// </summary>
[Setting(Section = "GeneralSettings")]
public sealed class GeneralSettings : ConfigurableItem
{
    private bool askConfirmation = true;

    [Setting(Key = "AskConfirmation")]
    public bool AskConfirmation
    {
        get { return askConfirmation; }
        set { askConfirmation = value; }
    }

    /// <summary>The coordinate system kind of the settings dialog's first page (group 102).</summary>
    public enum CoordinateMode
    {
        Metric,
        Cadastral,
        Imperial
    }

    /// <summary>The levelling mode of group 105: by station, by point or neither.</summary>
    public enum LevelMode
    {
        NoMinuteStationPoint,
        MinuteStation,
        MinutePoint
    }

    private CoordinateMode units = CoordinateMode.Metric;
    [Setting(Key = "Units")]
    public CoordinateMode Units
    {
        get { return units; }
        set { units = value; }
    }

    private bool useProjections;
    [Setting(Key = "UseProjections")]
    public bool UseProjections
    {
        get { return useProjections; }
        set { useProjections = value; }
    }

    private bool showPointNumbers;
    [Setting(Key = "ShowPointNumbers")]
    public bool ShowPointNumbers
    {
        get { return showPointNumbers; }
        set { showPointNumbers = value; }
    }

    private ProjectionMode stationDisplay = ProjectionMode.Visible;
    [Setting(Key = "StationDisplay")]
    public ProjectionMode StationDisplay
    {
        get { return stationDisplay; }
        set { stationDisplay = value; }
    }

    private bool addEastOffset;
    [Setting(Key = "AddEastOffset")]
    public bool AddEastOffset
    {
        get { return addEastOffset; }
        set { addEastOffset = value; }
    }

    private bool subtractOffsets;
    [Setting(Key = "SubtractOffsets")]
    public bool SubtractOffsets
    {
        get { return subtractOffsets; }
        set { subtractOffsets = value; }
    }

    private bool heightAsZ;
    [Setting(Key = "HeightAsZ")]
    public bool HeightAsZ
    {
        get { return heightAsZ; }
        set { heightAsZ = value; }
    }

    private bool heightAsH;
    [Setting(Key = "HeightAsH")]
    public bool HeightAsH
    {
        get { return heightAsH; }
        set { heightAsH = value; }
    }

    private bool swapEastNorth;
    [Setting(Key = "SwapEastNorth")]
    public bool SwapEastNorth
    {
        get { return swapEastNorth; }
        set { swapEastNorth = value; }
    }

    private bool decimalComma;
    [Setting(Key = "DecimalComma")]
    public bool DecimalComma
    {
        get { return decimalComma; }
        set { decimalComma = value; }
    }

    private LevelMode levelling = LevelMode.NoMinuteStationPoint;
    [Setting(Key = "Levelling")]
    public LevelMode Levelling
    {
        get { return levelling; }
        set { levelling = value; }
    }

    private string workerName = string.Empty;
    [Setting(Key = "WorkerName")]
    public string WorkerName
    {
        get { return workerName; }
        set { workerName = value; }
    }

    private bool editAfterStart;
    [Setting(Key = "EditAfterStart")]
    public bool EditAfterStart
    {
        get { return editAfterStart; }
        set { editAfterStart = value; }
    }

    private bool editAfterEachObservation;
    [Setting(Key = "EditAfterEachObservation")]
    public bool EditAfterEachObservation
    {
        get { return editAfterEachObservation; }
        set { editAfterEachObservation = value; }
    }

    private bool keepAddingSites;
    [Setting(Key = "KeepAddingSites")]
    public bool KeepAddingSites
    {
        get { return keepAddingSites; }
        set { keepAddingSites = value; }
    }

    private bool openAll;
    [Setting(Key = "OpenAll")]
    public bool OpenAll
    {
        get { return openAll; }
        set { openAll = value; }
    }

    private string projectCoordsColor = string.Empty;
    [Setting(Key = "ProjectCoordsColor")]
    public string ProjectCoordsColor
    {
        get { return projectCoordsColor; }
        set { projectCoordsColor = value; }
    }

    private string activeCoordsColor = string.Empty;
    [Setting(Key = "ActiveCoordsColor")]
    public string ActiveCoordsColor
    {
        get { return activeCoordsColor; }
        set { activeCoordsColor = value; }
    }

    private string polarColor = string.Empty;
    [Setting(Key = "PolarColor")]
    public string PolarColor
    {
        get { return polarColor; }
        set { polarColor = value; }
    }

    private string orthogonalColor = string.Empty;
    [Setting(Key = "OrthogonalColor")]
    public string OrthogonalColor
    {
        get { return orthogonalColor; }
        set { orthogonalColor = value; }
    }

    private string levellingColor = string.Empty;
    [Setting(Key = "LevellingColor")]
    public string LevellingColor
    {
        get { return levellingColor; }
        set { levellingColor = value; }
    }

    private string editor = string.Empty;
    [Setting(Key = "Editor")]
    public string Editor
    {
        get { return editor; }
        set { editor = value; }
    }

    private bool overtypePoints;
    [Setting(Key = "OvertypePoints")]
    public bool OvertypePoints
    {
        get { return overtypePoints; }
        set { overtypePoints = value; }
    }

    private bool overtypeLines;
    [Setting(Key = "OvertypeLines")]
    public bool OvertypeLines
    {
        get { return overtypeLines; }
        set { overtypeLines = value; }
    }

    private bool addStations;
    [Setting(Key = "AddStations")]
    public bool AddStations
    {
        get { return addStations; }
        set { addStations = value; }
    }

    private bool overtypeStations;
    [Setting(Key = "OvertypeStations")]
    public bool OvertypeStations
    {
        get { return overtypeStations; }
        set { overtypeStations = value; }
    }

    private GPathName currentProjectCoordDirectory;
    [Setting(Key = "CurrentProjectCoordDirectory")]
    public GPathName CurrentProjectCoordDirectory
    {
        get { return currentProjectCoordDirectory; }
        set { currentProjectCoordDirectory = value; }
    }

    /// <summary>The file of the project coordinates (group 108); null when none is assigned.</summary>
    public GPathName CurrentProjectCoordDirectoryGPath()
    {
        return CurrentProjectCoordDirectory;
    }

    public void AcceptCurrentProjectCoordDirectoryGPath(GPathName path)
    {
        CurrentProjectCoordDirectory = path;
    }

    private GPathName activeCoordDirectory;
    [Setting(Key = "ActiveCoordDirectory")]
    public GPathName ActiveCoordDirectory
    {
        get { return activeCoordDirectory; }
        set { activeCoordDirectory = value; }
    }

    /// <summary>The file of the active coordinates (group 109); null when none is assigned.</summary>
    public GPathName ActiveCoordDirectoryGPath()
    {
        return ActiveCoordDirectory;
    }

    public void AcceptActiveCoordDirectoryGPath(GPathName path)
    {
        ActiveCoordDirectory = path;
    }

    private GPathName activeCoordDirectoryPolar;
    [Setting(Key = "ActiveCoordDirectoryPolar")]
    public GPathName ActiveCoordDirectoryPolar
    {
        get { return activeCoordDirectoryPolar; }
        set { activeCoordDirectoryPolar = value; }
    }

    /// <summary>The file of the polar data (group 110); null when none is assigned.</summary>
    public GPathName ActiveCoordDirectoryPolarGPath()
    {
        return ActiveCoordDirectoryPolar;
    }

    public void AcceptActiveCoordDirectoryPolarGPath(GPathName path)
    {
        ActiveCoordDirectoryPolar = path;
    }

    private GPathName activeCoordDirectoryOrtho;
    [Setting(Key = "ActiveCoordDirectoryOrtho")]
    public GPathName ActiveCoordDirectoryOrtho
    {
        get { return activeCoordDirectoryOrtho; }
        set { activeCoordDirectoryOrtho = value; }
    }

    /// <summary>The file of the orthogonal data (group 111); null when none is assigned.</summary>
    public GPathName ActiveCoordDirectoryOrthoGPath()
    {
        return ActiveCoordDirectoryOrtho;
    }

    public void AcceptActiveCoordDirectoryOrthoGPath(GPathName path)
    {
        ActiveCoordDirectoryOrtho = path;
    }

    private GPathName activeCoordDirectoryHeight;
    [Setting(Key = "ActiveCoordDirectoryHeight")]
    public GPathName ActiveCoordDirectoryHeight
    {
        get { return activeCoordDirectoryHeight; }
        set { activeCoordDirectoryHeight = value; }
    }

    /// <summary>The file of the levelling data (group 112); null when none is assigned.</summary>
    public GPathName ActiveCoordDirectoryHeightGPath()
    {
        return ActiveCoordDirectoryHeight;
    }

    public void AcceptActiveCoordDirectoryHeightGPath(GPathName path)
    {
        ActiveCoordDirectoryHeight = path;
    }

    /// <summary>
    /// The east offset changes how coordinates are shown, so open views are told to redisplay them.
    /// </summary>
    public void ApplyOffsets()
    {
        EventBus.Raise(NotificationKind.DisplayFormatsChanged, null);
    }
}
