/// <summary>
/// Bloss curve element.
/// </summary>
public sealed class BlossElement : GeometryResultBase
{
    /// <summary>
    /// The constructor.
    /// </summary>
    public BlossElement()
    {
    }

    /// <summary>
    /// Gets the element type.
    /// </summary>
    /// <returns>The element type.</returns>
    internal override ElementKind GetDataKind()
    {
        // Fixes the kind reported for this element; code that switches on the kind depends on it.
        return ElementKind.ELEM_BLOSS;
    }
}
