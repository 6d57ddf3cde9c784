public sealed class ElementList : EntryCollection
{
    public ElementList()
    {
    }

    /// <summary>
    /// Throws if the entry at i is not a Traverse.TraversePoint.
    /// </summary>
    internal Traverse.TraversePoint this[int i]
    {
        get {
            return (Traverse.TraversePoint)this.GetEntries()[i];
        }
    }
}
