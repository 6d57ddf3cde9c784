/// <summary>
/// Stand-in for the log and question texts of the drawing element and the views, and the number format of
/// values handed to expressions (MessageTexts), whose texts are not part of the code: like the hidden-string
/// stand-ins, each entry returns its own resource name. The format texts keep their placeholders ("{0}".. one
/// per value the callers format into them) after the name, so the values still show.
/// </summary>
public static class MessageTexts
{
    public static string MissingOrientationPrompt() { return nameof(MissingOrientationPrompt); }
    public static string NumberFormat { get { return nameof(NumberFormat) + " {0}"; } }
    public static string ProcessFailed { get { return nameof(ProcessFailed); } }
    public static string ProcessIncomplete { get { return nameof(ProcessIncomplete); } }
    public static string SectionMissing { get { return nameof(SectionMissing); } }
    public static string TooFewFields { get { return nameof(TooFewFields); } }
}
