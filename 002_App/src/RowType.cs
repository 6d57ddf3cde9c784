/// <summary>
/// Whether a coordinate row holds one point or a pair (the picked point beside a stored one).
/// </summary>
public enum RowType
{
	Single,
	Double
}
