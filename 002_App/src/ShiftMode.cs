/// <summary>
/// How GPntId.Offset uses its number: Nothing puts the number in place of the numeric part,
/// Relative shifts the numeric part by it.
/// </summary>
public enum ShiftMode
{
    Nothing,
    Relative,
}
