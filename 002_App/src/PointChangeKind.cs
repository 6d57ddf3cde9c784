/// <summary>
/// Point-level and measurement-level changes, plus a snapshot of the whole point file.
/// </summary>
public enum PointChangeKind
{
	PntInsert,
	PntDelete,
	PntModify,
	PntFileSnapshot,
	MeasInsert,
	MeasDelete,
	MeasModify
}
