using System;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Data.SQLite;
using System.Windows.Controls;
using Application = System.Windows.Application;

using App.Views;

namespace App.Views {
    public sealed class ToggleablePanel : LoadableView, System.Windows.Markup.IComponentConnector {
        internal dje_z7RNU8VF63T6UT4KGXVXK38MNBEMS3VM6YZ62VALX_ejd contentPanel;
        public bool IsExpanded { get { return isExpanded; } set { isExpanded = value; contentPanel.Visibility = isExpanded ? Visibility.Visible : Visibility.Collapsed; } }

        private bool contentLoaded = false;

        private bool isExpanded;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (contentLoaded) return;
            contentLoaded = true;
            System.Uri l = new System.Uri(CacheDecoder.LookupString(1405758847), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, l);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type l, string m) {
            return System.Delegate.CreateDelegate(l, this, m);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        void System.Windows.Markup.IComponentConnector.Connect(int l, object m) {
            if (l == 1) this.contentPanel = (dje_z7RNU8VF63T6UT4KGXVXK38MNBEMS3VM6YZ62VALX_ejd) m;
            else this.contentLoaded = true;
        }
    }
}
