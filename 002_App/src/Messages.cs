/// <summary>
/// Texts of the tool reports and prompts, one method a message. Their texts are not part of the
/// program's sources (like the hidden strings, whose stand-in gives the key), so each message
/// gives its own name.
/// </summary>
public static class Messages
{
    private static string Get(string name)
    {
        return name;
    }

    public static string Message001()
    {
        return Get(nameof(Message001));
    }

    public static string Message002()
    {
        return Get(nameof(Message002));
    }

    public static string Message003()
    {
        return Get(nameof(Message003));
    }

    public static string Message004()
    {
        return Get(nameof(Message004));
    }

    public static string Message005()
    {
        return Get(nameof(Message005));
    }

    public static string Message006()
    {
        return Get(nameof(Message006));
    }

    public static string Message007()
    {
        return Get(nameof(Message007));
    }

    public static string Message009()
    {
        return Get(nameof(Message009));
    }

    public static string Message010()
    {
        return Get(nameof(Message010));
    }

    public static string Message011()
    {
        return Get(nameof(Message011));
    }

    public static string Message012()
    {
        return Get(nameof(Message012));
    }

    public static string Message013()
    {
        return Get(nameof(Message013));
    }

    public static string Message014()
    {
        return Get(nameof(Message014));
    }

    public static string Message015()
    {
        return Get(nameof(Message015));
    }

    public static string Message016()
    {
        return Get(nameof(Message016));
    }

    public static string Message017()
    {
        return Get(nameof(Message017));
    }

    public static string Message018()
    {
        return Get(nameof(Message018));
    }

    public static string Message019()
    {
        return Get(nameof(Message019));
    }

    public static string Message020()
    {
        return Get(nameof(Message020));
    }

    public static string Message021()
    {
        return Get(nameof(Message021));
    }

    public static string Message022()
    {
        return Get(nameof(Message022));
    }

    public static string Message023()
    {
        return Get(nameof(Message023));
    }

    public static string Message024()
    {
        return Get(nameof(Message024));
    }

    public static string Message025()
    {
        return Get(nameof(Message025));
    }

    public static string Message026()
    {
        return Get(nameof(Message026));
    }

    public static string Message027()
    {
        return Get(nameof(Message027));
    }

    public static string Message028()
    {
        return Get(nameof(Message028));
    }

    public static string Message029()
    {
        return Get(nameof(Message029));
    }

    public static string Message030()
    {
        return Get(nameof(Message030));
    }

    public static string Message031()
    {
        return Get(nameof(Message031));
    }

    public static string Message032()
    {
        return Get(nameof(Message032));
    }

    public static string Message033()
    {
        return Get(nameof(Message033));
    }

    public static string Message034()
    {
        return Get(nameof(Message034));
    }

    public static string Message035()
    {
        return Get(nameof(Message035));
    }

    public static string Message036()
    {
        return Get(nameof(Message036));
    }

    public static string Message037()
    {
        return Get(nameof(Message037));
    }

    public static string Message038()
    {
        return Get(nameof(Message038));
    }

    public static string Message039()
    {
        return Get(nameof(Message039));
    }

    public static string Message040()
    {
        return Get(nameof(Message040));
    }

    public static string Message041()
    {
        return Get(nameof(Message041));
    }

    public static string Message042()
    {
        return Get(nameof(Message042));
    }

    public static string Message043()
    {
        return Get(nameof(Message043));
    }

    public static string Message044()
    {
        return Get(nameof(Message044));
    }

    public static string Message045()
    {
        return Get(nameof(Message045));
    }

    public static string Message046()
    {
        return Get(nameof(Message046));
    }

    public static string Message047()
    {
        return Get(nameof(Message047));
    }

    public static string Message048()
    {
        return Get(nameof(Message048));
    }

    public static string Message049()
    {
        return Get(nameof(Message049));
    }

    public static string Message050()
    {
        return Get(nameof(Message050));
    }

    public static string Message051()
    {
        return Get(nameof(Message051));
    }

    public static string Message052()
    {
        return Get(nameof(Message052));
    }

    public static string Message053()
    {
        return Get(nameof(Message053));
    }

    public static string Message054()
    {
        return Get(nameof(Message054));
    }

    public static string Message055()
    {
        return Get(nameof(Message055));
    }

    public static string Message056()
    {
        return Get(nameof(Message056));
    }

    public static string Message057()
    {
        return Get(nameof(Message057));
    }

    public static string Message058()
    {
        return Get(nameof(Message058));
    }

    public static string Message059()
    {
        return Get(nameof(Message059));
    }

    public static string Message061()
    {
        return Get(nameof(Message061));
    }

    public static string Message062()
    {
        return Get(nameof(Message062));
    }

