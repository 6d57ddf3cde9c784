namespace App.Views {
    public sealed class App2 : System.Windows.Application {
        private bool contentLoaded;
        public App2() { }
        public void OnStartup(object l, System.Windows.StartupEventArgs m) { AppHost.InitializeApplication(); }

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent() {
            if (contentLoaded) return;
            contentLoaded = true;
            base.Startup += new System.Windows.StartupEventHandler(OnStartup);
            base.StartupUri = new System.Uri(CacheDecoder.LookupString(1405804986), System.UriKind.Relative);
            System.Uri l = new System.Uri(CacheDecoder.LookupString(1405804938), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, l);
        }

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.STAThread]
        public static void Main() {
            App2 l = new App2();
            l.InitializeComponent();
            l.Run();
        }
    }
}
