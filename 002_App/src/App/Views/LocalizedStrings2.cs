namespace App.Views
{
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public sealed class LocalizedStrings2
    {
        
        private static System.Resources.ResourceManager resourceManager;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal LocalizedStrings2()
        {
        }
        
        public static global::System.Resources.ResourceManager GetResourceManager()
        {
            if ((object.ReferenceEquals(resourceManager, null)))
            {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(@"g", typeof(LocalizedStrings2).Assembly);
                resourceManager = temp;
            }
            return resourceManager;
        }

        public static global::System.Globalization.CultureInfo GetCulture()
        {
            return resourceCulture;
        }

        public static void SetCulture(global::System.Globalization.CultureInfo culture)
        {
            resourceCulture = culture;
        }
        
        public static string GetText()
        {
            return GetResourceManager().GetString("@", resourceCulture);
        }
        
        public static string ResourceText01
        {
            get
            {
                return GetResourceManager().GetString("P", resourceCulture);
            }
        }
        
        public static string ResourceText02
        {
            get
            {
                return GetResourceManager().GetString("@", resourceCulture);
            }
        }
        
        public static string ResourceText03
        {
            get
            {
                return GetResourceManager().GetString("+", resourceCulture);
            }
        }
        
        public static string ResourceText04
        {
            get
            {
                return GetResourceManager().GetString("@", resourceCulture);
            }
        }
        
        public static string ResourceText05
        {
            get
            {
                return GetResourceManager().GetString("g", resourceCulture);
            }
        }
        
        public static string ResourceText06
        {
            get
            {
                return GetResourceManager().GetString("z", resourceCulture);
            }
        }
        
        public static string ResourceText07
        {
            get
            {
                return GetResourceManager().GetString("o", resourceCulture);
            }
        }
        
        public static string ResourceText08
        {
            get
            {
                return GetResourceManager().GetString("P", resourceCulture);
            }
        }
        
        public static string ResourceText09
        {
            get
            {
                return GetResourceManager().GetString("N", resourceCulture);
            }
        }
        
        public static string ResourceText10
        {
            get
            {
                return GetResourceManager().GetString("z", resourceCulture);
            }
        }
        
        public static string ResourceText11
        {
            get
            {
                return GetResourceManager().GetString("l", resourceCulture);
            }
        }
        
        public static string ResourceText12
        {
            get
            {
                return GetResourceManager().GetString("v", resourceCulture);
            }
        }
        
        public static string ResourceText13
        {
            get
            {
                return GetResourceManager().GetString("W", resourceCulture);
            }
        }
        
        public static string ResourceText14
        {
            get
            {
                return GetResourceManager().GetString("%", resourceCulture);
            }
        }
        
        public static string ResourceText15
        {
            get
            {
                return GetResourceManager().GetString("4", resourceCulture);
            }
        }
        
        public static string ResourceText16
        {
            get
            {
                return GetResourceManager().GetString("3", resourceCulture);
            }
        }
        
        public static string ResourceText17
        {
            get
            {
                return GetResourceManager().GetString("=", resourceCulture);
            }
        }
        
        public static string ResourceText18
        {
            get
            {
                return GetResourceManager().GetString("1", resourceCulture);
            }
        }
        
        public static string ResourceText19
        {
            get
            {
                return GetResourceManager().GetString("m", resourceCulture);
            }
        }
        
        public static string ResourceText20
        {
            get
            {
                return GetResourceManager().GetString("?", resourceCulture);
            }
        }
        
        public static string ResourceText21
        {
            get
            {
                return GetResourceManager().GetString(",", resourceCulture);
            }
        }
        
        public static string ResourceText22
        {
            get
            {
                return GetResourceManager().GetString("\"", resourceCulture);
            }
        }
        
        public static string ResourceText23
        {
            get
            {
                return GetResourceManager().GetString(">", resourceCulture);
            }
        }
    }
    
    public sealed partial class EditorWindow : InputControlBase
    {
        
        public EditorWindow()
        {
            this.InitializeComponent();
            this.InputTextBox.Style = StyleResolver.GetStyle(this, "e");
        }
    }
}
