using System.Windows;

namespace App.Views
{
    /// <summary>
    /// The report list of the report manager (ReportManagerPage.xaml): a ListPanel (its grid, the
    /// columns of the ItemCollectionView attached to it, its selection) under the name the page's
    /// XAML gives it. The grid is its content, as in PointListView2, and the columns are laid out
    /// once the panel stands in its window (the page has attached the collection by then). The
    /// record list of RecordEditor and the distance list of PointListView are shown in it too.
    /// </summary>
    public sealed class ReportListPanel : ListPanel
    {
        public ReportListPanel() : base(ListViewMode.BaseListView)
        {
            Content = GetGrid().GetView();
            Loaded += OnPanelLoaded;
        }

        private void OnPanelLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnPanelLoaded;
            OnInitialized();
        }
    }
}
