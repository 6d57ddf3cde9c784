/// <summary>
/// Base of the items drawn over a page layout (PointPair2: a border line between two cell
/// points, drawn by IRecordSet.CanEdit). The items carry their own data; the base adds none.
/// </summary>
public abstract class OverlayItem
{
}
