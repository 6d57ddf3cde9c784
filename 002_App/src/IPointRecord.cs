/// <summary>
/// Point record whose properties are written as overloaded method pairs: the overload without an
/// argument reads the value, and the one-argument overload with the same name writes it. Point id,
/// marked and fixed flags, point type and PointState are read-only. Reference returns a geometry
/// view and has no setter.
/// </summary>
public interface IPointRecord {
    Zalsatra.Core.BaseTypes.GPntId PointId();
    bool IsMarked();
    bool IsFixed();
    PointType GetPointType();
    HeightType PointState();
    /// <summary>
    /// Number, index, rank and order each pair an int getter with an int setter overload.
    /// </summary>
    int Number();
    void Number(int number);
    int Index();
    void Index(int index);
    int Rank();
    void Rank(int rank);
    int Order();
    void Order(int order);
    /// <summary>
    /// Geometry is read and written whole as a GPntGeometry.
    /// </summary>
    Zalsatra.Core.BaseTypes.GPntGeometry Geometry();
    void Geometry(Zalsatra.Core.BaseTypes.GPntGeometry geometry);
    IPointGeometryView Reference();
    /// <summary>
    /// Seven coordinate slots follow, each a GCoordinate with a getter and a setter: position,
    /// target, original, raw, adjusted, previous and next.
    /// </summary>
    Zalsatra.Core.BaseTypes.GCoordinate Position();
    void Position(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate TargetPosition();
    void TargetPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate OriginalPosition();
    void OriginalPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate RawPosition();
    void RawPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate AdjustedPosition();
    void AdjustedPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate PreviousPosition();
    void PreviousPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
    Zalsatra.Core.BaseTypes.GCoordinate NextPosition();
    void NextPosition(Zalsatra.Core.BaseTypes.GCoordinate position);
}
