/// <summary>
/// A value that may be unset (GPntPrec).
/// </summary>
public interface IValue
{
    bool HasValue();
}
