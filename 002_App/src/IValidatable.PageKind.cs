using System;

public partial interface IValidatable
{
    /// <summary>
    /// Kind of a calculation page or tool window (combinable flags); the form windows of the
    /// traverse sketch (AppHelpers.CreateSymbol) size themselves by ObjB3, BldForm, Snow and Sep.
    /// CALCULATION is another name of Calculation.
    /// </summary>
    [Flags]
    public enum PageKind
    {
        None = 0,
        Calculation = 1 << 0,
        CALCULATION = Calculation,
        Computation = 1 << 1,
        Geometry = 1 << 2,
        Intersection = 1 << 3,
        Offsets = 1 << 4,
        Orientation = 1 << 5,
        PointTool = 1 << 6,
        Polar = 1 << 7,
        ProjectPoint = 1 << 8,
        SetPositionUcs = 1 << 9,
        SlopeStakeout = 1 << 10,
        Transformation = 1 << 11,
        Traverse = 1 << 12,
        awe = 1 << 13,
        ObjB3 = 1 << 14,
        BldForm = 1 << 15,
        Snow = 1 << 16,
        Sep = 1 << 17,
    }
}
