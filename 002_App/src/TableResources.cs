/*
 * Gives typed access to string resources stored in the assembly. A ResourceManager is created on
 * first use and then reused, and each ResourceStringNN method fetches one entry by a key obtained
 * from CacheDecoder. The culture set through SetResourceCulture applies to every later lookup;
 * while it is null, ResourceManager falls back to the current UI culture.
 */
using System.Globalization;
using System.Resources;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class TableResources
{

    /// <summary>
    /// Starts null; GetResourceManager fills it once and every later lookup reuses it.
    /// </summary>
    private static global::System.Resources.ResourceManager resQManager;

    /// <summary>
    /// Culture passed to every GetString call; null until SetResourceCulture is called.
    /// </summary>
    private static global::System.Globalization.CultureInfo resCulture;

    /// <summary>
    /// Every member shown is static, so this empty constructor creates nothing that the lookups
    /// need.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal TableResources()
    {
    }

    public static global::System.Resources.ResourceManager GetResourceManager()
    {
        // The manager is created only on the first call; later calls return the same instance, so
        // the base name and assembly stay fixed from then on.
        if (object.ReferenceEquals(resQManager, null))
        {
            // The base name comes from CacheDecoder, and resources are searched in the assembly
            // that defines TableResources.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405810008), typeof(TableResources).Assembly);
            resQManager = temp;
        }
        return resQManager;
    }

    /// <summary>
    /// Returns null unless a culture has been set.
    /// </summary>
    public static global::System.Globalization.CultureInfo GetResourceCulture()
    {
        return resCulture;
    }

    /// <summary>
    /// Affects every ResourceStringNN call made afterwards, but not strings already fetched.
    /// </summary>
    public static void SetResourceCulture(global::System.Globalization.CultureInfo value)
    {
        resCulture = value;
    }

    /// <summary>
    /// Each of these methods goes through GetResourceManager, so whichever is called first creates
    /// the manager; a key missing from the resources gives null rather than an exception.
    /// </summary>
    public static string ResourceString01()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809842), resCulture);
    }

    public static string ResourceString02()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809819), resCulture);
    }

    public static string ResourceString03()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809916), resCulture);
    }

    public static string ResourceString04()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809867), resCulture);
    }

    public static string ResourceString05()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809874), resCulture);
    }

    public static string ResourceString06()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809722), resCulture);
    }

    public static string ResourceString07()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809691), resCulture);
    }

    public static string ResourceString08()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809763), resCulture);
    }

    public static string ResourceString09()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405809730), resCulture);
    }

    public static string ResourceString10()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811617), resCulture);
    }

    public static string ResourceString11()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811598), resCulture);
    }

    public static string ResourceString12()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811605), resCulture);
    }

    public static string ResourceString13()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811703), resCulture);
    }

    public static string ResourceString14()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811500), resCulture);
    }

    public static string ResourceString15()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811468), resCulture);
    }

    public static string ResourceString16()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811487), resCulture);
    }

    public static string ResourceString17()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811581), resCulture);
    }

    public static string ResourceString18()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811522), resCulture);
    }

    public static string ResourceString19()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811365), resCulture);
    }

    public static string ResourceString20()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811336), resCulture);
    }

    public static string ResourceString21()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811345), resCulture);
    }

    public static string ResourceString22()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811453), resCulture);
    }

    public static string ResourceString23()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811397), resCulture);
    }

    public static string ResourceString24()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811410), resCulture);
    }

    public static string ResourceString25()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811257), resCulture);
    }

    public static string ResourceString26()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811207), resCulture);
    }

    public static string ResourceString27()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811303), resCulture);
    }

    public static string ResourceString28()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811269), resCulture);
    }

    public static string ResourceString29()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811114), resCulture);
    }

    public static string ResourceString30()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811082), resCulture);
    }

    public static string ResourceString31()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811177), resCulture);
    }

    public static string ResourceString32()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811144), resCulture);
    }

    public static string ResourceString33()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811154), resCulture);
    }

    public static string ResourceString34()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405810994), resCulture);
    }

    public static string ResourceString35()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811052), resCulture);
    }

    public static string ResourceString36()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405811058), resCulture);
    }

    public static string ResourceString37()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405810860), resCulture);
    }

    /// <summary>
    /// As with the others, the text depends on resCulture at the moment of the call, so results
    /// fetched before and after a SetResourceCulture call can come from different cultures.
    /// </summary>
    public static string ResourceString38()
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405810869), resCulture);
    }
}
