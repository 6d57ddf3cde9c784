namespace App.Views
{
    /// <summary>
    /// A dialog page whose fields stand on tabs (UI_CoreEdit.xaml): a PageBase (controls by binding,
    /// source slots, the hooks and their order) under the name its page and XAML give it.
    /// </summary>
    public abstract class TabWindowBase : PageBase
    {
    }
}
