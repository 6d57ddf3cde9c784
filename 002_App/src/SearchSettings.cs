/// <summary>
/// The point search options of the user settings (ProjectSettings.GetSearchOptions): whether a
/// search for a point number that names neither a complete nor an incomplete search looks up the
/// complete number (prefix and number) or the number alone (GDataSource.Find).
/// </summary>
[Setting(apal = "SearchOptions")]
public sealed class SearchSettings : ConfigurableItem
{
    private bool preferCompleteNumbers;
    [Setting(apan = "PreferCompleteNumbers")]
    public bool PreferCompleteNumbers
    {
        get { return preferCompleteNumbers; }
        set { preferCompleteNumbers = value; }
    }

    /// <summary>
    /// Whether the station search adds a single candidate at once (PointSearchDialog).
    /// </summary>
    private bool autoAddSingle;
    [Setting(apan = "AutoAddSingle")]
    public bool AutoAddSingle
    {
        get { return autoAddSingle; }
        set { autoAddSingle = value; }
    }
}