    public static string Message063()
    {
        return Get(nameof(Message063));
    }

    public static string Message064()
    {
        return Get(nameof(Message064));
    }

    public static string Message065()
    {
        return Get(nameof(Message065));
    }

    public static string Message066()
    {
        return Get(nameof(Message066));
    }

    public static string Message067()
    {
        return Get(nameof(Message067));
    }

    public static string Message068()
    {
        return Get(nameof(Message068));
    }

    public static string Message069()
    {
        return Get(nameof(Message069));
    }

    public static string Message070()
    {
        return Get(nameof(Message070));
    }

    public static string Message072()
    {
        return Get(nameof(Message072));
    }

    public static string Message073()
    {
        return Get(nameof(Message073));
    }

    public static string Message074()
    {
        return Get(nameof(Message074));
    }

    public static string Message075()
    {
        return Get(nameof(Message075));
    }

    public static string Message076()
    {
        return Get(nameof(Message076));
    }

    public static string Message077()
    {
        return Get(nameof(Message077));
    }

    public static string Message078()
    {
        return Get(nameof(Message078));
    }

    public static string Message079()
    {
        return Get(nameof(Message079));
    }

    public static string Message080()
    {
        return Get(nameof(Message080));
    }

    public static string Message081()
    {
        return Get(nameof(Message081));
    }

    public static string Message082()
    {
        return Get(nameof(Message082));
    }

    public static string Message083()
    {
        return Get(nameof(Message083));
    }

    public static string Message084()
    {
        return Get(nameof(Message084));
    }

    public static string Message085()
    {
        return Get(nameof(Message085));
    }

    public static string Message086()
    {
        return Get(nameof(Message086));
    }

    public static string Message087()
    {
        return Get(nameof(Message087));
    }

    public static string Message091()
    {
        return Get(nameof(Message091));
    }

    public static string Message092()
    {
        return Get(nameof(Message092));
    }

    public static string Message093()
    {
        return Get(nameof(Message093));
    }

    public static string Message094()
    {
        return Get(nameof(Message094));
    }

    public static string Message095()
    {
        return Get(nameof(Message095));
    }

    public static string Message096()
    {
        return Get(nameof(Message096));
    }

    public static string Message097()
    {
        return Get(nameof(Message097));
    }

    public static string Message098()
    {
        return Get(nameof(Message098));
    }

    public static string Message099()
    {
        return Get(nameof(Message099));
    }

    public static string Message100()
    {
        return Get(nameof(Message100));
    }

    public static string Message101()
    {
        return Get(nameof(Message101));
    }

    public static string Message102()
    {
        return Get(nameof(Message102));
    }

    public static string Message103()
    {
        return Get(nameof(Message103));
    }

    public static string Message104()
    {
        return Get(nameof(Message104));
    }

    public static string Message105()
    {
        return Get(nameof(Message105));
    }

    public static string Message106()
    {
        return Get(nameof(Message106));
    }

    public static string Message107()
    {
        return Get(nameof(Message107));
    }

    public static string Message108()
    {
        return Get(nameof(Message108));
    }

    public static string Message109()
    {
        return Get(nameof(Message109));
    }

    public static string Message110()
    {
        return Get(nameof(Message110));
    }

    public static string Message113()
    {
        return Get(nameof(Message113));
    }

    public static string Message114()
    {
        return Get(nameof(Message114));
    }

    public static string Message115()
    {
        return Get(nameof(Message115));
    }

    public static string Message116()
    {
        return Get(nameof(Message116));
    }

    public static string Message117()
    {
        return Get(nameof(Message117));
    }

    public static string Message118()
    {
        return Get(nameof(Message118));
    }

    public static string Message119()
    {
        return Get(nameof(Message119));
    }

    public static string Message120()
    {
        return Get(nameof(Message120));
    }

    public static string Message121()
    {
        return Get(nameof(Message121));
    }

    public static string Message123()
    {
        return Get(nameof(Message123));
    }

    public static string Message124()
    {
        return Get(nameof(Message124));
    }

    public static string Message125()
    {
        return Get(nameof(Message125));
    }

    public static string Message126()
    {
        return Get(nameof(Message126));
    }

    public static string Message127()
    {
        return Get(nameof(Message127));
    }

    public static string Message128()
    {
        return Get(nameof(Message128));
    }

    public static string Message129()
    {
        return Get(nameof(Message129));
    }

    public static string Message130()
    {
        return Get(nameof(Message130));
    }

    public static string Message131()
    {
        return Get(nameof(Message131));
    }

    public static string Message132()
    {
        return Get(nameof(Message132));
    }

    public static string Message133()
    {
        return Get(nameof(Message133));
    }

