using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ResourceStrings9
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ResourceStrings9()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405971855), typeof(ResourceStrings9).Assembly);
        }
        return resourceManager;
    }

    public static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    public static void SetCulture(CultureInfo culture)
    {
        resourceCulture = culture;
    }

    private static string GetText(int key)
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(key), resourceCulture);
    }

    public static string ResourceText01() { return GetText(1405971857); }
    public static string ResourceText02() { return GetText(1405971917); }
    public static string ResourceText03() { return GetText(1405971923); }
    public static string ResourceText04() { return GetText(1405971763); }
    public static string ResourceText05() { return GetText(1405971734); }
    public static string ResourceText06() { return GetText(1405971836); }
    public static string ResourceText07() { return GetText(1405971778); }
    public static string ResourceText08() { return GetText(1405971619); }
    public static string ResourceText09() { return GetText(1405971586); }
    public static string ResourceText10() { return GetText(1405971688); }
    public static string ResourceText11() { return GetText(1405971702); }
    public static string ResourceText12() { return GetText(1405971673); }
    public static string ResourceText13() { return GetText(1405971490); }
    public static string ResourceText14() { return GetText(1405971460); }
    public static string ResourceText15() { return GetText(1405971565); }
    public static string ResourceText16() { return GetText(1405971579); }
    public static string ResourceText17() { return GetText(1405971522); }
    public static string ResourceText18() { return GetText(1405973416); }
    public static string ResourceText19() { return GetText(1405973431); }
    public static string ResourceText20() { return GetText(1405973405); }
    public static string ResourceText21() { return GetText(1405973476); }
    public static string ResourceText22() { return GetText(1405973454); }
    public static string ResourceText23() { return GetText(1405973461); }
    public static string ResourceText24() { return GetText(1405973307); }
    public static string ResourceText25() { return GetText(1405973277); }
    public static string ResourceText26() { return GetText(1405973344); }
    public static string ResourceText27() { return GetText(1405973327); }
    public static string ResourceText28() { return GetText(1405973333); }
    public static string ResourceText29() { return GetText(1405973176); }
    public static string ResourceText30() { return GetText(1405973121); }
    public static string ResourceText31() { return GetText(1405973218); }
    public static string ResourceText32() { return GetText(1405973214); }
    public static string ResourceText33() { return GetText(1405973055); }
    public static string ResourceText34() { return GetText(1405973017); }
    public static string ResourceText35() { return GetText(1405973114); }
    public static string ResourceText36() { return GetText(1405973085); }
    public static string ResourceText37() { return GetText(1405972898); }
    public static string ResourceText38() { return GetText(1405972869); }
    public static string ResourceText39() { return GetText(1405972964); }
    public static string ResourceText40() { return GetText(1405972942); }
}
