using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace App.Views
{
    public sealed partial class ExpressionCheckView : ViewBase
    {
        public ExpressionCheckView()
        {
            this.InitializeComponent();
            this.toggleSwitch.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405757330));
            ToolTipHelper.SetToolTip(this, ResourceStrings6.GetToggleToolTip(), ToolTipHelper.BindingMode.VisualObject);
        }

        /// <summary>
        /// Sets IsChecked directly. This does not raise Click, so no expression check starts from
        /// here.
        /// </summary>
        public void SetChecked(bool isChecked)
        {
            if (isChecked)
            {
                this.toggleSwitch.IsChecked = true;
                return;
            }
            this.toggleSwitch.IsChecked = false;
        }

        /// <summary>
        /// If the view is not hosted in a FieldFormWindow, the window passed to TryCapture is null.
        /// </summary>
        protected void OnToggleClicked(object sender, RoutedEventArgs e)
        {
            HostRouter.SetActive(HostRouter.TryCapture(System.Windows.Window.GetWindow(this) as FieldFormWindow, DialogGroups.GetDialogGroup(this), HostRouter.CaptureMode.Toggle));
        }
    }
}
