using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// The properties of a data source (DataSourceManager.ShowProperties, the Properties command):
    /// its name, file, contents type and number of records, read when the window opens. The
    /// source's header fields are edited in DataSourceEditor2 / ObservationDataPage (the Check
    /// command); this window only shows.
    /// </summary>
    public sealed class SourcePropertiesWindow : Window
    {
        public SourcePropertiesWindow(GDataSource source)
        {
            Grid table = new Grid();
            table.Margin = new Thickness(12);
            table.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            table.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            AddRow(table, GetCaption("SourceNameLabel"), source.GetDisplayName());
            AddRow(table, GetCaption("SourceFileLabel"), source.GetPath()?.ToString());
            AddRow(table, GetCaption("SourceContentsLabel"), source.GetContentsType().ToString());
            AddRow(table, GetCaption("SourceRecordsLabel"), source.CountItems(DataScope.All).ToString());

            Button close = new Button();
            close.Content = ResourceStrings6.OkLabel();
            close.IsDefault = true;
            close.IsCancel = true;
            close.MinWidth = 80;
            close.HorizontalAlignment = HorizontalAlignment.Right;
            close.Margin = new Thickness(12, 0, 12, 12);
            close.Click += (sender, e) => Close();

            DockPanel root = new DockPanel();
            DockPanel.SetDock(close, Dock.Bottom);
            root.Children.Add(close);
            root.Children.Add(table);
            Content = root;
            Title = source.GetDisplayName();
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// A row caption, read from the views' resources under its name, as ResourceStrings6 reads the
        /// OK label.
        /// </summary>
        private static string GetCaption(string name)
        {
            return ResourceStrings4.GetResourceManager().GetString(name, ResourceStrings4.GetResourceCulture());
        }

        private static void AddRow(Grid table, string label, string value)
        {
            int row = table.RowDefinitions.Count;
            table.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TextBlock name = new TextBlock();
            name.Text = label;
            name.Margin = new Thickness(0, 0, 12, 4);
            TextBlock text = new TextBlock();
            text.Text = value;
            Grid.SetRow(name, row);
            Grid.SetRow(text, row);
            Grid.SetColumn(text, 1);
            table.Children.Add(name);
            table.Children.Add(text);
        }
    }
}
