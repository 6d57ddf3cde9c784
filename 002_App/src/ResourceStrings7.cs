using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ResourceStrings7
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ResourceStrings7()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(ResourceStrings7).FullName, typeof(ResourceStrings7).Assembly);
        }
        return resourceManager;
    }

    public static string GetMessage()
    {
        return GetResourceManager().GetString(nameof(GetMessage), resourceCulture);
    }

    public static string GetTitle()
    {
        return GetResourceManager().GetString(nameof(GetTitle), resourceCulture);
    }
}
