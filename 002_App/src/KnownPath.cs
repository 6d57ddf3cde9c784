/// <summary>
/// Where a code dictionary of a kind is kept: the kind and its file name (in the dictionary
/// folder, PathResolver).
/// </summary>
public sealed class KnownPath
{
	private readonly DictionaryKind kind;
	private readonly string fileName;

	public KnownPath(DictionaryKind kind, string fileName)
	{
		this.kind = kind;
		this.fileName = fileName;
	}

	public DictionaryKind GetKind()
	{
		return this.kind;
	}

	public string GetFileName()
	{
		return this.fileName;
	}
}
