/*
 * Sets the caption and the input box's style from strings looked up by numeric id.
 */
namespace App.Views
{
    public sealed partial class TextEntryView : global::DistanceEditor
    {
        public TextEntryView()
        {
            InitializeComponent();

            this.Caption = CacheDecoder.LookupString(1405758550);

            this.TextInput.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405760443));
        }
    }
}
