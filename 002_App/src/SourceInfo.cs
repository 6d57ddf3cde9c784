/// <summary>
/// One field value of a record to be written (EntryList of ProjectManager.BuildFieldValues): the
/// field's configuration entry, which gives its column name and formats the value, and the value
/// as text (null for no value).
/// </summary>
public sealed class SourceInfo
{
    public ConfigEntry Origin { get; set; }

    public string Label { get; set; }
}
