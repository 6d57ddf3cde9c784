using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ExceptionMessages
{
    private static ResourceManager resourceManager;
    private static CultureInfo culture;

    internal ExceptionMessages()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405626142), typeof(ExceptionMessages).Assembly);
        }

        return resourceManager;
    }

    public static CultureInfo GetCulture()
    {
        return culture;
    }

    public static void SetCulture(CultureInfo value)
    {
        culture = value;
    }

    private static string GetString(int keyId)
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(keyId), culture);
    }

    public static string GetMessage01() { return GetString(1405626237); }
    public static string GetMessage02() { return GetString(1405626186); }
    public static string GetMessage03() { return GetString(1405626024); }
    public static string GetMessage04() { return GetString(1405625992); }
    public static string GetMessage05() { return GetString(1405626004); }
    public static string GetMessage06() { return GetString(1405626083); }
    public static string GetMessage07() { return GetString(1405626057); }
    public static string GetMessage08() { return GetString(1405626070); }
    public static string GetMessage09() { return GetString(1405625912); }
}
