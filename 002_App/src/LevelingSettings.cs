/// <summary>
/// The options of the levelling computation page (ProjectSettings.GetLevelingSettings; Codec04 reads its
/// two option boxes at start and writes them back when the input is accepted).
/// </summary>
[Setting(Section = "LevelingSettings")]
public sealed class LevelingSettings : ConfigurableItem
{
    private bool useFirstOption;
    private bool useSecondOption;

    [Setting(Key = "UseFirstOption")]
    public bool UseFirstOption
    {
        get { return useFirstOption; }
        set { useFirstOption = value; }
    }

    [Setting(Key = "UseSecondOption")]
    public bool UseSecondOption
    {
        get { return useSecondOption; }
        set { useSecondOption = value; }
    }
}
