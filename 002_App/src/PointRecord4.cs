/*
 * Wraps a point with per-record adjustment data: a kind and height state, four integer slots,
 * seven coordinates and two geometries, all plain fields behind properties. Identity, the
 * reference geometry and the A/B/C coordinates are read live from the point reached through
 * Point(). The calculated point and geometry combine that point with the record's own Geometry
 * when it is fixed or free. ReadValue turns selected coordinates and the two labels into grid cell
 * values and passes every other column to the base class, and the explicit IPointRecord members
 * expose the same state in method form.
 */
using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// GPnt - pont
/// </summary>
public sealed class PointRecord4 : PointRecord5, IPointRecord
{
    /// <summary>
    /// Kind and PointState are read-only properties, so these two fields change only through
    /// SetKind and SetState.
    /// </summary>
    private PointType _Type;
    private HeightType _State;

    private int _Number;
    private int _Index;

    private int _Rank;
    private int _Order;

    /// <summary>
    /// Each coordinate is stored as given; ReadValue reports four of them only when HasValue() is
    /// true, so an unset coordinate shows as an empty cell.
    /// </summary>
    private GCoordinate _Position;
    private GCoordinate _Position2;
    private GCoordinate _Position3;
    private GCoordinate _RawPosition;
    private GCoordinate _AdjustedPosition;
    private GCoordinate _PreviousPosition;
    private GCoordinate _NextPosition;

    internal ValueBlock _Values;
    /// <summary>
    /// Geometry feeds GetCalculatedPoint and GetCalculatedGeometry, while the alternate geometry is
    /// only stored and returned here.
    /// </summary>
    private GPntGeometry _Geometry;
    private GPntGeometry _AlternateGeometry;

    public PointRecord4()
    {
    }

    /// <summary>
    /// Hands pPnt to the base class's SetPoint; the parameterless form sets nothing, so kind,
    /// state, counters and coordinates keep their default values.
    /// </summary>
    public PointRecord4(GPoint pPnt)
    {
        SetPoint(pPnt);
    }

    //===================================================================================
    #region Public <Id>

    public PointType Kind
    {
        get { return _Type; }
    }

    public void SetKind(PointType pType)
    {
        _Type = pType;
    }

    public PointType GetPointType()
    {
        return Kind;
    }

    public HeightType PointState
    {
        get { return _State; }
    }

    public void SetState(HeightType pState)
    {
        _State = pState;
    }

    public int Number
    {
        get { return _Number; }
        set { _Number = value; }
    }

    public int Index
    {
        get { return _Index; }
        set { _Index = value; }
    }

    public int Rank
    {
        get { return _Rank; }
        set { _Rank = value; }
    }

    public int Order
    {
        get { return _Order; }
        set { _Order = value; }
    }

    public GCoordinate Position
    {
        get { return _Position; }
        set { _Position = value; }
    }

    public GCoordinate Position2
    {
        get { return _Position2; }
        set { _Position2 = value; }
    }

    public GCoordinate Position3
    {
        get { return _Position3; }
        set { _Position3 = value; }
    }

    public GCoordinate RawPosition
    {
        get { return _RawPosition; }
        set { _RawPosition = value; }
    }

    public GCoordinate AdjustedPosition
    {
        get { return _AdjustedPosition; }
        set { _AdjustedPosition = value; }
    }

    public GCoordinate PreviousPosition
    {
        get { return _PreviousPosition; }
        set { _PreviousPosition = value; }
    }

    public GCoordinate NextPosition
    {
        get { return _NextPosition; }
        set { _NextPosition = value; }
    }

    #region    Method :   GetKindLabel            : string

    public string GetKindLabel()
    {
        string vTxt;
        // Resolved by the Kind overload of TypeNameResolver.GetTypeLabel; ReadValue shows this
        // text in the Custom1 column.
        vTxt = TypeNameResolver.GetTypeLabel(Kind);

        return vTxt;
    }

    #endregion

    #region    Method :   GetStateLabel            : string

