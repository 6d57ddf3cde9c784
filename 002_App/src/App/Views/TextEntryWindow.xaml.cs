namespace App.Views
{
    public sealed partial class TextEntryWindow: ViewBase
    {
      public TextEntryWindow()
      {
        InitializeComponent();
        // Uses the same text box style as the distance control.
        EntryTextBox.Style = StyleProvider.FindStyle( this, "TextBoxStyle1" );
      }
  }
}
