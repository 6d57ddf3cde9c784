/*
 * Keeps station angle entries ordered by anchor point id, then by ascending angle A.
 * FindSortedIndex gives an insertion slot; InsertSorted inserts and returns the index used.
 */
using Zalsatra.Core.BaseTypes;

public sealed class PointList : PointCollection3
{
    public PointList()
    {
    }

    public StationAngles this[int index]
    {
        get { return GetEntries()[index] as StationAngles; }
        set { GetEntries()[index] = value; }
    }

    /// <summary>
    /// Returns the first index whose entry sorts after the record, or the count to append, so equal
    /// keys go after existing ones. A record that is not StationAngles is logged and gets -1.
    /// </summary>
    public override int FindSortedIndex(PointRecord5 record)
    {
        StationAngles angles = record as StationAngles;
        if (angles == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405702297), record, null, Logger.LogOptions.None);
            return -1;
        }

        for (int i = 0; i < GetEntries().Count; i++)
        {
            int order = GPntId.Compare(this[i].GetAnchorPoint(), angles.GetAnchorPoint());
            if (order > 0)
                return i;
            if (order == 0 && this[i].GetAngleA() > angles.GetAngleA())
                return i;
        }
        return GetEntries().Count;
    }

    public int InsertSorted(AdjustmentRunner2 runner, StationAngles angles)
    {
        if (!GPntId.IsValid(angles.GetAnchorPoint()))
        {
            AppHost.ShowErrorForPoint(LogLevel3.Error, ErrorMessages.InvalidPointId(), angles.Point().PntId(), null, MessageOptions.None);
            return -1;
        }

        int index = -1;
        for (int i = 0; i < GetCount(); i++)
        {
            int order = this[i].GetAnchorPoint().CompareTo(angles.GetAnchorPoint());
            if (order > 0)
            {
                index = i;
                break;
            }
            // Same anchor and same point id means the old entry is removed and the insert retried,
            // so a point appears once per anchor.
            if (order == 0)
            {
                if (this[i].Point().PntId().CompareTo(angles.Point().PntId()) == 0)
                {
                    RemoveEntry(i);
                    return InsertSorted(runner, angles);
                }
                if (this[i].GetAngleA() > angles.GetAngleA())
                {
                    index = i;
                    break;
                }
            }
        }

        InsertEntry(angles, index);
        // -1 means no later entry was found. The entry is appended, and the last position is
        // returned.
        if (index < 0)
            index = GetCount() - 1;
        return index;
    }
}
