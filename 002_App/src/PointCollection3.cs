/*
 * Keeps AnchorPointConstraint entries of an EntryCollection findable and ordered by anchor point,
 * then by point id. The indexer casts with as, so a stored entry of another type reads as null.
 */
using Zalsatra.Core.BaseTypes;

public class PointCollection3 : EntryCollection
{
    public PointCollection3()
    {
    }
    public AnchorPointConstraint this[int index]
    {
        get
        {
            return GetEntries()[index] as AnchorPointConstraint;
        }
    }
    /// <summary>
    /// A match needs both the same anchor point and the same point id; returns -1 when no entry
    /// matches.
    /// </summary>
    public override int FindIndex(PointRecord5 record)
    {
        AnchorPointConstraint constraint = record as AnchorPointConstraint;
        for (int i = 0; i < GetEntries().Count; i++)
        {
            if (GPntId.AreEqual(this[i].GetAnchorPoint(), constraint.GetAnchorPoint()) && GPntId.AreEqual(GetEntries()[i].Point().PntId(), record.Point().PntId()))
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns the first slot whose entry sorts at or after the record, or Count to append. Example
    /// with anchors a&lt;b: entries (a,p5),(a,p9),(b,p1) and record (a,p7), where p5&lt;p7&lt;p9,
    /// give index 1.
    /// </summary>
    public override int FindSortedIndex(PointRecord5 record)
    {
        AnchorPointConstraint constraint = record as AnchorPointConstraint;
        if (constraint == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405704171), record, null, Logger.LogOptions.None);
            return -1;
        }
        for (int i = 0; i < GetEntries().Count; i++)
        {
            int comparison = GPntId.Compare(this[i].GetAnchorPoint(), constraint.GetAnchorPoint());
            if (comparison > 0)
            {
                return i;
            }
            if (comparison == 0 && GPntId.Compare(this[i].Point().PntId(), constraint.Point().PntId()) >= 0)
            {
                return i;
            }
        }
        return GetEntries().Count;
    }
}
