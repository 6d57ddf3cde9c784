using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class EditStrings
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal EditStrings()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(EditStrings).FullName, typeof(EditStrings).Assembly);
        }
        return resourceManager;
    }

    public static string CutText()
    {
        return GetResourceManager().GetString(nameof(CutText), resourceCulture);
    }

    public static string PasteText()
    {
        return GetResourceManager().GetString(nameof(PasteText), resourceCulture);
    }
}
