/// <summary>
/// How a file format is written: a plain or text file written whole, objects appended to an open
/// file or grouped in it, a template filled in, a report, a coordinates file, a database. 0 is no
/// category: a format without one is not valid (BindingDescriptor.IsValid) and is never offered.
/// </summary>
public enum FileCategory
{
	Normal = 1,
	Text,
	TextFile,
	Coordinates,
	Reports,
	Template,
	Appended,
	Grouped,
	Database
}
