using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), DebuggerNonUserCode]
public sealed partial class ResourceStrings8
{
    private static global::System.Resources.ResourceManager resourceManager;
    private static global::System.Globalization.CultureInfo resourceCulture;
    internal ResourceStrings8() { }
    public static global::System.Resources.ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405834558), typeof(ResourceStrings8).Assembly);
        }
        return resourceManager;
    }
    public static global::System.Globalization.CultureInfo GetResourceCulture()
    {
        return resourceCulture;
    }
    public static void SetResourceCulture(global::System.Globalization.CultureInfo culture)
    {
        resourceCulture = culture;
    }
    public static string GetString001()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834523), resourceCulture);
    }
    public static string GetString002()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834592), resourceCulture);
    }
    public static string GetString003()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834570), resourceCulture);
    }
    public static string GetString004()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834414), resourceCulture);
    }
    public static string GetString005()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834424), resourceCulture);
    }
    public static string GetString006()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834396), resourceCulture);
    }
    public static string GetString007()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834473), resourceCulture);
    }
    public static string GetString008()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834443), resourceCulture);
    }
    public static string GetString009()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834280), resourceCulture);
    }
    public static string GetString010()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834254), resourceCulture);
    }
    public static string GetString011()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834262), resourceCulture);
    }
    public static string GetString012()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834366), resourceCulture);
    }
    public static string GetString013()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405834326), resourceCulture);
    }
    public static string GetString014()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836214), resourceCulture);
    }
    public static string GetString015()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836186), resourceCulture);
    }
    public static string GetString016()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836257), resourceCulture);
    }
    public static string GetString017()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836229), resourceCulture);
    }
    public static string GetString018()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836073), resourceCulture);
    }
    public static string GetString019()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836081), resourceCulture);
    }
    public static string GetString020()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836056), resourceCulture);
    }
    public static string GetString021()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836130), resourceCulture);
    }
    public static string GetString022()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836117), resourceCulture);
    }
    public static string GetString023()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835958), resourceCulture);
    }
    public static string GetString024()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835921), resourceCulture);
    }
    public static string GetString025()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835980), resourceCulture);
    }
    public static string GetString026()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835822), resourceCulture);
    }
    public static string GetString027()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835791), resourceCulture);
    }
    public static string GetString028()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835883), resourceCulture);
    }
    public static string GetString029()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835870), resourceCulture);
    }
    public static string GetString030()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835710), resourceCulture);
    }
    public static string GetString031()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835678), resourceCulture);
    }
    public static string GetString032()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835774), resourceCulture);
    }
    public static string GetString033()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835742), resourceCulture);
    }
    public static string GetString034()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835573), resourceCulture);
    }
    public static string GetString035()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835628), resourceCulture);
    }
    public static string GetString036()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835590), resourceCulture);
    }
    public static string GetString037()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835447), resourceCulture);
    }
    public static string GetString038()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835492), resourceCulture);
    }
    public static string GetString039()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835472), resourceCulture);
    }
    public static string GetString040()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835279), resourceCulture);
    }
    public static string GetString041()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835365), resourceCulture);
    }
    public static string GetString042()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835378), resourceCulture);
    }
    public static string GetString043()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405835350), resourceCulture);
    }
    public static string GetString044()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837242), resourceCulture);
    }
    public static string GetString045()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837205), resourceCulture);
    }
    public static string GetString046()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837257), resourceCulture);
    }
    public static string GetString047()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837091), resourceCulture);
    }
    public static string GetString048()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837164), resourceCulture);
    }
    public static string GetString049()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837124), resourceCulture);
    }
    public static string GetString050()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836987), resourceCulture);
    }
    public static string GetString051()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837039), resourceCulture);
    }
    public static string GetString052()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405837018), resourceCulture);
    }
    public static string GetString053()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836805), resourceCulture);
    }
    public static string GetString054()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836916), resourceCulture);
    }
    public static string GetString055()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836716), resourceCulture);
    }
    public static string GetString056()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836687), resourceCulture);
    }
    public static string GetString057()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836798), resourceCulture);
    }
    public static string GetString058()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836752), resourceCulture);
    }
    public static string GetString059()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836552), resourceCulture);
    }
    public static string GetString060()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836643), resourceCulture);
    }
    public static string GetString061()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836610), resourceCulture);
    }
    public static string GetString062()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836450), resourceCulture);
    }
    public static string GetString063()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836417), resourceCulture);
    }
    public static string GetString064()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836514), resourceCulture);
    }
    public static string GetString065()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836500), resourceCulture);
    }
    public static string GetString066()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836296), resourceCulture);
    }
    public static string GetString067()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836393), resourceCulture);
    }
    public static string GetString068()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405836356), resourceCulture);
    }
    public static string GetString069()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821871), resourceCulture);
    }
    public static string GetString070()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821839), resourceCulture);
    }
    public static string GetString071()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821928), resourceCulture);
    }
    public static string GetString072()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821895), resourceCulture);
    }
    public static string GetString073()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821758), resourceCulture);
    }
    public static string GetString074()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821718), resourceCulture);
    }
    public static string GetString075()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821775), resourceCulture);
    }
    public static string GetString076()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821610), resourceCulture);
    }
    public static string GetString077()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821570), resourceCulture);
    }
    public static string GetString078()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821684), resourceCulture);
    }
    public static string GetString079()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821487), resourceCulture);
    }
    public static string GetString080()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821470), resourceCulture);
    }
    public static string GetString081()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821540), resourceCulture);
    }
    public static string GetString082()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821509), resourceCulture);
    }
    public static string GetString083()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821354), resourceCulture);
    }
    public static string GetString084()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821322), resourceCulture);
    }
    public static string GetString085()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821338), resourceCulture);
    }
    public static string GetString086()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821437), resourceCulture);
    }
    public static string GetString087()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821407), resourceCulture);
    }
    public static string GetString088()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821240), resourceCulture);
    }
    public static string GetString089()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821185), resourceCulture);
    }
    public static string GetString090()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821286), resourceCulture);
    }
    public static string GetString091()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821248), resourceCulture);
    }
    public static string GetString092()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821089), resourceCulture);
    }
    public static string GetString093()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821064), resourceCulture);
    }
    public static string GetString094()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821160), resourceCulture);
    }
    public static string GetString095()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821146), resourceCulture);
    }
    public static string GetString096()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405820978), resourceCulture);
    }
    public static string GetString097()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821034), resourceCulture);
    }
    public static string GetString098()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405820995), resourceCulture);
    }
    public static string GetString099()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822903), resourceCulture);
    }
    public static string GetString100()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822951), resourceCulture);
    }
    public static string GetString101()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822942), resourceCulture);
    }
    public static string GetString102()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822776), resourceCulture);
    }
    public static string GetString103()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822740), resourceCulture);
    }
    public static string GetString104()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822843), resourceCulture);
    }
    public static string GetString105()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822806), resourceCulture);
    }
    public static string GetString106()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822645), resourceCulture);
    }
    public static string GetString107()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822702), resourceCulture);
    }
    public static string GetString108()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822668), resourceCulture);
    }
    public static string GetString109()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822676), resourceCulture);
    }
    public static string GetString110()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822522), resourceCulture);
    }
    public static string GetString111()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822490), resourceCulture);
    }
    public static string GetString112()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822585), resourceCulture);
    }
    public static string GetString113()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822554), resourceCulture);
    }
    public static string GetString114()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822396), resourceCulture);
    }
    public static string GetString115()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822340), resourceCulture);
    }
    public static string GetString116()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822445), resourceCulture);
    }
    public static string GetString117()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822451), resourceCulture);
    }
    public static string GetString118()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822420), resourceCulture);
    }
    public static string GetString119()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822267), resourceCulture);
    }
    public static string GetString120()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822236), resourceCulture);
    }
    public static string GetString121()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822335), resourceCulture);
    }
    public static string GetString122()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822301), resourceCulture);
    }
    public static string GetString123()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822114), resourceCulture);
    }
    public static string GetString124()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822086), resourceCulture);
    }
    public static string GetString125()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822097), resourceCulture);
    }
    public static string GetString126()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822198), resourceCulture);
    }
    public static string GetString127()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405821997), resourceCulture);
    }
    public static string GetString128()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822003), resourceCulture);
    }
    public static string GetString129()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822062), resourceCulture);
    }
    public static string GetString130()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405822025), resourceCulture);
    }
    public static string GetString131()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823909), resourceCulture);
    }
    public static string GetString132()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823874), resourceCulture);
    }
    public static string GetString133()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823992), resourceCulture);
    }
    public static string GetString134()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823963), resourceCulture);
    }
    public static string GetString135()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823792), resourceCulture);
    }
    public static string GetString136()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823760), resourceCulture);
    }
    public static string GetString137()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823856), resourceCulture);
    }
    public static string GetString138()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823824), resourceCulture);
    }
    public static string GetString139()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823670), resourceCulture);
    }
    public static string GetString140()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823619), resourceCulture);
    }
    public static string GetString141()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823737), resourceCulture);
    }
    public static string GetString142()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823696), resourceCulture);
    }
    public static string GetString143()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823492), resourceCulture);
    }
    public static string GetString144()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823614), resourceCulture);
    }
    public static string GetString145()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823568), resourceCulture);
    }
    public static string GetString146()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823415), resourceCulture);
    }
    public static string GetString147()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823465), resourceCulture);
    }
    public static string GetString148()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823425), resourceCulture);
    }
    public static string GetString149()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823266), resourceCulture);
    }
    public static string GetString150()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823252), resourceCulture);
    }
    public static string GetString151()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823348), resourceCulture);
    }
    public static string GetString152()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823313), resourceCulture);
    }
    public static string GetString153()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823155), resourceCulture);
    }
    public static string GetString154()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823208), resourceCulture);
    }
    public static string GetString155()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823173), resourceCulture);
    }
    public static string GetString156()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823036), resourceCulture);
    }
    public static string GetString157()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823001), resourceCulture);
    }
    public static string GetString158()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405823088), resourceCulture);
    }
    public static string GetString159()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824943), resourceCulture);
    }
    public static string GetString160()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824897), resourceCulture);
    }
    public static string GetString161()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825017), resourceCulture);
    }
    public static string GetString162()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824976), resourceCulture);
    }
    public static string GetString163()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824818), resourceCulture);
    }
    public static string GetString164()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824786), resourceCulture);
    }
    public static string GetString165()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824886), resourceCulture);
    }
    public static string GetString166()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824848), resourceCulture);
    }
    public static string GetString167()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824655), resourceCulture);
    }
    public static string GetString168()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824746), resourceCulture);
    }
    public static string GetString169()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824718), resourceCulture);
    }
    public static string GetString170()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824546), resourceCulture);
    }
    public static string GetString171()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824532), resourceCulture);
    }
    public static string GetString172()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824590), resourceCulture);
    }
    public static string GetString173()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824425), resourceCulture);
    }
    public static string GetString174()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824391), resourceCulture);
    }
    public static string GetString175()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824504), resourceCulture);
    }
    public static string GetString176()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824469), resourceCulture);
    }
    public static string GetString177()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824290), resourceCulture);
    }
    public static string GetString178()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824280), resourceCulture);
    }
    public static string GetString179()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824373), resourceCulture);
    }
    public static string GetString180()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824343), resourceCulture);
    }
    public static string GetString181()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824176), resourceCulture);
    }
    public static string GetString182()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824239), resourceCulture);
    }
    public static string GetString183()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824197), resourceCulture);
    }
    public static string GetString184()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824034), resourceCulture);
    }
    public static string GetString185()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824030), resourceCulture);
    }
    public static string GetString186()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824120), resourceCulture);
    }
    public static string GetString187()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405824089), resourceCulture);
    }
    public static string GetString188()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825981), resourceCulture);
    }
    public static string GetString189()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825938), resourceCulture);
    }
    public static string GetString190()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825994), resourceCulture);
    }
    public static string GetString191()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825850), resourceCulture);
    }
    public static string GetString192()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825893), resourceCulture);
    }
    public static string GetString193()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825856), resourceCulture);
    }
    public static string GetString194()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825727), resourceCulture);
    }
    public static string GetString195()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825682), resourceCulture);
    }
    public static string GetString196()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825735), resourceCulture);
    }
    public static string GetString197()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825599), resourceCulture);
    }
    public static string GetString198()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825641), resourceCulture);
    }
    public static string GetString199()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825628), resourceCulture);
    }
    public static string GetString200()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825457), resourceCulture);
    }
    public static string GetString201()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825513), resourceCulture);
    }
    public static string GetString202()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825475), resourceCulture);
    }
    public static string GetString203()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825314), resourceCulture);
    }
    public static string GetString204()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825304), resourceCulture);
    }
    public static string GetString205()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825400), resourceCulture);
    }
    public static string GetString206()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825363), resourceCulture);
    }
    public static string GetString207()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825163), resourceCulture);
    }
    public static string GetString208()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825249), resourceCulture);
    }
    public static string GetString209()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825216), resourceCulture);
    }
    public static string GetString210()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825058), resourceCulture);
    }
    public static string GetString211()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825050), resourceCulture);
    }
    public static string GetString212()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405825143), resourceCulture);
    }
    public static string GetString213()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826987), resourceCulture);
    }
    public static string GetString214()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826972), resourceCulture);
    }
    public static string GetString215()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827057), resourceCulture);
    }
    public static string GetString216()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826862), resourceCulture);
    }
    public static string GetString217()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826820), resourceCulture);
    }
    public static string GetString218()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826914), resourceCulture);
    }
    public static string GetString219()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826904), resourceCulture);
    }
    public static string GetString220()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826742), resourceCulture);
    }
    public static string GetString221()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826797), resourceCulture);
    }
    public static string GetString222()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826779), resourceCulture);
    }
    public static string GetString223()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826590), resourceCulture);
    }
    public static string GetString224()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826635), resourceCulture);
    }
    public static string GetString225()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826466), resourceCulture);
    }
    public static string GetString226()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826449), resourceCulture);
    }
    public static string GetString227()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826525), resourceCulture);
    }
    public static string GetString228()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826355), resourceCulture);
    }
    public static string GetString229()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826405), resourceCulture);
    }
    public static string GetString230()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826379), resourceCulture);
    }
    public static string GetString231()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826218), resourceCulture);
    }
    public static string GetString232()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826183), resourceCulture);
    }
    public static string GetString233()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826297), resourceCulture);
    }
    public static string GetString234()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826267), resourceCulture);
    }
    public static string GetString235()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826061), resourceCulture);
    }
    public static string GetString236()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826149), resourceCulture);
    }
    public static string GetString237()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405826142), resourceCulture);
    }
    public static string GetString238()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828023), resourceCulture);
    }
    public static string GetString239()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828072), resourceCulture);
    }
    public static string GetString240()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828033), resourceCulture);
    }
    public static string GetString241()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827893), resourceCulture);
    }
    public static string GetString242()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827951), resourceCulture);
    }
    public static string GetString243()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827932), resourceCulture);
    }
    public static string GetString244()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827765), resourceCulture);
    }
    public static string GetString245()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827729), resourceCulture);
    }
    public static string GetString246()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827782), resourceCulture);
    }
    public static string GetString247()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827641), resourceCulture);
    }
    public static string GetString248()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827693), resourceCulture);
    }
    public static string GetString249()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827657), resourceCulture);
    }
    public static string GetString250()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827516), resourceCulture);
    }
    public static string GetString251()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827487), resourceCulture);
    }
    public static string GetString252()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827529), resourceCulture);
    }
    public static string GetString253()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827363), resourceCulture);
    }
    public static string GetString254()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827354), resourceCulture);
    }
    public static string GetString255()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827445), resourceCulture);
    }
    public static string GetString256()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827246), resourceCulture);
    }
    public static string GetString257()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827204), resourceCulture);
    }
    public static string GetString258()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827321), resourceCulture);
    }
    public static string GetString259()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827283), resourceCulture);
    }
    public static string GetString260()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827073), resourceCulture);
    }
    public static string GetString261()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827169), resourceCulture);
    }
    public static string GetString262()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405827167), resourceCulture);
    }
    public static string GetString263()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405829050), resourceCulture);
    }
    public static string GetString264()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405829100), resourceCulture);
    }
    public static string GetString265()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405829067), resourceCulture);
    }
    public static string GetString266()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828926), resourceCulture);
    }
    public static string GetString267()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828890), resourceCulture);
    }
    public static string GetString268()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828985), resourceCulture);
    }
    public static string GetString269()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828950), resourceCulture);
    }
    public static string GetString270()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828745), resourceCulture);
    }
    public static string GetString271()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828843), resourceCulture);
    }
    public static string GetString272()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828828), resourceCulture);
    }
    public static string GetString273()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828662), resourceCulture);
    }
    public static string GetString274()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828624), resourceCulture);
    }
    public static string GetString275()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828735), resourceCulture);
    }
    public static string GetString276()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828697), resourceCulture);
    }
    public static string GetString277()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828543), resourceCulture);
    }
    public static string GetString278()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828489), resourceCulture);
    }
    public static string GetString279()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828591), resourceCulture);
    }
    public static string GetString280()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828552), resourceCulture);
    }
    public static string GetString281()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828406), resourceCulture);
    }
    public static string GetString282()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828477), resourceCulture);
    }
    public static string GetString283()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828268), resourceCulture);
    }
    public static string GetString284()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828232), resourceCulture);
    }
    public static string GetString285()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828349), resourceCulture);
    }
    public static string GetString286()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828307), resourceCulture);
    }
    public static string GetString287()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828126), resourceCulture);
    }
    public static string GetString288()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405828209), resourceCulture);
    }
    public static string GetString289()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813676), resourceCulture);
    }
    public static string GetString290()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813642), resourceCulture);
    }
    public static string GetString291()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813728), resourceCulture);
    }
    public static string GetString292()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813747), resourceCulture);
    }
    public static string GetString293()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813717), resourceCulture);
    }
    public static string GetString294()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813561), resourceCulture);
    }
    public static string GetString295()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405813535), resourceCulture);
    }
}


public sealed class ExtensionModuleList : List<LabelBuilder>
{
    public ExtensionModuleList() { }

    public void OpenModule(IDisplayNamed m)
    {
        if (m == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405730547));
            return;
        }
        LabelBuilder mi = Find(l => l.GetPrefix() == m.GetDisplayName());
        if (mi == null)
        {
            mi = new LabelBuilder(m.GetDisplayName());
            Add(mi);
        }
        mi.GetBuilder().Add(m);
        ClosureSessionContext e = new ClosureSessionContext();
        e.SetSession(m);
        EventBus.Raise(NotificationKind.ExtensionModuleOpened, e, null);
    }

    public void CloseModule(IDisplayNamed m)
    {
        if (m == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405730343));
            return;
        }
        LabelBuilder mi = Find(l => l.GetPrefix() == m.GetDisplayName());
        if (mi == null)
        {
            return;
        }
        mi.GetBuilder().Remove(m);
        ClosureSessionContext e = new ClosureSessionContext();
        e.SetSession(m);
        EventBus.Raise(NotificationKind.ExtensionModuleClosed, e, null);
        if (mi.GetBuilder().Count == 0)
        {
            Remove(mi);
        }
    }
}
