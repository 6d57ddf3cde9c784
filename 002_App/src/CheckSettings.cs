/// <summary>
/// The result checks of the user settings (ProjectSettings.GetChecks): whether a traverse
/// compares each leg's measured length with the distance between its fitted points, and whether
/// a check that passed is noted in the report (TraverseAdjustment.CheckResults).
/// </summary>
[Setting(Section = "CheckSettings")]
public sealed class CheckSettings : ConfigurableItem
{
    private bool checkDistances;
    private bool reportSuccess;

    [Setting(Key = "CheckDistances")]
    public bool CheckDistances
    {
        get { return checkDistances; }
        set { checkDistances = value; }
    }

    [Setting(Key = "ReportSuccess")]
    public bool ReportSuccessEnabled
    {
        get { return reportSuccess; }
        set { reportSuccess = value; }
    }

    /// <summary>
    /// True when a passed check is written to the report.
    /// </summary>
    public bool ReportSuccess()
    {
        return reportSuccess;
    }
}
