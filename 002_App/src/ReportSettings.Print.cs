/// <summary>
/// The printer and margins of the report pages (PrintSettingsPage).
/// </summary>
public sealed partial class ReportSettings
{
    private string printerName = string.Empty;
    [Setting(apan = "PrinterName")]
    public string PrinterName
    {
        get { return printerName; }
        set { printerName = value; }
    }

    private double topMargin;
    [Setting(apan = "TopMargin")]
    public double TopMargin
    {
        get { return topMargin; }
        set { topMargin = value; }
    }

    private double leftMargin;
    [Setting(apan = "LeftMargin")]
    public double LeftMargin
    {
        get { return leftMargin; }
        set { leftMargin = value; }
    }

    private double bottomMargin;
    [Setting(apan = "BottomMargin")]
    public double BottomMargin
    {
        get { return bottomMargin; }
        set { bottomMargin = value; }
    }

    private double rightMargin;
    [Setting(apan = "RightMargin")]
    public double RightMargin
    {
        get { return rightMargin; }
        set { rightMargin = value; }
    }

    private bool autoFit;
    [Setting(apan = "AutoFit")]
    public bool AutoFit
    {
        get { return autoFit; }
        set { autoFit = value; }
    }
}
