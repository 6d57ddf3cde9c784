namespace App.Views
{
    /// <summary>
    /// The report list of the report manager (ReportManagerPage.xaml): a ListPanel (its grid, the
    /// columns of the ItemCollectionView attached to it, its selection) under the name the page's
    /// XAML gives it. Like any ListPanel placed in markup, its grid is its content and the columns
    /// are laid out once the panel stands in its window. The record list of RecordEditor and the
    /// distance list of PointListView are shown in it too.
    /// </summary>
    public sealed class ReportListPanel : ListPanel
    {
    }
}
