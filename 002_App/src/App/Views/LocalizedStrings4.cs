namespace App.Views {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class LocalizedStrings4 {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizedStrings4() {
        }
        
        public static global::System.Resources.ResourceManager GetResourceManager() {
            if (((resourceManager == null))) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405632742), typeof(LocalizedStrings4).Assembly);
                resourceManager = temp;
            }
            return resourceManager;
        }
        
        public static global::System.Globalization.CultureInfo GetCulture() {
            return resourceCulture;
        }
        
        public static void SetCulture(global::System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
        }
        
        public static string LocalizedText001 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405632713), resourceCulture);
            }
        }
        
        public static string LocalizedText002 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405632729), resourceCulture);
            }
        }
        
        public static string LocalizedText003 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405632546), resourceCulture);
            }
        }
        
        public static string LocalizedText004 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405632565), resourceCulture);
            }
        }
        
        public static string LocalizedText005() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405632537), resourceCulture);
        }
        
        public static string LocalizedText006() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405632637), resourceCulture);
        }
        
        public static string LocalizedText007 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405632587), resourceCulture);
            }
        }
        
        public static string LocalizedText008 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634474), resourceCulture);
            }
        }
        
        public static string LocalizedText009 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634483), resourceCulture);
            }
        }
        
        public static string LocalizedText010() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634454), resourceCulture);
        }
        
        public static string LocalizedText011 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634528), resourceCulture);
            }
        }
        
        public static string LocalizedText012 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634510), resourceCulture);
            }
        }
        
        public static string LocalizedText013 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634518), resourceCulture);
            }
        }
        
        public static string LocalizedText014 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634364), resourceCulture);
            }
        }
        
        public static string LocalizedText015 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634313), resourceCulture);
            }
        }
        
        public static string LocalizedText016 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634411), resourceCulture);
            }
        }
        
        public static string LocalizedText017 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634376), resourceCulture);
            }
        }
        
        public static string LocalizedText018 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634221), resourceCulture);
            }
        }
        
        public static string LocalizedText019 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634225), resourceCulture);
            }
        }
        
        public static string LocalizedText020 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634198), resourceCulture);
            }
        }
        
        public static string LocalizedText021 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634302), resourceCulture);
            }
        }
        
        public static string LocalizedText022 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634247), resourceCulture);
            }
        }
        
        public static string LocalizedText023() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634089), resourceCulture);
        }
        
        public static string LocalizedText024 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634060), resourceCulture);
            }
        }
        
        public static string LocalizedText025 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634069), resourceCulture);
            }
        }
        
        public static string LocalizedText026 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634171), resourceCulture);
            }
        }
        
        public static string LocalizedText027 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633961), resourceCulture);
            }
        }
        
        public static string LocalizedText028 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633922), resourceCulture);
            }
        }
        
        public static string LocalizedText029 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634043), resourceCulture);
            }
        }
        
        public static string LocalizedText030 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634006), resourceCulture);
            }
        }
        
        public static string LocalizedText031 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633826), resourceCulture);
            }
        }
        
        public static string LocalizedText032 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633806), resourceCulture);
            }
        }
        
        public static string LocalizedText033 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633892), resourceCulture);
            }
        }
        
        public static string LocalizedText034() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405633880), resourceCulture);
        }
        
        public static string LocalizedText035 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633699), resourceCulture);
            }
        }
        
        public static string LocalizedText036 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633667), resourceCulture);
            }
        }
        
        public static string LocalizedText037 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633785), resourceCulture);
            }
        }
        
        public static string LocalizedText038() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405633583), resourceCulture);
        }
        
        public static string LocalizedText039 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633586), resourceCulture);
            }
        }
        
        public static string LocalizedText040 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633557), resourceCulture);
            }
        }
        
        public static string LocalizedText041 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633639), resourceCulture);
            }
        }
        
        public static string LocalizedText042 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405633603), resourceCulture);
            }
        }
        
        public static string LocalizedText043 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635505), resourceCulture);
            }
        }
        
        public static string LocalizedText044 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635560), resourceCulture);
            }
        }
        
        public static string LocalizedText045() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635521), resourceCulture);
        }
        
        public static string LocalizedText046 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635370), resourceCulture);
            }
        }
        
        public static string LocalizedText047() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635339), resourceCulture);
        }
        
        public static string LocalizedText048() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635432), resourceCulture);
        }
        
        public static string LocalizedText049() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635407), resourceCulture);
        }
        
        public static string LocalizedText050() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635240), resourceCulture);
        }
        
        public static string LocalizedText051() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635254), resourceCulture);
        }
        
        public static string LocalizedText052() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635231), resourceCulture);
        }
        
        public static string LocalizedText053() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635296), resourceCulture);
        }
        
        public static string LocalizedText054() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635279), resourceCulture);
        }
        
        public static string LocalizedText055 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405701102), resourceCulture);
            }
        }
        
        public static string LocalizedText056 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635284), resourceCulture);
            }
        }
        
        public static string LocalizedText057 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635129), resourceCulture);
            }
        }
        
        public static string LocalizedText058 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635102), resourceCulture);
            }
        }
        
        public static string LocalizedText059 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635171), resourceCulture);
            }
        }
        
        public static string LocalizedText060 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635136), resourceCulture);
            }
        }
        
        public static string LocalizedText061 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634981), resourceCulture);
            }
        }
        
        public static string LocalizedText062 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634951), resourceCulture);
            }
        }
        
        public static string LocalizedText063 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635068), resourceCulture);
            }
        }
        
        public static string LocalizedText064 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635031), resourceCulture);
            }
        }
        
        public static string LocalizedText065() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634878), resourceCulture);
        }
        
        public static string LocalizedText066 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634822), resourceCulture);
            }
        }
        
        public static string LocalizedText067 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634922), resourceCulture);
            }
        }
        
        public static string LocalizedText068() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634935), resourceCulture);
        }
        
        public static string LocalizedText069 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634907), resourceCulture);
            }
        }
        
        public static string LocalizedText070 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405700621), resourceCulture);
            }
        }
        
        public static string LocalizedText071() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634736), resourceCulture);
        }
        
        public static string LocalizedText072 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634707), resourceCulture);
            }
        }
        
        public static string LocalizedText073() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634760), resourceCulture);
        }
        
        public static string LocalizedText074() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405634770), resourceCulture);
        }
        
        public static string LocalizedText075 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634609), resourceCulture);
            }
        }
        
        public static string LocalizedText076 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634665), resourceCulture);
            }
        }
        
        public static string LocalizedText077 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405634633), resourceCulture);
            }
        }
        
        public static string LocalizedText078() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636518), resourceCulture);
        }
        
        public static string LocalizedText079 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636486), resourceCulture);
            }
        }
        
        public static string LocalizedText080 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636588), resourceCulture);
            }
        }
        
        public static string LocalizedText081 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636595), resourceCulture);
            }
        }
        
        public static string LocalizedText082 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636562), resourceCulture);
            }
        }
        
        public static string LocalizedText083() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636361), resourceCulture);
        }
        
        public static string LocalizedText084 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636458), resourceCulture);
            }
        }
        
        public static string LocalizedText085 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636425), resourceCulture);
            }
        }
        
        public static string LocalizedText086 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636264), resourceCulture);
            }
        }
        
        public static string LocalizedText087 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636279), resourceCulture);
            }
        }
        
        public static string LocalizedText088 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636228), resourceCulture);
            }
        }
        
        public static string LocalizedText089 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636324), resourceCulture);
            }
        }
        
        public static string LocalizedText090 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636293), resourceCulture);
            }
        }
        
        public static string LocalizedText091() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636311), resourceCulture);
        }
        
        public static string LocalizedText092() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636151), resourceCulture);
        }
        
        public static string LocalizedText093() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636202), resourceCulture);
        }
        
        public static string LocalizedText094() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636191), resourceCulture);
        }
        
        public static string LocalizedText095 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636026), resourceCulture);
            }
        }
        
        public static string LocalizedText096() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405635991), resourceCulture);
        }
        
        public static string LocalizedText097() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636087), resourceCulture);
        }
        
        public static string LocalizedText098() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636056), resourceCulture);
        }
        
        public static string LocalizedText099 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635872), resourceCulture);
            }
        }
        
        public static string LocalizedText100 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635840), resourceCulture);
            }
        }
        
        public static string LocalizedText101 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635936), resourceCulture);
            }
        }
        
        public static string LocalizedText102 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635911), resourceCulture);
            }
        }
        
        public static string LocalizedText103 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635751), resourceCulture);
            }
        }
        
        public static string LocalizedText104 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635727), resourceCulture);
            }
        }
        
        public static string LocalizedText105 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635730), resourceCulture);
            }
        }
        
        public static string LocalizedText106 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635833), resourceCulture);
            }
        }
        
        public static string LocalizedText107 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635779), resourceCulture);
            }
        }
        
        public static string LocalizedText108 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635626), resourceCulture);
            }
        }
        
        public static string LocalizedText109 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635586), resourceCulture);
            }
        }
        
        public static string LocalizedText110 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635707), resourceCulture);
            }
        }
        
        public static string LocalizedText111 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405635664), resourceCulture);
            }
        }
        
        public static string LocalizedText112 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637555), resourceCulture);
            }
        }
        
        public static string LocalizedText113 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637604), resourceCulture);
            }
        }
        
        public static string LocalizedText114 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637569), resourceCulture);
            }
        }
        
        public static string LocalizedText115 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637438), resourceCulture);
            }
        }
        
        public static string LocalizedText116 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637399), resourceCulture);
            }
        }
        
        public static string LocalizedText117 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637453), resourceCulture);
            }
        }
        
        public static string LocalizedText118 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637294), resourceCulture);
            }
        }
        
        public static string LocalizedText119 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637255), resourceCulture);
            }
        }
        
        public static string LocalizedText120 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637373), resourceCulture);
            }
        }
        
        public static string LocalizedText121() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405637342), resourceCulture);
        }
        
        public static string LocalizedText122 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637158), resourceCulture);
            }
        }
        
        public static string LocalizedText123 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637151), resourceCulture);
            }
        }
        
        public static string LocalizedText124 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637239), resourceCulture);
            }
        }
        
        public static string LocalizedText125 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637037), resourceCulture);
            }
        }
        
        public static string LocalizedText126 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637043), resourceCulture);
            }
        }
        
        public static string LocalizedText127() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405637019), resourceCulture);
        }
        
        public static string LocalizedText128 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637114), resourceCulture);
            }
        }
        
        public static string LocalizedText129 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637058), resourceCulture);
            }
        }
        
        public static string LocalizedText130 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636902), resourceCulture);
            }
        }
        
        public static string LocalizedText131 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636892), resourceCulture);
            }
        }
        
        public static string LocalizedText132 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636883), resourceCulture);
            }
        }
        
        public static string LocalizedText133() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405636962), resourceCulture);
        }
        
        public static string LocalizedText134 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636928), resourceCulture);
            }
        }
        
        public static string LocalizedText135 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636782), resourceCulture);
            }
        }
        
        public static string LocalizedText136 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636787), resourceCulture);
            }
        }
        
        public static string LocalizedText137 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636832), resourceCulture);
            }
        }
        
        public static string LocalizedText138 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636802), resourceCulture);
            }
        }
        
        public static string LocalizedText139 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636668), resourceCulture);
            }
        }
        
        public static string LocalizedText140 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636638), resourceCulture);
            }
        }
        
        public static string LocalizedText141 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405636725), resourceCulture);
            }
        }
        
        public static string LocalizedText142 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638572), resourceCulture);
            }
        }
        
        public static string LocalizedText143 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638582), resourceCulture);
            }
        }
        
        public static string LocalizedText144 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638544), resourceCulture);
            }
        }
        
        public static string LocalizedText145() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638642), resourceCulture);
        }
        
        public static string LocalizedText146 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638613), resourceCulture);
            }
        }
        
        public static string LocalizedText147 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638459), resourceCulture);
            }
        }
        
        public static string LocalizedText148 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638428), resourceCulture);
            }
        }
        
        public static string LocalizedText149 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638502), resourceCulture);
            }
        }
        
        public static string LocalizedText150 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638472), resourceCulture);
            }
        }
        
        public static string LocalizedText151() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638483), resourceCulture);
        }
        
        public static string LocalizedText152 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638327), resourceCulture);
            }
        }
        
        public static string LocalizedText153 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638297), resourceCulture);
            }
        }
        
        public static string LocalizedText154 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638379), resourceCulture);
            }
        }
        
        public static string LocalizedText155() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638350), resourceCulture);
        }
        
        public static string LocalizedText156 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638359), resourceCulture);
            }
        }
        
        public static string LocalizedText157() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638176), resourceCulture);
        }
        
        public static string LocalizedText158 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638144), resourceCulture);
            }
        }
        
        public static string LocalizedText159 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638270), resourceCulture);
            }
        }
        
        public static string LocalizedText160 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638210), resourceCulture);
            }
        }
        
        public static string LocalizedText161 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638053), resourceCulture);
            }
        }
        
        public static string LocalizedText162 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638028), resourceCulture);
            }
        }
        
        public static string LocalizedText163 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638016), resourceCulture);
            }
        }
        
        public static string LocalizedText164 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638140), resourceCulture);
            }
        }
        
        public static string LocalizedText165 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638104), resourceCulture);
            }
        }
        
        public static string LocalizedText166 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637944), resourceCulture);
            }
        }
        
        public static string LocalizedText167 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637888), resourceCulture);
            }
        }
        
        public static string LocalizedText168 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637905), resourceCulture);
            }
        }
        
        public static string LocalizedText169() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638008), resourceCulture);
        }
        
        public static string LocalizedText170 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637982), resourceCulture);
            }
        }
        
        public static string LocalizedText171 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637800), resourceCulture);
            }
        }
        
        public static string LocalizedText172 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637770), resourceCulture);
            }
        }
        
        public static string LocalizedText173 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637858), resourceCulture);
            }
        }
        
        public static string LocalizedText174 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637855), resourceCulture);
            }
        }
        
        public static string LocalizedText175 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637685), resourceCulture);
            }
        }
        
        public static string LocalizedText176 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637741), resourceCulture);
            }
        }
        
        public static string LocalizedText177 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405637707), resourceCulture);
            }
        }
        
        public static string LocalizedText178 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639613), resourceCulture);
            }
        }
        
        public static string LocalizedText179 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639578), resourceCulture);
            }
        }
        
        public static string LocalizedText180() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405639671), resourceCulture);
        }
        
        public static string LocalizedText181() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405639639), resourceCulture);
        }
        
        public static string LocalizedText182 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639477), resourceCulture);
            }
        }
        
        public static string LocalizedText183 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639435), resourceCulture);
            }
        }
        
        public static string LocalizedText184 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639528), resourceCulture);
            }
        }
        
        public static string LocalizedText185 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639488), resourceCulture);
            }
        }
        
        public static string LocalizedText186 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639357), resourceCulture);
            }
        }
        
        public static string LocalizedText187 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639318), resourceCulture);
            }
        }
        
        public static string LocalizedText188 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639418), resourceCulture);
            }
        }
        
        public static string LocalizedText189 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639386), resourceCulture);
            }
        }
        
        public static string LocalizedText190 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639227), resourceCulture);
            }
        }
        
        public static string LocalizedText191 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639193), resourceCulture);
            }
        }
        
        public static string LocalizedText192() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405639295), resourceCulture);
        }
        
        public static string LocalizedText193 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639236), resourceCulture);
            }
        }
        
        public static string LocalizedText194 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639085), resourceCulture);
            }
        }
        
        public static string LocalizedText195 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639055), resourceCulture);
            }
        }
        
        public static string LocalizedText196 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639057), resourceCulture);
            }
        }
        
        public static string LocalizedText197 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639167), resourceCulture);
            }
        }
        
        public static string LocalizedText198 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639126), resourceCulture);
            }
        }
        
        public static string LocalizedText199 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638920), resourceCulture);
            }
        }
        
        public static string LocalizedText200 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638932), resourceCulture);
            }
        }
        
        public static string LocalizedText201 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639033), resourceCulture);
            }
        }
        
        public static string LocalizedText202 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405638828), resourceCulture);
            }
        }
        
        public static string LocalizedText203() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638840), resourceCulture);
        }
        
        public static string LocalizedText204() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638788), resourceCulture);
        }
        
        public static string LocalizedText205() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638801), resourceCulture);
        }
        
        public static string LocalizedText206() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638898), resourceCulture);
        }
        
        public static string LocalizedText207() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638870), resourceCulture);
        }
        
        public static string LocalizedText208() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638719), resourceCulture);
        }
        
        public static string LocalizedText209() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638663), resourceCulture);
        }
        
        public static string LocalizedText210() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638760), resourceCulture);
        }
        
        public static string LocalizedText211() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638732), resourceCulture);
        }
        
        public static string LocalizedText212() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405638736), resourceCulture);
        }
        
        public static string LocalizedText213() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640625), resourceCulture);
        }
        
        public static string LocalizedText214() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640578), resourceCulture);
        }
        
        public static string LocalizedText215() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640676), resourceCulture);
        }
        
        public static string LocalizedText216() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640649), resourceCulture);
        }
        
        public static string LocalizedText217() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640662), resourceCulture);
        }
        
        public static string LocalizedText218() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640482), resourceCulture);
        }
        
        public static string LocalizedText219() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640463), resourceCulture);
        }
        
        public static string LocalizedText220 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405705072), resourceCulture);
            }
        }
        
        public static string LocalizedText221() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640473), resourceCulture);
        }
        
        public static string LocalizedText222 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640568), resourceCulture);
            }
        }
        
        public static string LocalizedText223 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640534), resourceCulture);
            }
        }
        
        public static string LocalizedText224 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640375), resourceCulture);
            }
        }
        
        public static string LocalizedText225 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640346), resourceCulture);
            }
        }
        
        public static string LocalizedText226 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640436), resourceCulture);
            }
        }
        
        public static string LocalizedText227 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640415), resourceCulture);
            }
        }
        
        public static string LocalizedText228 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640254), resourceCulture);
            }
        }
        
        public static string LocalizedText229 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640223), resourceCulture);
            }
        }
        
        public static string LocalizedText230 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640319), resourceCulture);
            }
        }
        
        public static string LocalizedText231() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640280), resourceCulture);
        }
        
        public static string LocalizedText232() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405640099), resourceCulture);
        }
        
        public static string LocalizedText233 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640069), resourceCulture);
            }
        }
        
        public static string LocalizedText234 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640161), resourceCulture);
            }
        }
        
        public static string LocalizedText235 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640131), resourceCulture);
            }
        }
        
        public static string LocalizedText236 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639997), resourceCulture);
            }
        }
        
        public static string LocalizedText237 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639960), resourceCulture);
            }
        }
        
        public static string LocalizedText238 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640034), resourceCulture);
            }
        }
        
        public static string LocalizedText239 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405640002), resourceCulture);
            }
        }
        
        public static string LocalizedText240 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639840), resourceCulture);
            }
        }
        
        public static string LocalizedText241 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639818), resourceCulture);
            }
        }
        
        public static string LocalizedText242 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639916), resourceCulture);
            }
        }
        
        public static string LocalizedText243 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639930), resourceCulture);
            }
        }
        
        public static string LocalizedText244 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639898), resourceCulture);
            }
        }
        
        public static string LocalizedText245 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639741), resourceCulture);
            }
        }
        
        public static string LocalizedText246 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639708), resourceCulture);
            }
        }
        
        public static string LocalizedText247 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405639776), resourceCulture);
            }
        }
        
        public static string LocalizedText248() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405639757), resourceCulture);
        }
        
        public static string LocalizedText249 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625261), resourceCulture);
            }
        }
        
        public static string LocalizedText250 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625250), resourceCulture);
            }
        }
        
        public static string LocalizedText251 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625217), resourceCulture);
            }
        }
        
        public static string LocalizedText252 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625332), resourceCulture);
            }
        }
        
        public static string LocalizedText253 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625311), resourceCulture);
            }
        }
        
        public static string LocalizedText254 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625148), resourceCulture);
            }
        }
        
        public static string LocalizedText255 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625089), resourceCulture);
            }
        }
        
        public static string LocalizedText256 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625190), resourceCulture);
            }
        }
        
        public static string LocalizedText257 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625163), resourceCulture);
            }
        }
        
        public static string LocalizedText258 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625003), resourceCulture);
            }
        }
        
        public static string LocalizedText259 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625011), resourceCulture);
            }
        }
        
        public static string LocalizedText260 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625058), resourceCulture);
            }
        }
        
        public static string LocalizedText261 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625035), resourceCulture);
            }
        }
        
        public static string LocalizedText262 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625043), resourceCulture);
            }
        }
        
        public static string LocalizedText263() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405624885), resourceCulture);
        }
        
        public static string LocalizedText264() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405624856), resourceCulture);
        }
        
        public static string LocalizedText265 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624958), resourceCulture);
            }
        }
        
        public static string LocalizedText266 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624946), resourceCulture);
            }
        }
        
        public static string LocalizedText267 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624914), resourceCulture);
            }
        }
        
        public static string LocalizedText268 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624752), resourceCulture);
            }
        }
        
        public static string LocalizedText269 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624721), resourceCulture);
            }
        }
        
        public static string LocalizedText270 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624819), resourceCulture);
            }
        }
        
        public static string LocalizedText271 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624791), resourceCulture);
            }
        }
        
        public static string LocalizedText272 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624588), resourceCulture);
            }
        }
        
        public static string LocalizedText273 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624682), resourceCulture);
            }
        }
        
        public static string LocalizedText274 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624653), resourceCulture);
            }
        }
        
        public static string LocalizedText275 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624657), resourceCulture);
            }
        }
        
        public static string LocalizedText276 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624503), resourceCulture);
            }
        }
        
        public static string LocalizedText277 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624467), resourceCulture);
            }
        }
        
        public static string LocalizedText278 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624521), resourceCulture);
            }
        }
        
        public static string LocalizedText279 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624363), resourceCulture);
            }
        }
        
        public static string LocalizedText280 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624375), resourceCulture);
            }
        }
        
        public static string LocalizedText281 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405624340), resourceCulture);
            }
        }
        
        public static string LocalizedText282() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405624443), resourceCulture);
        }
        
        public static string LocalizedText283() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405624390), resourceCulture);
        }
        
        public static string LocalizedText284() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405626285), resourceCulture);
        }
        
        public static string LocalizedText285() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405626292), resourceCulture);
        }
        
        public static string LocalizedText286 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626266), resourceCulture);
            }
        }
        
        public static string LocalizedText287 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626336), resourceCulture);
            }
        }
        
        public static string LocalizedText288 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626314), resourceCulture);
            }
        }
        
        public static string LocalizedText289 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626156), resourceCulture);
            }
        }
        
        public static string LocalizedText290 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626160), resourceCulture);
            }
        }
    }
}
