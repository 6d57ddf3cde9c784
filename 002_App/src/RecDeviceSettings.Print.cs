/// <summary>
/// The printer and page of the print options (PrintSettingsWindow, PrintSettingsDialog): the printer's
/// name, the four margins, the four values of the print dialog and the flags of what is printed.
/// </summary>
public sealed partial class RecDeviceSettings
{
    private string printerName = string.Empty;
    [Setting(apan = "PrinterName")]
    public string PrinterName
    {
        get { return printerName; }
        set { printerName = value; }
    }

    private double leftMargin;
    [Setting(apan = "LeftMargin")]
    public double LeftMargin
    {
        get { return leftMargin; }
        set { leftMargin = value; }
    }

    private double topMargin;
    [Setting(apan = "TopMargin")]
    public double TopMargin
    {
        get { return topMargin; }
        set { topMargin = value; }
    }

    private double rightMargin;
    [Setting(apan = "RightMargin")]
    public double RightMargin
    {
        get { return rightMargin; }
        set { rightMargin = value; }
    }

    private double bottomMargin;
    [Setting(apan = "BottomMargin")]
    public double BottomMargin
    {
        get { return bottomMargin; }
        set { bottomMargin = value; }
    }

    private double value1;
    [Setting(apan = "Value1")]
    public double Value1
    {
        get { return value1; }
        set { value1 = value; }
    }

    private double value2;
    [Setting(apan = "Value2")]
    public double Value2
    {
        get { return value2; }
        set { value2 = value; }
    }

    private double value3;
    [Setting(apan = "Value3")]
    public double Value3
    {
        get { return value3; }
        set { value3 = value; }
    }

    private double value4;
    [Setting(apan = "Value4")]
    public double Value4
    {
        get { return value4; }
        set { value4 = value; }
    }

    private AttributeCatalog.CurveSpec flags;
    [Setting(apan = "Flags")]
    public AttributeCatalog.CurveSpec Flags
    {
        get { return flags; }
        set { flags = value; }
    }
}
