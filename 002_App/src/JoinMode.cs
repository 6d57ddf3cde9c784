/// <summary>
/// Where a part is joined to a point code: before it or after it.
/// </summary>
public enum JoinMode
{
	Prepend,
	Append
}
