namespace Views;
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class UiStrings2 {

    private static global::System.Resources.ResourceManager resourceManager;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal UiStrings2() {
    }

    public static global::System.Resources.ResourceManager GetResourceManager() {
        if ((resourceManager == null))
        {
            global::System.Resources.ResourceManager temp = new(StringLookup.Get(-1417812546), typeof(UiStrings2).Assembly);
            resourceManager = temp;
        }
        return resourceManager;
    }

    public static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }

    public static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }

    public static string LocalizedText01() {
        return GetResourceManager().GetString(StringLookup.Get(-1417695236), resourceCulture);
    }

    public static string LocalizedText02() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812574), resourceCulture);
    }

    public static string LocalizedText03() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812542), resourceCulture);
    }

    public static string LocalizedText04() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812499), resourceCulture);
    }

    public static string LocalizedText05() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812720), resourceCulture);
    }

    public static string LocalizedText06() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812681), resourceCulture);
    }

    public static string LocalizedText07() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812646), resourceCulture);
    }

    public static string LocalizedText08() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812672), resourceCulture);
    }

    public static string LocalizedText09() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812836), resourceCulture);
    }

    public static string LocalizedText10() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812857), resourceCulture);
    }

    public static string LocalizedText11() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812818), resourceCulture);
    }

    public static string LocalizedText12() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812779), resourceCulture);
    }

    public static string LocalizedText13() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812744), resourceCulture);
    }

    public static string LocalizedText14() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812961), resourceCulture);
    }

    public static string LocalizedText15() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812987), resourceCulture);
    }

    public static string LocalizedText16() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812951), resourceCulture);
    }

    public static string LocalizedText17() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812913), resourceCulture);
    }

    public static string LocalizedText18() {
        return GetResourceManager().GetString(StringLookup.Get(-1417812878), resourceCulture);
    }

    public static string LocalizedText19() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815144), resourceCulture);
    }

    public static string LocalizedText20() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815106), resourceCulture);
    }

    public static string LocalizedText21() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815127), resourceCulture);
    }

    public static string LocalizedText22() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815087), resourceCulture);
    }

    public static string LocalizedText23() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815048), resourceCulture);
    }

    public static string LocalizedText24() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815072), resourceCulture);
    }

    public static string LocalizedText25() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815285), resourceCulture);
    }

    public static string LocalizedText26() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815245), resourceCulture);
    }

    public static string LocalizedText27() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815217), resourceCulture);
    }

    public static string LocalizedText28() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815192), resourceCulture);
    }

    public static string LocalizedText29() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815412), resourceCulture);
    }

    public static string LocalizedText30() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815383), resourceCulture);
    }

    public static string LocalizedText31() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815352), resourceCulture);
    }

    public static string LocalizedText32() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815318), resourceCulture);
    }

    public static string LocalizedText33() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815540), resourceCulture);
    }

    public static string LocalizedText34() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815506), resourceCulture);
    }

    public static string LocalizedText35() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815473), resourceCulture);
    }

    public static string LocalizedText36() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815444), resourceCulture);
    }

    public static string LocalizedText37() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815667), resourceCulture);
    }

    public static string LocalizedText38() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815628), resourceCulture);
    }

    public static string LocalizedText39() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815593), resourceCulture);
    }

    public static string TitleText {
        get {
            return GetResourceManager().GetString(StringLookup.Get(-1417815614), resourceCulture);
        }
    }

    public static string LocalizedText40() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815570), resourceCulture);
    }

    public static string LocalizedText41() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815789), resourceCulture);
    }

    public static string LocalizedText42() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815758), resourceCulture);
    }

    public static string LocalizedText43() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815734), resourceCulture);
    }

    public static string FooterText {
        get {
            return GetResourceManager().GetString(StringLookup.Get(-1417815708), resourceCulture);
        }
    }

    public static string LocalizedText44() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815927), resourceCulture);
    }

    public static string LocalizedText45() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815900), resourceCulture);
    }

    public static string LocalizedText46() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815868), resourceCulture);
    }

    public static string LocalizedText47() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815833), resourceCulture);
    }

    public static string LocalizedText48() {
        return GetResourceManager().GetString(StringLookup.Get(-1417816047), resourceCulture);
    }

    public static string LocalizedText49() {
        return GetResourceManager().GetString(StringLookup.Get(-1417816003), resourceCulture);
    }

    public static string LocalizedText50() {
        return GetResourceManager().GetString(StringLookup.Get(-1417816026), resourceCulture);
    }

    public static string LocalizedText51() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815982), resourceCulture);
    }

    public static string LocalizedText52() {
        return GetResourceManager().GetString(StringLookup.Get(-1417815945), resourceCulture);
    }

    public static string LocalizedText53() {
        return GetResourceManager().GetString(StringLookup.Get(-1417814119), resourceCulture);
    }

    public static string LocalizedText54() {
        return GetResourceManager().GetString(StringLookup.Get(-1417814082), resourceCulture);
    }

    public static string LocalizedText55() {
        return GetResourceManager().GetString(StringLookup.Get(-1417814103), resourceCulture);
    }

    public static string LocalizedText56() {
        return GetResourceManager().GetString(StringLookup.Get(-1417814061), resourceCulture);
    }

    public static string LocalizedText57() {
        return GetResourceManager().GetString(StringLookup.Get(-1417814021), resourceCulture);
    }
}
