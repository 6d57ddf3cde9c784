/// <summary>
/// Lookup keys
/// </summary>
internal static class LookupKeys
{
    /// <summary>
    /// Each key is fetched once through CacheDecoder.LookupString when the class is first used. The
    /// fields are public, static and not readonly, so any code may replace them later.
    /// </summary>
    public static string LookupKeyOne = CacheDecoder.LookupString( 1405695261 );
    public static string LookupKeyTwo = CacheDecoder.LookupString( 1405695165 );
    public static string LookupKeyThree = CacheDecoder.LookupString( 1405695197 );
    public static string LookupKeyFour = CacheDecoder.LookupString( 1405695020 );
    public static string LookupKeyFive = CacheDecoder.LookupString( 1405695339 );
    public static string LookupKeySix = CacheDecoder.LookupString( 1405695009 );
    public static string LookupKeySeven = CacheDecoder.LookupString( 1405695028 );
    public static string LookupKeyEight = CacheDecoder.LookupString( 1405694985 );
    public static string LookupKeyNine = CacheDecoder.LookupString( 1405695006 );
    /// <summary>
    /// All ten keys are resolved together in the static initializer, so the first access to any key
    /// runs every lookup.
    /// </summary>
    public static string LookupKeyTen = CacheDecoder.LookupString( 1405695084 );
}
