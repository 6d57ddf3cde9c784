namespace App.Views
{
    public sealed partial class InputPage : ViewBase
    {
        public InputPage()
        {
            InitializeComponent();
            // The style is resolved by key from this page's resources at construction.
            InputBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405758147));
        }
    }
}
