using Zalsatra.Core.BaseTypes;

public sealed class PointList : PointCollection3
{
    public PointList()
    {
    }

    public StationAngles this[int index]
    {
        get { return GetItems()[index] as StationAngles; }
        set { GetItems()[index] = value; }
    }

    /// <summary>
    /// Returns the first index whose station id is greater, or whose station id is equal with a
    /// larger angle A, so equal keys go after existing ones. Returns -1 when the record is not a
    /// StationAngles.
    /// </summary>
    public override int FindSortedIndex(PointRecord5 record)
    {
        StationAngles angles = record as StationAngles;
        if (angles == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405702297), record, null, Logger.LogOptions.None);
            return -1;
        }

        for (int i = 0; i < GetItems().Count; i++)
        {
            int order = GPntId.Compare(this[i].GetStationId(), angles.GetStationId());
            if (order > 0)
                return i;
            if (order == 0 && this[i].GetAngleA() > angles.GetAngleA())
                return i;
        }
        return GetItems().Count;
    }

    /// <summary>
    /// Keeps the list ordered by station id, then by angle A. An existing entry with the same
    /// station and point id is replaced.
    /// </summary>
    public int InsertSorted(AdjustmentRunner2 runner, StationAngles angles)
    {
        if (!GPntId.IsValid(angles.GetStationId()))
        {
            AppHost.ShowErrorForPoint(LogLevel3.Error, ErrorMessages.InvalidPointId(), angles.GetPointId(), null, MessageOptions.None);
            return -1;
        }

        int index = -1;
        for (int i = 0; i < GetCount(); i++)
        {
            int order = this[i].GetStationId().CompareTo(angles.GetStationId());
            if (order > 0)
            {
                index = i;
                break;
            }
            if (order == 0)
            {
                if (this[i].GetPointId().CompareTo(angles.GetPointId()) == 0)
                {
                    // The duplicate is removed and the search starts again from the top, because
                    // indices after the removal have shifted.
                    RemoveItemAt(i);
                    return InsertSorted(runner, angles);
                }
                if (this[i].GetAngleA() > angles.GetAngleA())
                {
                    index = i;
                    break;
                }
            }
        }

        // An index of -1 means no greater entry exists; the returned index is then set to the last
        // position, after the item is inserted.
        InsertItem(angles, index);
        if (index < 0)
            index = GetCount() - 1;
        return index;
    }
}
