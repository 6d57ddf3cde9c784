/// <summary>
/// Stand-in for the point jitter tool's report texts (ResourceStrings7), whose texts are not part of the
/// code: like the hidden-string stand-ins, each entry returns its own resource name.
/// </summary>
public static class ResourceStrings7
{
    public static string GetMessage() { return nameof(GetMessage); }
    public static string GetTitle() { return nameof(GetTitle); }
}
