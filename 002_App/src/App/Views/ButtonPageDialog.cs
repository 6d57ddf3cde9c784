using System;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;
using System.Windows.Markup;

namespace App.Views {
    public sealed class ButtonPageDialog : DialogWindowBase, System.Windows.Markup.IComponentConnector {
        internal ButtonPage buttonPage;
        private bool contentLoaded;
        public ButtonPageDialog() {
            this.InitializeComponent();
            this.InitializeWindow();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.LookupString(1405756853), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
            case 1:
                this.buttonPage = ((ButtonPage)(target));
                return;
            }
            this.contentLoaded = true;
        }
    }
}
