using Zalsatra.Core.BaseTypes;

/// <summary>
/// What a MeasurementCorrector applies to each measurement: the value sets (formula text and
/// mode, see AxisSet) for the horizontal and vertical angle, distance, height, coordinate height,
/// station and target values, the attribute switches (CurrentProject), the station/orientation
/// session choice, the point id, and the code and notes (PointRecord6).
/// </summary>
public sealed class AdjustmentState : PointRecord6
{
    private AxisSet horizontalSet = new AxisSet();
    private AxisSet verticalSet = new AxisSet();
    private AxisSet distanceSet = new AxisSet();
    private AxisSet heightSet = new AxisSet();
    private AxisSet coordSet = new AxisSet();
    private AxisSet stationSet = new AxisSet();
    private AxisSet targetSet = new AxisSet();
    private AttributeFlags currentProject;
    private AttributeFilter session;
    private GPntId pointId = new GPntId();

    public AdjustmentState()
    {
    }

    public AxisSet HorizontalSet()
    {
        return horizontalSet;
    }

    public AxisSet VerticalSet()
    {
        return verticalSet;
    }

    public AxisSet DistanceSet()
    {
        return distanceSet;
    }

    public AxisSet HeightSet()
    {
        return heightSet;
    }

    public AxisSet CoordSet()
    {
        return coordSet;
    }

    public AxisSet StationSet()
    {
        return stationSet;
    }

    public AxisSet TargetSet()
    {
        return targetSet;
    }

    public AttributeFlags CurrentProject()
    {
        return currentProject;
    }

    public void SetCurrentProject(AttributeFlags value)
    {
        currentProject = value;
    }

    public AttributeFilter Session()
    {
        return session;
    }

    public void SetSession(AttributeFilter value)
    {
        session = value;
    }

    public GPntId PointId()
    {
        return pointId;
    }

    public void SetPointId(GPntId value)
    {
        pointId = value;
    }
}
