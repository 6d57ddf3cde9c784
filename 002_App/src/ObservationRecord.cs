using Zalsatra.Core.BaseTypes;

/// <summary>
/// Ranges of the measurements read by an import (FieldPositions.GetColumnMap): the lowest and
/// highest point id, direction, distance and height, each kept as a minimum and a maximum.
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
    public GPntId GetMinId()
    {
        return _donRozestavy;
    }

    /// <summary>
    /// See <see cref="GetMinId"/>
    /// </summary>
    public void SetMinId(GPntId value)
    {
        _donRozestavy = value;
    }

    /// <summary>
    /// point ID
    /// </summary>
    public GPntId GetMaxId()
    {
        return _dalsiBod;
    }

    /// <summary>
    /// See <see cref="GetMaxId"/>
    /// </summary>
    public void SetMaxId(GPntId value)
    {
        _dalsiBod = value;
    }

    public GAngle GetMinAngle()
    {
        return _HoriZenit;
    }

    /// <summary>
    /// See <see cref="GetMinAngle"/>
    /// </summary>
    public void SetMinAngle(GAngle value)
    {
        _HoriZenit = value;
    }

    public GAngle GetMaxAngle()
    {
        return _vZenit;
    }

    /// <summary>
    /// See <see cref="GetMaxAngle"/>
    /// </summary>
    public void SetMaxAngle(GAngle value)
    {
        _vZenit = value;
    }

    public GDistance GetMinDistance()
    {
        return _nClona;
    }

    /// <summary>
    /// See <see cref="GetMinDistance"/>
    /// </summary>
    public void SetMinDistance(GDistance value)
    {
        _nClona = value;
    }

    public GDistance GetMaxDistance()
    {
        return mDepth_;
    }

    /// <summary>
    /// See <see cref="GetMaxDistance"/>
    /// </summary>
    public void SetMaxDistance(GDistance value)
    {
        mDepth_ = value;
    }

    public GHeight GetMinHeight()
    {
        return _hProstredku;
    }

    public void SetMinHeight(GHeight value)
    {
        _hProstredku = value;
    }

    public GHeight GetMaxHeight()
    {
        return _hPrizmy;
    }

    public void SetMaxHeight(GHeight value)
    {
        _hPrizmy = value;
    }
} // class ObservationRecord
