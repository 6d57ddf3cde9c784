/*
 * Gives the value input box a style whose name is looked up by numeric id.
 */
namespace App.Views
{
    public sealed partial class ValueEditorView : CoordinateRecord2
    {
        public ValueEditorView()
        {
            InitializeComponent();

            this.ValueInput.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405757942));
        }
    }
}
