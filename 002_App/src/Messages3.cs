/// <summary>
/// Same pattern for two message strings. A ResourceManager is created on first use and cached, and
/// a culture override, null by default, is passed to GetString by both getters.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal sealed class Messages3
{
    /// <summary>
    /// Built on the first access, then reused by GetMessage01 and GetMessage02.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Messages3() {
    }

    public static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405743387), typeof(Messages3).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    public static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }

    public static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }

    /// <summary>
    /// Returns null if the key exists in neither the chosen culture nor its fallback resources.
    /// </summary>
    public static string GetMessage01() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405743438), resourceCulture);
    }

    public static string GetMessage02() {
        return GetResourceManager().GetString(CacheDecoder.LookupString(1405743446), resourceCulture);
    }
}
