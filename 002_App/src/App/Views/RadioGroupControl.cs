namespace App.Views {
    public sealed class RadioGroupControl : CaptionedButton, System.Windows.Markup.IComponentConnector {
        internal System.Windows.Controls.RadioButton radioButton;
        private bool contentLoaded;
        public RadioGroupControl() {
            InitializeComponent();
            InitializeElements();
        }
        [System.Windows.Localizability(System.Windows.LocalizationCategory.NeverLocalize)]
        public string GroupName {
            get {
                return radioButton.GroupName;
            }
            set {
                radioButton.GroupName = value;
            }
        }
        public bool? GetChecked() {
            return radioButton.IsChecked;
        }
        public void SetChecked(bool? value) {
            radioButton.IsChecked = value;
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocator = new System.Uri(CacheDecoder.LookupString(1405762768), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            if (connectionId == 1) {
                radioButton = (System.Windows.Controls.RadioButton)target;
                return;
            }
            contentLoaded = true;
        }
    }
}
