/*
 * Sets up the note input view and applies a style, looked up for this control, to its note text
 * box.
 */
namespace App.Views
{
    public sealed partial class NotePage : InputControlBase
    {
        public NotePage()
        {
            InitializeComponent();
            NoteTextBox.Style = StyleProvider.TryFindStyle(this, CacheDecoder.LookupString(1405757761));
        }
    }
}
