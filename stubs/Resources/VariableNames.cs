/// <summary>
/// Stand-in for the variable names of the drawing element's expressions (VariableNames), whose texts are not
/// part of the code: like the hidden-string stand-ins, each entry returns its own resource name.
/// </summary>
public static class VariableNames
{
    public static string SymbolicName { get { return nameof(SymbolicName); } }
    public static string Substrate { get { return nameof(Substrate); } }
    public static string SubstrateNull { get { return nameof(SubstrateNull); } }
    public static string PointPrefix { get { return nameof(PointPrefix); } }
    public static string CoordA1 { get { return nameof(CoordA1); } }
    public static string CoordA2 { get { return nameof(CoordA2); } }
    public static string CoordA3 { get { return nameof(CoordA3); } }
    public static string CoordB1 { get { return nameof(CoordB1); } }
    public static string CoordB2 { get { return nameof(CoordB2); } }
    public static string CoordB3 { get { return nameof(CoordB3); } }
    public static string Measure1 { get { return nameof(Measure1); } }
    public static string Measure2 { get { return nameof(Measure2); } }
    public static string Measure3 { get { return nameof(Measure3); } }
    public static string Measure4 { get { return nameof(Measure4); } }
    public static string Measure5 { get { return nameof(Measure5); } }
    public static string Measure6 { get { return nameof(Measure6); } }
    public static string Measure7 { get { return nameof(Measure7); } }
}
