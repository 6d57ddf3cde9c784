/*
 * Point record that carries measurement data together with error quantities (angle, distance,
 * bearing, height, base and slope distance), a scale, a measurement mode and a lock flag. The
 * constructor attaches a new point and makes the record fully visible and unlocked. ReadValue
 * answers three error columns from these fields and passes every other column to the base record.
 * ResetErrors zeroes only the six error quantities and leaves measurement data, scale, mode and
 * lock as they are.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// 점 정보
/// </summary>
public sealed partial class MeasureErrorState : PointRecord5
{
    /// <summary>
    /// MeasureErrorState 클래스의 새 인스턴스를 초기화합니다.
    /// </summary>
    public MeasureErrorState() : base()
    {
        // A point is attached at construction, built with default creation options, so the record
        // has geometry from the start.
        SetPoint(new GPoint(default(GDataObject.CreationOptions)));
        AllVisible = true;
        // Matches the field's initial false value, so a newly built record starts editable.
        SetIsLocked(false);
    }

    /// <summary>
    /// Starts as an instance, so GetMeasData returns an object until SetMeasData replaces it; the
    /// setter stores any value without checks.
    /// </summary>
    GMeasData measData = new GMeasData();

    /// <summary>
    /// 측정데이터
    /// </summary>
    public GMeasData GetMeasData() { return measData; }

    /// <summary>
    /// 측정데이터
    /// </summary>
    public void SetMeasData(GMeasData value) { measData = value; }

    GAngle angleError = default(GAngle);

    public GAngle GetAngleError() { return angleError; }

    public void SetAngleError(GAngle value) { angleError = value; }

    GDistance distanceError = default(GDistance);

    public GDistance GetDistanceError() { return distanceError; }

    public void SetDistanceError(GDistance value) { distanceError = value; }

    GAngle bearing = default(GAngle);

    /// <summary>
    /// 각도 오차
    /// </summary>
    public GAngle GetBearing() { return bearing; }

    /// <summary>
    /// 각도 오차
    /// </summary>
    public void SetBearing(GAngle value) { bearing = value; }

    GHeight heightError = default(GHeight);

    public GHeight GetHeightError() { return heightError; }

    public void SetHeightError(GHeight value) { heightError = value; }

    GDistance baseDistance = default(GDistance);

    public GDistance GetBaseDistance() { return baseDistance; }

    public void SetBaseDistance(GDistance value) { baseDistance = value; }

    GDistance slopeDistance = default(GDistance);

    public GDistance GetSlopeDistance() { return slopeDistance; }

    public void SetSlopeDistance(GDistance value) { slopeDistance = value; }

    /// <summary>
    /// Defaults to 0 and is left unchanged by ResetErrors.
    /// </summary>
    double scale = default(double);

    public double GetScale() { return scale; }

    public void SetScale(double value) { scale = value; }

    MeasureErrorState.MeasureMode mode = default(MeasureErrorState.MeasureMode);

    public MeasureErrorState.MeasureMode GetMode() { return mode; }

    public void SetMode(MeasureErrorState.MeasureMode value) { mode = value; }

    bool isLocked = false;

    public bool GetIsLocked() { return isLocked; }

    public void SetIsLocked(bool value) { isLocked = value; }

    /// <inheritdoc/>
    public override object ReadValue(ColumnKind e)
    {
        switch (e)
        {
            case ColumnKind.AngleError: return GetBearing();
            case ColumnKind.DistanceError: return GetDistanceError();
            case ColumnKind.HeightError: return GetHeightError();
            // Every column not listed above is answered by PointRecord5.
            default: return base.ReadValue(e);
        }

    }

    /// <summary>
    /// 좌표 정보를 초기화합니다.
    /// </summary>
    public void ResetErrors()
    {
        SetAngleError(default(GAngle));
        SetDistanceError(default(GDistance));
        SetBearing(default(GAngle));
        SetHeightError(default(GHeight));
        SetBaseDistance(default(GDistance));
        SetSlopeDistance(default(GDistance));
    }

    /// <summary>
    /// How an observation was obtained: DistanceDerived marks a direction computed from distances.
    /// </summary>
    [System.Flags]
    public enum MeasureMode
    {
        None = 0,
        /// <summary>
        /// Because this is a flags enum, test for this bit with a bitwise AND, since combined
        /// values are allowed; a value of None means no bit is set.
        /// </summary>
        DistanceDerived = 1,
    }
}
