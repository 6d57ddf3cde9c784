/*
 * Looks up four strings in the Zalsatra.Properties.Resources resource set of this assembly through
 * one lazily created ResourceManager, using a culture that callers can set. Each text getter asks
 * GetResourceManager for the manager, so the first lookup creates it. Each getter also passes
 * resourceCulture along, and while that field is null the manager resolves strings with the
 * current UI culture.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class LocalizedStrings2 {
    
    /// <summary>
    /// Created on first use by GetResourceManager and then kept for the life of the process.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Null until SetCulture is called; every text getter passes it to GetString.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal LocalizedStrings2() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalsatra.Properties.Resources", typeof(LocalizedStrings2).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }
    
    internal static string GetFirstText() {
        // Returns the resource named f_scan_arrow; a name missing from the resource set gives null
        // from GetString, and the other three getters work the same way with their own names.
        return GetResourceManager().GetString("f_scan_arrow", resourceCulture);
    }
    
    internal static string GetSecondText() {
        return GetResourceManager().GetString("f_scan_bike", resourceCulture);
    }
    
    internal static string GetThirdText() {
        return GetResourceManager().GetString("f_scan_car", resourceCulture);
    }
    
    internal static string GetFourthText() {
        return GetResourceManager().GetString("f_scan_profile", resourceCulture);
    }
}
