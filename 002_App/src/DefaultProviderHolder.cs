/// <summary>
/// Holds one DefaultPathChecker and returns it to every GetInstance caller.
/// </summary>
internal static class DefaultProviderHolder
{
    private static readonly IPathChecker instance = new DefaultPathChecker();

    public static IPathChecker GetInstance()
    {
        return instance;
    }
}