    public string GetStateLabel()
    {
        string vTxt;
        // Same lookup as GetKindLabel but for PointState, shown in the Custom2 column.
        vTxt = TypeNameResolver.GetTypeLabel(PointState);

        return vTxt;
    }

    #endregion

    #region    Property :   Geometry  : GPntGeometry

    public GPntGeometry Geometry
    {
        get { return _Geometry; }
        set { _Geometry = value; }
    }

    #endregion

    #region    Method :   GetAlternateGeometry      : GPntGeometry
    public GPntGeometry GetAlternateGeometry()
    {
        return _AlternateGeometry;
    }

    #endregion

    #region    Method :   SetAlternateGeometry       : void
    public void SetAlternateGeometry(GPntGeometry pNewCoord)
    {
        _AlternateGeometry = pNewCoord;
    }
    #endregion

    public IPointGeometryView Reference
    {
        // Unlike Geometry, Reference is not stored on the record: each read asks the current point
        // for its active geometry, so it follows changes to that point.
        get { return Point().GetActiveGeometry(); }
    }

    public GPntId PointId
    {
        get { return Point().PntId(); }
    }

    /// <summary>
    /// The three coordinate getters pass straight through to the point and ignore any adjusted
    /// Geometry; GetCalculatedPoint gives values that include it.
    /// </summary>
    public GCoordinate GetCoordinateA()
    {
        return Point().GetCoordinateA();
    }

    public GCoordinate GetCoordinateB()
    {
        return Point().GetCoordinateB();
    }

    public GCoordinate GetCoordinateC()
    {
        return Point().GetCoordinateC();
    }

    #endregion

    //===================================================================================
    #region Public <IsChangedFlag>

    #region    Property :   IsChangedFlagX            : bool
    public bool IsChangedFlagX
    {
        // True only when all three hold: AllVisible, the point reports IsFixed, and the numeric
        // value of Kind is zero or more.
        get { return AllVisible && Point().IsFixed() && ((int)Kind) > -1; }
    }
    #endregion

    #region    Property :   IsFixed            : bool
    public bool IsFixed
    {
        get { return AllVisible && Point().IsFree() && ((int)PointState) > -1; }
    }
    #endregion

    #endregion

    //===================================================================================
    #region Public <CalculatedCoord>

    #region    Method :   GetCalculatedPoint            : GPoint
    public GPoint GetCalculatedPoint()
    {
        GPoint GPT;
        // Starts from the point's typed item and overwrites coordinates on that object; a null
        // Geometry returns it unchanged.
        GPT = Point().GetTypedItem();

        if (Geometry != null)
        {
            // The two checks are independent: a geometry that is both fixed and free replaces X, Y
            // and Z, and one that is neither replaces nothing. A fixed-only geometry with A=100,
            // B=200 yields X=100, Y=200 and keeps the point's own Z.
            if (Geometry.IsFixed())
            {
                GPT.SetX(Geometry.GetCoordinateA());
                GPT.SetY(Geometry.GetCoordinateB());
            }
            if (Geometry.IsFree())
            {
                GPT.SetZ(Geometry.GetCoordinateC());
            }
        }
        return GPT;
    }
    #endregion

    #region    Method :   GetCalculatedGeometry            : GPntGeometry
    public GPntGeometry GetCalculatedGeometry()
    {
        // ha van korrigált koordináta, akkor azt adja vissza, egyébként az eredeti koordinátákat adja vissza
        if (Geometry != null)
        {
            // A geometry that exists but is not fixed is treated like a missing one, so only a
            // fixed geometry wins over the point's primary geometry; the free check used for Z in
            // GetCalculatedPoint plays no part here.
            if (Geometry.IsFixed())
            {
                return Geometry;
            }
        }

        return Point().GetPrimaryGeometry();
    }

    #endregion

    #endregion

    //===================================================================================
    #region Public <ReadValue>

