/*
 * Sets up the search view, giving it a looked-up caption and applying a looked-up style to its
 * search text box.
 */
namespace App.Views
{
    public sealed partial class SearchPage2 : DefaultPlaceholder
    {
        public SearchPage2()
        {
            InitializeComponent();
            Caption = CacheDecoder.LookupString(1405758550);
            SearchTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405756503));
        }
    }
}
