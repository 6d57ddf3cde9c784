/// <summary>
/// Setting stored under LastClosed, holding MaxCount 20 and a SettingsKey taken from a string
/// lookup.
/// </summary>
[Setting(Key = "LastClosed")]
public sealed class RecentFilesSettings : ConfigurableItem
{
    public static readonly int MaxCount = 20;
    public static readonly string SettingsKey = CacheDecoder.LookupString(1405767746);
}
