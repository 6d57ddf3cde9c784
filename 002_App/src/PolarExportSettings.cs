using Zalsatra.Core.Io;

/// <summary>
/// The polar export options of the user settings (ProjectSettings.GetPolarExportSettings), read and
/// written by FilterPage: which columns the export writes (number, name, code, observation date,
/// equipment name, description, height from descriptions, observation time, equipment height, zone;
/// FilterPage maps each to a StationCalculator.CalcFlags bit) and the output file.
/// </summary>
[Setting(Section = "PolarExportSettings")]
public sealed class PolarExportSettings : ConfigurableItem
{
    private bool version1;
    private bool version2;
    private bool version3;
    private bool version4;
    private bool version5;
    private bool version6;
    private bool heightFromDescriptions;
    private bool version4K;
    private bool version5K;
    private bool version9;
    private readonly GPathName exportTarget = new GPathName();

    [Setting(Key = "Version1")]
    public bool Version1
    {
        get { return version1; }
        set { version1 = value; }
    }

    [Setting(Key = "Version2")]
    public bool Version2
    {
        get { return version2; }
        set { version2 = value; }
    }

    [Setting(Key = "Version3")]
    public bool Version3
    {
        get { return version3; }
        set { version3 = value; }
    }

    [Setting(Key = "Version4")]
    public bool Version4
    {
        get { return version4; }
        set { version4 = value; }
    }

    [Setting(Key = "Version5")]
    public bool Version5
    {
        get { return version5; }
        set { version5 = value; }
    }

    [Setting(Key = "Version6")]
    public bool Version6
    {
        get { return version6; }
        set { version6 = value; }
    }

    [Setting(Key = "HeightFromDescriptions")]
    public bool HeightFromDescriptions
    {
        get { return heightFromDescriptions; }
        set { heightFromDescriptions = value; }
    }

    [Setting(Key = "Version4_K")]
    public bool Version4_K
    {
        get { return version4K; }
        set { version4K = value; }
    }

    [Setting(Key = "Version5_K")]
    public bool Version5_K
    {
        get { return version5K; }
        set { version5K = value; }
    }

    [Setting(Key = "Version9")]
    public bool Version9
    {
        get { return version9; }
        set { version9 = value; }
    }

    public GPathName GetExportTarget()
    {
        return exportTarget;
    }
}
