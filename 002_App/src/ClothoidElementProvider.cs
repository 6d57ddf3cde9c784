/*
 * Geometry result whose data kind is reported as the clothoid element.
 */
using Zalsatra.Core.BaseTypes;

public sealed class ClothoidElementProvider : GeometryResultBase
{
    public ClothoidElementProvider()
    {

    }

    internal override ElementKind GetDataKind()
    {
        return ElementKind.ELEM_CLOTHOID;
    }
}
