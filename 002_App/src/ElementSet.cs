/// <summary>
/// Set of text holders.
/// </summary>
public sealed class ElementSet
{
    /// <summary>
    /// Null until SetItems is called.
    /// </summary>
    private TextHolder[]? items;

    /// <summary>
    /// The constructor.
    /// </summary>
    public ElementSet()
    {
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>The items.</returns>
    public TextHolder[]? GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetItems(TextHolder[]? value)
    {
        this.items = value;
    }

    /// <summary>
    /// Gets the item at the given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The item.</returns>
    public TextHolder this[int index]
    {
        get
        {
            // Throws if no items are set or the index is out of range.
            return this.GetItems()![index];
        }
    }
}
