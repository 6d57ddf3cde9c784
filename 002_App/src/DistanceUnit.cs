/// <summary>
/// -1 marks an undefined unit.
/// </summary>
public enum DistanceUnit {
    Undefined = -1, /* Nedefinovana jednotka */
    Metres = 0,     /* meter */
    Feet = 1,         /* stopa */
}
