/// <summary>
/// How an imported or picked point is taken: the error of a parse points at the row or at the cell;
/// Drop throws the pending point away.
/// </summary>
public enum ParseMode
{
	Row,
	Cell,
	Drop
}
