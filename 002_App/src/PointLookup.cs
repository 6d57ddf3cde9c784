using Zalsatra.Core.BaseTypes;

/// <summary>
/// Puts the prism offset a measurement dialog read into the measurement it saves: the radial and
/// perpendicular offsets become the measurement's offsets (GMeasData's OrthogonalRad and
/// OrthogonalPerp, which FieldFormWindow.SetMeasureRecord shows and the reduction reads). The
/// dialogs call it as ApplyPrismOffset (PolarMeasurementDialog) and UpdatePoint (MeasurementEditor)
/// with two further arguments that are always null.
/// </summary>
public static class PointLookup
{
    /// <summary>
    /// True when the offset is in the measurement; false without an offset or a measurement (the
    /// dialog then keeps the page open).
    /// </summary>
    public static bool ApplyPrismOffset(PolarPoint offset, GMeasData measurement, object context, KeyBinding2 cancel)
    {
        if (offset == null || measurement == null)
        {
            return false;
        }
        measurement.SetOrthogonalRad(offset.GetRadial());
        measurement.SetOrthogonalPerp(offset.GetPerpendicular());
        return true;
    }

    public static bool UpdatePoint(PolarPoint offset, GMeasData measurement, object context, KeyBinding2 cancel)
    {
        return ApplyPrismOffset(offset, measurement, context, cancel);
    }
}
