/// <summary>
/// Gives the values of a node as strings.
/// </summary>
public sealed class RowValueAccessor
{
    /// <summary>
    /// Values are read live on each access, so they follow changes in the node.
    /// </summary>
    private NodeViewModel node;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="node">The node.</param>
    public RowValueAccessor(NodeViewModel node)
    {
        this.node = node;
    }

    /// <summary>
    /// Gets the value at the given index as string.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The value.</returns>
    public string this[int index]
    {
        get
        {
            // Throws if the stored value is null, since ToString is called on it directly.
            return this.node.ReadValue(index).ToString();
        }
    }
}
