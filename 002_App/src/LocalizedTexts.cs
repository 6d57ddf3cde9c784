using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedTexts
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal LocalizedTexts()
    {
    }

    internal static ResourceManager GetResources()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405797296), typeof(LocalizedTexts).Assembly);
        }
        return resourceManager;
    }

    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    internal static void SetCulture(CultureInfo culture)
    {
        resourceCulture = culture;
    }
}
