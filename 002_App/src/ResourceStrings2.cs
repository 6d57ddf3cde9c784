using System.CodeDom.Compiler;
using System.Diagnostics;

/// <summary>
///   Lokalizált karakterlánc-erőforrások keresésére szolgáló erősen típusos erőforrásosztály stb.
/// </summary>
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode()]
internal sealed class ResourceStrings2 {

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ResourceStrings2() {
    }

    /// <summary>
    ///   Visszaadja az ezen osztály által használt gyorsítótárazott ResourceManager példányt.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405804415), typeof(ResourceStrings2).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    /// <summary>
    ///   Az összes erőforrás kereséséhez az aktuális szál CurrentUICulture tulajdonságát használja.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }

    internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }
}
