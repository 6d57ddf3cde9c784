namespace App.Views
{
    /// <summary>
    /// The report list of the report manager (ReportManagerPage.xaml): a ListPanel (its grid, the
    /// columns of the ItemCollectionView attached to it, its selection) under the name the page's
    /// XAML gives it.
    /// </summary>
    public sealed class ReportListPanel : ListPanel
    {
    }
}
