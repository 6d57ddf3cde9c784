/// <summary>
/// A setting a data store may support (its capabilities): the precision of the values.
/// </summary>
public enum Settings2
{
    None = 0,
    Precision
}
