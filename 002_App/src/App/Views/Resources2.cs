/*
 * Serves localized strings from one resource set in this class's assembly. Each accessor resolves
 * its resource key through CacheDecoder.LookupString and then asks a shared ResourceManager for
 * the text. GetResourceManager creates that manager on its first call, and every accessor reuses
 * it afterwards. A culture passed to SetResourceCulture is kept in a static field and applied to
 * all later lookups; while that field is null, lookups follow the calling thread's current UI
 * culture. Most entries are read-only properties, but ten are parameterless Get methods, so
 * callers must use the matching call syntax for each.
 */
namespace App.Views {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed class Resources2 {
        
        /// <summary>
        /// Shared by all accessors. It is null until GetResourceManager first runs, and that method
        /// is the only place that assigns it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceManager;
        
        /// <summary>
        /// Null by default. ResourceManager.GetString treats a null culture as the calling thread's
        /// CurrentUICulture, so each lookup then follows the thread it runs on. A non-null value
        /// fixes every lookup to that culture for the whole process, because the field is static.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member shown is static and is reached without an instance, and the internal
        /// constructor keeps code outside the assembly from creating one.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources2() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager GetResourceManager() {
            // The first caller builds the manager and later callers get the same object, so the
            // base-name lookup below runs only while the field is null.
            if (resourceManager == null) {
                // The base name comes from CacheDecoder.LookupString, and resources are read from
                // the assembly that contains Resources2. If no resource set matches that name, the
                // constructor still returns, and the failure shows up later when GetString throws
                // MissingManifestResourceException.
                resourceManager = new System.Resources.ResourceManager(CacheDecoder.LookupString(1405807269), typeof(Resources2).Assembly);
            }
            return resourceManager;
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo GetResourceCulture() {
            // Returns null until SetResourceCulture has been given a culture.
            return resourceCulture;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static void SetResourceCulture(global::System.Globalization.CultureInfo culture) {
            // Affects only the next accessor call; strings callers already hold are not
            // re-translated. Passing null returns lookups to the current UI culture.
            resourceCulture = culture;
        }
        
        /// <summary>
        /// Read-only: the value changes only through the resources themselves or a change of
        /// culture.
        /// </summary>
        public static string ResourceText01 {
            get {
                // Each accessor follows this pattern: it looks up the key anew on every read, then
                // GetString returns the text for resourceCulture. GetString falls back through
                // parent cultures to the neutral resources and returns null when no set has that
                // key.
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807261), resourceCulture);
            }
        }
        
