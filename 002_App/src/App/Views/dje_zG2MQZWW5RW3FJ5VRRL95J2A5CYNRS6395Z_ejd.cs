namespace App.Views
{
    /// <summary>
    /// Base of the program's dialog pages (PointModelEditor, DataSourceListPage.xaml, ExceptionWindow.xaml, SelectionDialog, MeasurementEditor, dje_zQPEN68M77QMC6LURXXEXL6THJKF85W83C3.xaml, SelectionWindow.xaml) under the name their code gives it: a
    /// PageBase, whose hooks these pages override.
    /// </summary>
    public abstract class dje_zG2MQZWW5RW3FJ5VRRL95J2A5CYNRS6395Z_ejd : PageBase
    {
    }
}
