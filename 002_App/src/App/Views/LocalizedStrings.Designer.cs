namespace App.Views {
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal LocalizedStrings() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        public static global::System.Resources.ResourceManager GetResourceManager() {
            if ((resourceMan == null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405784409), typeof(LocalizedStrings).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        ///   Возвращает культуру, используемую для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
        /// </summary>
        public static global::System.Globalization.CultureInfo GetCulture() {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгим типом.
        /// </summary>
        public static void SetCulture(global::System.Globalization.CultureInfo l) {
            resourceCulture = l;
        }
        
        public static string GetText001() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405784227), resourceCulture);
        }
        
        public static string GetText002() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405784221), resourceCulture);
        }
        
        public static string GetText003() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405784312), resourceCulture);
        }
        
        public static string Text004 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784277), resourceCulture);
            }
        }
        
        public static string Text005 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784101), resourceCulture);
            }
        }
        
        public static string Text006 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784079), resourceCulture);
            }
        }
        
        public static string Text007 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784084), resourceCulture);
            }
        }
        
        public static string Text008 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784191), resourceCulture);
            }
        }
        
        public static string Text009 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405784157), resourceCulture);
            }
        }
        
        public static string Text010 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786017), resourceCulture);
            }
        }
        
        public static string Text011 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785988), resourceCulture);
            }
        }
        
        public static string Text012 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786091), resourceCulture);
            }
        }
        
        public static string Text013 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786063), resourceCulture);
            }
        }
        
        public static string Text014 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785903), resourceCulture);
            }
        }
        
        public static string Text015 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785860), resourceCulture);
            }
        }
        
        public static string Text016 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785957), resourceCulture);
            }
        }
        
        public static string Text017 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785932), resourceCulture);
            }
        }
        
        public static string GetText018() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405785936), resourceCulture);
        }
        
        public static string GetText019() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405785780), resourceCulture);
        }
        
        public static string Text020 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785755), resourceCulture);
            }
        }
        
        public static string Text021 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785854), resourceCulture);
            }
        }
        
        public static string Text022 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785816), resourceCulture);
            }
        }
        
        public static string Text023 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785658), resourceCulture);
            }
        }
        
        public static string Text024 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785622), resourceCulture);
            }
        }
        
        public static string Text025 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785719), resourceCulture);
            }
        }
        
        public static string GetText026() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405785685), resourceCulture);
        }
        
        public static string Text027 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785507), resourceCulture);
            }
        }
        
        public static string Text028 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785478), resourceCulture);
            }
        }
        
        public static string Text029 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785574), resourceCulture);
            }
        }
        
        public static string Text030 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785543), resourceCulture);
            }
        }
        
        public static string Text031 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785389), resourceCulture);
            }
        }
        
        public static string GetText032() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405785392), resourceCulture);
        }
        
        public static string Text033 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785361), resourceCulture);
            }
        }
        
        public static string Text034 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785461), resourceCulture);
            }
        }
        
        public static string Text035 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785437), resourceCulture);
            }
        }
        
        public static string Text036 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785277), resourceCulture);
            }
        }
        
        public static string Text037 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785219), resourceCulture);
            }
        }
        
        public static string Text038 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785317), resourceCulture);
            }
        }
        
        public static string Text039 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785294), resourceCulture);
            }
        }
        
        public static string Text040 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785133), resourceCulture);
            }
        }
        
        public static string Text041 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785140), resourceCulture);
            }
        }
        
        public static string Text042 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785090), resourceCulture);
            }
        }
        
        public static string Text043 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785196), resourceCulture);
            }
        }
        
        public static string Text044 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405785203), resourceCulture);
            }
        }
        
        public static string Text045 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787052), resourceCulture);
            }
        }
        
        public static string Text046 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787021), resourceCulture);
            }
        }
        
        public static string Text047 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787031), resourceCulture);
            }
        }
        
        public static string Text048 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787124), resourceCulture);
            }
        }
        
        public static string Text049 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787090), resourceCulture);
            }
        }
        
        public static string Text050 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786890), resourceCulture);
            }
        }
        
        public static string Text051 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786898), resourceCulture);
            }
        }
        
        public static string GetText052() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405786958), resourceCulture);
        }
        
        public static string Text053 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786796), resourceCulture);
            }
        }
        
        public static string Text054 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786808), resourceCulture);
            }
        }
        
        public static string Text055 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786778), resourceCulture);
            }
        }
        
        public static string Text056 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786870), resourceCulture);
            }
        }
        
        public static string Text057 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786842), resourceCulture);
            }
        }
        
        public static string Text058 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786685), resourceCulture);
            }
        }
        
        public static string Text059 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786652), resourceCulture);
            }
        }
        
        public static string Text060 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786749), resourceCulture);
            }
        }
        
        public static string Text061 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786718), resourceCulture);
            }
        }
        
        public static string Text062 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786557), resourceCulture);
            }
        }
        
        public static string Text063 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786524), resourceCulture);
            }
        }
        
        public static string Text064 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786620), resourceCulture);
            }
        }
        
        public static string Text065 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786572), resourceCulture);
            }
        }
        
        public static string Text066 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626237), resourceCulture);
            }
        }
        
        public static string Text067 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625992), resourceCulture);
            }
        }
        
        public static string Text068 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626004), resourceCulture);
            }
        }
        
        public static string Text069 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786580), resourceCulture);
            }
        }
        
        public static string Text070 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626083), resourceCulture);
            }
        }
        
        public static string Text071 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405626057), resourceCulture);
            }
        }
        
        public static string Text072 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786429), resourceCulture);
            }
        }
        
        public static string GetText073() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405626070), resourceCulture);
        }
        
        public static string Text074 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405625912), resourceCulture);
            }
        }
        
        public static string Text075 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809024), resourceCulture);
            }
        }
        
        public static string Text076 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786368), resourceCulture);
            }
        }
        
        public static string Text077 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786473), resourceCulture);
            }
        }
        
        public static string Text078 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786486), resourceCulture);
            }
        }
        
        public static string Text079 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786461), resourceCulture);
            }
        }
        
        public static string Text080 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786279), resourceCulture);
            }
        }
        
        public static string Text081 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786241), resourceCulture);
            }
        }
        
        public static string Text082 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786336), resourceCulture);
            }
        }
        
        public static string Text083 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786309), resourceCulture);
            }
        }
        
        public static string Text084 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786152), resourceCulture);
            }
        }
        
        public static string Text085 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786120), resourceCulture);
            }
        }
        
        public static string Text086 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786223), resourceCulture);
            }
        }
        
        public static string Text087 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786228), resourceCulture);
            }
        }
        
        public static string Text088 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809040), resourceCulture);
            }
        }
        
        public static string Text089 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405786176), resourceCulture);
            }
        }
        
        public static string Text090 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405788078), resourceCulture);
            }
        }
        
        public static string Text091 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405788083), resourceCulture);
            }
        }
        
        public static string Text092 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405788049), resourceCulture);
            }
        }
        
        public static string GetText093() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405788152), resourceCulture);
        }
        
        public static string Text094 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405788097), resourceCulture);
            }
        }
        
        public static string Text095 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809149), resourceCulture);
            }
        }
        
        public static string Text096 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809098), resourceCulture);
            }
        }
        
        public static string Text097 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787940), resourceCulture);
            }
        }
        
        public static string Text098 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787915), resourceCulture);
            }
        }
        
        public static string Text099 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405788007), resourceCulture);
            }
        }
        
        public static string Text100 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787976), resourceCulture);
            }
        }
        
        public static string Text101 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787816), resourceCulture);
            }
        }
        
        public static string Text102 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787791), resourceCulture);
            }
        }
        
        public static string Text103 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787794), resourceCulture);
            }
        }
        
        public static string Text104 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787894), resourceCulture);
            }
        }
        
        public static string Text105 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787846), resourceCulture);
            }
        }
        
        public static string Text106 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787692), resourceCulture);
            }
        }
        
        public static string Text107 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787701), resourceCulture);
            }
        }
        
        public static string Text108 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787669), resourceCulture);
            }
        }
        
        public static string Text109 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787775), resourceCulture);
            }
        }
        
        public static string GetText110() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405787716), resourceCulture);
        }
        
        public static string Text111 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787567), resourceCulture);
            }
        }
        
        public static string Text112 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787569), resourceCulture);
            }
        }
        
        public static string Text113 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787546), resourceCulture);
            }
        }
        
        public static string Text114 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787646), resourceCulture);
            }
        }
        
        public static string Text115 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787591), resourceCulture);
            }
        }
        
        public static string Text116 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787438), resourceCulture);
            }
        }
        
        public static string Text117 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787451), resourceCulture);
            }
        }
        
        public static string Text118 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787420), resourceCulture);
            }
        }
        
        public static string Text119 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787516), resourceCulture);
            }
        }
        
        public static string Text120 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787466), resourceCulture);
            }
        }
        
        public static string Text121 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787483), resourceCulture);
            }
        }
        
        public static string Text122 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787316), resourceCulture);
            }
        }
        
        public static string Text123 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787289), resourceCulture);
            }
        }
        
        public static string Text124 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787387), resourceCulture);
            }
        }
        
        public static string Text125 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787354), resourceCulture);
            }
        }
        
        public static string Text126 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787199), resourceCulture);
            }
        }
        
        public static string Text127 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787144), resourceCulture);
            }
        }
        
        public static string Text128 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787157), resourceCulture);
            }
        }
        
        public static string Text129 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405787252), resourceCulture);
            }
        }
        
        public static string GetText130() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405787200), resourceCulture);
        }
        
        public static string Text131 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969322), resourceCulture);
            }
        }
        
        public static string Text132 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969290), resourceCulture);
            }
        }
        
        public static string Text133 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969298), resourceCulture);
            }
        }
        
        public static string Text134 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969397), resourceCulture);
            }
        }
        
        public static string Text135 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969360), resourceCulture);
            }
        }
        
        public static string Text136 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969215), resourceCulture);
            }
        }
        
        public static string Text137 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969181), resourceCulture);
            }
        }
        
        public static string Text138 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969273), resourceCulture);
            }
        }
        
        public static string GetText139() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405969219), resourceCulture);
        }
        
        public static string Text140 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969067), resourceCulture);
            }
        }
        
        public static string Text141 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969038), resourceCulture);
            }
        }
        
        public static string Text142 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969043), resourceCulture);
            }
        }
        
        public static string Text143 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969140), resourceCulture);
            }
        }
        
        public static string Text144 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969119), resourceCulture);
            }
        }
        
        public static string Text145 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968956), resourceCulture);
            }
        }
        
        public static string Text146 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968924), resourceCulture);
            }
        }
        
        public static string Text147 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968994), resourceCulture);
            }
        }
        
        public static string Text148 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968967), resourceCulture);
            }
        }
        
        public static string Text149 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968805), resourceCulture);
            }
        }
        
        public static string Text150 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968774), resourceCulture);
            }
        }
        
        public static string Text151 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968868), resourceCulture);
            }
        }
        
        public static string Text152 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968838), resourceCulture);
            }
        }
        
        public static string Text153 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968701), resourceCulture);
            }
        }
        
        public static string Text154 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968664), resourceCulture);
            }
        }
        
        public static string Text155 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968758), resourceCulture);
            }
        }
        
        public static string Text156 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968721), resourceCulture);
            }
        }
        
        public static string Text157 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968561), resourceCulture);
            }
        }
        
        public static string Text158 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968542), resourceCulture);
            }
        }
        
        public static string Text159 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968611), resourceCulture);
            }
        }
        
        public static string Text160 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968605), resourceCulture);
            }
        }
        
        public static string Text161 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968440), resourceCulture);
            }
        }
        
        public static string Text162 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968384), resourceCulture);
            }
        }
        
        public static string Text163 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968485), resourceCulture);
            }
        }
        
        public static string Text164 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405968448), resourceCulture);
            }
        }
        
        public static string Text165 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970342), resourceCulture);
            }
        }
        
        public static string Text166 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970304), resourceCulture);
            }
        }
        
        public static string Text167 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970400), resourceCulture);
            }
        }
        
        public static string Text168 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970372), resourceCulture);
            }
        }
        
        public static string GetText169() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405970220), resourceCulture);
        }
        
        public static string Text170 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970231), resourceCulture);
            }
        }
        
        public static string Text171 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970192), resourceCulture);
            }
        }
        
        public static string Text172 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970291), resourceCulture);
            }
        }
        
        public static string Text173 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970094), resourceCulture);
            }
        }
        
        public static string Text174 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970098), resourceCulture);
            }
        }
        
        public static string Text175 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970154), resourceCulture);
            }
        }
        
        public static string GetText176() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405970140), resourceCulture);
        }
        
        public static string Text177 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969980), resourceCulture);
            }
        }
        
        public static string Text178 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969944), resourceCulture);
            }
        }
        
        public static string Text179 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970038), resourceCulture);
            }
        }
        
        public static string Text180 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970004), resourceCulture);
            }
        }
        
        public static string Text181 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969849), resourceCulture);
            }
        }
        
        public static string Text182 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969818), resourceCulture);
            }
        }
        
        public static string Text183 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969909), resourceCulture);
            }
        }
        
        public static string Text184 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969872), resourceCulture);
            }
        }
        
        public static string Text185 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969713), resourceCulture);
            }
        }
        
        public static string Text186 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969682), resourceCulture);
            }
        }
        
        public static string Text187 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969740), resourceCulture);
            }
        }
        
        public static string Text188 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969750), resourceCulture);
            }
        }
        
        public static string Text189 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969593), resourceCulture);
            }
        }
        
        public static string Text190 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969536), resourceCulture);
            }
        }
        
        public static string Text191 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969637), resourceCulture);
            }
        }
        
        public static string Text192 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969614), resourceCulture);
            }
        }
        
        public static string Text193 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969445), resourceCulture);
            }
        }
        
        public static string Text194 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969412), resourceCulture);
            }
        }
        
        public static string Text195 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969510), resourceCulture);
            }
        }
        
        public static string Text196 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405969479), resourceCulture);
            }
        }
        
        public static string Text197 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971360), resourceCulture);
            }
        }
        
        public static string Text198 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971358), resourceCulture);
            }
        }
        
        public static string Text199 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971425), resourceCulture);
            }
        }
        
        public static string GetText200() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405971394), resourceCulture);
        }
        
        public static string Text201 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971239), resourceCulture);
            }
        }
        
        public static string Text202 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971215), resourceCulture);
            }
        }
        
        public static string Text203 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971218), resourceCulture);
            }
        }
        
        public static string Text204 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971276), resourceCulture);
            }
        }
        
        public static string Text205 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971280), resourceCulture);
            }
        }
        
        public static string GetText206() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405971124), resourceCulture);
        }
        
        public static string Text207 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971098), resourceCulture);
            }
        }
        
        public static string Text208 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971197), resourceCulture);
            }
        }
        
        public static string Text209 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971142), resourceCulture);
            }
        }
        
        public static string Text210 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970976), resourceCulture);
            }
        }
        
        public static string Text211 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970951), resourceCulture);
            }
        }
        
        public static string GetText212() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405971046), resourceCulture);
        }
        
        public static string Text213 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971018), resourceCulture);
            }
        }
        
        public static string Text214 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971031), resourceCulture);
            }
        }
        
        public static string Text215 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970879), resourceCulture);
            }
        }
        
        public static string Text216 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970836), resourceCulture);
            }
        }
        
        public static string Text217 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970937), resourceCulture);
            }
        }
        
        public static string Text218 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970906), resourceCulture);
            }
        }
        
        public static string Text219 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970744), resourceCulture);
            }
        }
        
        public static string Text220 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970715), resourceCulture);
            }
        }
        
        public static string Text221 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970811), resourceCulture);
            }
        }
        
        public static string Text222 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970778), resourceCulture);
            }
        }
        
        public static string Text223 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970621), resourceCulture);
            }
        }
        
        public static string Text224 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970582), resourceCulture);
            }
        }
        
        public static string Text225 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970685), resourceCulture);
            }
        }
        
        public static string Text226 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970630), resourceCulture);
            }
        }
        
        public static string Text227 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970477), resourceCulture);
            }
        }
        
        public static string Text228 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970484), resourceCulture);
            }
        }
        
        public static string Text229 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970454), resourceCulture);
            }
        }
        
        public static string Text230 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970559), resourceCulture);
            }
        }
        
        public static string Text231 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405970497), resourceCulture);
            }
        }
        
        public static string Text232 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972393), resourceCulture);
            }
        }
        
        public static string Text233 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972366), resourceCulture);
            }
        }
        
        public static string Text234 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972375), resourceCulture);
            }
        }
        
        public static string Text235 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972474), resourceCulture);
            }
        }
        
        public static string GetText236() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405972444), resourceCulture);
        }
        
        public static string Text237 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972262), resourceCulture);
            }
        }
        
        public static string Text238 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972238), resourceCulture);
            }
        }
        
        public static string Text239 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972246), resourceCulture);
            }
        }
        
        public static string Text240 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972347), resourceCulture);
            }
        }
        
        public static string Text241 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972319), resourceCulture);
            }
        }
        
        public static string Text242 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972128), resourceCulture);
            }
        }
        
        public static string Text243 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972109), resourceCulture);
            }
        }
        
        public static string Text244 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972122), resourceCulture);
            }
        }
        
        public static string Text245 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972220), resourceCulture);
            }
        }
        
        public static string Text246 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972167), resourceCulture);
            }
        }
        
        public static string Text247 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405972013), resourceCulture);
            }
        }
        
        public static string GetText248() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405972020), resourceCulture);
        }
        
        public static string Text249 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405971996), resourceCulture);
            }
        }
    }
}
