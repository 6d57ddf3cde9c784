using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal sealed class MessageResources
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal MessageResources()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405766384), typeof(MessageResources).Assembly);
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

    public static string GetMessage01()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405833329), resourceCulture);
    }

    public static string GetMessage02()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710602), resourceCulture);
    }

    public static string GetMessage03()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710615), resourceCulture);
    }

    public static string GetMessage04()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710691), resourceCulture);
    }

    public static string GetMessage05()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766190), resourceCulture);
    }

    public static string GetMessage06()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766203), resourceCulture);
    }

    public static string GetMessage07()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766144), resourceCulture);
    }

    public static string GetMessage08()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710668), resourceCulture);
    }

    public static string GetMessage09()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710679), resourceCulture);
    }

    public static string GetMessage10()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710523), resourceCulture);
    }

    public static string GetMessage11()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710493), resourceCulture);
    }

    public static string GetMessage12()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710565), resourceCulture);
    }

    public static string GetMessage13()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710577), resourceCulture);
    }

    public static string GetMessage14()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766253), resourceCulture);
    }

    public static string GetMessage15()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710399), resourceCulture);
    }

    public static string GetMessage16()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710338), resourceCulture);
    }

    public static string GetMessage17()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710438), resourceCulture);
    }

    public static string GetMessage18()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710410), resourceCulture);
    }

    public static string GetMessage19()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710418), resourceCulture);
    }

    public static string GetMessage20()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712270), resourceCulture);
    }

    public static string GetMessage21()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712274), resourceCulture);
    }

    public static string GetMessage22()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712334), resourceCulture);
    }

    public static string GetMessage23()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712172), resourceCulture);
    }

    public static string GetMessage24()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712189), resourceCulture);
    }

    public static string GetMessage25()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712139), resourceCulture);
    }

    public static string GetMessage26()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712235), resourceCulture);
    }

    public static string GetMessage27()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712242), resourceCulture);
    }

    public static string GetMessage28()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712223), resourceCulture);
    }

    public static string GetMessage29()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712036), resourceCulture);
    }

    public static string GetMessage30()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712049), resourceCulture);
    }

    public static string GetMessage31()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712030), resourceCulture);
    }

    public static string GetMessage32()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712101), resourceCulture);
    }

    public static string GetMessage33()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766259), resourceCulture);
    }

    public static string GetMessage34()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766232), resourceCulture);
    }

    public static string GetMessage35()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766053), resourceCulture);
    }

    public static string GetMessage36()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712118), resourceCulture);
    }

    public static string GetMessage37()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712095), resourceCulture);
    }

    public static string GetMessage38()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711911), resourceCulture);
    }

    public static string GetMessage39()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711880), resourceCulture);
    }

    public static string GetMessage40()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766066), resourceCulture);
    }

    public static string GetMessage41()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711975), resourceCulture);
    }

    public static string GetMessage42()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711944), resourceCulture);
    }

    public static string GetMessage43()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711958), resourceCulture);
    }

    public static string GetMessage44()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711796), resourceCulture);
    }

    public static string GetMessage45()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711769), resourceCulture);
    }

    public static string GetMessage46()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711845), resourceCulture);
    }

    public static string GetMessage47()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711858), resourceCulture);
    }

    public static string GetMessage48()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711830), resourceCulture);
    }

    public static string GetMessage49()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711650), resourceCulture);
    }

    public static string GetMessage50()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711624), resourceCulture);
    }

    public static string GetMessage51()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711638), resourceCulture);
    }

    public static string GetMessage52()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711719), resourceCulture);
    }

    public static string GetMessage53()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711729), resourceCulture);
    }

    public static string GetMessage54()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711702), resourceCulture);
    }

    public static string GetMessage55()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711527), resourceCulture);
    }

    public static string GetMessage56()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711537), resourceCulture);
    }

    public static string GetMessage57()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711510), resourceCulture);
    }

    public static string GetMessage58()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711591), resourceCulture);
    }

    public static string GetMessage59()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711601), resourceCulture);
    }

    public static string GetMessage60()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711583), resourceCulture);
    }

    public static string GetMessage61()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711403), resourceCulture);
    }

    public static string GetMessage62()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711408), resourceCulture);
    }

    public static string GetMessage63()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828543), resourceCulture);
    }

    public static string GetMessage64()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828489), resourceCulture);
    }

    public static string GetMessage65()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766040), resourceCulture);
    }

    public static string GetMessage66()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766113), resourceCulture);
    }

    public static string GetMessage67()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405766093), resourceCulture);
    }
}
