using Zalsatra.Core.Io;

/// <summary>
/// The general options of the user settings (ProjectSettings.GetGeneralOptions), page 70x of the settings
/// dialog (SettingsDialog.2): the code and type table files, the export file, three flags, a limit (0..50)
/// and two texts.
/// </summary>
[Setting(Section = "GeneralOptions")]
public sealed class GeneralOptions : ConfigurableItem
{
    private GPathName codeTablePath;
    private GPathName typeTablePath;
    private GPathName exportPath;
    private bool firstFlag;
    private bool secondFlag;
    private bool thirdFlag;
    private int limitValue;
    private string firstText;
    private string secondText;

    [Setting(Key = "CodeTablePath")]
    public GPathName CodeTablePath
    {
        get { return codeTablePath; }
        set { codeTablePath = value; }
    }

    [Setting(Key = "TypeTablePath")]
    public GPathName TypeTablePath
    {
        get { return typeTablePath; }
        set { typeTablePath = value; }
    }

    [Setting(Key = "ExportPath")]
    public GPathName ExportPath
    {
        get { return exportPath; }
        set { exportPath = value; }
    }

    [Setting(Key = "FirstFlag")]
    public bool FirstFlag
    {
        get { return firstFlag; }
        set { firstFlag = value; }
    }

    [Setting(Key = "SecondFlag")]
    public bool SecondFlag
    {
        get { return secondFlag; }
        set { secondFlag = value; }
    }

    [Setting(Key = "ThirdFlag")]
    public bool ThirdFlag
    {
        get { return thirdFlag; }
        set { thirdFlag = value; }
    }

    [Setting(Key = "LimitValue")]
    public int LimitValue
    {
        get { return limitValue; }
        set { limitValue = value; }
    }

    [Setting(Key = "FirstText")]
    public string FirstText
    {
        get { return firstText; }
        set { firstText = value; }
    }

    [Setting(Key = "SecondText")]
    public string SecondText
    {
        get { return secondText; }
        set { secondText = value; }
    }

    public void SetCodeTablePath(GPathName path)
    {
        codeTablePath = path;
    }

    public void SetTypeTablePath(GPathName path)
    {
        typeTablePath = path;
    }
}
