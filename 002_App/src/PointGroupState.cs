using Zalsatra.Core.BaseTypes;

/// <summary>
/// Per-group state holding one WeightRange per stage. The group starts enabled, inactive and not
/// valid.
/// </summary>
public sealed class PointGroupState
{
    private WeightRange.RangeKind _current;
    private bool _isValid;
    private bool _isActive;
    private bool _isEnabled = true;
    private WeightRange[] _points = new WeightRange[GPoint.GeometryCount];

    public PointGroupState()
    {
        for (int k1 = 0; k1 < GPoint.GeometryCount; k1++)
        {
            GetPoints()[k1] = new WeightRange();
        }
    }

    public WeightRange.RangeKind GetCurrent()
    {
        return _current;
    }

    public void SetCurrent(WeightRange.RangeKind value)
    {
        _current = value;
    }

    public bool GetIsValid()
    {
        return _isValid;
    }

    public void SetIsValid(bool value)
    {
        _isValid = value;
    }

    public bool GetIsEnabled()
    {
        return _isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        _isEnabled = value;
    }

    public bool GetIsActive()
    {
        return _isActive;
    }

    public void SetIsActive(bool value)
    {
        _isActive = value;
    }

    public WeightRange[] GetPoints()
    {
        return _points;
    }

    /// <summary>
    /// The array may be replaced with another length; ResetPoints still walks StageCount entries.
    /// </summary>
    public void SetPoints(WeightRange[] value)
    {
        _points = value;
    }

    /// <summary>
    /// Resets every stage range and marks the group inactive; the other flags keep their values.
    /// </summary>
    public void ResetPoints()
    {
        for (int k1 = 0; k1 < GPoint.GeometryCount; k1++)
        {
            GetPoints()[k1].Reset();
        }
        SetIsActive(false);
    }
}
