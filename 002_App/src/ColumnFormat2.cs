/// <summary>
/// How a report column's values are placed: left, right or centred, or written as a note.
/// </summary>
public enum ColumnFormat2
{
	Default,
	Left,
	Right,
	Center,
	Note
}
