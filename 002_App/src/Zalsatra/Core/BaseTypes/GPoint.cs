using System;
using System.Collections;
using System.Collections.Generic;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Point coordinates and related data
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{ToStringDebug()}")]
    public sealed partial class GPoint : GDataObject, IFullPointRecord, IPointData, IValueHolder<GPoint>
    {
        /// <summary>
        /// Called by GetCount when the active index is still negative, with that index, before it
        /// is returned unchanged.
        /// </summary>
        public delegate void GeometryIndexChangedHandler(GPoint p, int index);

        /// <summary>
        /// How the id of a point was given (see GPntId.GetKind): a text id, a reserved (special) id,
        /// an id without zone number, or a full numeric id.
        /// </summary>
        public enum GFillIdMethod
        {
            Random = 0,
            Pph,
            Gis,
            Sci
        }
        /// <summary>
        /// Static and shared by every point; null means GetCount reports nothing.
        /// </summary>
        public static GeometryIndexChangedHandler NeverGetActiveGeometry = null;

        #region attributes
        /// <summary>
        ///  primary cartographic geometry; 
        /// null otherwise
        /// </summary>
        private GPntGeometry _primaryGeometry;

        /// <summary>
        /// secondary cartographic geometry (if available); 
        /// null otherwise
        /// </summary>
        private GPntGeometry _secondaryGeometry;

        /// <summary>
        /// geographical geometry (if available); 
        /// null otherwise
        /// </summary>
        private GPntGeometry _geographicGeometry;

        /// <summary>
        /// Zpmz referential number
        /// </summary>
        private GZoneNumber _zpmz;

        /// <summary>
        ///  cadastre the point is located in
        /// </summary>
        private GCadastreNo _cadastreNo;

        /// <summary>
        /// resolver converting between projected and geographic geometries
        /// </summary>
        private static IGeometryResolver _geometryResolver;

        /// <summary>
        /// comparer - sorts points
        /// </summary>
        private static IComparer _comparisonInfo;

        /// <summary>
        /// extended info about the point
        /// </summary>
        private ExtendedInfo _extendedInfo;

        /// <summary>
        /// index of active geometry (i.e. primary/secondary/geographic 0/1/2)
        /// </summary>
        private int _activeGeometryIndex = InvalidGeometryIndex;
        #endregion

        #region construction
        /// <summary>
        /// Default constructor
        /// </summary>
        public GPoint(CreationOptions creationFlags = CreationOptions.None) : base(creationFlags)
        {
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public GPoint(GPoint gpnt) : base(gpnt)
        {
            // Zone and cadastre numbers are value types, so assigning them here leaves the copy
            // independent of the source.
            SetZoneNumber(gpnt.GetZpmzNo());
            SetCadastreNo(gpnt.GetCadastreNo());
            _activeGeometryIndex = gpnt._activeGeometryIndex;
            // Extended info is copied through Clone so edits to the copy's extra heights do not
            // reach the source point.
            if (gpnt._getExtendedInfo() != null && gpnt._getExtendedInfo() != null)
            {
                _setExtendedInfo(gpnt._getExtendedInfo().Clone());
            }

            // Each present geometry is duplicated with GetTypedItem; absent ones stay null, so
            // HasPoint and IsGeographicDefined give the same answers on the copy as on the source.
            if (gpnt._primaryGeometry != null)
                _primaryGeometry = gpnt._primaryGeometry.GetTypedItem();
            if (gpnt._secondaryGeometry != null)
                _secondaryGeometry = gpnt._secondaryGeometry.GetTypedItem();
            if (gpnt._geographicGeometry != null)
                _geographicGeometry = gpnt._geographicGeometry.GetTypedItem();
        }

        /// <summary>
        /// Constructor from MeasData object
        /// </summary>
        public GPoint(GMeasData gmeas) : base(gmeas)
        { }

        #endregion

        #region constants
        /// <summary>
        /// Valid geometry indexes run from 0 to GeometryCount - 1; ValidateGeometryIndex and
        /// HasItem check against this bound.
        /// </summary>
        public static readonly int GeometryCount = 3;
        public static readonly int GCoordinate_2D = 2;
        /// <summary>
        /// Upper bound for the indexes accepted by GetExtendedInfo and SetExtendedInfoAt.
        /// </summary>
        public static readonly int ExtendedInfoCount = 4;

        /// <summary>
        /// invalid index 
        /// </summary>
        public static readonly int InvalidGeometryIndex = -1;

        /// <summary>
        /// These three match PrimaryGeometryIndex, SecondaryGeometryIndex and
        /// GeographicGeometryIndex; keep both sets equal, since GetGeometryAt and SetGeometryAt
        /// compare against this set.
        /// </summary>
        public static readonly int PrimaryIndex = 0;
        public static readonly int SecondaryIndex = 1;
        public static readonly int GeographicIndex = 2;

        /// <summary>
        /// index of primary geometry
        /// </summary>
        public static readonly int PrimaryGeometryIndex = 0;

        /// <summary>
        /// index of secondary geometry
        /// </summary>
        public static readonly int SecondaryGeometryIndex = 1;

        /// <summary>
        /// index of geographical geometry
        /// </summary>
        public static readonly int GeographicGeometryIndex = 2;
        #endregion

        #region properties

        /// <summary>
        /// return zpmz number
        /// </summary>
        public GZoneNumber GetZpmzNo()
        {
            return _zpmz;
        }

        /// <summary>
        /// set zpmz number
        /// </summary>
        public void SetZoneNumber(GZoneNumber zpmz)
        {
            _zpmz = zpmz;
        }

        /// <summary>
        /// return cadastre number
        /// </summary>
        public GCadastreNo GetCadastreNo()
        {
            return _cadastreNo;
        }

        /// <summary>
        /// set cadastre number
        /// </summary>
        public void SetCadastreNo(GCadastreNo cadastreNo)
        {
            _cadastreNo = cadastreNo;
        }

        /// <summary>
        /// returns index of active geometry
        /// </summary>
        public int GetCount()
        {
            // A point starts with InvalidGeometryIndex, so a point whose index was never set
            // reaches this branch.
            if (_activeGeometryIndex < 0)
            {
                NeverGetActiveGeometry?.Invoke(this, _activeGeometryIndex);
            }
            // The raw index is returned, even a negative one; GetGeometryAt maps it to primary.
            return _activeGeometryIndex;
        }

        /// <summary>
        /// sets index of active geometry
        /// </summary>
        public void SetActiveGeometryIndex(int index)
        {
            _activeGeometryIndex = index;
        }

        /// <summary>
        /// Static resolver shared by all points; ResolveGeographicGeometry calls it without a null
        /// check, so it must be set before any point with the geographic position attribute is
        /// read.
        /// </summary>
        public static IGeometryResolver GetGeometryResolver()
        {
            return _geometryResolver;
        }

        public static void SetGeometryResolver(IGeometryResolver resolver)
        {
            _geometryResolver = resolver;
        }

        /// <summary>
        /// Static comparer used by CompareTo; while it is null every comparison returns 0.
        /// </summary>
        public static IComparer GetComparer()
        {
            return _comparisonInfo;
        }

        public static void SetComparer(IComparer info)
        {
            _comparisonInfo = info;
        }

        private ExtendedInfo _getExtendedInfo()
        {
            return _extendedInfo;
        }

        private void _setExtendedInfo(ExtendedInfo info)
        {
            _extendedInfo = info;
        }

        /// <summary>
        /// Returns count of present geometries
        /// </summary>
        public int GetHighestGeometryIndex()
        {
            // Counts by the highest slot present, not by how many are present: a point with only a
            // geographic geometry returns 3.
            if (_geographicGeometry != null)
                return 3;
            if (_secondaryGeometry != null)
                return 2;
            if (_primaryGeometry != null)
                return 1;
            return 0;
        }
        #endregion

        #region properties redirected to active geometry
        /// <summary>
        /// Returns precision of active geometry
        /// </summary>
        public GPntPrec GetPrecision()
        {
            return GetActiveGeometry().GetPrecision();
        }
        /// <summary>
        /// Sets precision of active geometry
        /// </summary>
        public void SetPrecision(GPntPrec precAG)
        {
            GetActiveGeometry().SetPrecision(precAG);
        }

        /// <summary>
        /// Returns origin of primary geometry
        /// </summary>
        public GPntOrigin GetOrigin()
        {
            return GetPrimaryGeometry().GetOrigin();
        }

        /// <summary>
        /// Sets origin of primary geometry
        /// </summary>
        public void SetOrigin(GPntOrigin originAG)
        {
            GetPrimaryGeometry().SetOrigin(originAG);
        }

        /// <summary>
        /// get primary geometry for manipulation;
        /// for points with geographic position it is resolved from the geographic geometry
        /// </summary>
        public GPntGeometry GetPrimaryGeometry()
        {
            // Never returns null; a missing primary is created empty and stored, so merely reading
            // adds a primary geometry to the point.
            if (_primaryGeometry == null)
            {
                _primaryGeometry = new GPntGeometry(GPntGeometry.CreationFlags.Empty);
            }

            // For points with the geographic position attribute the primary is recomputed from the
            // geographic geometry on every read, so direct edits to it can be replaced on the next
            // call.
            if (this.HasInfo())
            {
                GPoint.ResolveGeographicGeometry(this);
            }
            return _primaryGeometry;
        }

        /// <summary>
        /// Sets primary geometry
        /// </summary>
        public void SetPrimaryGeometry(GPntGeometry geom)
        {
            _primaryGeometry = geom;
        }

        /// <summary>
        /// get secondary geometry for manipulation 
        /// If non-present, empty geometry is set and returned
        /// </summary>
        public GPntGeometry GetSecondaryGeometry()
        {
            // Reading creates and stores an empty secondary geometry, so afterwards
            // _secondaryGeometry is never null while HasPoint can still be false.
            if (_secondaryGeometry == null)
            {
                _secondaryGeometry = new GPntGeometry(GPntGeometry.CreationFlags.Empty);
            }
            return _secondaryGeometry;
        }

        /// <summary>
        /// Sets secondary geometry
        /// </summary>
        public void SetSecondaryGeometry(GPntGeometry geom)
        {
            _secondaryGeometry = geom;
        }

        /// <summary>
        /// gets geographic geometry. If geometry is not present, new geometry is set and returned.
        /// </summary>
        public GPntGeometry GetGeographicGeometry()
        {
            if (_geographicGeometry == null)
            {
                // Created with the Geographic flag, unlike IFullPointRecord.GetExtendedC, which
                // creates an Empty one.
                _geographicGeometry = new GPntGeometry(GPntGeometry.CreationFlags.Geographic);
            }

            return _geographicGeometry;
        }

        /// <summary>
        /// Sets geographic geometry
        /// </summary>
        public void SetGeographicGeometry(GPntGeometry geom)
        {
            _geographicGeometry = geom;
        }

        /// <summary>
        /// gets geometry decided by _activeGeometryIndex; points with geographic position are resolved first when primary geometry is active
        /// </summary>
        public GPntGeometry GetActiveGeometry()
        {
            // Resolution runs only when the active index resolves to primary; an out-of-range
            // index is logged and treated as primary here.
            if (this.HasInfo() && this.ValidateGeometryIndex(this.GetCount()) == PrimaryIndex) //if primary geometry is active
            {
                GPoint.ResolveGeographicGeometry(this);
            }

            return GetGeometryAt(this.GetCount());
        }

        /// <summary>
        /// gets default (primary) geometry
        /// </summary>
        public GPntGeometry GetDefaultGeometry()
        {
            return GetPrimaryGeometry();
        }

        #endregion

        #region properties redirected to geometry
        /// <summary>
        /// Returns true if coordinate X is present in active geometry
        /// </summary>
        public bool HasCoordinateA()
        {
            return GetActiveGeometry().HasCoordinateA();
        }
        /// <summary>
        /// Returns coordinate X from active geometry
        /// </summary>
        public GCoordinate GetCoordinateA()
        {
            return GetActiveGeometry().GetCoordinateA();
        }
        /// <summary>
        /// Sets coordinate X in default geometry
        /// </summary>
        public void SetX(GCoordinate cX)
        {
            // Setters write to the default (primary) geometry while the getters read the active
            // geometry, so after SetX a getter can return a different value when secondary or
            // geographic is active.
            GetDefaultGeometry()._setCoordinateX(cX);
        }
        /// <summary>
        /// Returns true if coordinate Y is present in active geometry
        /// </summary>
        public bool HasCoordinateB()
        {
            return GetActiveGeometry().HasCoordinateB();
        }
        /// <summary>
        /// Returns coordinate Y from active geometry
        /// </summary>
        public GCoordinate GetCoordinateB()
        {
            return GetActiveGeometry().GetCoordinateB();
        }
        /// <summary>
        /// Sets coordinate Y in default geometry
        /// </summary>
        public void SetY(GCoordinate cY)
        {
            GetDefaultGeometry()._setCoordinateY(cY);
        }
        /// <summary>
        /// Returns true if coordinate Z is present in active geometry
        /// </summary>
        public bool HasCoordinateC()
        {
            return GetActiveGeometry().HasCoordinateC();
        }
        /// <summary>
        /// Returns coordinate Z from active geometry
        /// </summary>
        public GCoordinate GetCoordinateC()
        {
            return GetActiveGeometry().GetCoordinateC();
        }
        /// <summary>
        /// Sets coordinate Z in default geometry
        /// </summary>
        public void SetZ(GCoordinate cZ)
        {
            GetDefaultGeometry()._setCoordinateZ(cZ);
        }

        /// <summary>
        /// Returns true if geometry has defined precision
        /// </summary>
        public bool HasType()
        {
            return this.GetPrecision().HasValue();
        }

        /// <summary>
        /// Returns true if geometry has defined origin
        /// </summary>
        public bool HasArea()
        {
            return this.GetOrigin().HasValue();
        }

        /// <summary>
        /// Returns true if point has cadastre number
        /// </summary>
        public bool HasCadastreNo()
        {
            return GetCadastreNo().IsSet();
        }

        /// <summary>
        /// Returns true if point has Zpmz number
        /// </summary>
        public bool HasZoneNumber()
        {
            return GetZpmzNo().isValid();
        }

        /// <summary>
        /// Returns true if geographic latitude is present
        /// </summary>
        public bool HasCoordinateD()
        {
            // For points with the geographic position attribute the geographic geometry is read
            // directly, and created if missing; otherwise it is first resolved from primary.
            if (HasInfo())
                return GetGeographicGeometry().GetCoordinateD().HasValue();
            TryResolveGeographic();
            if (!IsGeographicDefined())
                return false;
            return GetGeographicGeometry().GetCoordinateD().HasValue();
        }

        /// <summary>
        /// Returns geographic latitude
        /// </summary>
        public GCoordinate GetCoordinateD()
        {
            return GetGeographicGeometry().GetCoordinateD();
        }

        /// <summary>
        /// Returns true if geographic longitude is present
        /// </summary>
        public bool HasCode()
        {
            // Unlike HasCoordinateD, this does not try to resolve the geographic geometry first.
            if (!IsGeographicDefined())
                return false;
            return GetGeographicGeometry().GetCoordinateE().HasValue();
        }

        /// <summary>
        /// Returns geographic longitude
        /// </summary>
        public GCoordinate GetCoordinateE()
        {
            return GetGeographicGeometry().GetCoordinateE();
        }

        /// <summary>
        /// Returns true if geographic height is present
        /// </summary>
        public bool HasNote()
        {
            if (!IsGeographicDefined())
                return false;
            return GetGeographicGeometry().GetCoordinateF().HasValue();
        }

        /// <summary>
        /// Returns geographic height
        /// </summary>
        public GCoordinate GetCoordinateF()
        {
            return GetGeographicGeometry().GetCoordinateF();
        }

        /// <summary>
        /// Geographic Position attribute
        /// </summary>
        public bool HasInfo()
        {
            return HasAttribute(DataObjectAttributes.GeographicPosition);
        }

        /// <summary>
        ///  Sets geographic position on/off
        /// </summary>
        public void SetGeographicPosition(bool yes)
        {
            SetAttribute(DataObjectAttributes.GeographicPosition, yes);
        }

        public bool IsFixed()
        {
            return GetActiveGeometry().IsFixed();
        }

        /// <summary>
        /// True when the active geometry is valid (its planar position is known).
        /// </summary>
        public bool IsValid()
        {
            return GetActiveGeometry().IsValid();
        }

        public bool IsFree()
        {
            return GetActiveGeometry().IsFree();
        }

        public bool IsFullyPopulated()
        {
            // True only when the point id has an assigned number and the active geometry is fixed.
            return PntId().IsNumberAssigned() && GetActiveGeometry().IsFixed();
        }

        /// <summary>
        /// Resolves primary geometry from geographic geometry for points with geographic position
        /// </summary>
        public static void ResolveGeographicGeometry(GPoint point)
        {
            GPntGeometry geom;
            // Replaces the primary geometry with a newly resolved one; on failure the old primary
            // is kept.
            if (point.HasInfo() && GetGeometryResolver().TryGetGeometryAlt(point.GetGeographicGeometry(), out geom))
            {
                point.SetPrimaryGeometry(geom);
            }
        }

        public double GetXValue()
        {
            // The explicit casts from GCoordinate decide how a missing coordinate is handled.
            return (double)GetCoordinateA();
        }

        public double GetYValue()
        {
            return (double)GetCoordinateB();
        }

        public double GetZValue()
        {
            return (double)GetCoordinateC();
        }
        #endregion

        #region redefined from base
        /// <summary>
        /// returns copy of the point
        /// </summary>
        public GPoint GetTypedItem()
        {
            return new GPoint(this);
        }

        public override GDataObject CreateInstance()
        {
            return GetTypedItem();
        }
        #endregion

        #region geometry flags

        /// <summary>
        /// computes geographic geometry from primary geometry if missing;
        /// returns validity of geographic geometry
        /// </summary>
        public bool TryResolveGeographic()
        {
            GPntGeometry geom;
            // Resolves only when the point has no geographic position attribute, no ready
            // geographic geometry, and a resolver is set; GetPrimaryGeometry here can create an
            // empty primary.
            if (!HasInfo() && !IsGeographicDefined() && GetGeometryResolver() != null && GetGeometryResolver().TryGetGeometry(GetPrimaryGeometry(), out geom))
            {
                SetGeographicGeometry(geom);
            }

            return IsGeographicDefined();
        }

        public void ResetPrecisionFlag()
        {
            GetActiveGeometry().ResetPrecisionFlag();
        }

        public void ResetOriginFlag()
        {
            GetActiveGeometry().ResetOriginFlag();
        }

        public void ResetCoordinateFlag()
        {
            GetActiveGeometry().ResetCoordinateFlag();
        }

        public void ResetGeographicPrecision()
        {
            GetGeographicGeometry().ResetGeographicPrecision();
        }

        public void ResetGeographicOrigin()
        {
            GetGeographicGeometry().ResetGeographicOrigin();
        }

        public void ResetGeographicCoordinate()
        {
            GetGeographicGeometry().ResetGeographicCoordinate();
        }

        public void ResetAllFlags()
        {
            GetActiveGeometry().ResetPrecisionFlag();
            GetActiveGeometry().ResetOriginFlag();
            GetActiveGeometry().ResetCoordinateFlag();
        }

        public void SetZoneNumberFromInt(int value)
        {
            SetZoneNumber((GZoneNumber)value);
        }

        public void ClearZoneNumber()
        {
            SetZoneNumber(default(GZoneNumber));
        }

        public void SetCadastreNoFromInt(int value)
        {
            SetCadastreNo((GCadastreNo)value);
        }

        public void ClearCadastreNo()
        {
            SetCadastreNo((GCadastreNo)0);
        }

        public void ClearType()
        {
            SetPntType(default(GPntType));
        }

        public void ClearPrecision()
        {
            SetPrecision(default(GPntPrec));
        }

        public void ClearOrigin()
        {
            SetOrigin(default(GPntOrigin));
        }

        /// <summary>
        /// Returns first defined precision of active, primary or secondary geometry
        /// </summary>
        public GPntPrec GetPrecisionAlt()
        {
            // Each GetActiveGeometry call may resolve the geographic geometry again; when no
            // geometry has a precision the result is the zero character.
            if (GetActiveGeometry().HasType())
            {
                return GetActiveGeometry().GetPrecision();
            }
            else if (GetPrimaryGeometry().HasType())
            {
                return GetPrimaryGeometry().GetPrecision();
            }
            else if (GetSecondaryGeometry().HasType())
            {
                return GetSecondaryGeometry().GetPrecision();
            }
            else
                return (GPntPrec)'\0';
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns index if valid, primary index otherwise
        /// </summary>
        private int ValidateGeometryIndex(int index)
        {
            // Any index outside 0 to 2 is logged and read as primary, so callers get a geometry
            // back and not an exception.
            if (index >= 0 && index < GeometryCount)
                return index;

            Logger.Log("bad index " + index.ToString(), this, null, Logger.LogOptions.None);
            return 0;  // suppose primary
        }

        /// <summary>
        /// Returns true if geometry with specified index is defined
        /// </summary>
        public bool HasItem(int index)
        {
            if (index < 0 || index >= GeometryCount)
                return false;
            // GetGeometryAt creates a missing geometry, so HasItem can add an empty slot while
            // returning false.
            return this.GetGeometryAt(index).IsReady();
        }

        /// <summary>
        /// returns true if primary geometry is defined
        /// </summary>
        public bool IsComplete()
        {
            if (_primaryGeometry == null)
            {
                return false;
            }
            return _primaryGeometry.IsReady();
        }

        /// <summary>
        /// returns true if secondary geometry is defined
        /// </summary>
        public bool HasPoint()
        {
            if (_secondaryGeometry == null)
            {
                return false;
            }
            return _secondaryGeometry.IsReady();
        }

        /// <summary>
        /// exchanges primary geometry with secondary
        /// </summary>
        public void SwapGeometries()
        {
            // Both getters run before either setter, so a missing slot is created empty and then
            // swapped, and the swap never writes a null.
            GPntGeometry swap = GetPrimaryGeometry();
            GPntGeometry swap2 = GetSecondaryGeometry();
            SetGeometryAt(0, swap2); // primary <--> secondary
            SetGeometryAt(1, swap);
        }

        /// <summary>
        /// returns geometry
        /// </summary>
        public GPntGeometry GetGeometryAt(int index)
        {
            index = ValidateGeometryIndex(index);
            if (index == PrimaryIndex) return this.GetPrimaryGeometry();
            if (index == SecondaryIndex) return this.GetSecondaryGeometry();
            if (index == GeographicIndex) return this.GetGeographicGeometry();
            Logger.Log("bad index " + index.ToString(), this, null, Logger.LogOptions.None);
            // Reached only if the index constants disagree, since ValidateGeometryIndex has
            // already clamped the index.
            return new GPntGeometry(GPntGeometry.CreationFlags.Empty);
        }
        IPointGeometryView IFullPointRecord.GetExtendedAt(int index)
        {
            return GetGeometryAt(index);
        }

        /// <summary>
        /// sets geometry with specified id to value
        /// </summary>
        public void SetGeometryAt(int which, GPntGeometry gg)
        {
            // Unlike GetGeometryAt, an invalid index is logged and ignored, not mapped to primary.
            if (which == PrimaryIndex) 
                _primaryGeometry = gg;
            else if (which == SecondaryIndex) 
                _secondaryGeometry = gg;
            else if (which == GeographicIndex) 
                _geographicGeometry = gg;
            else
                Logger.Log("bad index " + which.ToString(), this, null, Logger.LogOptions.None);
        }

        /// <summary>
        /// returns active geometry
        /// </summary>
        private GPntGeometry GetCurrentGeometry()
        {
            return GetGeometryAt(GetCount());
        }

        /// <summary>
        /// return index of primary geometry
        /// </summary>
        public int GetPrimaryIndexValue()
        {
            return PrimaryIndex;
        }

        /// <summary>
        /// returns index of secondary geometry
        /// </summary>
        public int GetSecondaryIndexValue()
        {
            return SecondaryIndex;
        }

        /// <summary>
        /// returns index of geographic geometry
        /// </summary>
        public int GetGeographicIndexValue()
        {
            return GeographicIndex;
        }

        /// <summary>
        /// Returns geographic geometry
        /// </summary>
        public GPntGeometry GetGeographicGeometryAt()
        {
            return GetGeometryAt(GeographicIndex);
        }

        #endregion

        #region static functions
        /// <summary>
        /// Check if points have the same id
        /// </summary>
        public static bool AreIdsEqual(GPoint gPnt1, GPoint gPnt2)
        {
            if (gPnt1 == null)
            {
                return false;
            }

            if (gPnt2 == null)
            {
                return false;
            }

            // Two null arguments give false, not true.
            return gPnt1.PntId().Equals(gPnt2.PntId());
        }
        /// <summary>
        /// Check if points have the same active geometry
        /// </summary>
        /// <param name="gPnt1"></param>
        /// <param name="gPnt2"></param>
        /// <returns></returns>
        public static bool AreGeometriesEqual(GPoint gPnt1, GPoint gPnt2)
        {
            if (gPnt1 == null)
            {
                return false;
            }

            if (gPnt2 == null)
            {
                return false;
            }

            if (gPnt1.GetActiveGeometry() == null)
            {
                return false;
            }

            if (gPnt2.GetActiveGeometry() == null)
            {
                return false;
            }

            return gPnt1.GetActiveGeometry().Equals((object)gPnt2.GetActiveGeometry());
        }
        /// <summary>
        /// Compares both id and geometry
        /// </summary>
        /// <param name="gPnt1"></param>
        /// <param name="gPnt2"></param>
        /// <returns></returns>
        public static bool AreEqual(GPoint gPnt1, GPoint gPnt2)
        {
            return AreIdsEqual(gPnt1, gPnt2) && AreGeometriesEqual(gPnt1, gPnt2);
        }
        #endregion

        #region coordinate translation
        /// <summary>
        /// Returns true if geographic geometry is defined
        /// </summary>
        public bool IsGeographicDefined()
        {
            if (_geographicGeometry == null)
            {
                return false;
            }
            return _geographicGeometry.IsReady();
        }

        /// <summary>
        /// Set projected coordinate do x
        /// </summary>
        public void SetXValue(double x)
        {
            GetCurrentGeometry()._setCoordinateX(new GCoordinate(GCoordinate.CoordinateType.TypeX, x));
        }

        /// <summary>
        /// Set projected coordinate do y
        /// </summary>
        public void SetYValue(double y)
        {
            GetCurrentGeometry()._setCoordinateY(new GCoordinate(GCoordinate.CoordinateType.TypeY, y));
        }

        /// <summary>
        /// Set projected coordinate do z
        /// </summary>
        public void SetZValue(double z)
        {
            GetCurrentGeometry()._setCoordinateZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, z));
        }

        /// <summary>
        /// Exchange coordinates X and Y
        /// </summary>
        public void SwapXY()
        {
            GPntGeometry geom = GetActiveGeometry();
            GCoordinate cX = geom.GetCoordinateA();
            geom._setCoordinateX(geom.GetCoordinateB());
            geom._setCoordinateY(cX);
        }

        /// <summary>
        /// returns id type
        /// </summary>
        public GPntId.IdType GetIdType()
        {
            if (PntId().HasSuffix())
                return GPntId.IdType.Cadastre;
            else
                return PntId().GetNumber().GetIdType();
        }

        /// <summary>
        /// Returns true if extended info with index is defined
        /// </summary>
        public bool HasIndex(int index)
        {
            if (_getExtendedInfo() == null)
                return false;
            // Checks against the stored info's own count and not ExtendedInfoCount.
            if (index < 0 || index >= _getExtendedInfo().Count())
                return false;
            return _getExtendedInfo()[index].isWValuePresent();
        }

        /// <summary>
        /// Gets extended information
        /// </summary>
        public GPntExtendedInfo GetExtendedInfo(int index)
        {
            if (index < 0 || index >= ExtendedInfoCount)
            {
                Logger.Log("Bad index", this, null, Logger.LogOptions.None);
                // Out-of-range indexes and missing info both return the default value, so callers
                // cannot tell the two cases apart.
                return default(GPntExtendedInfo);
            }
            if (_getExtendedInfo() == null)
                return default(GPntExtendedInfo);
            return _getExtendedInfo()[index];
        }

        /// <summary>
        /// Sets extended information
        /// </summary>
        public void SetExtendedInfoAt(int index, GPntExtendedInfo ei)
        {
            if (index < 0 || index >= ExtendedInfoCount)
            {
                Logger.Log("Bad index", this, null, Logger.LogOptions.None);
                return;
            }
            // Storage is created on the first write only.
            if (_getExtendedInfo() == null)
                _setExtendedInfo(new ExtendedInfo());
            _getExtendedInfo()[index] = ei;
        }

        public void SetExtendedInfoAt(int index, double? ei)
        {
            SetExtendedInfoAt(index, new GPntExtendedInfo(ei));
        }

        #endregion

        #region Info - string

        /// <summary>
        /// Gets text with point id and primary geometry
        /// </summary>
        public string ToDisplayString()
        {
            return PntId().getInfoText() + " " + GetGeometryAt(0).GetInfoText() + " ";
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compare (for sort)
        /// </summary>
        public int CompareTo(object o)
        {
            // For a non-GPoint or a missing comparer, 0 is returned, so such items sort as equal
            // and no exception is thrown.
            if (!(o is GPoint)) // operator 'is' also checks for null
            {
                Logger.Log("not a GPoint", o, null, Logger.LogOptions.None);
                return 0;
            }

            if (GetComparer() == null)
            {
                Logger.Log("unset comparision info", o, null, Logger.LogOptions.None);
                return 0;
            }
            return GetComparer().Compare(this, o);
        }

        #endregion

        /// <summary>
        /// Returns true if point is not null and its active geometry is fixed
        /// </summary>
        public static bool IsPopulatedPoint(GPoint p)
        {
            if (p == null)
                return false;
            return p.IsFixed();
        }

        public void CopyFrom(IFullPointRecord gmeas)
        {
            SetPntId(gmeas.GetId().GetPointId());
            SetPntType(gmeas.GetType());
            SetPrecision(gmeas.GetPrecision());
            SetPntCode(gmeas.GetCode().GetTypedItem());
        }

        public void CopyFrom(GMeasData gmeas)
        {
            this.SetPntId(gmeas.PntId().GetTypedItem());
            this.SetPntType(gmeas.GetType());
            this.SetPrecision(gmeas.GetPrecision());
            this.SetPntCode(gmeas.GetCode().GetTypedItem());
        }

        /// <summary>
        /// Copies active geometry of point to secondary geometry
        /// </summary>
        /// <param name="point"></param>
        public bool CopyActiveGeometryFrom(GPoint point)
        {
            // Always stores into the secondary slot, whatever the target's own active index is.
            SetGeometryAt(GetSecondaryIndexValue(), point.GetActiveGeometry().GetTypedItem());
            return true;
        }

        /// <summary>
        /// Resets secondary geometry
        /// </summary>
        public void ResetSecondaryGeometry()
        {
            GetSecondaryGeometry().Reset();
        }

        /// <summary>
        /// Exchanges primary and secondary geometries of given point
        /// </summary>
        public void SwapGeometries(GPoint point)
        {
            // This works on the given point, not on this point.
            GPntGeometry swap = point.GetPrimaryGeometry();
            point.SetGeometryAt(GetPrimaryIndexValue(), point.GetSecondaryGeometry());
            point.SetGeometryAt(GetSecondaryIndexValue(), swap);
        }

        /// <summary>
        /// Copies secondary geometry of source point to target point
        /// </summary>
        public void CopySecondaryFrom(GPoint target, GPoint source)
        {
            if (source == null || target == null)
                return;
            // Copies only a fixed secondary; otherwise the target keeps what it has.
            if (source.GetSecondaryGeometry().IsFixed())
                target.SetGeometryAt(GetSecondaryIndexValue(), source.GetSecondaryGeometry().GetTypedItem());
        }

        /// <summary>
        /// Copies primary geometry to secondary geometry
        /// </summary>
        public void CopyPrimaryToSecondary()
        {
            if (!GetPrimaryGeometry().IsFixed())
                return;
            SetGeometryAt(GetSecondaryIndexValue(), GetPrimaryGeometry().GetTypedItem());
        }

        /// <summary>
        /// Copies secondary geometry to primary geometry
        /// </summary>
        public void CopySecondaryToPrimary()
        {
            if (!GetSecondaryGeometry().IsFixed())
                return;
            SetGeometryAt(GetPrimaryIndexValue(), GetSecondaryGeometry().GetTypedItem());
        }

        /// <summary>
        /// Moves secondary geometry to primary if primary has no precision
        /// </summary>
        public bool TryPromoteSecondary()
        {
            if (!GetPrimaryGeometry().HasType())
            {
                // && binds tighter than ||, so this swaps when the secondary has a precision, or
                // when the primary is not fixed but the secondary is.
                if (GetSecondaryGeometry().HasType() || !GetPrimaryGeometry().IsFixed() && GetSecondaryGeometry().IsFixed())
                {
                    SwapGeometries();
                    // After the swap the former primary sits in the secondary slot and is cleared
                    // here.
                    GetSecondaryGeometry().Reset();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces primary geometry by secondary if secondary is defined
        /// </summary>
        public bool TryNormalizePrecision()
        {
            if (HasPoint())
            {
                // The precision is read before the copy, because CopySecondaryToPrimary replaces
                // the primary.
                GPntPrec prec = GetPrimaryGeometry().GetPrecision();
                if (!prec.IsPrecisionDigit())
                    prec = GetSecondaryGeometry().GetPrecision();
                // If the secondary is not fixed the copy is skipped, but the secondary is still
                // reset and the precision still set.
                CopySecondaryToPrimary();
                ResetSecondaryGeometry();
                GetPrimaryGeometry().SetPrecision(prec);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns kind of data of point id
        /// </summary>
        public DataKind GetDataKind()
        {
            if ((IKeyedItem)PntId() == null)
                return DataKind.None;
            return PntId().GetDataKind();
        }

        /// <summary>
        /// returns true if primary and secondary geometries differ
        /// </summary>
        public bool IsVisible()
        {
            // Coordinates closer than 1e-08 count as equal; a coordinate missing on either side is
            // skipped, not counted as a difference.
            if (GetPrimaryGeometry().HasCoordinateA() && GetSecondaryGeometry().HasCoordinateA()
                && !MathUtil.IsWithinTolerance((double)GetPrimaryGeometry().GetCoordinateA(), (double)GetSecondaryGeometry().GetCoordinateA(), 1e-08))
            {
                return true;
            }
            if (GetPrimaryGeometry().HasCoordinateB() && GetSecondaryGeometry().HasCoordinateB()
                && !MathUtil.IsWithinTolerance((double)GetPrimaryGeometry().GetCoordinateB(), (double)GetSecondaryGeometry().GetCoordinateB(), 1e-08))
            {
                return true;
            }
            if (GetPrimaryGeometry().HasCoordinateC() && GetSecondaryGeometry().HasCoordinateC()
                && !MathUtil.IsWithinTolerance((double)GetPrimaryGeometry().GetCoordinateC(), (double)GetSecondaryGeometry().GetCoordinateC(), 1e-08))
            {
                return true;
            }

            return false;
        }

        // IFullPointRecord names the presence of X, Y and geographic B, and a defined geographic
        // geometry, under these names.
        bool IFullPointRecord.IsPntOriginCode()
        {
            return HasCoordinateA();
        }

        bool IFullPointRecord.IsPntOriginMeasurement()
        {
            return HasCoordinateB();
        }

        bool IFullPointRecord.IsPntOriginCalculated()
        {
            return HasCoordinateD();
        }

        bool IFullPointRecord.IsMarked()
        {
            return IsGeographicDefined();
        }

        IPointGeometryView IFullPointRecord.GetExtendedA()
        {
            return GetPrimaryGeometry();
        }

        IPointGeometryView IFullPointRecord.GetExtendedB()
        {
            return GetSecondaryGeometry();
        }

        IPointGeometryView IFullPointRecord.GetExtendedC()
        {
            if (_geographicGeometry == null)
            {
                // Created with the Empty flag, unlike GetGeographicGeometry, which uses
                // Geographic.
                _geographicGeometry = new GPntGeometry(GPntGeometry.CreationFlags.Empty);
            }

            return _geographicGeometry;
        }

        IPointGeometryView IFullPointRecord.GetExtendedD()
        {
            return GetActiveGeometry();
        }
    }
}
