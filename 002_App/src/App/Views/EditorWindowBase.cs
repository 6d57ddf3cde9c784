namespace App.Views
{
    /// <summary>
    /// Base of the program's editor windows (station editor, EDM calibration check, chainage tool,
    /// traverse view); dialog pages (PageBase) that the program opens and lists as tool windows.
    /// </summary>
    public class EditorWindowBase : PageBase
    {
        public EditorWindowBase()
        {
        }
    }
}
