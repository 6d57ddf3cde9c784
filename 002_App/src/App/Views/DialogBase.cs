namespace App.Views
{
    /// <summary>
    /// Base of the program's data dialogs (data source viewer, link dialog, text editor): the
    /// program opens and lists them as tool windows (ComponentBase). The file dialogs' base is the
    /// global DialogBase.
    /// </summary>
    public class DialogBase : PageBase
    {
        public DialogBase()
        {
        }
    }
}
