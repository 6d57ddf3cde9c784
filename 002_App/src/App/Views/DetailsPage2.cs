/*
 * Builds the details view: once the components and elements are set up, it styles the details text
 * box and attaches an extended tool tip.
 */
namespace App.Views
{
    public sealed partial class DetailsPage2 : DefaultPlaceholder
    {
        public DetailsPage2()
        {
            InitializeComponent();
            InitializeElements();
            DetailsTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405763433));
            ToolTipHelper.SetToolTip(this, ResourceStrings6.DetailsTip(), ToolTipHelper.BindingMode.Extended);
        }
    }
}
