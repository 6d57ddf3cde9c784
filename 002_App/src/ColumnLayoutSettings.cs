/// <summary>
/// The column layouts of the user settings (ProjectSettings.GetColumnLayouts): the layout (the
/// view's name) that a data source table opens with for each kind of contents, and the one of the
/// class editor. A source saves the layout it was shown with (GDataSource_MeasData.SetConfig).
/// </summary>
[Setting(apal = "ColumnLayouts")]
public sealed class ColumnLayoutSettings : ConfigurableItem
{
    private string polarLayout;
    [Setting(apan = "PolarLayout")]
    public string PolarLayout
    {
        get { return polarLayout; }
        set { polarLayout = value; }
    }

    private string levellingLayout;
    [Setting(apan = "LevellingLayout")]
    public string LevellingLayout
    {
        get { return levellingLayout; }
        set { levellingLayout = value; }
    }

    private string orthogonalLayout;
    [Setting(apan = "OrthogonalLayout")]
    public string OrthogonalLayout
    {
        get { return orthogonalLayout; }
        set { orthogonalLayout = value; }
    }

    private string classEditorLayout;
    [Setting(apan = "ClassEditorLayout")]
    public string ClassEditorLayout
    {
        get { return classEditorLayout; }
        set { classEditorLayout = value; }
    }
}
