/// <summary>
/// The keys of the adjustment runner's report cells, kept apart from the runner so the types that
/// name the runner need not wait for it.
/// </summary>
public sealed partial class AdjustmentRunner2
{
    internal static string LookupKeyOne = CacheDecoder.LookupString(1405702836);
    internal static string LookupKeyTwo = CacheDecoder.LookupString(1405706830);
    internal static string LookupKeyThree = CacheDecoder.LookupString(1405701377);
    internal static string LookupKeyFour = CacheDecoder.LookupString(1405702455);
}
