/// <summary>
/// The coordinate edits of one geometry of a point (PointInfo's primary and secondary
/// attributes): one AxisSet for each of the X, Y and Z rows of the point edit dialog, which the
/// point edit operation applies to the A, B and C coordinates in that order.
/// </summary>
public sealed class AttributeSet
{
    private AxisSet point1 = new AxisSet();
    private AxisSet point2 = new AxisSet();
    private AxisSet point3 = new AxisSet();

    public AttributeSet()
    {
    }

    public AxisSet GetPoint1()
    {
        return point1;
    }

    public void SetPoint1(AxisSet value)
    {
        point1 = value;
    }

    public AxisSet GetPoint2()
    {
        return point2;
    }

    public void SetPoint2(AxisSet value)
    {
        point2 = value;
    }

    public AxisSet GetPoint3()
    {
        return point3;
    }

    public void SetPoint3(AxisSet value)
    {
        point3 = value;
    }
}
