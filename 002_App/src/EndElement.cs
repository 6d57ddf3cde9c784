/// <summary>
/// End element of an alignment.
/// </summary>
public sealed class EndElement : AlignmentElement
{
    /// <summary>
    /// The constructor.
    /// </summary>
    public EndElement()
    {
    }

    /// <summary>
    /// Gets the data kind.
    /// </summary>
    /// <returns>The data kind.</returns>
    internal override ElementKind GetDataKind()
    {
        // Marks this element as the end of the alignment for code that checks the kind.
        return ElementKind.ELEM_END;
    }
}
