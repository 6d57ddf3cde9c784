using Zalsatra.Core.BaseTypes;

/// <summary>
/// The project options of the user settings (ProjectSettings.GetProjectSettings): the project name and the
/// report labels ProjectManager hands to ColumnLabels, the projection mode, normalization, distance, precision
/// and scale factor of ProjectOptionsPage, the duplicate checks, cadastre filling and search tolerance of ProjectManager.
/// </summary>
[Setting(Section = "ProjectSettings")]
public sealed class ProjectSettingsGroup : ConfigurableItem
{
    private string projectName;
    private string prefix;
    private string placeholder;
    private string caption;
    private string legend;
    private TestMode projecting;
    private bool normalization;
    private double distAngle;
    private GPntPrec customScale;
    private double etapAdd;
    private bool checkDuplicateCoordinates;
    private bool checkDuplicateIds;
    private bool fillCadastreData;
    private double searchTolerance;
    private bool manualMatch;
    private bool searchSecondary;
    private bool completeOnly;

    [Setting(Key = "ProjectName")]
    public string ProjectName
    {
        get { return projectName; }
        set { projectName = value; }
    }

    [Setting(Key = "Prefix")]
    public string Prefix
    {
        get { return prefix; }
        set { prefix = value; }
    }

    [Setting(Key = "Placeholder")]
    public string Placeholder
    {
        get { return placeholder; }
        set { placeholder = value; }
    }

    [Setting(Key = "Caption")]
    public string Caption
    {
        get { return caption; }
        set { caption = value; }
    }

    [Setting(Key = "Legend")]
    public string Legend
    {
        get { return legend; }
        set { legend = value; }
    }

    [Setting(Key = "Projecting")]
    public TestMode Projecting
    {
        get { return projecting; }
        set { projecting = value; }
    }

    [Setting(Key = "Normalization")]
    public bool Normalization
    {
        get { return normalization; }
        set { normalization = value; }
    }

    [Setting(Key = "DistAngle")]
    public double DistAngle
    {
        get { return distAngle; }
        set { distAngle = value; }
    }

    [Setting(Key = "CustomScale")]
    public GPntPrec CustomScale
    {
        get { return customScale; }
        set { customScale = value; }
    }

    [Setting(Key = "EtapAdd")]
    public double EtapAdd
    {
        get { return etapAdd; }
        set { etapAdd = value; }
    }

    [Setting(Key = "CheckDuplicateCoordinates")]
    public bool CheckDuplicateCoordinates
    {
        get { return checkDuplicateCoordinates; }
        set { checkDuplicateCoordinates = value; }
    }

    [Setting(Key = "CheckDuplicateIds")]
    public bool CheckDuplicateIds
    {
        get { return checkDuplicateIds; }
        set { checkDuplicateIds = value; }
    }

    [Setting(Key = "FillCadastreData")]
    public bool FillCadastreData
    {
        get { return fillCadastreData; }
        set { fillCadastreData = value; }
    }

    [Setting(Key = "SearchTolerance")]
    public double SearchTolerance
    {
        get { return searchTolerance; }
        set { searchTolerance = value; }
    }

    /// <summary>
    /// The database comparison of DatabaseSettingsView: points matched by their number (manual)
    /// instead of by position within the search tolerance (automatic).
    /// </summary>
    [Setting(Key = "ManualMatch")]
    public bool ManualMatch
    {
        get { return manualMatch; }
        set { manualMatch = value; }
    }

    /// <summary>Whether the comparison searches the secondary coordinates too.</summary>
    [Setting(Key = "SearchSecondary")]
    public bool SearchSecondary
    {
        get { return searchSecondary; }
        set { searchSecondary = value; }
    }

    /// <summary>Whether the comparison takes complete points only.</summary>
    [Setting(Key = "CompleteOnly")]
    public bool CompleteOnly
    {
        get { return completeOnly; }
        set { completeOnly = value; }
    }
}
