using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal sealed class BinaryResources
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;
    internal BinaryResources()
    {
    }
    internal static ResourceManager Manager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405779539), typeof(BinaryResources).Assembly);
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
    internal static byte[] LoadBlob01()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779337), resourceCulture);
    }
    internal static byte[] LoadBlob02()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779356), resourceCulture);
    }
    internal static byte[] LoadBlob03()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779436), resourceCulture);
    }
    internal static byte[] LoadBlob04()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779448), resourceCulture);
    }
    internal static byte[] LoadBlob05()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779407), resourceCulture);
    }
    internal static byte[] LoadBlob06()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779423), resourceCulture);
    }
    internal static byte[] LoadBlob07()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779410), resourceCulture);
    }
    internal static byte[] LoadBlob08()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779234), resourceCulture);
    }
    internal static byte[] LoadBlob09()
    {
        return (byte[])Manager().GetObject(CacheDecoder.LookupString(1405779214), resourceCulture);
    }
}
