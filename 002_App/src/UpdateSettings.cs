/// <summary>
/// The update options of the user settings (ProjectSettings.GetUpdateSettings): whether the program
/// shows its update notices, and the ids of the notices the user dismissed (UpdateChecker keeps them
/// wrapped in separators).
/// </summary>
[Setting(Section = "UpdateSettings")]
public sealed class UpdateSettings : ConfigurableItem
{
    private bool showNotices = true;
    private string dismissedIds;

    [Setting(Key = "ShowNotices")]
    public bool ShowNotices
    {
        get { return showNotices; }
        set { showNotices = value; }
    }

    [Setting(Key = "DismissedIds")]
    public string DismissedIds
    {
        get { return dismissedIds; }
        set { dismissedIds = value; }
    }

    public string GetDismissedIds()
    {
        return DismissedIds;
    }
}
