namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog pages (InfoDialog, AngleLinkView.xaml, ResultsPage, PointModelEditor, DataSourceListPage.xaml, ExceptionWindow.xaml, SelectionDialog, MeasurementEditor, dje_zQPEN68M77QMC6LURXXEXL6THJKF85W83C3.xaml, SelectionWindow.xaml) under the name their code gives it: a
    /// PageBase, whose hooks these pages override.
    /// </summary>
    public abstract class DialogPageBase : PageBase
    {
    }
}
