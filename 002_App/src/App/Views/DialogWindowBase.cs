namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog windows (about box, button dialogs, host windows): a dialog
    /// page (PageBase) whose tagged controls are joined to its fields by InitializeWindow.
    /// </summary>
    public class DialogWindowBase : PageBase
    {
        public DialogWindowBase()
        {
        }

        /// <summary>
        /// Called after InitializeComponent: every control tagged with a dialog group and type
        /// (DialogHelper) shows the field of its binding from now on.
        /// </summary>
        protected void InitializeWindow()
        {
            PageBase2.RegisterTaggedControls(this, this);
        }

        /// <summary>
        /// The shared double-click handling of the dialogs' lists and option buttons (wired in their
        /// markup): a double click confirms the choice, as the OK button does.
        /// </summary>
        protected void OnControlDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Dispatch(new BuildNode(EventKind.Confirm, sender));
        }
    }
}
