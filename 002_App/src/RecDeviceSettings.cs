using Zalsatra.Core.BaseTypes;

/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintOptions): print the selected points only;
/// and the recording device options of the settings dialog's measurement page (ConnectedView, page 5xx:
/// file extension, dummy lines, default signal height, distance reduction formula, angle unit).
/// </summary>
[Setting(apal = "PrintOptions")]
public sealed partial class RecDeviceSettings : ConfigurableItem
{
    private bool selectedOnly;
    [Setting(apan = "SelectedOnly")]
    public bool SelectedOnly
    {
        get { return selectedOnly; }
        set { selectedOnly = value; }
    }

    private string recExtension = string.Empty;
    [Setting(apan = "RecExtension")]
    public string RecExtension
    {
        get { return recExtension; }
        set { recExtension = value; }
    }

    private int recDummyLines;
    [Setting(apan = "RecDummyLines")]
    public int RecDummyLines
    {
        get { return recDummyLines; }
        set { recDummyLines = value; }
    }

    private GDistance recDefaultSignalHeight;
    [Setting(apan = "RecDefaultSignalHeight")]
    public GDistance RecDefaultSignalHeight
    {
        get { return recDefaultSignalHeight; }
        set { recDefaultSignalHeight = value; }
    }

    private bool reductionExtendPrefix;
    [Setting(apan = "ReductionExtendPrefix")]
    public bool ReductionExtendPrefix
    {
        get { return reductionExtendPrefix; }
        set { reductionExtendPrefix = value; }
    }

    private string recDistRedFormula = string.Empty;
    [Setting(apan = "RecDistRedFormula")]
    public string RecDistRedFormula
    {
        get { return recDistRedFormula; }
        set { recDistRedFormula = value; }
    }

    private AngleUnit angleUnits = AngleUnit.Gon;
    [Setting(apan = "AngleUnits")]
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
