using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// One measurement from a station to a target point (the point id of the object): the
    /// horizontal direction (Hz), the zenith angle (Z), the distance (slope or horizontal), the
    /// height difference, the instrument and target heights, offsets and the weights of the values.
    /// Angles are in radians, lengths in metres.
    /// </summary>
    [Serializable]
    public sealed class GMeasData : GDataObject, IMeasurementSource
    {
        /// <summary>
        /// Face (telescope position) the angles were read in.
        /// </summary>
        public enum FaceOrientation
        {
            Face1 = 0,
            Face2,
            Unknown
        }

        /// <summary>
        /// Form of the coordinates a measurement is read with (MeasurementFilter keeps it).
        /// </summary>
        public enum CoordFormat
        {
            None = 0
        }

        /// <summary>
        /// Whether the distance was measured along the slope or reduced to the horizontal.
        /// </summary>
        public enum DistanceKind
        {
            DST_HORIZONTAL = 0,
            DST_SLOPE
        }

        private GPntId _stationId = new GPntId();
        private GPntId _referenceId = new GPntId();
        private GAngle _hzAngle;
        private GAngle _zAngle;
        private GDistance _distance;
        private GHeight _heightDifference;
        private GHeight _instrumentHeight;
        private GHeight _targetHeight;
        private GDistance _offsetLongitudinal;
        private GDistance _offsetTransverse;
        private GDistance _offsetVertical;
        private GDistance _orthogonalRad;
        private GDistance _orthogonalPerp;
        private GHeight _levellingBack;
        private GHeight _levellingForward;
        private GHeight _levellingSide;
        private GWeight _hzWeight;
        private GWeight _zWeight;
        private GWeight _distanceWeight;
        private GWeight _heightWeight;
        private GPntPrec _precision;
        private FaceOrientation _face;
        private bool _controlPoint;
        private Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes _measKind;

        public GMeasData() : base(CreationOptions.None)
        {
        }

        public GMeasData(CreationOptions flags) : base(flags)
        {
        }

        /// <summary>
        /// Copy of another measurement.
        /// </summary>
        public GMeasData(GMeasData other) : base(other)
        {
            _stationId = other._stationId;
            _referenceId = other._referenceId;
            _hzAngle = other._hzAngle;
            _zAngle = other._zAngle;
            _distance = other._distance;
            _heightDifference = other._heightDifference;
            _instrumentHeight = other._instrumentHeight;
            _targetHeight = other._targetHeight;
            _offsetLongitudinal = other._offsetLongitudinal;
            _offsetTransverse = other._offsetTransverse;
            _offsetVertical = other._offsetVertical;
            _orthogonalRad = other._orthogonalRad;
            _orthogonalPerp = other._orthogonalPerp;
            _levellingBack = other._levellingBack;
            _levellingForward = other._levellingForward;
            _levellingSide = other._levellingSide;
            _hzWeight = other._hzWeight;
            _zWeight = other._zWeight;
            _distanceWeight = other._distanceWeight;
            _heightWeight = other._heightWeight;
            _precision = other._precision;
            _face = other._face;
            _controlPoint = other._controlPoint;
            _measKind = other._measKind;
        }

        /// <summary>
        /// Clears the measured values (angles, distance, heights, offsets, orthogonal and levelling
        /// readings, their weights, precision, face, control mark) before the next row is read
        /// into the record, so no value of the previous point carries over; the ids and the kind
        /// of measurement stay.
        /// </summary>
        public void Reset()
        {
            GMeasData empty = new GMeasData();
            _hzAngle = empty._hzAngle;
            _zAngle = empty._zAngle;
            _distance = empty._distance;
            _heightDifference = empty._heightDifference;
            _instrumentHeight = empty._instrumentHeight;
            _targetHeight = empty._targetHeight;
            _offsetLongitudinal = empty._offsetLongitudinal;
            _offsetTransverse = empty._offsetTransverse;
            _offsetVertical = empty._offsetVertical;
            _orthogonalRad = empty._orthogonalRad;
            _orthogonalPerp = empty._orthogonalPerp;
            _levellingBack = empty._levellingBack;
            _levellingForward = empty._levellingForward;
            _levellingSide = empty._levellingSide;
            _hzWeight = empty._hzWeight;
            _zWeight = empty._zWeight;
            _distanceWeight = empty._distanceWeight;
            _heightWeight = empty._heightWeight;
            _precision = empty._precision;
            _face = empty._face;
            _controlPoint = empty._controlPoint;
        }

        #region copies

        /// <summary>
        /// Returns a copy of the measurement.
        /// </summary>
        public new GMeasData GetTypedItem()
        {
            return new GMeasData(this);
        }

        public GMeasData Clone()
        {
            return new GMeasData(this);
        }

        public GMeasData Copy()
        {
            return new GMeasData(this);
        }

        public override GDataObject CreateInstance()
        {
            return GetTypedItem();
        }

        #endregion

        #region ids

        /// <summary>
        /// Id of the target point.
        /// </summary>
        public GPntId GetId() { return PntId(); }
        public GPntId GetPntId() { return PntId(); }
        public GPntId GetPointId() { return PntId(); }
        public GPntId GetTarget() { return PntId(); }
        public void SetPointId(GPntId id) { SetPntId(id); }

        /// <summary>
        /// Id of the station the measurement was taken from.
        /// </summary>
        public GPntId GetStationId() { return _stationId; }
        public GPntId GetStation() { return _stationId; }
        public void SetStationId(GPntId id) { _stationId = id; }

        /// <summary>
        /// Id of the point the measurement refers to (e.g. the orientation it belongs to).
        /// </summary>
        public GPntId GetReferenceId() { return _referenceId; }
        public void SetReferenceId(GPntId id) { _referenceId = id; }

        #endregion

        #region angles

        public GAngle GetHzAngle() { return _hzAngle; }
        public GAngle GetHz() { return _hzAngle; }
        public GAngle GetDirection() { return _hzAngle; }
        public GAngle GetHorizontalAngle() { return _hzAngle; }
        public GAngle GetHzDirection() { return _hzAngle; }
        public bool HasHzAngle() { return _hzAngle.IsSet(); }
        public bool HasDirection() { return _hzAngle.IsSet(); }
        public bool HasHorizontalAngle() { return _hzAngle.IsSet(); }
        public bool HasHz() { return _hzAngle.IsSet(); }
        public void SetHzAngle(GAngle a) { _hzAngle = a; }
        public void SetDirection(GAngle a) { _hzAngle = a; }
        public void SetHorizontalAngle(GAngle a) { _hzAngle = a; }
        public void ClearHorizontalAngle() { _hzAngle = default(GAngle); }

        public GAngle GetZAngle() { return _zAngle; }
        public GAngle GetZenithAngle() { return _zAngle; }
        public GAngle GetZenith() { return _zAngle; }
        public GAngle GetVAngle() { return _zAngle; }
        public GAngle GetVDirection() { return _zAngle; }
        public bool HasZAngle() { return _zAngle.IsSet(); }
        public bool HasZenithAngle() { return _zAngle.IsSet(); }
        public bool HasZenith() { return _zAngle.IsSet(); }
        public bool HasVAngle() { return _zAngle.IsSet(); }
        /// <summary>
        /// True when the horizontal or the zenith angle of the measurement is not set
        /// (AppHost.MeasurementConverter.ReportMissingAngles).
        /// </summary>
        public bool HasMissingAngles() { return !_hzAngle.IsSet() || !_zAngle.IsSet(); }
        public void SetZAngle(GAngle a) { _zAngle = a; }
        public void SetZenithAngle(GAngle a) { _zAngle = a; }
        public void SetVerticalAngle(GAngle a) { _zAngle = a; }
        public void ClearZenith() { _zAngle = default(GAngle); }

        public FaceOrientation GetFace() { return _face; }
        public FaceOrientation GetFaceOrientation() { return _face; }
        public void SetFace(FaceOrientation face) { _face = face; }

        #endregion

        #region distances

        /// <summary>
        /// The distance as measured: slope or horizontal (see IsSlopeDistance).
        /// </summary>
        public GDistance GetDistance() { return _distance; }
        public double GetDistanceValue() { return _distance.GetValue(); }
        public bool HasDistance() { return _distance.IsReady(); }
        public bool IsDistance() { return _distance.IsReady(); }
        public bool IsDistancePresent() { return _distance.IsReady(); }
        public void SetDistance(GDistance d) { _distance = d; }
        public void SetDist(GDistance d) { _distance = d; }
        public void ClearDistance() { _distance = default(GDistance); }

        public GDistance Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        /// <summary>
        /// True when the distance was measured along the slope.
        /// </summary>
        public bool IsSlopeDistance()
        {
            return _distance.IsReady() && _distance.HasSlope();
        }

        public bool HasSlopeDistance
        {
            get { return IsSlopeDistance(); }
        }

        public bool IsSlopePresent()
        {
            return IsSlopeDistance();
        }

        public DistanceKind GetDistanceType()
        {
            return IsSlopeDistance() ? DistanceKind.DST_SLOPE : DistanceKind.DST_HORIZONTAL;
        }

        /// <summary>
        /// Marks the distance as a slope or a horizontal distance, keeping its value.
        /// </summary>
        public void SetDistanceType(DistanceKind kind)
        {
            if (_distance.IsReady())
            {
                _distance = new GDistance(_distance, kind == DistanceKind.DST_SLOPE ? GDistance.DistAttributes.Slope : GDistance.DistAttributes.None);
            }
        }

        /// <summary>
        /// Horizontal distance: the distance itself, or the slope distance reduced with the zenith
        /// angle (d * sin z). Unset when a slope distance has no zenith angle.
        /// </summary>
        public GDistance GetHorizontalDistance()
        {
            if (!_distance.IsReady())
            {
                return default(GDistance);
            }
            if (!_distance.HasSlope())
            {
                return _distance;
            }
            if (!_zAngle.IsSet())
            {
                return default(GDistance);
            }
            return new GDistance(_distance.GetValue() * Math.Sin(_zAngle.GetValue()));
        }

        public bool HasHorizontalDistance()
        {
            return GetHorizontalDistance().IsReady();
        }

        public void SetHorizontalDistance(GDistance d)
        {
            _distance = new GDistance(d, GDistance.DistAttributes.None);
        }

        /// <summary>
        /// Vertical distance: the slope distance times the cosine of the zenith angle (a horizontal
        /// distance d gives d / tan z). Unset without a distance or without a zenith angle.
        /// </summary>
        public GDistance GetVerticalDistance()
        {
            GDistance slope = GetSlopeDistance();
            if (!slope.IsReady() || !_zAngle.IsSet())
            {
                return default(GDistance);
            }
            return new GDistance(slope.GetValue() * Math.Cos(_zAngle.GetValue()));
        }

        /// <summary>
        /// Slope distance: the distance itself, or the horizontal distance divided by sin z.
        /// Unset when a horizontal distance has no usable zenith angle.
        /// </summary>
        public GDistance GetSlopeDistance()
        {
            if (!_distance.IsReady())
            {
                return default(GDistance);
            }
            if (_distance.HasSlope())
            {
                return _distance;
            }
            if (!_zAngle.IsSet() || MathUtil.IsNearZero(Math.Sin(_zAngle.GetValue()), 1e-12))
            {
                return default(GDistance);
            }
            return new GDistance(_distance.GetValue() / Math.Sin(_zAngle.GetValue()), GDistance.DistAttributes.Slope);
        }

        public void SetSlopeDistance(GDistance d)
        {
            _distance = new GDistance(d, GDistance.DistAttributes.Slope);
        }

        #endregion

        #region heights

        public GHeight GetHeightDifference() { return _heightDifference; }
        public GHeight GetHeightDiff() { return _heightDifference; }
        public bool HasHeightDifference() { return _heightDifference.IsReady(); }
        public bool HasHeightDiff() { return _heightDifference.IsReady(); }
        public void SetHeightDifference(GHeight h) { _heightDifference = h; }
        public void ClearHeightDifference() { _heightDifference = default(GHeight); }

        /// <summary>
        /// Height difference from the station mark to the target mark computed from the slope
        /// distance and zenith angle: s * cos z + instrument height - target height (missing
        /// heights count 0). Without slope distance and zenith angle the stored height difference.
        /// </summary>
        public GHeight GetComputedHeightDifference()
        {
            GDistance slope = GetSlopeDistance();
            if (!slope.IsReady() || !_zAngle.IsSet())
            {
                return _heightDifference;
            }
            double dh = slope.GetValue() * Math.Cos(_zAngle.GetValue());
            if (_instrumentHeight.IsReady())
            {
                dh += _instrumentHeight.GetValue();
            }
            if (_targetHeight.IsReady())
            {
                dh -= _targetHeight.GetValue();
            }
            return new GHeight(dh);
        }

        public GHeight GetInstrumentHeight() { return _instrumentHeight; }
        public GHeight GetHeightAboveMark() { return _instrumentHeight; }
        public GHeight GetStationHeight() { return _instrumentHeight; }
        public bool HasInstrumentHeight() { return _instrumentHeight.IsReady(); }
        public bool IsInstrumentHeightSet() { return _instrumentHeight.IsReady(); }
        public void SetInstrumentHeight(GHeight h) { _instrumentHeight = h; }
        public void SetInstHeight(GHeight h) { _instrumentHeight = h; }

        /// <summary>
        /// Height of the target (signal) above the target mark.
        /// </summary>
        public GHeight GetTargetHeight() { return _targetHeight; }
        public GHeight GetHeight() { return _targetHeight; }
        public GHeight GetSignalHeight() { return _targetHeight; }
        public GHeight GetTargetPointHeight() { return _targetHeight; }
        public bool HasHeight() { return _targetHeight.IsReady(); }
        public bool HasTargetHeight() { return _targetHeight.IsReady(); }
        public bool HasSignalHeight() { return _targetHeight.IsReady(); }
        public void SetTargetHeight(GHeight h) { _targetHeight = h; }
        public void SetHeight(GHeight h) { _targetHeight = h; }
        public void SetSignalHeight(GHeight h) { _targetHeight = h; }
        public void ClearHeight() { _targetHeight = default(GHeight); }

        /// <summary>
        /// True when any height value (height difference, instrument or target height) is set.
        /// </summary>
        public bool HasHeightData()
        {
            return _heightDifference.IsReady() || _instrumentHeight.IsReady() || _targetHeight.IsReady();
        }

        #endregion

        #region offsets

        public GDistance GetOffsetLongitudinal() { return _offsetLongitudinal; }
        public GDistance GetOffsetTransverse() { return _offsetTransverse; }
        public GDistance GetOffsetVertical() { return _offsetVertical; }
        public void SetOffsetLongitudinal(GDistance d) { _offsetLongitudinal = d; }
        public void SetOffsetTransverse(GDistance d) { _offsetTransverse = d; }
        public void SetOffsetVertical(GDistance d) { _offsetVertical = d; }

        /// <summary>
        /// Horizontal offset: the transverse offset.
        /// </summary>
        public GDistance GetOffsetXY() { return _offsetTransverse; }
        public void SetOffsetXY(GDistance d) { _offsetTransverse = d; }

        /// <summary>
        /// Vertical offset.
        /// </summary>
        public GDistance GetOffsetZ() { return _offsetVertical; }
        public void SetOffsetZ(GDistance d) { _offsetVertical = d; }

        /// <summary>
        /// The offset of the measurement as one value (the expression variable of FormulaEvaluator): the transverse
        /// (horizontal) offset, as GetOffsetXY.
        /// </summary>
        public GDistance GetOffset() { return _offsetTransverse; }

        public bool HasOffset()
        {
            return _offsetLongitudinal.IsReady() || _offsetTransverse.IsReady() || _offsetVertical.IsReady();
        }

        public GDistance GetOrthogonalRad() { return _orthogonalRad; }
        public GDistance GetOrthogonalPerp() { return _orthogonalPerp; }
        public bool HasOrthogonalRad() { return _orthogonalRad.IsReady(); }
        public bool HasOrthogonalPerp() { return _orthogonalPerp.IsReady(); }
        public void SetOrthogonalRad(GDistance d) { _orthogonalRad = d; }
        public void SetOrthogonalPerp(GDistance d) { _orthogonalPerp = d; }

        #endregion

        #region weights

        public GWeight GetHzWeight() { return _hzWeight; }
        public GWeight GetZWeight() { return _zWeight; }
        public GWeight GetZenithWeight() { return _zWeight; }
        public GWeight GetDistanceWeight() { return _distanceWeight; }
        public GWeight GetHeightWeight() { return _heightWeight; }
        public void SetHzWeight(GWeight w) { _hzWeight = w; }
        public void SetZWeight(GWeight w) { _zWeight = w; }
        public void SetZenithWeight(GWeight w) { _zWeight = w; }
        public void SetDistanceWeight(GWeight w) { _distanceWeight = w; }
        public void SetHeightWeight(GWeight w) { _heightWeight = w; }

        public GWeight HzAngleWeight
        {
            get { return _hzWeight; }
            set { _hzWeight = value; }
        }

        public GWeight ZAngleWeight
        {
            get { return _zWeight; }
            set { _zWeight = value; }
        }

        public GWeight DistWeight
        {
            get { return _distanceWeight; }
            set { _distanceWeight = value; }
        }

        public GWeight HeightDifferenceWeight
        {
            get { return _heightWeight; }
            set { _heightWeight = value; }
        }

        #endregion

        #region point data

        public GPntPrec GetPrecision() { return _precision; }
        public void SetPrecision(GPntPrec precision) { _precision = precision; }

        public void SetCode(GPntCode code) { SetPntCode(code); }
        public void SetPointCode(GPntCode code) { SetPntCode(code); }

        public bool HasCode()
        {
            return GetCode().IsDefined();
        }

        /// <summary>
        /// Kind of the measurement: polar, orthogonal or levelling.
        /// </summary>
        public Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes GetMeasKind() { return _measKind; }
        public void SetMeasKind(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes kind) { _measKind = kind; }

        // The parts of a measurement in the order of its form fields (FormCardField FORMMEAS_HZ,
        // FORMMEAS_Z, FORMMEAS_D, FORMMEAS_DH, FORMMEAS_SIG).
        public bool HasPartA() { return HasHzAngle(); }
        public bool HasPartB() { return HasZAngle(); }
        public bool HasPartC() { return HasDistance(); }
        public bool HasPartD() { return HasHeightDifference(); }
        public bool HasPartE() { return HasTargetHeight(); }

        public bool IsControlPoint() { return _controlPoint; }
        public void SetControlPoint(bool value) { _controlPoint = value; }
        public void SetIsControlPoint(bool value) { _controlPoint = value; }

        /// <summary>
        /// True when the measurement is left out of computations (disabled).
        /// </summary>
        public bool IsExcluded()
        {
            return !IsEnabled();
        }

        public bool IsAttributeSet(DataObjectAttributes attrib)
        {
            return HasAttribute(attrib);
        }

        public void ClearAttribute(DataObjectAttributes attrib)
        {
            RemoveAttribute(attrib);
        }

        public void ResetAttributes(DataObjectAttributes attrib)
        {
            RemoveAttribute(attrib);
        }

        public bool IsOrientation()
        {
            return HasAttribute(DataObjectAttributes.Orientation);
        }

        /// <summary>
        /// True when the measurement holds any observed value.
        /// </summary>
        public bool IsMeasurement()
        {
            return HasHzAngle() || HasZAngle() || HasDistance() || HasHeightDifference();
        }

        public bool IsEmpty()
        {
            return !IsMeasurement();
        }

        #endregion

        #region levelling readings

        // Staff readings of a levelling measurement: back, forward and side (intermediate).
        public GHeight GetLevellingBack() { return _levellingBack; }
        public GHeight GetLevelingBack() { return _levellingBack; }
        public bool HasLevelingBack() { return _levellingBack.IsReady(); }
        public bool HasLevelingForward() { return _levellingForward.IsReady(); }
        public bool HasLevelingSide() { return _levellingSide.IsReady(); }
        public bool HasLevellingBack() { return _levellingBack.IsReady(); }
        public void SetLevellingBack(GHeight h) { _levellingBack = h; }
        public GHeight GetLevellingFwd() { return _levellingForward; }
        public GHeight GetLevellingForward() { return _levellingForward; }
        public GHeight GetLevelingForward() { return _levellingForward; }
        public bool HasLevellingForward() { return _levellingForward.IsReady(); }
        public void SetLevellingForward(GHeight h) { _levellingForward = h; }
        public GHeight GetLevellingSide() { return _levellingSide; }
        public GHeight GetLevelingSide() { return _levellingSide; }
        public bool HasLevellingSide() { return _levellingSide.IsReady(); }
        public void SetLevellingSide(GHeight h) { _levellingSide = h; }

        #endregion
    }
}
