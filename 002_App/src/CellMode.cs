/// <summary>
/// State a spreadsheet cell shows: no state, confirmed (Ok), refused (No).
/// </summary>
public enum CellMode
{
	NULL,
	Ok,
	No
}