    public static string Message134()
    {
        return Get(nameof(Message134));
    }

    public static string Message135()
    {
        return Get(nameof(Message135));
    }

    public static string Message136()
    {
        return Get(nameof(Message136));
    }

    public static string Message137()
    {
        return Get(nameof(Message137));
    }

    public static string Message139()
    {
        return Get(nameof(Message139));
    }

    public static string Message140()
    {
        return Get(nameof(Message140));
    }

    public static string Message141()
    {
        return Get(nameof(Message141));
    }

    public static string Message142()
    {
        return Get(nameof(Message142));
    }

    public static string Message143()
    {
        return Get(nameof(Message143));
    }

    public static string Message144()
    {
        return Get(nameof(Message144));
    }

    public static string Message145()
    {
        return Get(nameof(Message145));
    }

    public static string Message146()
    {
        return Get(nameof(Message146));
    }

    public static string Message147()
    {
        return Get(nameof(Message147));
    }

    public static string Message148()
    {
        return Get(nameof(Message148));
    }

    public static string Message149()
    {
        return Get(nameof(Message149));
    }

    public static string Message150()
    {
        return Get(nameof(Message150));
    }

    public static string Message154()
    {
        return Get(nameof(Message154));
    }

    public static string Message155()
    {
        return Get(nameof(Message155));
    }

    public static string Message156()
    {
        return Get(nameof(Message156));
    }

    public static string Message157()
    {
        return Get(nameof(Message157));
    }

    public static string Message158()
    {
        return Get(nameof(Message158));
    }

    public static string Message160()
    {
        return Get(nameof(Message160));
    }

    public static string Message162()
    {
        return Get(nameof(Message162));
    }

    public static string Message163()
    {
        return Get(nameof(Message163));
    }

    public static string Message164()
    {
        return Get(nameof(Message164));
    }

    public static string Message165()
    {
        return Get(nameof(Message165));
    }

    public static string Message169()
    {
        return Get(nameof(Message169));
    }

    public static string Message170()
    {
        return Get(nameof(Message170));
    }

    public static string Message171()
    {
        return Get(nameof(Message171));
    }

    public static string Message172()
    {
        return Get(nameof(Message172));
    }

    public static string Message173()
    {
        return Get(nameof(Message173));
    }

    public static string Message174()
    {
        return Get(nameof(Message174));
    }

    public static string Message175()
    {
        return Get(nameof(Message175));
    }

    public static string Message176()
    {
        return Get(nameof(Message176));
    }

    public static string Message177()
    {
        return Get(nameof(Message177));
    }

    public static string Message178()
    {
        return Get(nameof(Message178));
    }

    public static string Message179()
    {
        return Get(nameof(Message179));
    }

    public static string Message180()
    {
        return Get(nameof(Message180));
    }

    public static string Message181()
    {
        return Get(nameof(Message181));
    }

    public static string Message182()
    {
        return Get(nameof(Message182));
    }

    public static string Message183()
    {
        return Get(nameof(Message183));
    }

    public static string Message184()
    {
        return Get(nameof(Message184));
    }

    public static string Message185()
    {
        return Get(nameof(Message185));
    }

    public static string Message186()
    {
        return Get(nameof(Message186));
    }

    public static string Message187()
    {
        return Get(nameof(Message187));
    }

    public static string Message188()
    {
        return Get(nameof(Message188));
    }

    public static string Message190()
    {
        return Get(nameof(Message190));
    }

    public static string Message191()
    {
        return Get(nameof(Message191));
    }

    public static string Message192()
    {
        return Get(nameof(Message192));
    }

    public static string Message193()
    {
        return Get(nameof(Message193));
    }

    public static string Message194()
    {
        return Get(nameof(Message194));
    }

    public static string Message196()
    {
        return Get(nameof(Message196));
    }

    public static string Message197()
    {
        return Get(nameof(Message197));
    }

    public static string Message198()
    {
        return Get(nameof(Message198));
    }

    public static string Message200()
    {
        return Get(nameof(Message200));
    }

    public static string Message234()
    {
        return Get(nameof(Message234));
    }

    public static string Message235()
    {
        return Get(nameof(Message235));
    }

    public static string Message236()
    {
        return Get(nameof(Message236));
    }

    public static string Message237()
    {
        return Get(nameof(Message237));
    }

    public static string Message238()
    {
        return Get(nameof(Message238));
    }

    public static string Message239()
    {
        return Get(nameof(Message239));
    }

    public static string Message240()
    {
        return Get(nameof(Message240));
    }

    public static string Message241()
    {
        return Get(nameof(Message241));
    }

    public static string Message257()
    {
        return Get(nameof(Message257));
    }
}
