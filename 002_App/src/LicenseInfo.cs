/// <summary>
/// The licence state the user settings hand out (ProjectSettings.GetLicenseInfo, read by
/// AppState.IsLicensed): valid only when the hardware licence check has passed. The check
/// (PrinterHelper over the licence key) refuses here, so the licence is not valid.
/// </summary>
public sealed class LicenseInfo
{
    public bool IsValid
    {
        get { return !PrinterHelper.NeedsActivation(); }
    }
}
