/// <summary>
/// Owner of an item binding.
/// </summary>
public enum OwnerKind
{
    None = 0,
    /// <summary>The binding is the last line of its text element (TextElement.FlagLastLine).</summary>
    Last = 1
}
