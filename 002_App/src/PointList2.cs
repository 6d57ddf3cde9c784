/// <summary>
/// The measured distances of a network (SurveyDataSet.GetTargets): an entry collection whose
/// entries are distance pairs, read by row.
/// </summary>
public sealed class PointList2 : EntryCollection
{
    /// <summary>
    /// The distance pair at a row; null for a row out of range or an entry of another kind.
    /// </summary>
    public new DistancePair this[int index]
    {
        get { return base[index] as DistancePair; }
    }

    /// <summary>
    /// Adds one observation from a station (anchor) to a target (source anchor), after
    /// PointList.InsertSorted: an invalid station id is reported and gives -1; an entry with the same
    /// station and target is replaced; any other is appended. Returns the entry's index.
    /// </summary>
    public int AddDistance(AdjustmentRunner2 runner, DistancePair distance)
    {
        if (!Zalsatra.Core.BaseTypes.GPntId.IsValid(distance.GetAnchorPoint()))
        {
            AppHost.ShowErrorForPoint(LogLevel3.Error, ErrorMessages.InvalidPointId(), distance.Point().PntId(), null, MessageOptions.None);
            return -1;
        }
        for (int i = 0; i < GetCount(); i++)
        {
            DistancePair entry = this[i];
            if (entry != null
                && entry.GetAnchorPoint().CompareTo(distance.GetAnchorPoint()) == 0
                && entry.GetSourceAnchorPoint().CompareTo(distance.GetSourceAnchorPoint()) == 0)
            {
                RemoveEntry(i);
                return AddDistance(runner, distance);
            }
        }
        InsertEntry(distance, -1);
        return GetCount() - 1;
    }
}
