/// <summary>
/// Stand-in for the drawing element's texts (TextConstants: its grid index letters, index file and section
/// names, field separators and operator characters), whose texts are not part of the code: like the hidden-
/// string stand-ins, each entry returns its own resource name. The format texts keep their placeholders
/// ("{0}".. one per value the callers format into them) after the name, so the values still show.
/// </summary>
public static class TextConstants
{
    public static string FieldSeparators { get { return nameof(FieldSeparators); } }
    public static string GridLetter { get { return nameof(GridLetter) + " {0}"; } }
    public static string GridLetterComma1 { get { return nameof(GridLetterComma1) + " {0} {1}"; } }
    public static string GridLetterComma2 { get { return nameof(GridLetterComma2) + " {0} {1}"; } }
    public static string GridLetterComma3 { get { return nameof(GridLetterComma3) + " {0}"; } }
    public static string IndexSection { get { return nameof(IndexSection); } }
    public static string LocalIndexFile { get { return nameof(LocalIndexFile); } }
    public static string OpeningException { get { return nameof(OpeningException); } }
    public static string OperatorChars { get { return nameof(OperatorChars); } }
}
