/// <summary>
/// Holds a start and an end point, each with a full point record beside it. Both constructors set
/// the start pair, storing the measurement source through the IPointData setter. Only the
/// four-argument constructor sets the end pair, so after the two-argument one GetEnd and GetEndMeta
/// return null until set.
/// </summary>
public sealed class EdgeRecord
{
    private IPointData start;
    private IPointData end;
    private IFullPointRecord startMeta;
    private IFullPointRecord endMeta;
    public EdgeRecord(IMeasurementSource startSource, IFullPointRecord startRecord)
    {
        SetStart(startSource);
        SetStartMeta(startRecord);
    }
    public EdgeRecord(IMeasurementSource startSource, IFullPointRecord startRecord, IMeasurementSource endSource, IFullPointRecord endRecord)
    {
        SetStart(startSource);
        SetStartMeta(startRecord);
        SetEnd(endSource);
        SetEndMeta(endRecord);
    }
    public IPointData GetStart()
    {
        return start;
    }
    public void SetStart(IPointData value)
    {
        start = value;
    }
    public IPointData GetEnd()
    {
        return end;
    }
    public void SetEnd(IPointData value)
    {
        end = value;
    }
    public IFullPointRecord GetStartMeta()
    {
        return startMeta;
    }
    public void SetStartMeta(IFullPointRecord value)
    {
        startMeta = value;
    }
    public IFullPointRecord GetEndMeta()
    {
        return endMeta;
    }
    public void SetEndMeta(IFullPointRecord value)
    {
        endMeta = value;
    }
}
