/// <summary>
///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
/// </summary>
// Этот класс был автоматически создан средством StronglyTypedResourceBuilder
// с помощью такого средства, как ResGen или Visual Studio.
// Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
// с параметром /str или перестройте свой проект VS.
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class LocalizedStrings
{
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal LocalizedStrings()
    {
    }

    /// <summary>
    ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
    /// </summary>
    public static global::System.Resources.ResourceManager GetResourceManager()
    {
        if ((resourceMan == null))
        {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405669822), typeof(LocalizedStrings).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    /// <summary>
    ///   Переопределяет свойство CurrentUICulture текущего потока для всех
    ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
    /// </summary>
    public static global::System.Globalization.CultureInfo GetCulture()
    {
        return resourceCulture;
    }
    public static void SetCulture(global::System.Globalization.CultureInfo culture)
    {
        resourceCulture = culture;
    }
    public static string ResourceString001()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669763), resourceCulture);
    }
    public static string ResourceString002()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669872), resourceCulture);
    }
    public static string ResourceString003()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669848), resourceCulture);
    }
    public static string ResourceString004()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669688), resourceCulture);
    }
    public static string ResourceString005()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669662), resourceCulture);
    }
    public static string ResourceString006()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669752), resourceCulture);
    }
    public static string ResourceString007()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669714), resourceCulture);
    }
    public static string ResourceString008()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669509), resourceCulture);
    }
    public static string ResourceString009()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669609), resourceCulture);
    }
    public static string ResourceString010()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669568), resourceCulture);
    }
    public static string ResourceString011()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669418), resourceCulture);
    }
    public static string ResourceString012()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669426), resourceCulture);
    }
    public static string ResourceString013()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669397), resourceCulture);
    }
    public static string ResourceString014()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669496), resourceCulture);
    }
    public static string ResourceString015()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405669468), resourceCulture);
    }
    public static string ResourceString016()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671331), resourceCulture);
    }
    public static string ResourceString017()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671301), resourceCulture);
    }
    public static string ResourceString018()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671403), resourceCulture);
    }
    public static string ResourceString019()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671371), resourceCulture);
    }
    public static string ResourceString020()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671226), resourceCulture);
    }
    public static string ResourceString021()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671277), resourceCulture);
    }
    public static string ResourceString022()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671244), resourceCulture);
    }
    public static string ResourceString023()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671253), resourceCulture);
    }
    public static string ResourceString024()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671074), resourceCulture);
    }
    public static string ResourceString025()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671045), resourceCulture);
    }
    public static string ResourceString026()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671149), resourceCulture);
    }
    public static string ResourceString027()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671116), resourceCulture);
    }
    public static string ResourceString028()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671123), resourceCulture);
    }
    public static string ResourceString029()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670961), resourceCulture);
    }
    public static string ResourceString030()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670939), resourceCulture);
    }
    public static string ResourceString031()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671009), resourceCulture);
    }
    public static string ResourceString032()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670980), resourceCulture);
    }
    public static string ResourceString033()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670845), resourceCulture);
    }
    public static string ResourceString034()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670806), resourceCulture);
    }
    public static string ResourceString035()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670862), resourceCulture);
    }
    public static string ResourceString036()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670697), resourceCulture);
    }
    public static string ResourceString037()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670666), resourceCulture);
    }
    public static string ResourceString038()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670763), resourceCulture);
    }
    public static string ResourceString039()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670734), resourceCulture);
    }
    public static string ResourceString040()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670737), resourceCulture);
    }
    public static string ResourceString041()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670576), resourceCulture);
    }
    public static string ResourceString042()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670550), resourceCulture);
    }
    public static string ResourceString043()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670651), resourceCulture);
    }
    public static string ResourceString044()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670444), resourceCulture);
    }
    public static string ResourceString045()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670411), resourceCulture);
    }
    public static string ResourceString046()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670524), resourceCulture);
    }
    public static string ResourceString047()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405670467), resourceCulture);
    }
    public static string ResourceString048()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672383), resourceCulture);
    }
    public static string ResourceString049()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672343), resourceCulture);
    }
    public static string ResourceString050()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672435), resourceCulture);
    }
    public static string ResourceString051()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672237), resourceCulture);
    }
    public static string ResourceString052()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672199), resourceCulture);
    }
    public static string ResourceString053()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672291), resourceCulture);
    }
    public static string ResourceString054()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672285), resourceCulture);
    }
    public static string ResourceString055()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672119), resourceCulture);
    }
    public static string ResourceString056()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672173), resourceCulture);
    }
    public static string ResourceString057()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672179), resourceCulture);
    }
    public static string ResourceString058()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671972), resourceCulture);
    }
    public static string ResourceString059()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671942), resourceCulture);
    }
    public static string ResourceString060()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672039), resourceCulture);
    }
    public static string ResourceString061()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672014), resourceCulture);
    }
    public static string ResourceString062()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672025), resourceCulture);
    }
    public static string ResourceString063()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671843), resourceCulture);
    }
    public static string ResourceString064()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671815), resourceCulture);
    }
    public static string ResourceString065()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671932), resourceCulture);
    }
    public static string ResourceString066()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671902), resourceCulture);
    }
    public static string ResourceString067()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671714), resourceCulture);
    }
    public static string ResourceString068()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671691), resourceCulture);
    }
    public static string ResourceString069()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671784), resourceCulture);
    }
    public static string ResourceString070()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671793), resourceCulture);
    }
    public static string ResourceString071()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671764), resourceCulture);
    }
    public static string ResourceString072()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671587), resourceCulture);
    }
    public static string ResourceString073()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671562), resourceCulture);
    }
    public static string ResourceString074()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671575), resourceCulture);
    }
    public static string ResourceString075()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671668), resourceCulture);
    }
    public static string ResourceString076()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671641), resourceCulture);
    }
    public static string ResourceString077()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671458), resourceCulture);
    }
    public static string ResourceString078()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671435), resourceCulture);
    }
    public static string ResourceString079()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671441), resourceCulture);
    }
    public static string ResourceString080()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671546), resourceCulture);
    }
    public static string ResourceString081()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405671517), resourceCulture);
    }
    public static string ResourceString082()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673380), resourceCulture);
    }
    public static string ResourceString083()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673359), resourceCulture);
    }
    public static string ResourceString084()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673362), resourceCulture);
    }
    public static string ResourceString085()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673460), resourceCulture);
    }
    public static string ResourceString086()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673429), resourceCulture);
    }
    public static string ResourceString087()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673268), resourceCulture);
    }
    public static string ResourceString088()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673320), resourceCulture);
    }
    public static string ResourceString089()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673292), resourceCulture);
    }
    public static string ResourceString090()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673125), resourceCulture);
    }
    public static string ResourceString091()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673139), resourceCulture);
    }
    public static string ResourceString092()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673106), resourceCulture);
    }
    public static string ResourceString093()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673162), resourceCulture);
    }
    public static string ResourceString094()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673003), resourceCulture);
    }
    public static string ResourceString095()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672969), resourceCulture);
    }
    public static string ResourceString096()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672978), resourceCulture);
    }
    public static string ResourceString097()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405673026), resourceCulture);
    }
    public static string ResourceString098()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672890), resourceCulture);
    }
    public static string ResourceString099()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672940), resourceCulture);
    }
    public static string ResourceString100()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672906), resourceCulture);
    }
    public static string ResourceString101()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672741), resourceCulture);
    }
    public static string ResourceString102()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672734), resourceCulture);
    }
    public static string ResourceString103()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672816), resourceCulture);
    }
    public static string ResourceString104()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672787), resourceCulture);
    }
    public static string ResourceString105()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672587), resourceCulture);
    }
    public static string ResourceString106()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672673), resourceCulture);
    }
    public static string ResourceString107()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672646), resourceCulture);
    }
    public static string ResourceString108()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405647067), resourceCulture);
    }
    public static string ResourceString109()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672490), resourceCulture);
    }
    public static string ResourceString110()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672503), resourceCulture);
    }
    public static string ResourceString111()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672475), resourceCulture);
    }
    public static string ResourceString112()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672547), resourceCulture);
    }
    public static string ResourceString113()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405672521), resourceCulture);
    }
    public static string ResourceString114()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658028), resourceCulture);
    }
    public static string ResourceString115()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657997), resourceCulture);
    }
    public static string ResourceString116()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658092), resourceCulture);
    }
    public static string ResourceString117()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658100), resourceCulture);
    }
    public static string ResourceString118()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658079), resourceCulture);
    }
    public static string ResourceString119()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405646880), resourceCulture);
    }
    public static string ResourceString120()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405646856), resourceCulture);
    }
    public static string ResourceString121()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657893), resourceCulture);
    }
    public static string ResourceString122()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405646868), resourceCulture);
    }
    public static string ResourceString123()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657907), resourceCulture);
    }
    public static string ResourceString124()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657881), resourceCulture);
    }
    public static string ResourceString125()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657976), resourceCulture);
    }
    public static string ResourceString126()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657951), resourceCulture);
    }
    public static string ResourceString127()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405646946), resourceCulture);
    }
    public static string ResourceString128()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657765), resourceCulture);
    }
    public static string ResourceString129()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405646930), resourceCulture);
    }
    public static string ResourceString130()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657737), resourceCulture);
    }
    public static string ResourceString131()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405648830), resourceCulture);
    }
    public static string ResourceString132()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405648772), resourceCulture);
    }
    public static string ResourceString133()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657833), resourceCulture);
    }
    public static string ResourceString134()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657805), resourceCulture);
    }
    public static string ResourceString135()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405648784), resourceCulture);
    }
    public static string ResourceString136()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657817), resourceCulture);
    }
    public static string ResourceString137()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657661), resourceCulture);
    }
    public static string ResourceString138()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657603), resourceCulture);
    }
    public static string ResourceString139()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657706), resourceCulture);
    }
    public static string ResourceString140()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657672), resourceCulture);
    }
    public static string ResourceString141()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657687), resourceCulture);
    }
    public static string ResourceString142()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657535), resourceCulture);
    }
    public static string ResourceString143()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657490), resourceCulture);
    }
    public static string ResourceString144()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657548), resourceCulture);
    }
    public static string ResourceString145()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657555), resourceCulture);
    }
    public static string ResourceString146()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657392), resourceCulture);
    }
    public static string ResourceString147()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657366), resourceCulture);
    }
    public static string ResourceString148()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657470), resourceCulture);
    }
    public static string ResourceString149()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657418), resourceCulture);
    }
    public static string ResourceString150()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657249), resourceCulture);
    }
    public static string ResourceString151()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657222), resourceCulture);
    }
    public static string ResourceString152()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657316), resourceCulture);
    }
    public static string ResourceString153()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657284), resourceCulture);
    }
    public static string ResourceString154()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657120), resourceCulture);
    }
    public static string ResourceString155()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657091), resourceCulture);
    }
    public static string ResourceString156()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657187), resourceCulture);
    }
    public static string ResourceString157()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405657159), resourceCulture);
    }
    public static string ResourceString158()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659044), resourceCulture);
    }
    public static string ResourceString159()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659012), resourceCulture);
    }
    public static string ResourceString160()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659120), resourceCulture);
    }
    public static string ResourceString161()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658912), resourceCulture);
    }
    public static string ResourceString162()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658896), resourceCulture);
    }
    public static string ResourceString163()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658958), resourceCulture);
    }
    public static string ResourceString164()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658966), resourceCulture);
    }
    public static string ResourceString165()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658809), resourceCulture);
    }
    public static string ResourceString166()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658782), resourceCulture);
    }
    public static string ResourceString167()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658854), resourceCulture);
    }
    public static string ResourceString168()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658824), resourceCulture);
    }
    public static string ResourceString169()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658671), resourceCulture);
    }
    public static string ResourceString170()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658677), resourceCulture);
    }
    public static string ResourceString171()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658731), resourceCulture);
    }
    public static string ResourceString172()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658690), resourceCulture);
    }
    public static string ResourceString173()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658554), resourceCulture);
    }
    public static string ResourceString174()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658512), resourceCulture);
    }
    public static string ResourceString175()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658623), resourceCulture);
    }
    public static string ResourceString176()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658588), resourceCulture);
    }
    public static string ResourceString177()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658429), resourceCulture);
    }
    public static string ResourceString178()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658398), resourceCulture);
    }
    public static string ResourceString179()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658493), resourceCulture);
    }
    public static string ResourceString180()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658441), resourceCulture);
    }
    public static string ResourceString181()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658286), resourceCulture);
    }
    public static string ResourceString182()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658294), resourceCulture);
    }
    public static string ResourceString183()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658241), resourceCulture);
    }
    public static string ResourceString184()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658345), resourceCulture);
    }
    public static string ResourceString185()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658359), resourceCulture);
    }
    public static string ResourceString186()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658334), resourceCulture);
    }
    public static string ResourceString187()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658151), resourceCulture);
    }
    public static string ResourceString188()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658124), resourceCulture);
    }
    public static string ResourceString189()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658138), resourceCulture);
    }
    public static string ResourceString190()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658208), resourceCulture);
    }
    public static string ResourceString191()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658183), resourceCulture);
    }
    public static string ResourceString192()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405658194), resourceCulture);
    }
    public static string ResourceString193()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660095), resourceCulture);
    }
    public static string ResourceString194()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660053), resourceCulture);
    }
    public static string ResourceString195()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660144), resourceCulture);
    }
    public static string ResourceString196()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405648893), resourceCulture);
    }
    public static string ResourceString197()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405690305), resourceCulture);
    }
    public static string ResourceString198()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660122), resourceCulture);
    }
    public static string ResourceString199()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659967), resourceCulture);
    }
    public static string ResourceString200()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659907), resourceCulture);
    }
    public static string ResourceString201()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660003), resourceCulture);
    }
    public static string ResourceString202()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659999), resourceCulture);
    }
    public static string ResourceString203()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659814), resourceCulture);
    }
    public static string ResourceString204()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659786), resourceCulture);
    }
    public static string ResourceString205()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659887), resourceCulture);
    }
    public static string ResourceString206()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659891), resourceCulture);
    }
    public static string ResourceString207()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659689), resourceCulture);
    }
    public static string ResourceString208()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659656), resourceCulture);
    }
    public static string ResourceString209()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659755), resourceCulture);
    }
    public static string ResourceString210()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659722), resourceCulture);
    }
    public static string ResourceString211()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659565), resourceCulture);
    }
    public static string ResourceString212()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659568), resourceCulture);
    }
    public static string ResourceString213()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659541), resourceCulture);
    }
    public static string ResourceString214()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659639), resourceCulture);
    }
    public static string ResourceString215()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659604), resourceCulture);
    }
    public static string ResourceString216()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659450), resourceCulture);
    }
    public static string ResourceString217()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659417), resourceCulture);
    }
    public static string ResourceString218()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659519), resourceCulture);
    }
    public static string ResourceString219()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659485), resourceCulture);
    }
    public static string ResourceString220()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659324), resourceCulture);
    }
    public static string ResourceString221()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659269), resourceCulture);
    }
    public static string ResourceString222()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659374), resourceCulture);
    }
    public static string ResourceString223()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659378), resourceCulture);
    }
    public static string ResourceString224()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659350), resourceCulture);
    }
    public static string ResourceString225()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659186), resourceCulture);
    }
    public static string ResourceString226()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659159), resourceCulture);
    }
    public static string ResourceString227()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659253), resourceCulture);
    }
    public static string ResourceString228()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405659227), resourceCulture);
    }
    public static string ResourceString229()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405661113), resourceCulture);
    }
    public static string ResourceString230()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405661083), resourceCulture);
    }
    public static string ResourceString231()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405661170), resourceCulture);
    }
    public static string ResourceString232()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660972), resourceCulture);
    }
    public static string ResourceString233()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660978), resourceCulture);
    }
    public static string ResourceString234()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660949), resourceCulture);
    }
    public static string ResourceString235()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405661049), resourceCulture);
    }
    public static string ResourceString236()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405661018), resourceCulture);
    }
    public static string ResourceString237()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405743438), resourceCulture);
    }
    public static string ResourceString238()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660863), resourceCulture);
    }
    public static string ResourceString239()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660802), resourceCulture);
    }
    public static string ResourceString240()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405743446), resourceCulture);
    }
    public static string ResourceString241()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660899), resourceCulture);
    }
    public static string ResourceString242()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660864), resourceCulture);
    }
    public static string ResourceString243()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660732), resourceCulture);
    }
    public static string ResourceString244()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660701), resourceCulture);
    }
    public static string ResourceString245()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660796), resourceCulture);
    }
    public static string ResourceString246()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660738), resourceCulture);
    }
    public static string ResourceString247()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660576), resourceCulture);
    }
    public static string ResourceString248()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660594), resourceCulture);
    }
    public static string ResourceString249()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660568), resourceCulture);
    }
    public static string ResourceString250()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660668), resourceCulture);
    }
    public static string ResourceString251()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660614), resourceCulture);
    }
    public static string ResourceString252()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660457), resourceCulture);
    }
    public static string ResourceString253()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660469), resourceCulture);
    }
    public static string ResourceString254()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405660437), resourceCulture);
    }
}
