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
            AddRow(table, "Name", source.GetDisplayName());
            AddRow(table, "File", source.GetPath()?.ToString());
            AddRow(table, "Contents", source.GetContentsType().ToString());
            AddRow(table, "Records", source.CountItems(DataScope.All).ToString());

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
