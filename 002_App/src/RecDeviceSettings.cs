using Zalsatra.Core.BaseTypes;

/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintOptions): print the selected points only;
/// and the recording device options of the settings dialog's measurement page (ConnectedView, page 5xx:
/// file extension, dummy lines, default signal height, distance reduction formula, angle unit).
/// </summary>
[Setting(Section = "PrintOptions")]
public sealed partial class RecDeviceSettings : ConfigurableItem
{
    private bool selectedOnly;
    [Setting(Key = "SelectedOnly")]
    public bool SelectedOnly
    {
        get { return selectedOnly; }
        set { selectedOnly = value; }
    }

    private string recExtension = string.Empty;
    [Setting(Key = "RecExtension")]
    public string RecExtension
    {
        get { return recExtension; }
        set { recExtension = value; }
    }

    private int recDummyLines;
    [Setting(Key = "RecDummyLines")]
    public int RecDummyLines
    {
        get { return recDummyLines; }
        set { recDummyLines = value; }
    }

    private GDistance recDefaultSignalHeight;
    [Setting(Key = "RecDefaultSignalHeight")]
    public GDistance RecDefaultSignalHeight
    {
        get { return recDefaultSignalHeight; }
        set { recDefaultSignalHeight = value; }
    }

    private bool reductionExtendPrefix;
    [Setting(Key = "ReductionExtendPrefix")]
    public bool ReductionExtendPrefix
    {
        get { return reductionExtendPrefix; }
        set { reductionExtendPrefix = value; }
    }

    private string recDistRedFormula = string.Empty;
    [Setting(Key = "RecDistRedFormula")]
    public string RecDistRedFormula
    {
        get { return recDistRedFormula; }
        set { recDistRedFormula = value; }
    }

    private AngleUnit angleUnits = AngleUnit.Gon;
    [Setting(Key = "AngleUnits")]
    public AngleUnit AngleUnits
    {
        get { return angleUnits; }
        set { angleUnits = value; }
    }

    public bool GetSelectedOnly()
    {
        return SelectedOnly;
    }

    public void SetSelectedOnly(bool value)
    {
        SelectedOnly = value;
    }
}
