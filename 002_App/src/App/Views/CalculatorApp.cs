using System.Windows;

#pragma warning disable 1591

namespace App.Views {
    
    
    /// <summary>
    /// CalculatorApp
    /// </summary>
    public sealed class CalculatorApp : System.Windows.Application {
        private void ApplicationStartup(object l, StartupEventArgs m) {
            AppHost.InitializeApplication();
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void LoadStartupWindow() {
            if (this.contentLoaded) {
                return;
            }
            this.contentLoaded = true;
            this.Startup += new System.Windows.StartupEventHandler(this.ApplicationStartup);
            this.StartupUri = new System.Uri(CacheDecoder.LookupString(1405804221), System.UriKind.Relative);
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405804175), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.STAThreadAttribute()]
        public static void Main() {
            CalculatorApp app = new CalculatorApp();
            app.LoadStartupWindow();
            app.Run();
        }
        
        private bool contentLoaded;
    }
}

#pragma warning restore 1591
