/// <summary>
/// Has no members or state of its own; any use comes from its type identity alone. Its
/// ExportFormat tells how a file plugin takes a file.
/// </summary>
public class Marker
{
	public Marker()
	{
	}

	/// <summary>
	/// How a file plugin takes a file: ignored, as text, in columns, in the standard or X layout,
	/// or opened or viewed from the file menu.
	/// </summary>
	public enum ExportFormat
	{
		Ignore = 0,
		Standard,
		Text,
		Columns,
		X,
		Open,
		View
	}
}
