namespace App.Views
{
    /// <summary>
    /// Base of the program's editor windows (station editor, EDM calibration check, chainage tool,
    /// traverse view); the program opens and lists them as tool windows (ComponentBase).
    /// </summary>
    public class EditorWindowBase : ComponentBase
    {
        public EditorWindowBase()
        {
        }
    }
}
