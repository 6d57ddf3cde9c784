namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Kind of a value held in a column, a cell or a field: tells how the value is read, formatted and compared.
    /// </summary>
    public enum DataType
    {
        Unset = 0,
        // point id and its pieces
        CompleteNum,
        NumPrefix,
        Num,
        AlphaNum,
        Zpmz,
        ZpmzM,
        CadastreNo,
        CadastreMNo,
        CadastreName,
        // coordinates
        X,
        Y,
        Z,
        X2,
        Y2,
        Z2,
        B,
        L,
        H,
        B_Deg,
        B_Min,
        B_Sec,
        L_Deg,
        L_Min,
        L_Sec,
        GridCoordinate,
        GeographicCoordinate,
        XPreciseError,
        YPreciseError,
        ZPreciseError,
        // measurements
        Angle,
        HzAngle,
        ZAngle,
        Distance,
        DistancePreciseError,
        Height,
        HeightDifference,
        SignalHeight,
        Chainage,
        OrthogonalRad,
        OrthogonalPerp,
        LevelBack,
        LevelFwd,
        LevelSide,
        Area,
        Volume,
        Weight,
        Coefficient,
        Integer,
        // point attributes
        Type,
        Prec,
        Prec2,
        Origin,
        Code,
        Note,
        Info1,
        Info2,
        Info3,
        Info4,
        DateCreated,
        DateModified,
        DateObserved,
        FilePosition,
        // DataTypeTable keeps a slot for each kind it defines (63, Unset to FilePosition); the kinds
        // it has no definition for come after them.
        Unknown,
        Neutral,
        UserCoord1,
        UserCoord2,
        UserCoord3,
        UserCoord4
    }
}
