/// <summary>
/// How a file format is written: a plain or text file written whole, objects appended to an open
/// file or grouped in it, a template filled in, a report, a coordinates file, a database.
/// </summary>
public enum FileCategory
{
	Normal,
	Text,
	TextFile,
	Coordinates,
	Reports,
	Template,
	Appended,
	Grouped,
	Database
}
