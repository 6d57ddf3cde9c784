/// <summary>
/// The auxiliary observations of a network (SurveyDataSet.GetCodes): an entry collection whose
/// entries are auxiliary observations, read by row.
/// </summary>
public sealed class CodeList : EntryCollection
{
    /// <summary>
    /// The observation at a row; null for a row out of range or an entry of another kind.
    /// </summary>
    public new AuxiliaryObservation this[int index]
    {
        get { return base[index] as AuxiliaryObservation; }
    }

    /// <summary>
    /// Adds one observation from a station (anchor) to a target (source anchor), after
    /// PointList.InsertSorted: an invalid station id is reported and gives -1; an entry with the same
    /// station and target is replaced; any other is appended. Returns the entry's index.
    /// </summary>
    public int AddHeightDifference(AdjustmentRunner2 runner, AuxiliaryObservation observation)
    {
        if (!Zalsatra.Core.BaseTypes.GPntId.IsValid(observation.GetAnchorPoint()))
        {
            AppHost.ShowErrorForPoint(LogLevel3.Error, ErrorMessages.InvalidPointId(), observation.Point().PntId(), null, MessageOptions.None);
            return -1;
        }
        for (int i = 0; i < GetCount(); i++)
        {
            AuxiliaryObservation entry = this[i];
            if (entry != null
                && entry.GetAnchorPoint().CompareTo(observation.GetAnchorPoint()) == 0
                && entry.GetSourceAnchorPoint().CompareTo(observation.GetSourceAnchorPoint()) == 0)
            {
                RemoveEntry(i);
                return AddHeightDifference(runner, observation);
            }
        }
        InsertEntry(observation, -1);
        return GetCount() - 1;
    }
}
