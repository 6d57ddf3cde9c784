/// <summary>
/// The levelling window options of the user settings (ProjectSettings.GetLevellingSettings): the columns
/// LevellingWindow shows (ColumnFlags; 0 = not chosen yet).
/// </summary>
[Setting(Section = "LevellingWindowSettings")]
public sealed class LevellingWindowSettings : ConfigurableItem
{
    private ParameterFlags columnFlags;

    [Setting(Key = "ColumnFlags")]
    public ParameterFlags ColumnFlags
    {
        get { return columnFlags; }
        set { columnFlags = value; }
    }
}
