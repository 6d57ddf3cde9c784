using System;
using System.Globalization;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// One position of a point: the planar coordinates A, B, C (X, Y, Z), the geographic
    /// coordinates D, E, F (B, L, H), the precision code and the origin code. A geometry remembers
    /// which of its parts were changed since the flags were last reset.
    /// </summary>
    [Serializable]
    public sealed class GPntGeometry : IPointGeometryView
    {
        /// <summary>
        /// How a new geometry starts: empty, or as a geographic geometry.
        /// </summary>
        public enum CreationFlags
        {
            None = 0,
            Empty = None,
            Default = None,
            Undefined = None,
            Cartesian = None,
            Geographic,
            ZeroData
        }

        /// <summary>
        /// The precision (decimal places, GPntPrec) a new empty geometry starts with.
        /// </summary>
        public enum Precision
        {
            Tenth = 1
        }

        private GCoordinate _a = new GCoordinate(GCoordinate.CoordinateType.TypeX);
        private GCoordinate _b = new GCoordinate(GCoordinate.CoordinateType.TypeY);
        private GCoordinate _c = new GCoordinate(GCoordinate.CoordinateType.TypeZ);
        private GCoordinate _d = new GCoordinate(GCoordinate.CoordinateType.TypeB);
        private GCoordinate _e = new GCoordinate(GCoordinate.CoordinateType.TypeL);
        private GCoordinate _f = new GCoordinate(GCoordinate.CoordinateType.TypeH);
        private GPntPrec _precision;
        private GWeight _weight;
        private GPntOrigin _origin;
        private readonly bool _geographic;
        private bool _coordinateChanged;
        private bool _precisionChanged;
        private bool _originChanged;

        public GPntGeometry() : this(CreationFlags.Empty)
        {
        }

        /// <summary>
        /// An empty geometry with the given precision.
        /// </summary>
        public GPntGeometry(Precision precision) : this(CreationFlags.Empty)
        {
            _precision = new GPntPrec((int)precision);
        }

        /// <summary>
        /// ZeroData starts with all planar coordinates at 0.
        /// </summary>
        public GPntGeometry(CreationFlags flags)
        {
            _geographic = flags == CreationFlags.Geographic;
            if (flags == CreationFlags.ZeroData)
            {
                _a = new GCoordinate(GCoordinate.CoordinateType.TypeX, 0d);
                _b = new GCoordinate(GCoordinate.CoordinateType.TypeY, 0d);
                _c = new GCoordinate(GCoordinate.CoordinateType.TypeZ, 0d);
            }
        }

        /// <summary>
        /// A geometry with the given planar coordinates.
        /// </summary>
        public GPntGeometry(double x, double y, double z) : this(CreationFlags.Empty)
        {
            setX(x);
            setY(y);
            setZ(z);
        }

        private GPntGeometry(GPntGeometry other)
        {
            _a = other._a;
            _b = other._b;
            _c = other._c;
            _d = other._d;
            _e = other._e;
            _f = other._f;
            _precision = other._precision;
            _weight = other._weight;
            _origin = other._origin;
            _geographic = other._geographic;
            _coordinateChanged = other._coordinateChanged;
            _precisionChanged = other._precisionChanged;
            _originChanged = other._originChanged;
        }

        /// <summary>
        /// Returns a copy of the geometry.
        /// </summary>
        public GPntGeometry GetTypedItem()
        {
            return new GPntGeometry(this);
        }

        public bool IsGeographic()
        {
            return _geographic;
        }

        #region coordinates

        public GCoordinate GetCoordinateA() { return _a; }
        public GCoordinate GetCoordinateB() { return _b; }
        public GCoordinate GetCoordinateC() { return _c; }
        public GCoordinate GetCoordinateD() { return _d; }
        public GCoordinate GetCoordinateE() { return _e; }
        public GCoordinate GetCoordinateF() { return _f; }

        public bool HasCoordinateA() { return _a.HasValue(); }
        public bool HasCoordinateB() { return _b.HasValue(); }
        public bool HasX() { return _a.HasValue(); }
        public bool HasY() { return _b.HasValue(); }

        /// <summary>
        /// True when the height (coordinate C) is set.
        /// </summary>
        public bool HasCoordinateC() { return _c.HasValue(); }

        public bool HasCoordinateD() { return _d.HasValue(); }

        // The view interface (IPointGeometryView, as IFullPointRecord) names the presence of X, Y and
        // geographic B under these names.
        public bool IsPntOriginCode() { return _a.HasValue(); }
        public bool IsPntOriginMeasurement() { return _b.HasValue(); }
        public bool IsPntOriginCalculated() { return _d.HasValue(); }

        /// <summary>
        /// True when the geographic longitude (coordinate E) is set.
        /// </summary>
        public bool HasCode() { return _e.HasValue(); }

        /// <summary>
        /// True when the geographic height (coordinate F) is set.
        /// </summary>
        public bool HasNote() { return _f.HasValue(); }

        public void SetCoordinateA(GCoordinate c) { _a = c; _coordinateChanged = true; }
        public void SetCoordinateB(GCoordinate c) { _b = c; _coordinateChanged = true; }
        public void SetCoordinateC(GCoordinate c) { _c = c; _coordinateChanged = true; }
        public void SetCoordinateD(GCoordinate c) { _d = c; _coordinateChanged = true; }
        public void SetCoordinateE(GCoordinate c) { _e = c; _coordinateChanged = true; }
        public void SetCoordinateF(GCoordinate c) { _f = c; _coordinateChanged = true; }

        public void SetX(GCoordinate c) { SetCoordinateA(c); }
        public void SetY(GCoordinate c) { SetCoordinateB(c); }
        public void SetZ(GCoordinate c) { SetCoordinateC(c); }
        public void _setCoordinateX(GCoordinate c) { SetCoordinateA(c); }
        public void _setCoordinateY(GCoordinate c) { SetCoordinateB(c); }
        public void _setCoordinateZ(GCoordinate c) { SetCoordinateC(c); }
        public void SetB(GCoordinate c) { SetCoordinateD(c); }
        public void SetL(GCoordinate c) { SetCoordinateE(c); }
        public void SetH(GCoordinate c) { SetCoordinateF(c); }

        public void setX(double x) { SetCoordinateA(new GCoordinate(GCoordinate.CoordinateType.TypeX, x)); }
        public void setY(double y) { SetCoordinateB(new GCoordinate(GCoordinate.CoordinateType.TypeY, y)); }

        /// <summary>
        /// Sets the height; null clears it.
        /// </summary>
        public void setZ(double? z)
        {
            SetCoordinateC(z.HasValue ? new GCoordinate(GCoordinate.CoordinateType.TypeZ, z.Value) : new GCoordinate(GCoordinate.CoordinateType.TypeZ));
        }

        /// <summary>
        /// The geographic (ellipsoidal) height: coordinate F, beside latitude D and longitude E.
        /// </summary>
        public void setHeight(double h) { SetCoordinateF(new GCoordinate(GCoordinate.CoordinateType.TypeH, h)); }
        public void SetXValue(double x) { setX(x); }
        public void SetYValue(double y) { setY(y); }
        public void SetZValue(double z) { setZ(z); }
        public void setLatitude(double b) { SetCoordinateD(new GCoordinate(GCoordinate.CoordinateType.TypeB, b)); }
        public void setLongitude(double l) { SetCoordinateE(new GCoordinate(GCoordinate.CoordinateType.TypeL, l)); }

        /// <summary>
        /// Latitude (phi): the geographic coordinate D.
        /// </summary>
        public GCoordinate getPhi() { return _d; }
        public void setPhi(GCoordinate b) { SetCoordinateD(b); }

        public void ClearCoordinateA() { SetCoordinateA(new GCoordinate(GCoordinate.CoordinateType.TypeX)); }
        public void ClearCoordinateB() { SetCoordinateB(new GCoordinate(GCoordinate.CoordinateType.TypeY)); }
        public void ClearCoordinateC() { SetCoordinateC(new GCoordinate(GCoordinate.CoordinateType.TypeZ)); }
        public void ClearX() { ClearCoordinateA(); }
        public void ClearY() { ClearCoordinateB(); }
        public void ClearZ() { ClearCoordinateC(); }
        public void ClearHeight() { ClearCoordinateC(); }

        /// <summary>
        /// Clears the planar position (X and Y).
        /// </summary>
        public void ClearPosition()
        {
            ClearCoordinateA();
            ClearCoordinateB();
        }

        /// <summary>
        /// Clears all coordinates.
        /// </summary>
        public void Clear()
        {
            ClearPosition();
            ClearCoordinateC();
            SetCoordinateD(new GCoordinate(GCoordinate.CoordinateType.TypeB));
            SetCoordinateE(new GCoordinate(GCoordinate.CoordinateType.TypeL));
            SetCoordinateF(new GCoordinate(GCoordinate.CoordinateType.TypeH));
        }

        /// <summary>
        /// Clears all coordinates, the precision and the origin.
        /// </summary>
        public void ClearAll()
        {
            Clear();
            ClearPrecision();
            SetOrigin(default(GPntOrigin));
        }

        public void Reset()
        {
            ClearAll();
        }

        #endregion

        #region state

        /// <summary>
        /// True when the planar position (X and Y) is known.
        /// </summary>
        public bool IsFixed()
        {
            return _a.HasValue() && _b.HasValue();
        }

        /// <summary>
        /// True when the height (Z) is known: the callers test a height with it (SlopeTask,
        /// LambertConicTransform, "IsFixed() || IsFree()" for a position or a height).
        /// </summary>
        public bool IsFree()
        {
            return _c.HasValue();
        }

        public bool IsValid()
        {
            return IsFixed();
        }

        /// <summary>
        /// True when X, Y and Z are known.
        /// </summary>
        public bool IsComplete()
        {
            return IsFixed() && _c.HasValue();
        }

        /// <summary>
        /// True when any coordinate is set.
        /// </summary>
        public bool IsReady()
        {
            return _a.HasValue() || _b.HasValue() || _c.HasValue() || _d.HasValue() || _e.HasValue() || _f.HasValue();
        }

        #endregion

        #region precision, origin and flags

        public GPntPrec GetPrecision() { return _precision; }

        public void SetPrecision(GPntPrec precision)
        {
            _precision = precision;
            _precisionChanged = true;
        }

        public void ClearPrecision()
        {
            SetPrecision(default(GPntPrec));
        }

        /// <summary>
        /// True when the precision code is set.
        /// </summary>
        public bool HasType() { return _precision.HasValue(); }

        public GPntOrigin GetOrigin() { return _origin; }

        /// <summary>
        /// Weight of the position in adjustments.
        /// </summary>
        public GWeight GetWeight() { return _weight; }
        public void SetWeight(GWeight weight) { _weight = weight; }

        public void SetOrigin(GPntOrigin origin)
        {
            _origin = origin;
            _originChanged = true;
        }

        public void setOrigin(GPntOrigin origin) { SetOrigin(origin); }

        public bool IsCoordinateChanged() { return _coordinateChanged; }
        public bool IsPrecisionChanged() { return _precisionChanged; }
        public bool IsOriginChanged() { return _originChanged; }

        public void ResetCoordinateFlag() { _coordinateChanged = false; }
        public void ResetPrecisionFlag() { _precisionChanged = false; }
        public void ResetOriginFlag() { _originChanged = false; }
        public void ResetGeographicCoordinate() { ResetCoordinateFlag(); }
        public void ResetGeographicPrecision() { ResetPrecisionFlag(); }
        public void ResetGeographicOrigin() { ResetOriginFlag(); }

        #endregion

        /// <summary>
        /// Label of the geometry at an index: its name, or, for an unnamed geometry, the geometry
        /// prefix followed by the index counted from 1 (the form GDataSource.ParseIndex reads back).
        /// </summary>
        public static string FormatGeometryName(string name, int index)
        {
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            return CacheDecoder.LookupString(1405708524) + (index + 1).ToString(CultureInfo.InvariantCulture);
        }

        public GPntGeometry GetGeometry()
        {
            return this;
        }

        /// <summary>
        /// True when both views hold the same coordinates, precision and origin.
        /// </summary>
        public bool Equals(IPointGeometryView other)
        {
            if (other == null)
            {
                return false;
            }
            return _a.Equals(other.GetCoordinateA()) && _b.Equals(other.GetCoordinateB()) && _c.Equals(other.GetCoordinateC())
                && _d.Equals(other.GetCoordinateD()) && _e.Equals(other.GetCoordinateE()) && _f.Equals(other.GetCoordinateF())
                && _precision.Equals(other.GetPrecision()) && _origin.Equals(other.GetOrigin());
        }

        /// <summary>
        /// The coordinates as text, for logs: X Y Z, or B L H for a geographic geometry.
        /// </summary>
        public string GetInfoText()
        {
            if (_geographic)
            {
                return Text(_d) + " " + Text(_e) + " " + Text(_f);
            }
            return Text(_a) + " " + Text(_b) + " " + Text(_c);
        }

        private static string Text(GCoordinate c)
        {
            return c.HasValue() ? c.RequireValue().ToString(CultureInfo.InvariantCulture) : "-";
        }

        public override string ToString()
        {
            return GetInfoText();
        }
    }
}
