/*
 * Page that builds its components first, then gives SearchBox the style StyleProvider.TryFindStyle
 * finds for a key from CacheDecoder.
 */
#pragma warning disable 1591

namespace App.Views {
    public sealed partial class SearchBoxPage : CoordinateRecord2 {
        /// <summary>
        /// SearchBoxPage
        /// </summary>
        public SearchBoxPage() {
            this.InitializeComponent();
            this.SearchBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405758059));
        }
    }
}

#pragma warning restore 1591
