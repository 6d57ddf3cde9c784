/// <summary>
/// Stand-in for the row captions and notes of the network and levelling adjustment reports
/// (ResourceStrings3), whose texts are not part of the code: like the hidden-string stand-ins, each entry
/// returns its own resource name. The format texts keep their placeholders ("{0}".. one per value the callers
/// format into them) after the name, so the values still show.
/// </summary>
public static class ResourceStrings3
{
    public static string GetResourceText001() { return nameof(GetResourceText001); }
    public static string GetResourceText002() { return nameof(GetResourceText002); }
    public static string GetResourceText003() { return nameof(GetResourceText003); }
    public static string GetResourceText004() { return nameof(GetResourceText004); }
    public static string GetResourceText005() { return nameof(GetResourceText005); }
    public static string GetResourceText006() { return nameof(GetResourceText006); }
    public static string GetResourceText007() { return nameof(GetResourceText007); }
    public static string GetResourceText008() { return nameof(GetResourceText008); }
    public static string GetResourceText009() { return nameof(GetResourceText009); }
    public static string GetResourceText010() { return nameof(GetResourceText010); }
    public static string GetResourceText011() { return nameof(GetResourceText011); }
    public static string GetResourceText012() { return nameof(GetResourceText012); }
    public static string GetResourceText013() { return nameof(GetResourceText013); }
    public static string GetResourceText014() { return nameof(GetResourceText014); }
    public static string GetResourceText015() { return nameof(GetResourceText015); }
    public static string GetResourceText016() { return nameof(GetResourceText016); }
    public static string GetResourceText017() { return nameof(GetResourceText017); }
    public static string GetResourceText018() { return nameof(GetResourceText018); }
    public static string GetResourceText019() { return nameof(GetResourceText019); }
    public static string GetResourceText020() { return nameof(GetResourceText020); }
    public static string GetResourceText021() { return nameof(GetResourceText021); }
    public static string GetResourceText022() { return nameof(GetResourceText022); }
    public static string GetResourceText023() { return nameof(GetResourceText023); }
    public static string GetResourceText024() { return nameof(GetResourceText024); }
    public static string GetResourceText026() { return nameof(GetResourceText026); }
    public static string GetResourceText027() { return nameof(GetResourceText027); }
    public static string GetResourceText028() { return nameof(GetResourceText028) + " {0}"; }
    public static string GetResourceText029() { return nameof(GetResourceText029); }
    public static string GetResourceText030() { return nameof(GetResourceText030); }
    public static string GetResourceText031() { return nameof(GetResourceText031); }
    public static string GetResourceText032() { return nameof(GetResourceText032) + " {0}"; }
    public static string GetResourceText033() { return nameof(GetResourceText033); }
    public static string GetResourceText034() { return nameof(GetResourceText034); }
    public static string GetResourceText035() { return nameof(GetResourceText035); }
    public static string GetResourceText036() { return nameof(GetResourceText036); }
    public static string GetResourceText037() { return nameof(GetResourceText037); }
    public static string GetResourceText038() { return nameof(GetResourceText038); }
    public static string GetResourceText039() { return nameof(GetResourceText039); }
    public static string GetResourceText040() { return nameof(GetResourceText040); }
    public static string GetResourceText041() { return nameof(GetResourceText041); }
    public static string GetResourceText042() { return nameof(GetResourceText042); }
    public static string GetResourceText043() { return nameof(GetResourceText043) + " {0}"; }
    public static string GetResourceText044() { return nameof(GetResourceText044) + " {0} {1}"; }
    public static string GetResourceText045() { return nameof(GetResourceText045) + " {0}"; }
    public static string GetResourceText046() { return nameof(GetResourceText046); }
    public static string GetResourceText047() { return nameof(GetResourceText047); }
    public static string GetResourceText048() { return nameof(GetResourceText048); }
    public static string GetResourceText049() { return nameof(GetResourceText049); }
    public static string GetResourceText050() { return nameof(GetResourceText050); }
    public static string GetResourceText051() { return nameof(GetResourceText051); }
    public static string GetResourceText052() { return nameof(GetResourceText052) + " {0} {1}"; }
    public static string GetResourceText053() { return nameof(GetResourceText053); }
    public static string GetResourceText057() { return nameof(GetResourceText057); }
    public static string GetResourceText058() { return nameof(GetResourceText058); }
    public static string GetResourceText059() { return nameof(GetResourceText059); }
    public static string GetResourceText060() { return nameof(GetResourceText060); }
    public static string GetResourceText061() { return nameof(GetResourceText061); }
    public static string GetResourceText062() { return nameof(GetResourceText062); }
    public static string GetResourceText063() { return nameof(GetResourceText063); }
    public static string GetResourceText064() { return nameof(GetResourceText064); }
    public static string GetResourceText065() { return nameof(GetResourceText065); }
    public static string GetResourceText066() { return nameof(GetResourceText066); }
    public static string GetResourceText067() { return nameof(GetResourceText067); }
    public static string GetResourceText068() { return nameof(GetResourceText068); }
    public static string GetResourceText069() { return nameof(GetResourceText069); }
    public static string GetResourceText070() { return nameof(GetResourceText070); }
    public static string GetResourceText071() { return nameof(GetResourceText071); }
    public static string GetResourceText072() { return nameof(GetResourceText072); }
    public static string GetResourceText073() { return nameof(GetResourceText073); }
    public static string GetResourceText075() { return nameof(GetResourceText075); }
    public static string GetResourceText076() { return nameof(GetResourceText076); }
    public static string GetResourceText077() { return nameof(GetResourceText077); }
    public static string GetResourceText078() { return nameof(GetResourceText078); }
    public static string GetResourceText079() { return nameof(GetResourceText079); }
    public static string GetResourceText080() { return nameof(GetResourceText080); }
    public static string GetResourceText081() { return nameof(GetResourceText081); }
    public static string GetResourceText082() { return nameof(GetResourceText082); }
    public static string GetResourceText088() { return nameof(GetResourceText088); }
    public static string GetResourceText089() { return nameof(GetResourceText089) + " {0}"; }
    public static string GetResourceText090() { return nameof(GetResourceText090) + " {0}"; }
    public static string GetResourceText091() { return nameof(GetResourceText091); }
    public static string GetResourceText092() { return nameof(GetResourceText092); }
    public static string GetResourceText093() { return nameof(GetResourceText093) + " {0}"; }
    public static string GetResourceText094() { return nameof(GetResourceText094); }
    public static string GetResourceText095() { return nameof(GetResourceText095); }
    public static string GetResourceText096() { return nameof(GetResourceText096) + " {0}"; }
    public static string GetResourceText097() { return nameof(GetResourceText097); }
    public static string GetResourceText098() { return nameof(GetResourceText098); }
    public static string GetResourceText099() { return nameof(GetResourceText099); }
    public static string GetResourceText100() { return nameof(GetResourceText100); }
    public static string GetResourceText101() { return nameof(GetResourceText101); }
    public static string GetResourceText102() { return nameof(GetResourceText102); }
    public static string GetResourceText103() { return nameof(GetResourceText103); }
    public static string GetResourceText104() { return nameof(GetResourceText104); }
    public static string GetResourceText105() { return nameof(GetResourceText105); }
    public static string GetResourceText106() { return nameof(GetResourceText106); }
    public static string GetResourceText107() { return nameof(GetResourceText107); }
    public static string GetResourceText109() { return nameof(GetResourceText109); }
    public static string GetResourceText110() { return nameof(GetResourceText110); }
    public static string GetResourceText111() { return nameof(GetResourceText111); }
    public static string GetResourceText112() { return nameof(GetResourceText112); }
    public static string GetResourceText113() { return nameof(GetResourceText113); }
    public static string GetResourceText114() { return nameof(GetResourceText114); }
    public static string GetResourceText116() { return nameof(GetResourceText116); }
    public static string GetResourceText117() { return nameof(GetResourceText117); }
    public static string GetResourceText118() { return nameof(GetResourceText118); }
    public static string GetResourceText119() { return nameof(GetResourceText119); }
    public static string GetResourceText120() { return nameof(GetResourceText120); }
    public static string GetResourceText121() { return nameof(GetResourceText121); }
    public static string GetResourceText122() { return nameof(GetResourceText122); }
    public static string GetResourceText123() { return nameof(GetResourceText123); }
    public static string GetResourceText124() { return nameof(GetResourceText124); }
    public static string GetResourceText125() { return nameof(GetResourceText125); }
    public static string GetResourceText126() { return nameof(GetResourceText126); }
    public static string GetResourceText127() { return nameof(GetResourceText127); }
    public static string GetResourceText128() { return nameof(GetResourceText128); }
    public static string GetResourceText129() { return nameof(GetResourceText129); }
    public static string GetResourceText130() { return nameof(GetResourceText130); }
    public static string GetResourceText131() { return nameof(GetResourceText131); }
    public static string GetResourceText133() { return nameof(GetResourceText133); }
    public static string GetResourceText134() { return nameof(GetResourceText134); }
    public static string GetResourceText135() { return nameof(GetResourceText135); }
    public static string GetResourceText136() { return nameof(GetResourceText136); }
    public static string GetResourceText137() { return nameof(GetResourceText137); }
}
