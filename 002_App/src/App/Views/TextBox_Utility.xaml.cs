namespace App.Views
{
    public sealed class HeightEditor2 : ViewBase, System.Windows.Markup.IComponentConnector
    {
        #region "    Support Code"
            private Zalsatra.Core.BaseTypes.GHeight DefaultHeight;
            private string DefaultText;

            internal System.Windows.Controls.TextBox ValueTextBox;

            private bool _contentLoaded;
            public HeightEditor2() : base()
            {
                this.InitializeComponent();

                this.ValueTextBox.Style = StyleProvider.TryFindStyle(this, "SubWindow_Textbox");
            }
            
            protected Zalsatra.Core.BaseTypes.GHeight GetHeight()
            {
                return this.DefaultHeight;
            }

            protected void SetHeight(Zalsatra.Core.BaseTypes.GHeight value)
            {
                this.DefaultHeight = value;
            }

            protected string GetText()
            {
                return this.DefaultText;
            }

            protected void SetText(string value)
            {
                this.DefaultText = value;
            }
            
            public void ApplyHeight(Zalsatra.Core.BaseTypes.GHeight f)
            {
                this.ShowText(GeometryFactory.GetFormatter().Format(f));
                this.SetHeight(f);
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
                System.Uri resourceLocater = new System.Uri("/Zalsatra;component/utility/textbox%20utility.xaml", System.UriKind.Relative);
                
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
                    this.ValueTextBox = ((System.Windows.Controls.TextBox)(target));
                }
                else
                {
                    this._contentLoaded = true;
                }
            }
        #endregion
    }
}
