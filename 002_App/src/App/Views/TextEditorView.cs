namespace App.Views
{
    /// <summary>
    /// A view that hosts a text editor (TextEditorHost takes the editor out of it): the editor is
    /// the view's content.
    /// </summary>
    public class TextEditorView : System.Windows.Controls.UserControl
    {
        private readonly ICSharpCode.AvalonEdit.TextEditor textEditor = new ICSharpCode.AvalonEdit.TextEditor();

        public TextEditorView()
        {
            Content = textEditor;
        }

        public ICSharpCode.AvalonEdit.TextEditor GetTextEditor()
        {
            return textEditor;
        }
    }
}
