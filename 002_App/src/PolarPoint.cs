using Zalsatra.Core.BaseTypes;

/// <summary>
/// The prism (target) offset of a polar measurement as the measurement dialogs read it
/// (PolarMeasurementDialog, MeasurementEditor): the radial offset along the line of sight and the
/// perpendicular offset across it; PointLookup puts it into the measurement. The third argument
/// the dialogs pass is always null: it is kept as given.
/// </summary>
public sealed class PolarPoint
{
    private readonly GDistance radial;
    private readonly GDistance perpendicular;
    private readonly object reference;

    public PolarPoint(GDistance radial, GDistance perpendicular, object reference)
    {
        this.radial = radial;
        this.perpendicular = perpendicular;
        this.reference = reference;
    }

    public GDistance GetRadial()
    {
        return radial;
    }

    public GDistance GetPerpendicular()
    {
        return perpendicular;
    }

    public object GetReference()
    {
        return reference;
    }
}
