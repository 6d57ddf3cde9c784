/// <summary>
/// Stand-in for the texts of the geometry check's offset report (ReportStrings), whose texts are not part of
/// the code: like the hidden-string stand-ins, each entry returns its own resource name. The format texts
/// keep their placeholders ("{0}".. one per value the callers format into them) after the name, so the values
/// still show.
/// </summary>
public static class ReportStrings
{
    public static string GetCorrectedValues() { return nameof(GetCorrectedValues) + " {0} {1} {2}"; }
    public static string GetMissingDistanceWarning() { return nameof(GetMissingDistanceWarning); }
    public static string GetMissingHeightWarning() { return nameof(GetMissingHeightWarning); }
    public static string GetOffsetSummary() { return nameof(GetOffsetSummary) + " {0} {1} {2} {3} {4}"; }
    public static string GetOriginalValues() { return nameof(GetOriginalValues) + " {0} {1} {2}"; }
}
