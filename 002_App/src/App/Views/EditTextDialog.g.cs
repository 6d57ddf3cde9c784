#pragma warning disable CS1591

namespace App.Views {
    public sealed partial class ViewerWindow : DialogWindowBase {
        public ViewerWindow() {
            InitializeComponent();
            InitializeWindow();
            ToolTipHelper.SetToolTip((System.Windows.FrameworkElement)this, ResourceStrings6.ViewerToolTip(), ToolTipHelper.BindingMode.Default);
        }
    }
}
