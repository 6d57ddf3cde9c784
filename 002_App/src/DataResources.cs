using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class DataResources
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal DataResources()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(DataResources).FullName, typeof(DataResources).Assembly);
        }
        return resourceManager;
    }

    public static string Dictionary_First
    {
        get { return GetResourceManager().GetString(nameof(Dictionary_First), resourceCulture); }
    }

    public static string Kp
    {
        get { return GetResourceManager().GetString(nameof(Kp), resourceCulture); }
    }

    public static string Kraje
    {
        get { return GetResourceManager().GetString(nameof(Kraje), resourceCulture); }
    }

    public static string Ku_x_Kp
    {
        get { return GetResourceManager().GetString(nameof(Ku_x_Kp), resourceCulture); }
    }

    public static string Obce
    {
        get { return GetResourceManager().GetString(nameof(Obce), resourceCulture); }
    }

    public static string Okresy
    {
        get { return GetResourceManager().GetString(nameof(Okresy), resourceCulture); }
    }
}
