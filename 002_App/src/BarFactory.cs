/*
 * Wraps a PointRecorder in a new Adapter and returns it as an IEditableItem; every call makes a
 * new wrapper.
 */
using System.Windows;

internal static class BarFactory
{
    public static IEditableItem CreateBar(PointRecorder prop)
    {
        return new Adapter(prop);
    }
}
