using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ErrorMessages2
{
    private static ResourceManager resourceManager;
    private static CultureInfo culture;

    internal ErrorMessages2()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405648846), typeof(ErrorMessages2).Assembly);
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

    public static string GetMessage01() { return GetString(1405648685); }
    public static string GetMessage02() { return GetString(1405648652); }
    public static string GetMessage03() { return GetString(1405648748); }
    public static string GetMessage04() { return GetString(1405648712); }
    public static string GetMessage05() { return GetString(1405648552); }
    public static string GetMessage06() { return GetString(1405648527); }
    public static string GetMessage07() { return GetString(1405648529); }
    public static string GetMessage08() { return GetString(1405648588); }
    public static string GetMessage09() { return GetString(1405648424); }
    public static string GetMessage10() { return GetString(1405648392); }
    public static string GetMessage11() { return GetString(1405648401); }
    public static string GetMessage12() { return GetString(1405648463); }
    public static string GetMessage13() { return GetString(1405648296); }
    public static string GetMessage14() { return GetString(1405648262); }
    public static string GetMessage15() { return GetString(1405648353); }
    public static string GetMessage16() { return GetString(1405648320); }
    public static string GetMessage17() { return GetString(1405648166); }
    public static string GetMessage18() { return GetString(1405648133); }
    public static string GetMessage19() { return GetString(1405648146); }
    public static string GetMessage20() { return GetString(1405648240); }
    public static string GetMessage21() { return GetString(1405648212); }
    public static string GetMessage22() { return GetString(1405648052); }
    public static string GetMessage23() { return GetString(1405648030); }
    public static string GetMessage24() { return GetString(1405648096); }
    public static string GetMessage25() { return GetString(1405648077); }
    public static string GetMessage26() { return GetString(1405648083); }
    public static string GetMessage27() { return GetString(1405647930); }
    public static string GetMessage28() { return GetString(1405647901); }
    public static string GetMessage29() { return GetString(1405647979); }
    public static string GetMessage30() { return GetString(1405647942); }
    public static string GetMessage31() { return GetString(1405633440); }
    public static string GetMessage32() { return GetString(1405633437); }
    public static string GetMessage33() { return GetString(1405633535); }
    public static string GetMessage34() { return GetString(1405633493); }
    public static string GetMessage35() { return GetString(1405633330); }
    public static string GetMessage36() { return GetString(1405633384); }
    public static string GetMessage37() { return GetString(1405633353); }
    public static string GetMessage38() { return GetString(1405633198); }
    public static string GetMessage39() { return GetString(1405633167); }
    public static string GetMessage40() { return GetString(1405633252); }
    public static string GetMessage41() { return GetString(1405633246); }
    public static string GetMessage42() { return GetString(1405633072); }
    public static string GetMessage43() { return GetString(1405633133); }
    public static string GetMessage44() { return GetString(1405633097); }
    public static string GetMessage45() { return GetString(1405632939); }
    public static string GetMessage46() { return GetString(1405632910); }
    public static string GetMessage47() { return GetString(1405633001); }
    public static string GetMessage48() { return GetString(1405632970); }
    public static string GetMessage49() { return GetString(1405632806); }
    public static string GetMessage50() { return GetString(1405632775); }
    public static string GetMessage51() { return GetString(1405632866); }
    public static string GetMessage52() { return GetString(1405632836); }
    public static string GetMessage53() { return GetString(1405632685); }
    public static string GetMessage54() { return GetString(1405632654); }
}
