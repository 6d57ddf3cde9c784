namespace App.Views
{
    /// <summary>
    /// Interaction logic for Main_Windows.xaml
    /// </summary>
    public sealed class StartupWindow : PageBase2, System.Windows.Markup.IComponentConnector
    {
        #region "   Support Code"
            internal ButtonPage Editor;

            private bool _contentLoaded;
            public StartupWindow() : base()
            {
                this.InitializeComponent();

                this.InitializeWindow();

                ToolTipHelper.SetToolTip(this, ResourceStrings6.StartupToolTip(), ToolTipHelper.BindingMode.Default);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            public void InitializeComponent()
            {
                if (_contentLoaded)
                {
                    return;
                }
                _contentLoaded = true;
                System.Uri resourceLocater = new System.Uri("/Zalsatra;component/applicationinternal/platform/main_windows.xaml", System.UriKind.Relative);
                
                System.Windows.Application.LoadComponent(this, resourceLocater);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            internal System.Delegate CreateHandler(System.Type delegateType, string handler)
            {
                return System.Delegate.CreateDelegate(delegateType, this, handler);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
            {
                if (connectionId == 1)
                {
                    this.Editor = ((ButtonPage)(target));
                }
                else
                {
                    this._contentLoaded = true;
                }
            }
        #endregion
    }
}
