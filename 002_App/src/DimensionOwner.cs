/// <summary>
/// Owner of a checked item; Any and All match every owner.
/// </summary>
public enum DimensionOwner
{
    Any = 0,
    All = Any,
    Element,
    Point,
    Tolerance,
    ArcData,
    Primary,
    Single,
    Multiple
}
