/// <summary>
/// Messages of the file and path helpers (PathUtil): resources of the program's message table,
/// looked up by the name of each accessor.
/// </summary>
internal static class Messages2
{
    private static string Get(string name)
    {
        return MessageResources2.GetResourceManager().GetString(name, MessageResources2.GetCulture());
    }

    /// <summary>A folder could not be created.</summary>
    public static string xii() { return Get(nameof(xii)); }

    /// <summary>A file could not be copied: {0} source, {1} destination.</summary>
    public static string xik() { return Get(nameof(xik)); }

    /// <summary>A file does not exist.</summary>
    public static string xim() { return Get(nameof(xim)); }

    /// <summary>No file name is given.</summary>
    public static string xin() { return Get(nameof(xin)); }

    /// <summary>A file exists already: may it be replaced?</summary>
    public static string xis() { return Get(nameof(xis)); }
}
