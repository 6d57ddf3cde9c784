namespace Views {
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    public sealed class Resources2 {
        private static System.Resources.ResourceManager resourceManager;
        private static System.Globalization.CultureInfo resourceCulture;
        internal Resources2() {
        }
        public static System.Resources.ResourceManager GetResourceManager() {
            if (resourceManager == null) {
                resourceManager = new System.Resources.ResourceManager(StringLookup.lih(-1417936356), typeof(Resources2).Assembly);
            }
            return resourceManager;
        }
        public static System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        public static void SetResourceCulture(System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
        }
        public static string LocalizedText01 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417750959), resourceCulture);
            }
        }
        public static string LocalizedText02 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936334), resourceCulture);
            }
        }
        public static string LocalizedText03 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936309), resourceCulture);
            }
        }
        public static string GetLocalizedText04() {
            return GetResourceManager().GetString(StringLookup.lih(-1417936483), resourceCulture);
        }
        public static string LocalizedText05 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936461), resourceCulture);
            }
        }
        public static string LocalizedText06 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936445), resourceCulture);
            }
        }
        public static string LocalizedText07 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936629), resourceCulture);
            }
        }
        public static string LocalizedText08 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936559), resourceCulture);
            }
        }
        public static string LocalizedText09 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936543), resourceCulture);
            }
        }
        public static string LocalizedText10 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936725), resourceCulture);
            }
        }
        public static string LocalizedText11 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936650), resourceCulture);
            }
        }
        public static string LocalizedText12 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936893), resourceCulture);
            }
        }
        public static string LocalizedText13 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417936817), resourceCulture);
            }
        }
        public static string LocalizedText14 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417934950), resourceCulture);
            }
        }
        public static string LocalizedText15 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417934937), resourceCulture);
            }
        }
        public static string LocalizedText16 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417934865), resourceCulture);
            }
        }
        public static string GetLocalizedText17() {
            return GetResourceManager().GetString(StringLookup.lih(-1417935047), resourceCulture);
        }
        public static string GetLocalizedText18() {
            return GetResourceManager().GetString(StringLookup.lih(-1417750921), resourceCulture);
        }
        public static string GetLocalizedText19() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751148), resourceCulture);
        }
        public static string GetLocalizedText20() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751115), resourceCulture);
        }
        public static string GetLocalizedText21() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751086), resourceCulture);
        }
        public static string GetLocalizedText22() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751053), resourceCulture);
        }
        public static string LocalizedText23 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935032), resourceCulture);
            }
        }
        public static string GetLocalizedText24() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751279), resourceCulture);
        }
        public static string LocalizedText25 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935203), resourceCulture);
            }
        }
        public static string GetLocalizedText26() {
            return GetResourceManager().GetString(StringLookup.lih(-1417751263), resourceCulture);
        }
        public static string LocalizedText27 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935184), resourceCulture);
            }
        }
        public static string LocalizedText28 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935165), resourceCulture);
            }
        }
        public static string LocalizedText29 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935339), resourceCulture);
            }
        }
        public static string LocalizedText30 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935322), resourceCulture);
            }
        }
        public static string LocalizedText31 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935235), resourceCulture);
            }
        }
        public static string LocalizedText32 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935475), resourceCulture);
            }
        }
        public static string LocalizedText33 {
            get {
                return GetResourceManager().GetString(StringLookup.lih(-1417935453), resourceCulture);
            }
        }
        public static string GetLocalizedText34() {
            return GetResourceManager().GetString(StringLookup.lih(-1417935363), resourceCulture);
        }
        public static string GetLocalizedText35() {
            return GetResourceManager().GetString(StringLookup.lih(-1417935600), resourceCulture);
        }
    }
}
