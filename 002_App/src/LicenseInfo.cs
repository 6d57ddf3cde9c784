/// <summary>
/// The licence state the user settings hand out (ProjectSettings.GetLicenseInfo, read by
/// AppState.IsLicensed): valid only while the licence check is ready (PrinterHelper has started its
/// provider) and the restricted mode, which every refusal sets, is off. The check (PrinterHelper over
/// the licence key) refuses here, so the licence is not valid.
/// </summary>
public sealed class LicenseInfo
{
    public bool IsValid
    {
        get { return PrinterHelper.IsReady() && !DeviceSettings.GetIsEnabled(); }
    }

    /// <summary>
    /// The licensee the report pages print under their header: the label of the licence settings
    /// (PrinterHelper.GetLicenseLabel), only while the licence is valid; no name otherwise.
    /// </summary>
    public string LicenseeName
    {
        get { return IsValid ? PrinterHelper.GetLicenseLabel() : string.Empty; }
    }
}
