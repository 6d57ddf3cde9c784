/// <summary>
/// The points of a network (SurveyDataSet.GetObservations): an entry collection whose entries are
/// point records, read by row.
/// </summary>
public sealed class ObservationList : EntryCollection
{
    /// <summary>
    /// The point at a row; null for a row out of range or an entry of another kind.
    /// </summary>
    public new PointRecord4 this[int index]
    {
        get { return base[index] as PointRecord4; }
    }
}
