/// <summary>
/// Result of looking a text up in the point code table: found, not found, or no table active.
/// </summary>
public enum LookupResult
{
	Found,
	NotFound,
	Inactive
}
