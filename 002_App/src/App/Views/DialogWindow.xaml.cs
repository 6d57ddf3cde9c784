using System.Windows;
using System.Windows.Controls;

namespace App.Views {
    // Interaction logic for DialogWindow.xaml
    public sealed partial class DialogWindow : DialogWindowBase {
        public DialogWindow() {
            InitializeComponent();
            InitializeWindow();

            // Make the inner button the default one so that it responds to the Return key
            Button r = DialogHelper.FindDialogElement(this, DialogElementType.InnerControl, ControlGroup.GetNone(), ControlGroup.GetNone()) as Button;
            // If no matching Button exists, no default button is set.
            if (r != null)
                r.IsDefault = true;
        }
    }
}
