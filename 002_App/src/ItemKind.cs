/// <summary>
/// Count is the last member.
/// </summary>
public enum ItemKind
{
	Number,
	AlphaId,
	Code,
	Note,
	DateObserved,
	Coordinate,
	Height,
	Count
}