    public override object ReadValue(ColumnKind column)
    {
        switch (column)
        {
            // The coordinate-difference columns map to RawPosition (X), AdjustedPosition (Y) and
            // NextPosition (Z), and Custom3 maps to PreviousPosition. All four share one format
            // string and return null when the coordinate has no value, so the cell stays empty.
            case ColumnKind.CoordDiff_X:
                if (RawPosition.HasValue())
                    return RawPosition.RequireValue().ToString(CacheDecoder.LookupString(1405707371));
                else
                    return null;
            case ColumnKind.CoordDiff_Y:
                if (AdjustedPosition.HasValue())
                    return AdjustedPosition.RequireValue().ToString(CacheDecoder.LookupString(1405707371));
                else
                    return null;
            case ColumnKind.CoordDiff_Z:
                if (NextPosition.HasValue())
                    return NextPosition.RequireValue().ToString(CacheDecoder.LookupString(1405707371));
                else
                    return null;
            case ColumnKind.Custom1:
                return GetKindLabel();
            case ColumnKind.Custom2:
                return GetStateLabel();
            case ColumnKind.Custom3:
                if (PreviousPosition.HasValue())
                    return PreviousPosition.RequireValue().ToString(CacheDecoder.LookupString(1405707371));
                else
                    return null;
            // Every column not handled here falls through to PointRecord5.ReadValue.
            default:
                return base.ReadValue(column);
        }
    }

    #endregion
    //===================================================================================
    #region IPointRecord

    // The adjustments read and write the record through IPointRecord in method form; the record
    // keeps the same values as properties. The interface's target and original positions are the
    // record's second and third positions (same order), IsMarked is IsChangedFlagX.
    GPntId IPointRecord.PointId() { return PointId; }
    bool IPointRecord.IsMarked() { return IsChangedFlagX; }
    bool IPointRecord.IsFixed() { return IsFixed; }
    HeightType IPointRecord.PointState() { return PointState; }
    /// <summary>
    /// The integer slots and positions are plain storage: the interface getters and setters neither
    /// validate nor convert, and a set is seen by the matching property at once.
    /// </summary>
    int IPointRecord.Number() { return Number; }
    void IPointRecord.Number(int number) { Number = number; }
    int IPointRecord.Index() { return Index; }
    void IPointRecord.Index(int index) { Index = index; }
    int IPointRecord.Rank() { return Rank; }
    void IPointRecord.Rank(int rank) { Rank = rank; }
    int IPointRecord.Order() { return Order; }
    void IPointRecord.Order(int order) { Order = order; }
    /// <summary>
    /// Geometry written through the interface lands in the same field that GetCalculatedPoint and
    /// GetCalculatedGeometry read, so an adjustment that sets it changes the calculated results
    /// immediately.
    /// </summary>
    GPntGeometry IPointRecord.Geometry() { return Geometry; }
    void IPointRecord.Geometry(GPntGeometry geometry) { Geometry = geometry; }
    IPointGeometryView IPointRecord.Reference() { return Reference; }
    GCoordinate IPointRecord.Position() { return Position; }
    void IPointRecord.Position(GCoordinate position) { Position = position; }
    GCoordinate IPointRecord.TargetPosition() { return Position2; }
    void IPointRecord.TargetPosition(GCoordinate position) { Position2 = position; }
    GCoordinate IPointRecord.OriginalPosition() { return Position3; }
    void IPointRecord.OriginalPosition(GCoordinate position) { Position3 = position; }
    GCoordinate IPointRecord.RawPosition() { return RawPosition; }
    void IPointRecord.RawPosition(GCoordinate position) { RawPosition = position; }
    GCoordinate IPointRecord.AdjustedPosition() { return AdjustedPosition; }
    void IPointRecord.AdjustedPosition(GCoordinate position) { AdjustedPosition = position; }
    GCoordinate IPointRecord.PreviousPosition() { return PreviousPosition; }
    void IPointRecord.PreviousPosition(GCoordinate position) { PreviousPosition = position; }
    GCoordinate IPointRecord.NextPosition() { return NextPosition; }
    void IPointRecord.NextPosition(GCoordinate position) { NextPosition = position; }

    #endregion
}
