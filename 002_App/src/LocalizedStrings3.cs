/// <summary>
/// Gives typed access to twenty strings in one embedded resource set. A ResourceManager for that
/// set is built on the first request and then cached. Each GetTextNN asks it for one key in
/// resourceCulture. That culture stays null until SetCulture is called, and with a null culture
/// ResourceManager uses the current UI culture. GetString returns null for a key it cannot find.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class LocalizedStrings3
{
    /// <summary>
    /// Set on the first GetResourceManager call and never reset, so the base name is resolved once
    /// per process.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// Shared by every getter. Changing it affects later lookups only, not strings already
    /// returned.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    /// <summary>
    /// The internal constructor keeps other assemblies from creating instances; every member is
    /// static.
    /// </summary>
    internal LocalizedStrings3() {
    }

    public static global::System.Resources.ResourceManager GetResourceManager() {
        // This is a plain reference check with no lock. Two threads making the first call at once
        // may each build a manager; the later assignment is kept, and both managers read the same
        // base name from the same assembly.
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405841039), typeof(LocalizedStrings3).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    public static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }

    /// <summary>
    /// Takes effect on the next getter call, because every getter reads this field when it runs.
    /// </summary>
    public static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }

    /// <summary>
    /// Each getter performs its lookup when called, so the result follows whatever culture is set
    /// at that moment.
    /// </summary>
    public static string GetText01() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405841134), resourceCulture);
    }

    public static string GetText02() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405841141), resourceCulture);
    }

    public static string GetText03() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405841114), resourceCulture);
    }

    public static string GetText04() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840939), resourceCulture);
    }

    public static string GetText05() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840911), resourceCulture);
    }

    public static string GetText06() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840912), resourceCulture);
    }

    public static string GetText07() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405841023), resourceCulture);
    }

    public static string GetText08() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840975), resourceCulture);
    }

    public static string GetText09() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840980), resourceCulture);
    }

    public static string GetText10() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840807), resourceCulture);
    }

    public static string GetText11() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840780), resourceCulture);
    }

    public static string GetText12() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840799), resourceCulture);
    }

    public static string GetText13() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840874), resourceCulture);
    }

    public static string GetText14() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840887), resourceCulture);
    }

    public static string GetText15() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840835), resourceCulture);
    }

    public static string GetText16() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840685), resourceCulture);
    }

    public static string GetText17() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840693), resourceCulture);
    }

    public static string GetText18() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840646), resourceCulture);
    }

    public static string GetText19() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840748), resourceCulture);
    }

    /// <summary>
    /// Last of the twenty getters. Like the others, it makes a fresh GetString call each time and
    /// keeps no copy of the result.
    /// </summary>
    public static string GetText20() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405840762), resourceCulture);
    }
}
