/// <summary>
/// Stand-in for the program's shared resource texts (GlobalStrings), whose texts are not part of the
/// code: each entry returns its own resource name.
/// </summary>
public static class GlobalStrings
{
    public static string DataLine { get { return nameof(DataLine); } }
}
