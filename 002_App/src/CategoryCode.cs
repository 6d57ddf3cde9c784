/// <summary>
/// The state a dialog gives one coordinate or value: no change, or one of the four modes of its
/// mode buttons (first to fourth). The views name the modes after their buttons (X, Y, point),
/// their slots or their use; the point edit operation applies them to a value: set (son),
/// multiply (sop), add (soo), clear (sol). Dms and Dmsf are the angle formats of an axis.
/// </summary>
public enum CategoryCode
{
    None = 0,
    GetPointDlgCoordBtnUNDEF = None,

    son = 1,
    GetPointDlgCoordBtnX = son,
    SecondSlot = son,
    Primary = son,
    Measured = son,

    sop = 2,
    GetPointDlgCoordBtnY = sop,
    ThirdSlot = sop,
    Secondary = sop,
    Calculated = sop,

    soo = 3,
    GetPointDlgCoordBtnPNT = soo,
    FourthSlot = soo,
    Tertiary = soo,
    Imported = soo,

    sol = 4,
    Other = sol,
    Fixed = sol,

    Dms = 10,
    Dmsf = 11
}
