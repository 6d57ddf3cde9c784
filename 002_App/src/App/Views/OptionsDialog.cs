using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The confirmation TransformEditorWindow's options button asks for: OK gives true (the window
    /// then checks its first apply option), Cancel or closing gives false. The first commit opens
    /// this dialog but holds neither its code nor its markup; this is its plainest working form.
    /// </summary>
    public sealed class OptionsDialog : Window
    {
        public OptionsDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button ok = new Button { Content = "OK", IsDefault = true };
            ok.Click += (sender, e) => DialogResult = true;
            Button cancel = new Button { Content = "Cancel", IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            Content = buttons;
        }
    }
}
