using Zalsatra.Core.BaseTypes;

public static class PointSelector
{
    /// <summary>
    /// How a form takes the points it is given: one point only, or a point per field.
    /// </summary>
    public enum AnchorMode
    {
        Single,
        Point
    }

    private static bool TryApplyPoint(FieldFormWindow window, ControlGroup group, GPntId pointId)
    {
        IFullPointRecord record = AppHost.GetMessageHub().FindPoint(pointId, null, DrawFlags.None);
        return record != null && window.SetPointRecord(group, record);
    }

    internal static void SelectPoint(FieldFormWindow window, ControlGroup group)
    {
        GPntId pointId;
        // A parse failure returns quietly with no change notification.
        if (!window.TryGetFullPointId(group, out pointId, null, ValueFormatter.ParseOptions.Strict))
        {
            return;
        }
        // The change handler runs only when the id is ready and the point was found and applied to
        // the group.
        if (pointId.IsReady() && TryApplyPoint(window, group, pointId))
        {
            ChangeArgs args = new ChangeArgs();
            args.SetState(group);
            window.GetChangeHandler().Invoke(window, args);
        }
    }
}
