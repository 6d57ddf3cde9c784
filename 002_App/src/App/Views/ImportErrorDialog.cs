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

            StackPanel buttons = DialogHelper.CreateOkCancelButtons(this);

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
