/// <summary>
/// The settings of the configuration page (App.Views.ConfigPage, IDEditControlAdvanced.xaml.cs): its four
/// values, its option and the chosen project, read when the page opens and saved when it is confirmed.
/// </summary>
[Setting(Section = "ConfigPageSettings")]
public sealed class ConfigPageSettings : ConfigurableItem
{
    private string firstValue;
    [Setting(Key = "FirstValue")]
    public string FirstValue
    {
        get { return firstValue; }
        set { firstValue = value; }
    }

    private string secondValue;
    [Setting(Key = "SecondValue")]
    public string SecondValue
    {
        get { return secondValue; }
        set { secondValue = value; }
    }

    private string thirdValue;
    [Setting(Key = "ThirdValue")]
    public string ThirdValue
    {
        get { return thirdValue; }
        set { thirdValue = value; }
    }

    private string fourthValue;
    [Setting(Key = "FourthValue")]
    public string FourthValue
    {
        get { return fourthValue; }
        set { fourthValue = value; }
    }

    private bool optionEnabled;
    [Setting(Key = "OptionEnabled")]
    public bool OptionEnabled
    {
        get { return optionEnabled; }
        set { optionEnabled = value; }
    }

    private string projectName;
    [Setting(Key = "ProjectName")]
    public string ProjectName
    {
        get { return projectName; }
        set { projectName = value; }
    }
}
