namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog windows (about box, button dialogs, host windows); the program
    /// opens and lists them as tool windows (ComponentBase).
    /// </summary>
    public class DialogWindowBase : ComponentBase
    {
        public DialogWindowBase()
        {
        }
    }
}
