using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
public sealed class ResourceStrings
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ResourceStrings()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405661756), typeof(ResourceStrings).Assembly);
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

    public static string ResourceText001() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661726), resourceCulture);
    public static string ResourceText002() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661715), resourceCulture);
    public static string ResourceText003() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661795), resourceCulture);
    public static string ResourceText004() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661770), resourceCulture);
    public static string ResourceText005() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661787), resourceCulture);
    public static string ResourceText006() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661607), resourceCulture);
    public static string ResourceText007() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661617), resourceCulture);
    public static string ResourceText008() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661570), resourceCulture);
    public static string ResourceText009() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661668), resourceCulture);
    public static string ResourceText010() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661684), resourceCulture);
    public static string ResourceText011() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661660), resourceCulture);
    public static string ResourceText012() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661477), resourceCulture);
    public static string ResourceText013() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661448), resourceCulture);
    public static string ResourceText014() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661457), resourceCulture);
    public static string ResourceText015() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661565), resourceCulture);
    public static string ResourceText016() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661518), resourceCulture);
    public static string ResourceText017() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661526), resourceCulture);
    public static string ResourceText018() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661346), resourceCulture);
    public static string ResourceText019() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661326), resourceCulture);
    public static string ResourceText020() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661338), resourceCulture);
    public static string ResourceText021() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661410), resourceCulture);
    public static string ResourceText022() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661388), resourceCulture);
    public static string ResourceText023() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661405), resourceCulture);
    public static string ResourceText024() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661225), resourceCulture);
    public static string ResourceText025() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661233), resourceCulture);
    public static string ResourceText026() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661215), resourceCulture);
    public static string ResourceText027() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661287), resourceCulture);
    public static string ResourceText028() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661297), resourceCulture);
    public static string ResourceText029() => GetResourceManager().GetString(CacheDecoder.LookupString(1405661278), resourceCulture);
    public static string ResourceText030() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663147), resourceCulture);
    public static string ResourceText031() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663152), resourceCulture);
    public static string ResourceText032() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663135), resourceCulture);
    public static string ResourceText033() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663231), resourceCulture);
    public static string ResourceText034() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663169), resourceCulture);
    public static string ResourceText035() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663020), resourceCulture);
    public static string ResourceText036() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663034), resourceCulture);
    public static string ResourceText037() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662983), resourceCulture);
    public static string ResourceText038() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663086), resourceCulture);
    public static string ResourceText039() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663098), resourceCulture);
    public static string ResourceText040() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663068), resourceCulture);
    public static string ResourceText041() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662886), resourceCulture);
    public static string ResourceText042() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662898), resourceCulture);
    public static string ResourceText043() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662875), resourceCulture);
    public static string ResourceText044() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662972), resourceCulture);
    public static string ResourceText045() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662918), resourceCulture);
    public static string ResourceText046() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662766), resourceCulture);
    public static string ResourceText047() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662778), resourceCulture);
    public static string ResourceText048() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662727), resourceCulture);
    public static string ResourceText049() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662739), resourceCulture);
    public static string ResourceText050() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662845), resourceCulture);
    public static string ResourceText051() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662798), resourceCulture);
    public static string ResourceText052() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662803), resourceCulture);
    public static string ResourceText053() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662640), resourceCulture);
    public static string ResourceText054() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662593), resourceCulture);
    public static string ResourceText055() => GetResourceManager().GetString(CacheDecoder.LookupString(1405737658), resourceCulture);
    public static string ResourceText056() => GetResourceManager().GetString(CacheDecoder.LookupString(1405737622), resourceCulture);
    public static string ResourceText057() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662697), resourceCulture);
    public static string ResourceText058() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662704), resourceCulture);
    public static string ResourceText059() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662682), resourceCulture);
    public static string ResourceText060() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662498), resourceCulture);
    public static string ResourceText061() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662464), resourceCulture);
    public static string ResourceText062() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662569), resourceCulture);
    public static string ResourceText063() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662543), resourceCulture);
    public static string ResourceText064() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662382), resourceCulture);
    public static string ResourceText065() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662344), resourceCulture);
    public static string ResourceText066() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662441), resourceCulture);
    public static string ResourceText067() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662448), resourceCulture);
    public static string ResourceText068() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662423), resourceCulture);
    public static string ResourceText069() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662263), resourceCulture);
    public static string ResourceText070() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662231), resourceCulture);
    public static string ResourceText071() => GetResourceManager().GetString(CacheDecoder.LookupString(1405662286), resourceCulture);
    public static string ResourceText072() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664173), resourceCulture);
    public static string ResourceText073() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664142), resourceCulture);
    public static string ResourceText074() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664146), resourceCulture);
    public static string ResourceText075() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664241), resourceCulture);
    public static string ResourceText076() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664218), resourceCulture);
    public static string ResourceText077() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664058), resourceCulture);
    public static string ResourceText078() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664020), resourceCulture);
    public static string ResourceText079() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664123), resourceCulture);
    public static string ResourceText080() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664084), resourceCulture);
    public static string ResourceText081() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663928), resourceCulture);
    public static string ResourceText082() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663875), resourceCulture);
    public static string ResourceText083() => GetResourceManager().GetString(CacheDecoder.LookupString(1405725596), resourceCulture);
    public static string ResourceText084() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663982), resourceCulture);
    public static string ResourceText085() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663993), resourceCulture);
    public static string ResourceText086() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663939), resourceCulture);
    public static string ResourceText087() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663805), resourceCulture);
    public static string ResourceText088() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663757), resourceCulture);
    public static string ResourceText089() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663768), resourceCulture);
    public static string ResourceText090() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663868), resourceCulture);
    public static string ResourceText091() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663837), resourceCulture);
    public static string ResourceText092() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663650), resourceCulture);
    public static string ResourceText093() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663622), resourceCulture);
    public static string ResourceText094() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663722), resourceCulture);
    public static string ResourceText095() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663695), resourceCulture);
    public static string ResourceText096() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663535), resourceCulture);
    public static string ResourceText097() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663538), resourceCulture);
    public static string ResourceText098() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663511), resourceCulture);
    public static string ResourceText099() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663605), resourceCulture);
    public static string ResourceText100() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663576), resourceCulture);
    public static string ResourceText101() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663420), resourceCulture);
    public static string ResourceText102() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663360), resourceCulture);
    public static string ResourceText103() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663466), resourceCulture);
    public static string ResourceText104() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663472), resourceCulture);
    public static string ResourceText105() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663445), resourceCulture);
    public static string ResourceText106() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663294), resourceCulture);
    public static string ResourceText107() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663233), resourceCulture);
    public static string ResourceText108() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663333), resourceCulture);
    public static string ResourceText109() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663304), resourceCulture);
    public static string ResourceText110() => GetResourceManager().GetString(CacheDecoder.LookupString(1405663315), resourceCulture);
    public static string ResourceText111() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665206), resourceCulture);
    public static string ResourceText112() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665177), resourceCulture);
    public static string ResourceText113() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665268), resourceCulture);
    public static string ResourceText114() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665239), resourceCulture);
    public static string ResourceText115() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665038), resourceCulture);
    public static string ResourceText116() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665129), resourceCulture);
    public static string ResourceText117() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665142), resourceCulture);
    public static string ResourceText118() => GetResourceManager().GetString(CacheDecoder.LookupString(1405665112), resourceCulture);
    public static string ResourceText119() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664939), resourceCulture);
    public static string ResourceText120() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664909), resourceCulture);
    public static string ResourceText121() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664922), resourceCulture);
    public static string ResourceText122() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664995), resourceCulture);
    public static string ResourceText123() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664964), resourceCulture);
    public static string ResourceText124() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664813), resourceCulture);
    public static string ResourceText125() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664823), resourceCulture);
    public static string ResourceText126() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664793), resourceCulture);
    public static string ResourceText127() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664866), resourceCulture);
    public static string ResourceText128() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664846), resourceCulture);
    public static string ResourceText129() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664857), resourceCulture);
    public static string ResourceText130() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664679), resourceCulture);
    public static string ResourceText131() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664644), resourceCulture);
    public static string ResourceText132() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664751), resourceCulture);
    public static string ResourceText133() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664758), resourceCulture);
    public static string ResourceText134() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664729), resourceCulture);
    public static string ResourceText135() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664548), resourceCulture);
    public static string ResourceText136() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664560), resourceCulture);
    public static string ResourceText137() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664515), resourceCulture);
    public static string ResourceText138() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664613), resourceCulture);
    public static string ResourceText139() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664586), resourceCulture);
    public static string ResourceText140() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664422), resourceCulture);
    public static string ResourceText141() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664399), resourceCulture);
    public static string ResourceText142() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664404), resourceCulture);
    public static string ResourceText143() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664480), resourceCulture);
    public static string ResourceText144() => GetResourceManager().GetString(CacheDecoder.LookupString(1405688994), resourceCulture);
    public static string ResourceText145() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664499), resourceCulture);
    public static string ResourceText146() => GetResourceManager().GetString(CacheDecoder.LookupString(1405664448), resourceCulture);
}
