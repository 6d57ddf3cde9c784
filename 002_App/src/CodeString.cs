/// <summary>
/// Three static strings, each fetched from CacheDecoder by its numeric id when the class is first
/// initialized.
/// </summary>
internal static class CodeString
{
    public static string PrimaryKey = CacheDecoder.LookupString(1405685732);

    public static string SecondaryKey = CacheDecoder.LookupString(1405686195);

    public static string TertiaryKey = CacheDecoder.LookupString(1405686144);
}
