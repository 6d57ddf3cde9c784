/// <summary>
/// -1 marks a format that is not defined; defined formats start at zero.
/// </summary>
public enum AngleUnit {
    Undefined = -1,     /* Nedefinovany format */
    Gon = 0,            /* Format gon ... 0.600 */
    Dms = 1,
    DegDecimal = 2,     /* Pouze desetinne stupne 107.4 */
    Rad = 3,            /* Format radian ... 2.5 */
    DmsSpaced = 4       /* DMS s mezerami, tj. 12 13 23.385 */
};
