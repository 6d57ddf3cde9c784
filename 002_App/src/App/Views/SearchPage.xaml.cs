namespace App.Views
{
    public sealed partial class SearchPage : ViewBase
    {
        public SearchPage()
        {
            InitializeComponent();
            // The style is looked up by key from this page's resources when the page is built.
            SearchBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405756545));
        }
    }
}
