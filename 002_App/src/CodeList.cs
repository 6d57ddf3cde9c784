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
}
