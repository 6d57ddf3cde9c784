public sealed class ElementList : EntryCollection
{
    public ElementList()
    {
    }

    /// <summary>
    /// Throws if the entry at i is not a Traverse.Node.
    /// </summary>
    internal Traverse.Node this[int i]
    {
        get {
            return (Traverse.Node)this.GetEntries()[i];
        }
    }
}
