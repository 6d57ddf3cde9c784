namespace App.Views
{
    public sealed class SelectionWindow2 : DialogWindowBase, System.Windows.Markup.IComponentConnector
    {
        #region XTOR

        public SelectionWindow2()
        {
            InitializeComponent();

            InitializeWindow();

            ToolTipHelper.SetToolTip(this, Catalog.uiu(), ToolTipHelper.BindingMode.ekr);
        }

        #endregion XTOR

        #region IComponentConnector

        #region InitializeComponent

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.Lookup(1405757268), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, System.String handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.listPanel = ((ButtonPage)(target));
            return;
            default:
            this.contentLoaded = true;
            return;
            }
        }

        #endregion InitializeComponent

        #endregion IComponentConnector

        internal ButtonPage listPanel;

        private bool contentLoaded;
    }
}
