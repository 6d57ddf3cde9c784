/// <summary>
/// Stand-in for the workspace's edit menu texts (EditStrings: cut, paste), whose texts are not part of the
/// code: like the hidden-string stand-ins, each entry returns its own resource name.
/// </summary>
public static class EditStrings
{
    public static string CutText() { return nameof(CutText); }
    public static string PasteText() { return nameof(PasteText); }
}
