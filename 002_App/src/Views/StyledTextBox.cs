/*
 * WPF text box that sets its own Style once, in its constructor, through a keyed lookup.
 */
namespace Views
{
    public sealed class StyledTextBox : System.Windows.Controls.TextBox
    {
        public StyledTextBox()
        {
            Style = StyleProvider.GetStyle(this, StringLookup.Get(-1417872175));
        }
    }
}
