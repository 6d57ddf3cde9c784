/// <summary>
/// The last database record chosen in the element search (ProjectSettings.GetEditorSettings), preselected
/// when it opens again.
/// </summary>
[Setting(Section = "EditorSettings")]
public sealed class EditorSettings : ConfigurableItem
{
    private string lastDatabaseId;

    [Setting(Key = "LastDatabaseId")]
    public string LastDatabaseId
    {
        get { return lastDatabaseId; }
        set { lastDatabaseId = value; }
    }
}
