namespace Views {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class ResourceStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ResourceStrings() {
        }

        public static global::System.Resources.ResourceManager GetResourceManager() {
            if ((resourceMan == null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("a.dje_z8NGYMHHBFXWPVKUYF3V92ZPEJGAGJQ6XQQ_ejd", typeof(ResourceStrings).Assembly);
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

        public static string LocalizedString1 {
            get {
                return GetResourceManager().GetString("Circle", resourceCulture);
            }
        }

        public static string LocalizedString2 {
            get {
                return GetResourceManager().GetString("Ellipse", resourceCulture);
            }
        }
        
        public static string LocalizedString3 {
            get {
                return GetResourceManager().GetString("Line", resourceCulture);
            }
        }
        
        public static string LocalizedString4 {
            get {
                return GetResourceManager().GetString("Part", resourceCulture);
            }
        }

        public static string LocalizedString5 {
            get {
                return GetResourceManager().GetString("Point", resourceCulture);
            }
        }
        
        public static string LocalizedString6 {
            get {
                return GetResourceManager().GetString("Polyline", resourceCulture);
            }
        }

        public static string LocalizedString7 {
            get {
                return GetResourceManager().GetString("Rect", resourceCulture);
            }
        }

        public static string LocalizedString8 {
            get {
                return GetResourceManager().GetString("Table", resourceCulture);
            }
        }

        public static string LocalizedString9 {
            get {
                return GetResourceManager().GetString("Text", resourceCulture);
            }
        }

        public static string LocalizedString10 {
            get {
                return GetResourceManager().GetString("Tram", resourceCulture);
            }
        }
    }
}
