/// <summary>
/// The last record chosen in Expl1 (ProjectSettings.GetRecordSettings), preselected when it opens again.
/// </summary>
[Setting(Section = "RecordSettings")]
public sealed class RecordSettings : ConfigurableItem
{
    private string lastRecordId;

    [Setting(Key = "LastRecordId")]
    public string LastRecordId
    {
        get { return lastRecordId; }
        set { lastRecordId = value; }
    }
}
