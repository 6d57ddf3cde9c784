/// <summary>
/// The point search options of the user settings (ProjectSettings.GetSearchOptions): whether a
/// search for a point number that names neither a complete nor an incomplete search looks up the
/// complete number (prefix and number) or the number alone (GDataSource.Find).
/// </summary>
[Setting(Section = "SearchOptions")]
public sealed class SearchSettings : ConfigurableItem
{
    private bool preferCompleteNumbers;
    [Setting(Key = "PreferCompleteNumbers")]
    public bool PreferCompleteNumbers
    {
        get { return preferCompleteNumbers; }
        set { preferCompleteNumbers = value; }
    }

    /// <summary>
    /// Whether the station search adds a single candidate at once (PointSearchDialog).
    /// </summary>
    private bool autoAddSingle;
    [Setting(Key = "AutoAddSingle")]
    public bool AutoAddSingle
    {
        get { return autoAddSingle; }
        set { autoAddSingle = value; }
    }
}
