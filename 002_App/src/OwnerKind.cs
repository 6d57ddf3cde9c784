/// <summary>
/// Owner of an item binding.
/// </summary>
public enum OwnerKind
{
    None = 0
}
