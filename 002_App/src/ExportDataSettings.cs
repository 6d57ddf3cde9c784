using Zalsatra.Core.Io;

/// <summary>
/// The export options of the user settings (ProjectSettings.GetExportSettings): what the coordinate
/// export keeps and normalizes (ExportService), and the workbook templates last chosen for coordinate
/// and for measurement exports (the template export in Importer.cs).
/// </summary>
[Setting(Section = "ExportSettings")]
public sealed class ExportDataSettings : ConfigurableItem
{
    private bool keepNumberPrefix;
    [Setting(Key = "KeepNumberPrefix")]
    public bool KeepNumberPrefix
    {
        get { return keepNumberPrefix; }
        set { keepNumberPrefix = value; }
    }

    private bool normalizeCoordinates;
    [Setting(Key = "NormalizeCoordinates")]
    public bool NormalizeCoordinates
    {
        get { return normalizeCoordinates; }
        set { normalizeCoordinates = value; }
    }

    private InstrumentSettings.MeasureMode measureMode;
    [Setting(Key = "MeasureMode")]
    public InstrumentSettings.MeasureMode MeasureMode
    {
        get { return measureMode; }
        set { measureMode = value; }
    }

    private bool convertCodes;
    [Setting(Key = "ConvertCodes")]
    public bool ConvertCodes
    {
        get { return convertCodes; }
        set { convertCodes = value; }
    }

    private GPathName coordsTemplatePath;
    [Setting(Key = "CoordsTemplatePath")]
    public GPathName CoordsTemplatePath
    {
        get { return coordsTemplatePath; }
        set { coordsTemplatePath = value; }
    }

    private GPathName measTemplatePath;
    [Setting(Key = "MeasTemplatePath")]
    public GPathName MeasTemplatePath
    {
        get { return measTemplatePath; }
        set { measTemplatePath = value; }
    }

    public GPathName GetCoordsTemplatePath() { return CoordsTemplatePath; }
    public void SetCoordsTemplatePath(GPathName value) { CoordsTemplatePath = value; }
    public GPathName GetMeasTemplatePath() { return MeasTemplatePath; }
    public void SetMeasTemplatePath(GPathName value) { MeasTemplatePath = value; }
}
