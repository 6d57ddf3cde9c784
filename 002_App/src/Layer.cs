/// <summary>
/// Which settings a document context stands for: the program's defaults or the user's own.
/// </summary>
public enum Layer
{
	Default,
	User
}
