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
}
