/// <summary>
/// Stand-in for the range check messages of the measurement import (ImportMessages), whose texts are not part
/// of the code: like the hidden-string stand-ins, each entry returns its own resource name. The format texts
/// keep their placeholders ("{0}".. one per value the callers format into them) after the name, so the values
/// still show.
/// </summary>
public static class ImportMessages
{
    public static string DistanceOutOfRange() { return nameof(DistanceOutOfRange) + " {0} {1} {2} {3}"; }
    public static string HeightCheckFailed() { return nameof(HeightCheckFailed) + " {0} {1} {2} {3}"; }
    public static string HorizontalAngleOutOfRange() { return nameof(HorizontalAngleOutOfRange) + " {0} {1} {2} {3}"; }
    public static string ZenithOutOfRange() { return nameof(ZenithOutOfRange) + " {0} {1} {2} {3}"; }
}
