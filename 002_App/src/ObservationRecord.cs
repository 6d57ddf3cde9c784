using Zalsatra.Core.BaseTypes;

/// <summary>
/// Holds one observation between two points; the angle, distance and height pairs are kept as
/// separate start and end values.
/// </summary>
public sealed class ObservationRecord
{

    /// <summary>
    /// point ID
    /// </summary>
    private GPntId _donRozestavy = new GPntId();

    /// <summary>
    /// point ID
    /// </summary>
    private GPntId _dalsiBod = new GPntId();

    private GAngle _HoriZenit;

    private GAngle _vZenit;

    private GDistance _nClona;

    private GDistance mDepth_;

    private GHeight _hProstredku;

    private GHeight _hPrizmy;

    /// <summary>
    /// The point IDs start as fresh empty instances, while the angle, distance and height fields
    /// keep their type defaults.
    /// </summary>
    public ObservationRecord()
    {

    }

    /// <summary>
    /// point ID
    /// </summary>
    public GPntId GetFromPoint()
    {
        return _donRozestavy;
    }

    /// <summary>
    /// See <see cref="GetFromPoint"/>
    /// </summary>
    public void SetFromPoint(GPntId value)
    {
        _donRozestavy = value;
    }

    /// <summary>
    /// point ID
    /// </summary>
    public GPntId GetToPoint()
    {
        return _dalsiBod;
    }

    /// <summary>
    /// See <see cref="GetToPoint"/>
    /// </summary>
    public void SetToPoint(GPntId value)
    {
        _dalsiBod = value;
    }

    public GAngle GetStartAngle()
    {
        return _HoriZenit;
    }

    /// <summary>
    /// See <see cref="GetStartAngle"/>
    /// </summary>
    public void SetStartAngle(GAngle value)
    {
        _HoriZenit = value;
    }

    public GAngle GetEndAngle()
    {
        return _vZenit;
    }

    /// <summary>
    /// See <see cref="GetEndAngle"/>
    /// </summary>
    public void SetEndAngle(GAngle value)
    {
        _vZenit = value;
    }

    public GDistance GetStartDistance()
    {
        return _nClona;
    }

    /// <summary>
    /// See <see cref="GetStartDistance"/>
    /// </summary>
    public void SetStartDistance(GDistance value)
    {
        _nClona = value;
    }

    public GDistance GetEndDistance()
    {
        return mDepth_;
    }

    /// <summary>
    /// See <see cref="GetEndDistance"/>
    /// </summary>
    public void SetEndDistance(GDistance value)
    {
        mDepth_ = value;
    }

    public GHeight GetStartHeight()
    {
        return _hProstredku;
    }

    public void SetStartHeight(GHeight value)
    {
        _hProstredku = value;
    }

    public GHeight GetEndHeight()
    {
        return _hPrizmy;
    }

    public void SetEndHeight(GHeight value)
    {
        _hPrizmy = value;
    }
} // class ObservationRecord
