/// <summary>
/// The labels of the point kinds (PointType) and height states (HeightType) that the adjustment
/// lists show (PointRecord4.GetKindLabel/GetStateLabel). The sources hold no label table for
/// them, so a label is the kind's own name, e.g. TYPE_FIXED.
/// </summary>
public static class TypeNameResolver
{
    public static string GetTypeLabel(PointType kind)
    {
        return kind.ToString();
    }

    public static string GetTypeLabel(HeightType state)
    {
        return state.ToString();
    }
}
