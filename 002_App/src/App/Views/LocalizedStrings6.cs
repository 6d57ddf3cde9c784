namespace App.Views
{
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Resources;

    /// <summary>
    /// Třída s lokalizovanými řetězci s návěštími
    /// </summary>
    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public sealed class LocalizedStrings6 {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal LocalizedStrings6() {
        }

        /// <summary>
        /// ResourceManager
        /// </summary>
        public static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405802958), typeof(LocalizedStrings6).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }

        /// <summary>
        /// Culture
        /// </summary>
        public static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }

        /// <summary>
        /// Culture
        /// </summary>
        public static void SetResourceCulture(System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
        }
        
        public static string LocalizedString01 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809024), resourceCulture);
            }
        }
        
        public static string LocalizedString02 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809040), resourceCulture);
            }
        }
        
        public static string LocalizedString03 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809149), resourceCulture);
            }
        }
        
        public static string LocalizedString04 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809098), resourceCulture);
            }
        }
        
        public static string LocalizedString05 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802810), resourceCulture);
            }
        }
        
        public static string LocalizedString06 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802761), resourceCulture);
            }
        }
        
        public static string LocalizedString07 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802775), resourceCulture);
            }
        }
        
        public static string LocalizedString08 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802878), resourceCulture);
            }
        }
        
        public static string LocalizedString09 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802819), resourceCulture);
            }
        }
        
        public static string LocalizedString10 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802662), resourceCulture);
            }
        }
        
        public static string LocalizedString11 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802639), resourceCulture);
            }
        }
        
        public static string LocalizedString12 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802732), resourceCulture);
            }
        }
        
        public static string LocalizedString13 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802738), resourceCulture);
            }
        }
        
        public static string LocalizedString14 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802706), resourceCulture);
            }
        }
        
        public static string LocalizedString15 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802545), resourceCulture);
            }
        }
        
        public static string LocalizedString16 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802526), resourceCulture);
            }
        }
        
        public static string LocalizedString17 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802603), resourceCulture);
            }
        }
        
        public static string LocalizedString18 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802569), resourceCulture);
            }
        }
        
        public static string LocalizedString19 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405802577), resourceCulture);
            }
        }
        
        public static string LocalizedString20 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405804417), resourceCulture);
            }
        }
        
        public static string LocalizedString21 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405804529), resourceCulture);
            }
        }
        
        public static string LocalizedString22 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405804496), resourceCulture);
            }
        }
    }
}
