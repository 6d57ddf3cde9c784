namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog pages (ConnectedView.Commands, MeasureEditPage.xaml) under the name their code gives it: a
    /// PageBase, whose hooks these pages override.
    /// </summary>
    public abstract class SettingsPageBase : PageBase
    {
    }
}
