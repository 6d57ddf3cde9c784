using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ResourceStrings3
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ResourceStrings3()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(ResourceStrings3).FullName, typeof(ResourceStrings3).Assembly);
        }
        return resourceManager;
    }

    public static string GetResourceText001()
    {
        return GetResourceManager().GetString(nameof(GetResourceText001), resourceCulture);
    }

    public static string GetResourceText002()
    {
        return GetResourceManager().GetString(nameof(GetResourceText002), resourceCulture);
    }

    public static string GetResourceText003()
    {
        return GetResourceManager().GetString(nameof(GetResourceText003), resourceCulture);
    }

    public static string GetResourceText004()
    {
        return GetResourceManager().GetString(nameof(GetResourceText004), resourceCulture);
    }

    public static string GetResourceText005()
    {
        return GetResourceManager().GetString(nameof(GetResourceText005), resourceCulture);
    }

    public static string GetResourceText006()
    {
        return GetResourceManager().GetString(nameof(GetResourceText006), resourceCulture);
    }

    public static string GetResourceText007()
    {
        return GetResourceManager().GetString(nameof(GetResourceText007), resourceCulture);
    }

    public static string GetResourceText008()
    {
        return GetResourceManager().GetString(nameof(GetResourceText008), resourceCulture);
    }

    public static string GetResourceText009()
    {
        return GetResourceManager().GetString(nameof(GetResourceText009), resourceCulture);
    }

    public static string GetResourceText010()
    {
        return GetResourceManager().GetString(nameof(GetResourceText010), resourceCulture);
    }

    public static string GetResourceText011()
    {
        return GetResourceManager().GetString(nameof(GetResourceText011), resourceCulture);
    }

    public static string GetResourceText012()
    {
        return GetResourceManager().GetString(nameof(GetResourceText012), resourceCulture);
    }

    public static string GetResourceText013()
    {
        return GetResourceManager().GetString(nameof(GetResourceText013), resourceCulture);
    }

    public static string GetResourceText014()
    {
        return GetResourceManager().GetString(nameof(GetResourceText014), resourceCulture);
    }

    public static string GetResourceText015()
    {
        return GetResourceManager().GetString(nameof(GetResourceText015), resourceCulture);
    }

    public static string GetResourceText016()
    {
        return GetResourceManager().GetString(nameof(GetResourceText016), resourceCulture);
    }

    public static string GetResourceText017()
    {
        return GetResourceManager().GetString(nameof(GetResourceText017), resourceCulture);
    }

    public static string GetResourceText018()
    {
        return GetResourceManager().GetString(nameof(GetResourceText018), resourceCulture);
    }

    public static string GetResourceText019()
    {
        return GetResourceManager().GetString(nameof(GetResourceText019), resourceCulture);
    }

    public static string GetResourceText020()
    {
        return GetResourceManager().GetString(nameof(GetResourceText020), resourceCulture);
    }

    public static string GetResourceText021()
    {
        return GetResourceManager().GetString(nameof(GetResourceText021), resourceCulture);
    }

    public static string GetResourceText022()
    {
        return GetResourceManager().GetString(nameof(GetResourceText022), resourceCulture);
    }

    public static string GetResourceText023()
    {
        return GetResourceManager().GetString(nameof(GetResourceText023), resourceCulture);
    }

    public static string GetResourceText024()
    {
        return GetResourceManager().GetString(nameof(GetResourceText024), resourceCulture);
    }

    public static string GetResourceText026()
    {
        return GetResourceManager().GetString(nameof(GetResourceText026), resourceCulture);
    }

    public static string GetResourceText027()
    {
        return GetResourceManager().GetString(nameof(GetResourceText027), resourceCulture);
    }

    public static string GetResourceText028()
    {
        return GetResourceManager().GetString(nameof(GetResourceText028), resourceCulture);
    }

    public static string GetResourceText029()
    {
        return GetResourceManager().GetString(nameof(GetResourceText029), resourceCulture);
    }

    public static string GetResourceText030()
    {
        return GetResourceManager().GetString(nameof(GetResourceText030), resourceCulture);
    }

    public static string GetResourceText031()
    {
        return GetResourceManager().GetString(nameof(GetResourceText031), resourceCulture);
    }

    public static string GetResourceText032()
    {
        return GetResourceManager().GetString(nameof(GetResourceText032), resourceCulture);
    }

    public static string GetResourceText033()
    {
        return GetResourceManager().GetString(nameof(GetResourceText033), resourceCulture);
    }

    public static string GetResourceText034()
    {
        return GetResourceManager().GetString(nameof(GetResourceText034), resourceCulture);
    }

    public static string GetResourceText035()
    {
        return GetResourceManager().GetString(nameof(GetResourceText035), resourceCulture);
    }

    public static string GetResourceText036()
    {
        return GetResourceManager().GetString(nameof(GetResourceText036), resourceCulture);
    }

    public static string GetResourceText037()
    {
        return GetResourceManager().GetString(nameof(GetResourceText037), resourceCulture);
    }

    public static string GetResourceText038()
    {
        return GetResourceManager().GetString(nameof(GetResourceText038), resourceCulture);
    }

    public static string GetResourceText039()
    {
        return GetResourceManager().GetString(nameof(GetResourceText039), resourceCulture);
    }

    public static string GetResourceText040()
    {
        return GetResourceManager().GetString(nameof(GetResourceText040), resourceCulture);
    }

    public static string GetResourceText041()
    {
        return GetResourceManager().GetString(nameof(GetResourceText041), resourceCulture);
    }

    public static string GetResourceText042()
    {
        return GetResourceManager().GetString(nameof(GetResourceText042), resourceCulture);
    }

    public static string GetResourceText043()
    {
        return GetResourceManager().GetString(nameof(GetResourceText043), resourceCulture);
    }

    public static string GetResourceText044()
    {
        return GetResourceManager().GetString(nameof(GetResourceText044), resourceCulture);
    }

    public static string GetResourceText045()
    {
        return GetResourceManager().GetString(nameof(GetResourceText045), resourceCulture);
    }

    public static string GetResourceText046()
    {
        return GetResourceManager().GetString(nameof(GetResourceText046), resourceCulture);
    }

    public static string GetResourceText047()
    {
        return GetResourceManager().GetString(nameof(GetResourceText047), resourceCulture);
    }

    public static string GetResourceText048()
    {
        return GetResourceManager().GetString(nameof(GetResourceText048), resourceCulture);
    }

    public static string GetResourceText049()
    {
        return GetResourceManager().GetString(nameof(GetResourceText049), resourceCulture);
    }

    public static string GetResourceText050()
    {
        return GetResourceManager().GetString(nameof(GetResourceText050), resourceCulture);
    }

    public static string GetResourceText051()
    {
        return GetResourceManager().GetString(nameof(GetResourceText051), resourceCulture);
    }

    public static string GetResourceText052()
    {
        return GetResourceManager().GetString(nameof(GetResourceText052), resourceCulture);
    }

    public static string GetResourceText053()
    {
        return GetResourceManager().GetString(nameof(GetResourceText053), resourceCulture);
    }

    public static string GetResourceText057()
    {
        return GetResourceManager().GetString(nameof(GetResourceText057), resourceCulture);
    }

    public static string GetResourceText058()
    {
        return GetResourceManager().GetString(nameof(GetResourceText058), resourceCulture);
    }

    public static string GetResourceText059()
    {
        return GetResourceManager().GetString(nameof(GetResourceText059), resourceCulture);
    }

    public static string GetResourceText060()
    {
        return GetResourceManager().GetString(nameof(GetResourceText060), resourceCulture);
    }

    public static string GetResourceText061()
    {
        return GetResourceManager().GetString(nameof(GetResourceText061), resourceCulture);
    }

    public static string GetResourceText062()
    {
        return GetResourceManager().GetString(nameof(GetResourceText062), resourceCulture);
    }

    public static string GetResourceText063()
    {
        return GetResourceManager().GetString(nameof(GetResourceText063), resourceCulture);
    }

    public static string GetResourceText064()
    {
        return GetResourceManager().GetString(nameof(GetResourceText064), resourceCulture);
    }

    public static string GetResourceText065()
    {
        return GetResourceManager().GetString(nameof(GetResourceText065), resourceCulture);
    }

    public static string GetResourceText066()
    {
        return GetResourceManager().GetString(nameof(GetResourceText066), resourceCulture);
    }

    public static string GetResourceText067()
    {
        return GetResourceManager().GetString(nameof(GetResourceText067), resourceCulture);
    }

    public static string GetResourceText068()
    {
        return GetResourceManager().GetString(nameof(GetResourceText068), resourceCulture);
    }

    public static string GetResourceText069()
    {
        return GetResourceManager().GetString(nameof(GetResourceText069), resourceCulture);
    }

    public static string GetResourceText070()
    {
        return GetResourceManager().GetString(nameof(GetResourceText070), resourceCulture);
    }

    public static string GetResourceText071()
    {
        return GetResourceManager().GetString(nameof(GetResourceText071), resourceCulture);
    }

    public static string GetResourceText072()
    {
        return GetResourceManager().GetString(nameof(GetResourceText072), resourceCulture);
    }

    public static string GetResourceText073()
    {
        return GetResourceManager().GetString(nameof(GetResourceText073), resourceCulture);
    }

    public static string GetResourceText075()
    {
        return GetResourceManager().GetString(nameof(GetResourceText075), resourceCulture);
    }

    public static string GetResourceText076()
    {
        return GetResourceManager().GetString(nameof(GetResourceText076), resourceCulture);
    }

    public static string GetResourceText077()
    {
        return GetResourceManager().GetString(nameof(GetResourceText077), resourceCulture);
    }

    public static string GetResourceText078()
    {
        return GetResourceManager().GetString(nameof(GetResourceText078), resourceCulture);
    }

    public static string GetResourceText079()
    {
        return GetResourceManager().GetString(nameof(GetResourceText079), resourceCulture);
    }

    public static string GetResourceText080()
    {
        return GetResourceManager().GetString(nameof(GetResourceText080), resourceCulture);
    }

    public static string GetResourceText081()
    {
        return GetResourceManager().GetString(nameof(GetResourceText081), resourceCulture);
    }

    public static string GetResourceText082()
    {
        return GetResourceManager().GetString(nameof(GetResourceText082), resourceCulture);
    }

    public static string GetResourceText088()
    {
        return GetResourceManager().GetString(nameof(GetResourceText088), resourceCulture);
    }

    public static string GetResourceText089()
    {
        return GetResourceManager().GetString(nameof(GetResourceText089), resourceCulture);
    }

    public static string GetResourceText090()
    {
        return GetResourceManager().GetString(nameof(GetResourceText090), resourceCulture);
    }

    public static string GetResourceText091()
    {
        return GetResourceManager().GetString(nameof(GetResourceText091), resourceCulture);
    }

    public static string GetResourceText092()
    {
        return GetResourceManager().GetString(nameof(GetResourceText092), resourceCulture);
    }

    public static string GetResourceText093()
    {
        return GetResourceManager().GetString(nameof(GetResourceText093), resourceCulture);
    }

    public static string GetResourceText094()
    {
        return GetResourceManager().GetString(nameof(GetResourceText094), resourceCulture);
    }

    public static string GetResourceText095()
    {
        return GetResourceManager().GetString(nameof(GetResourceText095), resourceCulture);
    }

    public static string GetResourceText096()
    {
        return GetResourceManager().GetString(nameof(GetResourceText096), resourceCulture);
    }

    public static string GetResourceText097()
    {
        return GetResourceManager().GetString(nameof(GetResourceText097), resourceCulture);
    }

    public static string GetResourceText098()
    {
        return GetResourceManager().GetString(nameof(GetResourceText098), resourceCulture);
    }

    public static string GetResourceText099()
    {
        return GetResourceManager().GetString(nameof(GetResourceText099), resourceCulture);
    }

    public static string GetResourceText100()
    {
        return GetResourceManager().GetString(nameof(GetResourceText100), resourceCulture);
    }

    public static string GetResourceText101()
    {
        return GetResourceManager().GetString(nameof(GetResourceText101), resourceCulture);
    }

    public static string GetResourceText102()
    {
        return GetResourceManager().GetString(nameof(GetResourceText102), resourceCulture);
    }

    public static string GetResourceText103()
    {
        return GetResourceManager().GetString(nameof(GetResourceText103), resourceCulture);
    }

    public static string GetResourceText104()
    {
        return GetResourceManager().GetString(nameof(GetResourceText104), resourceCulture);
    }

    public static string GetResourceText105()
    {
        return GetResourceManager().GetString(nameof(GetResourceText105), resourceCulture);
    }

    public static string GetResourceText106()
    {
        return GetResourceManager().GetString(nameof(GetResourceText106), resourceCulture);
    }

    public static string GetResourceText107()
    {
        return GetResourceManager().GetString(nameof(GetResourceText107), resourceCulture);
    }

    public static string GetResourceText109()
    {
        return GetResourceManager().GetString(nameof(GetResourceText109), resourceCulture);
    }

    public static string GetResourceText110()
    {
        return GetResourceManager().GetString(nameof(GetResourceText110), resourceCulture);
    }

    public static string GetResourceText111()
    {
        return GetResourceManager().GetString(nameof(GetResourceText111), resourceCulture);
    }

    public static string GetResourceText112()
    {
        return GetResourceManager().GetString(nameof(GetResourceText112), resourceCulture);
    }

    public static string GetResourceText113()
    {
        return GetResourceManager().GetString(nameof(GetResourceText113), resourceCulture);
    }

    public static string GetResourceText114()
    {
        return GetResourceManager().GetString(nameof(GetResourceText114), resourceCulture);
    }

    public static string GetResourceText116()
    {
        return GetResourceManager().GetString(nameof(GetResourceText116), resourceCulture);
    }

    public static string GetResourceText117()
    {
        return GetResourceManager().GetString(nameof(GetResourceText117), resourceCulture);
    }

    public static string GetResourceText118()
    {
        return GetResourceManager().GetString(nameof(GetResourceText118), resourceCulture);
    }

    public static string GetResourceText119()
    {
        return GetResourceManager().GetString(nameof(GetResourceText119), resourceCulture);
    }

    public static string GetResourceText120()
    {
        return GetResourceManager().GetString(nameof(GetResourceText120), resourceCulture);
    }

    public static string GetResourceText121()
    {
        return GetResourceManager().GetString(nameof(GetResourceText121), resourceCulture);
    }

    public static string GetResourceText122()
    {
        return GetResourceManager().GetString(nameof(GetResourceText122), resourceCulture);
    }

    public static string GetResourceText123()
    {
        return GetResourceManager().GetString(nameof(GetResourceText123), resourceCulture);
    }

    public static string GetResourceText124()
    {
        return GetResourceManager().GetString(nameof(GetResourceText124), resourceCulture);
    }

    public static string GetResourceText125()
    {
        return GetResourceManager().GetString(nameof(GetResourceText125), resourceCulture);
    }

    public static string GetResourceText126()
    {
        return GetResourceManager().GetString(nameof(GetResourceText126), resourceCulture);
    }

    public static string GetResourceText127()
    {
        return GetResourceManager().GetString(nameof(GetResourceText127), resourceCulture);
    }

    public static string GetResourceText128()
    {
        return GetResourceManager().GetString(nameof(GetResourceText128), resourceCulture);
    }

    public static string GetResourceText129()
    {
        return GetResourceManager().GetString(nameof(GetResourceText129), resourceCulture);
    }

    public static string GetResourceText130()
    {
        return GetResourceManager().GetString(nameof(GetResourceText130), resourceCulture);
    }

    public static string GetResourceText131()
    {
        return GetResourceManager().GetString(nameof(GetResourceText131), resourceCulture);
    }

    public static string GetResourceText133()
    {
        return GetResourceManager().GetString(nameof(GetResourceText133), resourceCulture);
    }

    public static string GetResourceText134()
    {
        return GetResourceManager().GetString(nameof(GetResourceText134), resourceCulture);
    }

    public static string GetResourceText135()
    {
        return GetResourceManager().GetString(nameof(GetResourceText135), resourceCulture);
    }

    public static string GetResourceText136()
    {
        return GetResourceManager().GetString(nameof(GetResourceText136), resourceCulture);
    }

    public static string GetResourceText137()
    {
        return GetResourceManager().GetString(nameof(GetResourceText137), resourceCulture);
    }
}
