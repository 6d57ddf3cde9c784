using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: DrawingElement (bpi.cs) names the variables of its expressions through this class and the first
// commit holds it nowhere. As TextConstants: its base name is the class's own name, and each member looks its
// resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class VariableNames
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal VariableNames()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(VariableNames).FullName, typeof(VariableNames).Assembly);
        }
        return resourceManager;
    }

    private static string GetText(string name)
    {
        return GetResourceManager().GetString(name, resourceCulture);
    }

    public static string SymbolicName => GetText(nameof(SymbolicName));
    public static string Substrate => GetText(nameof(Substrate));
    public static string SubstrateNull => GetText(nameof(SubstrateNull));
    public static string PointPrefix => GetText(nameof(PointPrefix));
    public static string CoordA1 => GetText(nameof(CoordA1));
    public static string CoordA2 => GetText(nameof(CoordA2));
    public static string CoordA3 => GetText(nameof(CoordA3));
    public static string CoordB1 => GetText(nameof(CoordB1));
    public static string CoordB2 => GetText(nameof(CoordB2));
    public static string CoordB3 => GetText(nameof(CoordB3));
    public static string Measure1 => GetText(nameof(Measure1));
    public static string Measure2 => GetText(nameof(Measure2));
    public static string Measure3 => GetText(nameof(Measure3));
    public static string Measure4 => GetText(nameof(Measure4));
    public static string Measure5 => GetText(nameof(Measure5));
    public static string Measure6 => GetText(nameof(Measure6));
    public static string Measure7 => GetText(nameof(Measure7));
}
