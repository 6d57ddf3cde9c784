namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog pages (ContentPresenter.xaml) under the name their code gives it: a
    /// PageBase, whose hooks these pages override.
    /// </summary>
    public abstract class EditPageBase : PageBase
    {
    }
}
