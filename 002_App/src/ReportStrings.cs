using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ReportStrings
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ReportStrings()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(ReportStrings).FullName, typeof(ReportStrings).Assembly);
        }
        return resourceManager;
    }

    public static string GetCorrectedValues()
    {
        return GetResourceManager().GetString(nameof(GetCorrectedValues), resourceCulture);
    }

    public static string GetMissingDistanceWarning()
    {
        return GetResourceManager().GetString(nameof(GetMissingDistanceWarning), resourceCulture);
    }

    public static string GetMissingHeightWarning()
    {
        return GetResourceManager().GetString(nameof(GetMissingHeightWarning), resourceCulture);
    }

    public static string GetOffsetSummary()
    {
        return GetResourceManager().GetString(nameof(GetOffsetSummary), resourceCulture);
    }

    public static string GetOriginalValues()
    {
        return GetResourceManager().GetString(nameof(GetOriginalValues), resourceCulture);
    }
}
