using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ImportMessages
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ImportMessages()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(ImportMessages).FullName, typeof(ImportMessages).Assembly);
        }
        return resourceManager;
    }

    public static string DistanceOutOfRange()
    {
        return GetResourceManager().GetString(nameof(DistanceOutOfRange), resourceCulture);
    }

    public static string HeightCheckFailed()
    {
        return GetResourceManager().GetString(nameof(HeightCheckFailed), resourceCulture);
    }

    public static string HorizontalAngleOutOfRange()
    {
        return GetResourceManager().GetString(nameof(HorizontalAngleOutOfRange), resourceCulture);
    }

    public static string ZenithOutOfRange()
    {
        return GetResourceManager().GetString(nameof(ZenithOutOfRange), resourceCulture);
    }
}
