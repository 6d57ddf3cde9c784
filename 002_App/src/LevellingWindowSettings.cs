/// <summary>
/// The levelling window options of the user settings (ProjectSettings.GetLevellingSettings): the columns
/// LevellingWindow shows (ColumnFlags; 0 = not chosen yet).
/// </summary>
[Setting(apal = "LevellingWindowSettings")]
public sealed class LevellingWindowSettings : ConfigurableItem
{
    private ParameterFlags columnFlags;

    [Setting(apan = "ColumnFlags")]
    public ParameterFlags ColumnFlags
    {
        get { return columnFlags; }
        set { columnFlags = value; }
    }
}
