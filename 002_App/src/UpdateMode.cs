/// <summary>
/// How a point written into a record updates the existing values.
/// </summary>
public enum UpdateMode
{
    None = 0,
    Default
}
