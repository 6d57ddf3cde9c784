/*
 * Exposes localized strings as static members, each reading one entry from a single
 * ResourceManager bound to this assembly's embedded resources. GetResourceManager creates that
 * manager on first use and keeps it in a static field, and every accessor goes through it, so no
 * setup call is needed before reading a string. The manager's base name and each resource name
 * come from passing fixed integers to CacheDecoder.LookupString, not from literals. A culture
 * chosen through SetCulture is kept in a second static field and passed to every lookup; while it
 * is null, lookups follow the calling thread's UI culture.
 */
namespace App.Views {
    /// <summary>
    /// The attribute marks the class as tool-produced, and DebuggerNonUserCode on the next line
    /// lets the debugger step over these members when only user code is being debugged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class LocalizedStrings8 {
        
        /// <summary>
        /// Holds the one ResourceManager shared by every accessor. It stays null until
        /// GetResourceManager is first called, and nothing in this class clears it afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call. It starts as null, and ResourceManager treats a
        /// null culture as the current thread's CurrentUICulture, so until SetCulture runs each
        /// thread sees strings in its own UI language. Because the field is static, one SetCulture
        /// call changes the result for every caller in the process.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and empty. Every member is static, so no instance is needed,
        /// and code outside this assembly cannot create one.
        /// </summary>
        internal LocalizedStrings8() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager GetResourceManager() {
            // Creation is lazy, so loading the class does not touch the resources until a string
            // or the manager itself is first requested.
            if (object.ReferenceEquals(resourceMan, null)) {
                // The base name comes from CacheDecoder.LookupString(1405801394), and the search
                // is tied to the assembly that defines this class. The neutral resources must
                // therefore be embedded there, with culture-specific ones in its satellite
                // assemblies. A wrong base name does not fail at this point; it surfaces as
                // MissingManifestResourceException on the first GetString call.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405801394), typeof(LocalizedStrings8).Assembly);
                // Keeping the instance means later calls skip construction and reuse the resource
                // sets the manager has already loaded for each culture.
                resourceMan = temp;
            }
            // Every call after the first returns this same cached instance.
            return resourceMan;
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo GetCulture() {
            // Returns the value last passed to SetCulture, or null if none has been set. A null
            // value means lookups use the thread's UI culture.
            return resourceCulture;
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static void SetCulture(global::System.Globalization.CultureInfo culture) {
            // Null is accepted and restores the thread-culture behaviour. No accessor caches its
            // result, so the new culture applies from the very next read. For example, after
            // SetCulture(new CultureInfo("fr-CA")), a name missing from the fr-CA resources is
            // searched in fr and then in the neutral resources before null is returned.
            resourceCulture = culture;
        }
        
        /// <summary>
        /// Each accessor follows the same path. CacheDecoder.LookupString turns the fixed number
        /// into a resource name, and GetString looks that name up for resourceCulture. Nothing is
        /// cached per accessor, so every read repeats both steps. GetString returns null when the
        /// name is found in no culture along the fallback chain, so callers should handle a null
        /// string.
        /// </summary>
        public static string LocalizedText001 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801464), resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike its neighbours, this member is a method and must be called with parentheses; the
        /// lookup itself is the same as in the properties.
        /// </summary>
        public static string LocalizedText002() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405801418), resourceCulture);
        }
        
        public static string LocalizedText003 {
            get {
                // Reading this property twice performs two full lookups. Code that uses the text
                // repeatedly, for example inside a loop, can keep it in a local variable.
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801251), resourceCulture);
            }
        }
        
        public static string LocalizedText004 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801247), resourceCulture);
            }
        }
        
        public static string LocalizedText005 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801315), resourceCulture);
            }
        }
        
        public static string LocalizedText006 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801308), resourceCulture);
            }
        }
        
        public static string LocalizedText007 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801150), resourceCulture);
            }
        }
        
        public static string LocalizedText008 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801104), resourceCulture);
            }
        }
        
        public static string LocalizedText009 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801157), resourceCulture);
            }
        }
        
        public static string LocalizedText010 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800997), resourceCulture);
            }
        }
        
        public static string LocalizedText011 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800966), resourceCulture);
            }
        }
        
        public static string LocalizedText012 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801057), resourceCulture);
            }
        }
        
        public static string LocalizedText013 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801054), resourceCulture);
            }
        }
        
        public static string LocalizedText014 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800890), resourceCulture);
            }
        }
        
        public static string LocalizedText015 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800858), resourceCulture);
            }
        }
        
        public static string LocalizedText016 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800949), resourceCulture);
            }
        }
        
        /// <summary>
        /// This is another method form. The number passed in only selects which name LookupString
        /// returns, and the GetString call is unchanged.
        /// </summary>
        public static string LocalizedText017() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405654797), resourceCulture);
        }
        
        public static string LocalizedText018() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405800912), resourceCulture);
        }
        
        /// <summary>
        /// Each call returns a fresh lookup, so a culture change between two calls to this method
        /// can give two different texts.
        /// </summary>
        public static string LocalizedText019() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405800717), resourceCulture);
        }
        
        public static string LocalizedText020 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800815), resourceCulture);
            }
        }
        
        public static string LocalizedText021 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800783), resourceCulture);
            }
        }
        
        public static string LocalizedText022 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800617), resourceCulture);
            }
        }
        
        public static string LocalizedText023 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800626), resourceCulture);
            }
        }
        
        public static string LocalizedText024 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800680), resourceCulture);
            }
        }
        
        public static string LocalizedText025 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800647), resourceCulture);
            }
        }
        
        public static string LocalizedText026 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800511), resourceCulture);
            }
        }
        
        public static string LocalizedText027 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800469), resourceCulture);
            }
        }
        
        public static string LocalizedText028 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800560), resourceCulture);
            }
        }
        
        public static string LocalizedText029 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405800534), resourceCulture);
            }
        }
        
        /// <summary>
        /// While resourceCulture is null, the culture is resolved at read time. If the thread's UI
        /// culture changes between two reads, this property can return text in two languages.
        /// </summary>
        public static string LocalizedText030 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802421), resourceCulture);
            }
        }
        
        public static string LocalizedText031 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802472), resourceCulture);
            }
        }
        
        public static string LocalizedText032 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802461), resourceCulture);
            }
        }
        
        public static string LocalizedText033 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802298), resourceCulture);
            }
        }
        
        public static string LocalizedText034 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802262), resourceCulture);
            }
        }
        
        public static string LocalizedText035 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802354), resourceCulture);
            }
        }
        
        /// <summary>
        /// Call sites depend on whether a member is a property or a method. Changing this one to a
        /// property, or the reverse, breaks every caller that uses or omits the parentheses.
        /// </summary>
        public static string LocalizedText036() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405802159), resourceCulture);
        }
        
        public static string LocalizedText037() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405802124), resourceCulture);
        }
        
        public static string LocalizedText038 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802128), resourceCulture);
            }
        }
        
        public static string LocalizedText039 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802185), resourceCulture);
            }
        }
        
        public static string LocalizedText040 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802023), resourceCulture);
            }
        }
        
        public static string LocalizedText041 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801989), resourceCulture);
            }
        }
        
        public static string LocalizedText042 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802090), resourceCulture);
            }
        }
        
        public static string LocalizedText043 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802062), resourceCulture);
            }
        }
        
        public static string LocalizedText044() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405801897), resourceCulture);
        }
        
        /// <summary>
        /// The lookup path is identical for method and property forms. Only the syntax at the call
        /// site differs.
        /// </summary>
        public static string LocalizedText045() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405654856), resourceCulture);
        }
        
        public static string LocalizedText046 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801858), resourceCulture);
            }
        }
        
        public static string LocalizedText047 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801957), resourceCulture);
            }
        }
        
        public static string LocalizedText048 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801949), resourceCulture);
            }
        }
        
        public static string LocalizedText049 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801783), resourceCulture);
            }
        }
        
        public static string LocalizedText050 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801744), resourceCulture);
            }
        }
        
        public static string LocalizedText051 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801796), resourceCulture);
            }
        }
        
        public static string LocalizedText052 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801663), resourceCulture);
            }
        }
        
        public static string LocalizedText053 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801631), resourceCulture);
            }
        }
        
        public static string LocalizedText054 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801727), resourceCulture);
            }
        }
        
        public static string LocalizedText055 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801687), resourceCulture);
            }
        }
        
        /// <summary>
        /// If the entry under this name exists but does not hold a string, GetString throws
        /// InvalidOperationException instead of returning null.
        /// </summary>
        public static string LocalizedText056 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801475), resourceCulture);
            }
        }
        
        public static string LocalizedText057 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405801587), resourceCulture);
            }
        }
        
        public static string LocalizedText058 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803424), resourceCulture);
            }
        }
        
        public static string LocalizedText059 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803415), resourceCulture);
            }
        }
        
        public static string LocalizedText060 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803463), resourceCulture);
            }
        }
        
        public static string LocalizedText061 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803317), resourceCulture);
            }
        }
        
        public static string LocalizedText062 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803375), resourceCulture);
            }
        }
        
        public static string LocalizedText063 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803329), resourceCulture);
            }
        }
        
        /// <summary>
        /// If the satellite assembly for the requested culture is absent, this read does not throw.
        /// It falls back to the neutral resources in the main assembly.
        /// </summary>
        public static string LocalizedText064 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803191), resourceCulture);
            }
        }
        
        public static string LocalizedText065 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803155), resourceCulture);
            }
        }
        
        public static string LocalizedText066 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803204), resourceCulture);
            }
        }
        
        public static string LocalizedText067 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803068), resourceCulture);
            }
        }
        
        public static string LocalizedText068 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803030), resourceCulture);
            }
        }
        
        public static string LocalizedText069 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405803127), resourceCulture);
            }
        }
        
        public static string LocalizedText070 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802927), resourceCulture);
            }
        }
        
        /// <summary>
        /// This accessor is built the same way as the others. A new string needs a resource entry
        /// whose name matches what its accessor passes to GetString, or reads of it will return
        /// null.
        /// </summary>
        public static string LocalizedText071 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802900), resourceCulture);
            }
        }
    }
}
