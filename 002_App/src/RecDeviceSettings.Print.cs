/// <summary>
/// The printer and page of the print options (PrintSettingsWindow, PrintSettingsDialog): the printer's
/// name, the four margins (which PrintSettingsDialog calls Value1-4) and the flags of what is printed.
/// </summary>
public sealed partial class RecDeviceSettings
{
    private string printerName = string.Empty;
    [Setting(Key = "PrinterName")]
    public string PrinterName
    {
        get { return printerName; }
        set { printerName = value; }
    }

    private double leftMargin;
    [Setting(Key = "LeftMargin")]
    public double LeftMargin
    {
        get { return leftMargin; }
        set { leftMargin = value; }
    }

    private double topMargin;
    [Setting(Key = "TopMargin")]
    public double TopMargin
    {
        get { return topMargin; }
        set { topMargin = value; }
    }

    private double rightMargin;
    [Setting(Key = "RightMargin")]
    public double RightMargin
    {
        get { return rightMargin; }
        set { rightMargin = value; }
    }

    private double bottomMargin;
    [Setting(Key = "BottomMargin")]
    public double BottomMargin
    {
        get { return bottomMargin; }
        set { bottomMargin = value; }
    }

    /// <summary>
    /// PrintSettingsDialog's four numbers are the margins under its own names, in the margins' stored
    /// order (left, top, right, bottom): its fields stand left, right, top, bottom, and it shows and
    /// reads its second field as Value3 and its third as Value2.
    /// </summary>
    public double Value1
    {
        get { return leftMargin; }
        set { leftMargin = value; }
    }

    public double Value2
    {
        get { return topMargin; }
        set { topMargin = value; }
    }

    public double Value3
    {
        get { return rightMargin; }
        set { rightMargin = value; }
    }

    public double Value4
    {
        get { return bottomMargin; }
        set { bottomMargin = value; }
    }

    private AttributeCatalog.CurveSpec flags;
    [Setting(Key = "Flags")]
    public AttributeCatalog.CurveSpec Flags
    {
        get { return flags; }
        set { flags = value; }
    }
}
