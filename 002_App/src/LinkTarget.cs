/// <summary>
/// Primary action of a node link.
/// </summary>
public enum LinkTarget
{
    None = 0,
    NewLine,
    Select,
    Execute,
    Reset
}
