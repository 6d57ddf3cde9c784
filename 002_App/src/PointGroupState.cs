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
    private bool _isLocked;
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

    /// <summary>
    /// The side lock of the coordinate page (which side wins is kept for the next points).
    /// </summary>
    public bool IsLocked()
    {
        return _isLocked;
    }

    public void SetLocked(bool value)
    {
        _isLocked = value;
    }

    /// <summary>
    /// Split mode: plane coordinates and heights follow separate tables, i.e. some range's max
    /// side (heights) differs from its min side (plane); otherwise the max side mirrors the min
    /// side, as the coordinate page writes it outside split mode.
    /// </summary>
    public bool IsSplit()
    {
        foreach (WeightRange range in _points)
        {
            if (range != null && (range.GetMaxIndex() != range.GetMinIndex() || range.GetMaxBound() != range.GetMinBound()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A merged point is written back through the cursor only while the group is enabled (the
    /// group starts enabled).
    /// </summary>
    public bool RequiresValidation()
    {
        return GetIsEnabled();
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
