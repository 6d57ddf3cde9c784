/// <summary>
/// Result of testing a point against a filter or a range: it matches (Ok), it does not (Fail),
/// or the test says nothing (Undefined).
/// </summary>
public enum FilterOutcome
{
	Undefined,
	Ok,
	Fail,
	Unknown = Undefined,
	None = Undefined,
	OK = Ok,
	Match = Ok,
	Included = Ok,
	NG = Fail,
	NoMatch = Fail,
	Excluded = Fail
}
