using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class TextConstants
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal TextConstants()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(TextConstants).FullName, typeof(TextConstants).Assembly);
        }
        return resourceManager;
    }

    public static string FieldSeparators
    {
        get { return GetResourceManager().GetString(nameof(FieldSeparators), resourceCulture); }
    }

    public static string GridLetter
    {
        get { return GetResourceManager().GetString(nameof(GridLetter), resourceCulture); }
    }

    public static string GridLetterComma1
    {
        get { return GetResourceManager().GetString(nameof(GridLetterComma1), resourceCulture); }
    }

    public static string GridLetterComma2
    {
        get { return GetResourceManager().GetString(nameof(GridLetterComma2), resourceCulture); }
    }

    public static string GridLetterComma3
    {
        get { return GetResourceManager().GetString(nameof(GridLetterComma3), resourceCulture); }
    }

    public static string IndexSection
    {
        get { return GetResourceManager().GetString(nameof(IndexSection), resourceCulture); }
    }

    public static string LocalIndexFile
    {
        get { return GetResourceManager().GetString(nameof(LocalIndexFile), resourceCulture); }
    }

    public static string OpeningException
    {
        get { return GetResourceManager().GetString(nameof(OpeningException), resourceCulture); }
    }

    public static string OperatorChars
    {
        get { return GetResourceManager().GetString(nameof(OperatorChars), resourceCulture); }
    }
}
