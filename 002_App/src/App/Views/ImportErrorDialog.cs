using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The question of an import that met an error row (MeasurementImporter2.ShowMessages): shows
    /// the import message and the row it came from. OK goes on with the import (DialogResult
    /// true); Cancel stops it (false, the importer then finalises the import).
    /// </summary>
    public sealed class ImportErrorDialog : Window
    {
        public ImportErrorDialog(DocumentState impStatus)
        {
            TextBlock message = new TextBlock();
            message.Text = impStatus.GetSettings().BuildRequest().GetLabel();
            TextBlock line = new TextBlock();
            line.Text = impStatus.GetSettings().GetCurrentLine();

            Button ok = new Button();
            ok.Content = ResourceStrings6.OkLabel();
            ok.IsDefault = true;
            ok.Click += (sender, e) => DialogResult = true;
            Button cancel = new Button();
            cancel.Content = ResourceStrings6.CancelLabel();
            cancel.IsCancel = true;

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(message, Dock.Top);
            root.Children.Add(buttons);
            root.Children.Add(message);
            root.Children.Add(line);
            Content = root;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
