using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class MessageTexts
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal MessageTexts()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(MessageTexts).FullName, typeof(MessageTexts).Assembly);
        }
        return resourceManager;
    }

    public static string MissingOrientationPrompt()
    {
        return GetResourceManager().GetString(nameof(MissingOrientationPrompt), resourceCulture);
    }

    public static string NumberFormat
    {
        get { return GetResourceManager().GetString(nameof(NumberFormat), resourceCulture); }
    }

    public static string ProcessFailed
    {
        get { return GetResourceManager().GetString(nameof(ProcessFailed), resourceCulture); }
    }

    public static string ProcessIncomplete
    {
        get { return GetResourceManager().GetString(nameof(ProcessIncomplete), resourceCulture); }
    }

    public static string SectionMissing
    {
        get { return GetResourceManager().GetString(nameof(SectionMissing), resourceCulture); }
    }

    public static string TooFewFields
    {
        get { return GetResourceManager().GetString(nameof(TooFewFields), resourceCulture); }
    }
}
