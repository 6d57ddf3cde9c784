/// <summary>
///   Provides static string lookups.
/// </summary>
[
global::System.Diagnostics.DebuggerNonUserCodeAttribute(),
global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"),
global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
internal sealed class StringResources2 
{
    /// <summary>
    /// Built on first use by GetResourceManager and then reused for every lookup in this class.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    /// <summary>
    /// Culture passed to every GetString call; it stays null until SetCulture runs, and a null
    /// culture makes ResourceManager use the current thread's CurrentUICulture.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    /// <summary>
    /// Every lookup member is static, so no instance is needed to read strings.
    /// </summary>
    internal StringResources2()
    {
    }
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager GetResourceManager()
    {
        // The base name comes from CacheDecoder.LookupString and resources are read from the
        // assembly that defines this class; a new manager is built only when the field is still
        // null.
        if (object.ReferenceEquals(resourceMan, null))
            resourceMan = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405710796),typeof(StringResources2).Assembly);
        // All accessors route through here, so they share one ResourceManager and its cache of
        // loaded resource sets.
        return resourceMan;
    }
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo GetCulture()
    {
        // Returns null until SetCulture has stored a value.
        return resourceCulture;
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static void SetCulture(global::System.Globalization.CultureInfo value)
    {
        // Affects only later lookups; passing null returns lookups to the thread's UI culture.
        resourceCulture = value;
    }
    /// <summary>
    /// Each GetTextNN accessor follows one shape: a key taken from CacheDecoder.LookupString with a
    /// fixed integer, looked up in the shared ResourceManager for resourceCulture.
    /// </summary>
    public static string GetText01()
    {
        // GetString returns null when no resource with that key exists in the culture or its
        // fallbacks, and throws MissingManifestResourceException when no usable resource set can
        // be found.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710626), resourceCulture);
    }
    public static string GetText02()
    {
        // Same shape as GetText01; only the integer passed to CacheDecoder.LookupString differs,
        // selecting another key.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710602), resourceCulture);
    }
    public static string GetText03()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710615), resourceCulture);
    }
    public static string GetText04()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710691), resourceCulture);
    }
    public static string GetText05()
    {
        // The key is fetched again on every call; no per-key result is stored in this class.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710668), resourceCulture);
    }
    public static string GetText06()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710679), resourceCulture);
    }
    public static string GetText07()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710523), resourceCulture);
    }
    public static string GetText08()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710493), resourceCulture);
    }
    public static string GetText09()
    {
        // Text follows resourceCulture at call time, so a SetCulture between two calls can change
        // what the same accessor returns.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710565), resourceCulture);
    }
    public static string GetText10()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710577), resourceCulture);
    }
    public static string GetText11()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710548), resourceCulture);
    }
    public static string GetText12()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710399), resourceCulture);
    }
    public static string GetText13()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710338), resourceCulture);
    }
    public static string GetText14()
    {
        // Lookup falls back from a specific culture to its neutral parent and then to the neutral
        // resources in the main assembly.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710438), resourceCulture);
    }
    public static string GetText15()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710410), resourceCulture);
    }
    public static string GetText16()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405710418), resourceCulture);
    }
    public static string GetText17()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712270), resourceCulture);
    }
    public static string GetText18()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712274), resourceCulture);
    }
    public static string GetText19()
    {
        // The value from GetString is passed back unchanged, with no trimming, formatting or null
        // substitution, so callers must handle a null.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712334), resourceCulture);
    }
    public static string GetText20()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712172), resourceCulture);
    }
    public static string GetText21()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712189), resourceCulture);
    }
    public static string GetText22()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712139), resourceCulture);
    }
    public static string GetText23()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712235), resourceCulture);
    }
    public static string GetText24()
    {
        // Whichever accessor runs first also triggers creation of the ResourceManager through
        // GetResourceManager.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712242), resourceCulture);
    }
    public static string GetText25()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712223), resourceCulture);
    }
    public static string GetText26()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712036), resourceCulture);
    }
    public static string GetText27()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712049), resourceCulture);
    }
    public static string GetText28()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712030), resourceCulture);
    }
    public static string GetText29()
    {
        // GetString throws InvalidOperationException if the named resource exists but is not a
        // string.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712101), resourceCulture);
    }
    public static string GetText30()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712118), resourceCulture);
    }
    public static string GetText31()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405712095), resourceCulture);
    }
    public static string GetText32()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711911), resourceCulture);
    }
    public static string GetText33()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711880), resourceCulture);
    }
    public static string GetText34()
    {
        // The culture is read from a static field, so one SetCulture call applies to all threads,
        // unlike CurrentUICulture, which is per thread.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711892), resourceCulture);
    }
    public static string GetText35()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711975), resourceCulture);
    }
    public static string GetText36()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711944), resourceCulture);
    }
    public static string GetText37()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711958), resourceCulture);
    }
    public static string GetText38()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711796), resourceCulture);
    }
    public static string GetText39()
    {
        // Keys are matched case-sensitively, because IgnoreCase on the ResourceManager defaults to
        // false and this class never sets it.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711769), resourceCulture);
    }
    public static string GetText40()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711845), resourceCulture);
    }
    public static string GetText41()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711858), resourceCulture);
    }
    public static string GetText42()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711830), resourceCulture);
    }
    public static string GetText43()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711650), resourceCulture);
    }
    public static string GetText44()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711624), resourceCulture);
    }
    public static string GetText45()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711638), resourceCulture);
    }
    public static string GetText46()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711719), resourceCulture);
    }
    public static string GetText47()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711729), resourceCulture);
    }
    public static string GetText48()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711702), resourceCulture);
    }
    public static string GetText49()
    {
        // Satellite assemblies for the chosen culture are found relative to the assembly handed to
        // the ResourceManager constructor, the one that defines StringResources2.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711527), resourceCulture);
    }
    public static string GetText50()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711537), resourceCulture);
    }
    public static string GetText51()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711510), resourceCulture);
    }
    public static string GetText52()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711591), resourceCulture);
    }
    public static string GetText53()
    {
        // No argument checks run here; any failure comes from CacheDecoder.LookupString or from
        // GetString itself.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711601), resourceCulture);
    }
    public static string GetText54()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711583), resourceCulture);
    }
    public static string GetText55()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711403), resourceCulture);
    }
    public static string GetText56()
    {
        // Constructing ResourceManager does not check the base name, so a wrong name surfaces only
        // when an accessor such as this one first calls GetString.
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405711408), resourceCulture);
    }
}
