/// <summary>
/// Plain mutable holder for three long values, three GPntId points and one
/// LevelingCommand.LineStyle, each read and written only through its own Get/Set pair with no
/// checks, so callers decide what the values mean and in what order they are filled.
/// </summary>
internal sealed class PointSnapshot
{
    private long firstValue;
    private long secondValue;
    private long thirdValue;
    private Zalsatra.Core.BaseTypes.GPntId firstPoint;
    private Zalsatra.Core.BaseTypes.GPntId secondPoint;
    private Zalsatra.Core.BaseTypes.GPntId thirdPoint;
    private LevelingCommand.LineStyle config;
    /// <summary>
    /// Sets nothing, so until a setter runs the long values read as zero and the other fields hold
    /// their type's default.
    /// </summary>
    public PointSnapshot()
    {
    }
    public long GetFirstValue()
    {
        return this.firstValue;
    }
    public void SetFirstValue(long value)
    {
        this.firstValue = value;
    }
    public long GetSecondValue()
    {
        return this.secondValue;
    }
    public void SetSecondValue(long value)
    {
        this.secondValue = value;
    }
    public long GetThirdValue()
    {
        return this.thirdValue;
    }
    public void SetThirdValue(long value)
    {
        this.thirdValue = value;
    }
    public Zalsatra.Core.BaseTypes.GPntId GetFirstPoint()
    {
        return this.firstPoint;
    }
    public void SetFirstPoint(Zalsatra.Core.BaseTypes.GPntId value)
    {
        this.firstPoint = value;
    }
    public Zalsatra.Core.BaseTypes.GPntId GetSecondPoint()
    {
        return this.secondPoint;
    }
    public void SetSecondPoint(Zalsatra.Core.BaseTypes.GPntId value)
    {
        this.secondPoint = value;
    }
    public Zalsatra.Core.BaseTypes.GPntId GetThirdPoint()
    {
        return this.thirdPoint;
    }
    public void SetThirdPoint(Zalsatra.Core.BaseTypes.GPntId value)
    {
        this.thirdPoint = value;
    }
    public LevelingCommand.LineStyle GetConfig()
    {
        return this.config;
    }
    public void SetConfig(LevelingCommand.LineStyle value)
    {
        this.config = value;
    }
}
