namespace App.Views {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public sealed class LocalizedStrings3 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizedStrings3() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        public static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405813603), typeof(LocalizedStrings3).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        ///   リソースの検索に使用するカルチャを返します。
        /// </summary>
        public static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        
        public static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        public static string GetText01() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405712334), resourceCulture);
        }
        
        public static string GetText02() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813575), resourceCulture);
        }
        
        public static string GetText03() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813415), resourceCulture);
        }
        
        public static string GetText04() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813390), resourceCulture);
        }
        
        public static string GetText05() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813393), resourceCulture);
        }
        
        public static string GetText06() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813492), resourceCulture);
        }
        
        public static string GetText07() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813471), resourceCulture);
        }
        
        public static string GetText08() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813281), resourceCulture);
        }
        
        public static string GetText09() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813277), resourceCulture);
        }
        
        public static string GetText10() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813348), resourceCulture);
        }
        
        public static string GetText11() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813363), resourceCulture);
        }
        
        public static string GetText12() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813334), resourceCulture);
        }
        
        public static string GetText13() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813177), resourceCulture);
        }
        
        public static string GetText14() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813148), resourceCulture);
        }
        
        public static string GetText15() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813222), resourceCulture);
        }
        
        public static string GetText16() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813194), resourceCulture);
        }
        
        public static string GetText17() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813036), resourceCulture);
        }
        
        public static string GetText18() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813047), resourceCulture);
        }
        
        public static string GetText19() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813017), resourceCulture);
        }
        
        public static string GetText20() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813091), resourceCulture);
        }
        
        public static string GetText21() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813066), resourceCulture);
        }
        
        public static string GetText22() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813074), resourceCulture);
        }
        
        public static string GetText23() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812921), resourceCulture);
        }
        
        public static string GetText24() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812865), resourceCulture);
        }
        
        public static string GetText25() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812968), resourceCulture);
        }
        
        public static string GetText26() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812976), resourceCulture);
        }
        
        public static string GetText27() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812780), resourceCulture);
        }
        
        public static string GetText28() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812745), resourceCulture);
        }
        
        public static string GetText29() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812845), resourceCulture);
        }
        
        public static string GetText30() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405812810), resourceCulture);
        }
        
        public static string GetText31() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814697), resourceCulture);
        }
        
        public static string GetText32() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814671), resourceCulture);
        }
        
        public static string GetText33() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814765), resourceCulture);
        }
        
        public static string GetText34() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814771), resourceCulture);
        }
        
        public static string GetText35() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814572), resourceCulture);
        }
        
        public static string GetText36() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814541), resourceCulture);
        }
        
        public static string GetText37() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814638), resourceCulture);
        }
        
        public static string GetText38() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814645), resourceCulture);
        }
        
        public static string GetText39() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814612), resourceCulture);
        }
        
        public static string PrimaryText {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405814439), resourceCulture);
            }
        }
        
        public static string GetText40() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814451), resourceCulture);
        }
        
        public static string GetText41() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814416), resourceCulture);
        }
        
        public static string GetText42() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814519), resourceCulture);
        }
        
        public static string GetText43() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814319), resourceCulture);
        }
        
        public static string SecondaryText {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405814277), resourceCulture);
            }
        }
        
        public static string GetText44() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814378), resourceCulture);
        }
        
        public static string GetText45() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814341), resourceCulture);
        }
        
        public static string GetText46() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814181), resourceCulture);
        }
        
        public static string GetText47() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814148), resourceCulture);
        }
        
        public static string GetText48() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814162), resourceCulture);
        }
        
        public static string GetText49() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814270), resourceCulture);
        }
        
        public static string GetText50() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814219), resourceCulture);
        }
        
        public static string GetText51() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814231), resourceCulture);
        }
        
        public static string GetText52() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814068), resourceCulture);
        }
        
        public static string GetText53() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814042), resourceCulture);
        }
        
        public static string GetText54() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814115), resourceCulture);
        }
        
        public static string GetText55() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814090), resourceCulture);
        }
        
        public static string GetText56() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405814096), resourceCulture);
        }
        
        public static string GetText57() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405813944), resourceCulture);
        }
    }
}
