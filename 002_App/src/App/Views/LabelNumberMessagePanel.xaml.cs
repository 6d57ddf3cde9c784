using System;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// Логика взаимодействия для LabelNumberMessagePanel.xaml
    /// </summary>
    public sealed class LabelNumberMessagePanel : DefaultPlaceholder, System.Windows.Markup.IComponentConnector
    {
        public LabelNumberMessagePanel()
        {
            InitializeComponent();

            Caption = ResourceLookup.Lookup(1405758550);
            InputBox.Style = StyleResolver.TryFindStyle(this, ResourceLookup.Lookup(1405756503));
        }

        #region IComponentConnector

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.Lookup(1405761929), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }


        /// <summary>
        /// XamlLoadHelper Helper
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, System.String handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        /// <summary>
        /// IComponentConnector.Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.InputBox = ((System.Windows.Controls.TextBox)(target));
            }
            else
            {
                this.contentLoaded = true;
            }
        }

        #endregion IComponentConnector

        internal System.Windows.Controls.TextBox InputBox;
        private bool contentLoaded;
    }
}
