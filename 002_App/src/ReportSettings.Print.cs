/// <summary>
/// The printer and margins of the report pages (PrintSettingsPage); the printer is the one the
/// print options keep (PrintSettingsDialog, PrintSettingsWindow, Select printer), which the print
/// takes, and the margins are those of the print settings, which the report paginator lays the
/// pages out with.
/// </summary>
public sealed partial class ReportSettings
{
    [Setting(Section = "PrintOptions", Key = "PrinterName")]
    public string PrinterName
    {
        get { return AppHost.GetUserSettings().GetPrintOptions().PrinterName; }
        set { AppHost.GetUserSettings().GetPrintOptions().PrinterName = value; }
    }

    public double TopMargin
    {
        get { return AppHost.GetUserSettings().GetPrintSettings().MarginTop; }
        set { AppHost.GetUserSettings().GetPrintSettings().MarginTop = value; }
    }

    public double LeftMargin
    {
        get { return AppHost.GetUserSettings().GetPrintSettings().MarginLeft; }
        set { AppHost.GetUserSettings().GetPrintSettings().MarginLeft = value; }
    }

    public double BottomMargin
    {
        get { return AppHost.GetUserSettings().GetPrintSettings().MarginBottom; }
        set { AppHost.GetUserSettings().GetPrintSettings().MarginBottom = value; }
    }

    public double RightMargin
    {
        get { return AppHost.GetUserSettings().GetPrintSettings().MarginRight; }
        set { AppHost.GetUserSettings().GetPrintSettings().MarginRight = value; }
    }

    private bool autoFit;
    [Setting(Key = "AutoFit")]
    public bool AutoFit
    {
        get { return autoFit; }
        set { autoFit = value; }
    }
}
