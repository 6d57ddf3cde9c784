/// <summary>
/// Which survey sheet (reader) a diagram control shows.
/// </summary>
public enum ReaderKind
{
	Default,
	Standard,
	Hosted,
	Tunel,
	Dugonja
}
