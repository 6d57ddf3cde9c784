/// <summary>
/// Wraps a PointRecorder in an Adapter so it can be used as an IEditableItem.
/// </summary>
internal static class AdapterFactory
{
    public static IEditableItem CreateAdapter(PointRecorder obj)
    {
        return new Adapter(obj);
    }
}
