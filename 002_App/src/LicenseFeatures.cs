/// <summary>
/// The features the licence grants (ProjectSettings.GetFeatures, read by AppState.IsRestricted):
/// full access only with a valid licence, so the program runs restricted while the licence check
/// refuses.
/// </summary>
public sealed class LicenseFeatures
{
    private readonly LicenseInfo license;

    public LicenseFeatures(LicenseInfo license)
    {
        this.license = license;
    }

    public bool FullAccess
    {
        get { return license.IsValid; }
    }
}
