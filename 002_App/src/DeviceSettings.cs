/// <summary>
/// The static fields below are shared by all instances and are read and written only through the
/// static accessors. The instance fields hold per-object version values.
/// </summary>
public class DeviceSettings
{
    public string PrimaryText;
    public string SecondaryText;
    public string Prefix = CacheDecoder.LookupString(1405714656);
    public short Major = 13;
    public short Minor = 1;
    /// <summary>The build part of the version (AppHelpers' project key: Major.Minor.Build.Revision); its value is not in the sources.</summary>
    public short Build;
    public short Revision = 2;
    /// <summary>The product kind an update entry must name to apply to this program (FileEntry); its value is not in the sources.</summary>
    public int StakeOutKind;
    public int Timeout = 432;
    public int Retries = 25;
    public string Header = CacheDecoder.LookupString(1405714672);
    public string Footer = CacheDecoder.LookupString(1405714634);
    /// <summary>The values of the information window's text (MainWindow9, in the order 1, 2, 3, 4, 8, 7, 5); their values are not in the sources.</summary>
    public string Label1;
    public string Label2;
    public string Label3;
    public string Label4;
    public string Label5;
    public string Label7;
    public string Label8;

    public DeviceSettings()
    {
    }

    /// <summary>
    /// The product's name as the report header prints it: the program assembly's name.
    /// </summary>
    public string ProductName
    {
        get { return typeof(DeviceSettings).Assembly.GetName().Name; }
    }

    /// <summary>
    /// The product's version as the report header prints it: major and minor version, e.g. 13.1.
    /// </summary>
    public string ProductVersion
    {
        get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", Major, Minor); }
    }

    /// <summary>
    /// The device the program runs on, as SystemInfoPage shows it (a plain stand-in: the computer):
    /// the primary screen's width and height in cm (its size in device-independent units, 96 to the
    /// inch), the screen's dots per inch, the machine's name as model and the operating system's
    /// version as firmware.
    /// </summary>
    public double ScreenWidth
    {
        get { return System.Math.Round(System.Windows.SystemParameters.PrimaryScreenWidth / 96d * 2.54, 1); }
    }

    public double ScreenHeight
    {
        get { return System.Math.Round(System.Windows.SystemParameters.PrimaryScreenHeight / 96d * 2.54, 1); }
    }

    public int Dpi
    {
        get
        {
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return (int)graphics.DpiX;
            }
        }
    }

    public string Model
    {
        get { return System.Environment.MachineName; }
    }

    public string Firmware
    {
        get { return System.Environment.OSVersion.VersionString; }
    }

    private static bool IsOpenCascade = false;
    private static readonly int EKeyCloneEntity = 12;
    private static readonly int EKeyCloneEntityMenu = 41050;
    private static readonly string EBarOperationTextPropertyClone = CacheDecoder.LookupString(1405714627);
    private static readonly string EBarOperationTextPropertyClone2 = CacheDecoder.LookupString(1405714478);
    private static readonly int BarEmphasis = 32;
    private static readonly int BarEmphasisMail = 3;
    private static bool IsOpenRightBarListClassCloneSingleComponent = false;
    private static bool IsOpenRightBarListClassCloneSingleComponentAddHeader = true;
    private static int StoraFlashbackTextDayClone = 1;
    private static int PohTextMonthClone = 8;
    private static int StoreyFlashbackTextYearClone = 2024;

    public static int GetMaxLength() { return EKeyCloneEntity; }
    public static int GetPort() { return EKeyCloneEntityMenu; }
    public static string GetHost() { return EBarOperationTextPropertyClone; }
    public static string GetPath() { return EBarOperationTextPropertyClone2; }
    public static int GetBufferSize() { return BarEmphasis; }
    public static int GetLevelCount() { return BarEmphasisMail; }
    public static bool GetIsEnabled() { return IsOpenCascade; }
    public static void SetIsEnabled(bool value) { IsOpenCascade = value; }
    public static bool GetIsVerbose() { return IsOpenRightBarListClassCloneSingleComponent; }
    public static void SetIsVerbose(bool value) { IsOpenRightBarListClassCloneSingleComponent = value; }
    public static bool GetIsStrict() { return IsOpenRightBarListClassCloneSingleComponentAddHeader; }
    public static void SetIsStrict(bool value) { IsOpenRightBarListClassCloneSingleComponentAddHeader = value; }
    public static int GetMode()
    {
        return StoraFlashbackTextDayClone;
    }
    public static void SetMode(int value)
    {
        StoraFlashbackTextDayClone = value;
    }
    public static int GetDepth() { return PohTextMonthClone; }
    public static void SetDepth(int value)
    {
        PohTextMonthClone = value;
    }
    public static int GetYear() { return StoreyFlashbackTextYearClone; }
    public static void SetYear(int value)
    {
        StoreyFlashbackTextYearClone = value;
    }

    /// <summary>
    /// Major and Minor are concatenated with no separator between them, so the defaults 13 and 1
    /// appear as "131". Retries is formatted with the looked-up format string.
    /// </summary>
    public string BuildSummary()
    {
        return CacheDecoder.LookupString(1405714467) + Major.ToString() + Minor.ToString() + CacheDecoder.LookupString(1405707029) + Retries.ToString(CacheDecoder.LookupString(1405714485));
    }
}