        public static string ResourceText02 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807251), resourceCulture);
            }
        }
        
        public static string ResourceText03 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807346), resourceCulture);
            }
        }
        
        public static string ResourceText04 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807327), resourceCulture);
            }
        }
        
        public static string ResourceText05 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807158), resourceCulture);
            }
        }
        
        public static string ResourceText06 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807215), resourceCulture);
            }
        }
        
        public static string ResourceText07 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807178), resourceCulture);
            }
        }
        
        public static string ResourceText08 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807013), resourceCulture);
            }
        }
        
        public static string ResourceText09 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806985), resourceCulture);
            }
        }
        
        public static string ResourceText10 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807079), resourceCulture);
            }
        }
        
        public static string ResourceText11 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807057), resourceCulture);
            }
        }
        
        public static string ResourceText12 {
            get {
                // Fallback example: with resourceCulture set to a specific culture whose satellite
                // set lacks this key, the read returns the neutral set's text, provided the
                // neutral set has the key.
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806858), resourceCulture);
            }
        }
        
        public static string ResourceText13 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806867), resourceCulture);
            }
        }
        
        public static string ResourceText14 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806925), resourceCulture);
            }
        }
        
        public static string ResourceText15 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806762), resourceCulture);
            }
        }
        
        public static string ResourceText16 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806750), resourceCulture);
            }
        }
        
        public static string ResourceText17 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806846), resourceCulture);
            }
        }
        
        /// <summary>
        /// A method rather than a property, so it is read as GetResourceText18(); its lookup is the
        /// same as that of the properties around it.
        /// </summary>
        public static string GetResourceText18() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405806637), resourceCulture);
        }
        
        public static string ResourceText19 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806607), resourceCulture);
            }
        }
        
        public static string ResourceText20 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806698), resourceCulture);
            }
        }
        
        public static string ResourceText21 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405806663), resourceCulture);
            }
        }
        
        public static string ResourceText22 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808551), resourceCulture);
            }
        }
        
        public static string ResourceText23 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808519), resourceCulture);
            }
        }
        
        public static string ResourceText24 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808614), resourceCulture);
            }
        }
        
        public static string ResourceText25 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808582), resourceCulture);
            }
        }
        
        public static string ResourceText26 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808422), resourceCulture);
            }
        }

        /// <summary>
        /// Method form again; apart from the call syntax it behaves like ResourceText26 and
        /// ResourceText28.
        /// </summary>
        public static string GetResourceText27() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808390), resourceCulture);
        }
        
        public static string ResourceText28 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808491), resourceCulture);
            }
        }
        
        public static string ResourceText29 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808448), resourceCulture);
            }
        }
        
        public static string ResourceText30 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808318), resourceCulture);
            }
        }
        
        public static string ResourceText31 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808258), resourceCulture);
            }
        }
        
        public static string ResourceText32 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808354), resourceCulture);
            }
        }
        
        public static string ResourceText33 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808325), resourceCulture);
            }
        }
        
        public static string ResourceText34 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808168), resourceCulture);
            }
        }
        
        public static string ResourceText35 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808138), resourceCulture);
            }
        }

        /// <summary>
        /// GetResourceText36 through GetResourceText40 are five method accessors in a row. Each
        /// does one key lookup and one GetString call per invocation and keeps no copy of the
        /// result.
        /// </summary>
        public static string GetResourceText36() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808226), resourceCulture);
        }
        
        public static string GetResourceText37() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808200), resourceCulture);
        }
        
        public static string GetResourceText38() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808038), resourceCulture);
        }
        
        public static string GetResourceText39() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808004), resourceCulture);
        }
        
        public static string GetResourceText40() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405808018), resourceCulture);
        }
        
        /// <summary>
        /// Properties resume here: ResourceText41 is read without parentheses, while
        /// GetResourceText40 above needs them.
        /// </summary>
        public static string ResourceText41 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808076), resourceCulture);
            }
        }
        
        public static string ResourceText42 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405808091), resourceCulture);
            }
        }
        
        public static string ResourceText43 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807884), resourceCulture);
            }
        }
        
        public static string ResourceText44 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807983), resourceCulture);
            }
        }
        
        public static string ResourceText45 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807945), resourceCulture);
            }
        }

        /// <summary>
        /// No value is cached, so changing the culture between two calls to GetResourceText46 can
        /// yield two different strings.
        /// </summary>
        public static string GetResourceText46() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405807789), resourceCulture);
        }
        
        public static string ResourceText47 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807754), resourceCulture);
            }
        }
        
        public static string ResourceText48 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807850), resourceCulture);
            }
        }
        
        public static string ResourceText49 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807815), resourceCulture);
            }
        }
        
        public static string ResourceText50 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807674), resourceCulture);
            }
        }
        
        public static string ResourceText51 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807633), resourceCulture);
            }
        }
        
        public static string ResourceText52 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405807693), resourceCulture);
            }
        }
        
        public static string ResourceText53 {
            get {
                // The key is decoded on every access, so reading this property in a loop repeats
                // the decode each time; a caller that needs it often can keep the returned string.
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809574), resourceCulture);
            }
        }
        
        public static string ResourceText54 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809561), resourceCulture);
            }
        }
        
        public static string ResourceText55 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809648), resourceCulture);
            }
        }
        
        public static string ResourceText56 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809452), resourceCulture);
            }
        }
        
        public static string ResourceText57 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809457), resourceCulture);
            }
        }
        
        public static string ResourceText58 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809435), resourceCulture);
            }
        }
        
        public static string ResourceText59 {
            get {
                return GetResourceManager().GetString(CacheDecoder.LookupString(1405809527), resourceCulture);
            }
        }
        
        /// <summary>
        /// The last two accessors are methods as well. Like every member here they go through
        /// GetResourceManager, so whichever accessor is called first creates the manager.
        /// </summary>
        public static string GetResourceText60() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405809489), resourceCulture);
        }
        
        public static string GetResourceText61() {
            return GetResourceManager().GetString(CacheDecoder.LookupString(1405809294), resourceCulture);
        }
    }
}
