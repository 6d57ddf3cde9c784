public sealed partial class RecordFormatter
{
	/// <summary>
	/// What a stored format (label template) is for, the group LabelStorage keeps it under: the clipboard
	/// templates of points and measurements, the coordinate and data-set stacks, the layouts and
	/// reports of the settings dialog, the key-in format; new_format formats are kept in a file of
	/// their own (LabelStorage.GetFileName).
	/// </summary>
	public enum FormatHost
	{
		Points,
		Measurements,
		Coordinates,
		Datasets,
		Layout,
		Report,
		key_in,
		new_format
	}
}
