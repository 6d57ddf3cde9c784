/// <summary>
/// How a cell takes part in a merged range of cells (ItemOwnerPair): None is a cell of its own.
/// </summary>
public enum MergeKind
{
    None = 0
}
