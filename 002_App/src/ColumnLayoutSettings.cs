/// <summary>
/// The column layouts of the user settings (ProjectSettings.GetColumnLayouts): the layout (the
/// view's name) that a data source table opens with for each kind of contents, and the one of the
/// class editor. A source saves the layout it was shown with (GDataSource_MeasData.SetConfig).
/// </summary>
[Setting(Section = "ColumnLayouts")]
public sealed class ColumnLayoutSettings : ConfigurableItem
{
    private string polarLayout;
    [Setting(Key = "PolarLayout")]
    public string PolarLayout
    {
        get { return polarLayout; }
        set { polarLayout = value; }
    }

    private string levellingLayout;
    [Setting(Key = "LevellingLayout")]
    public string LevellingLayout
    {
        get { return levellingLayout; }
        set { levellingLayout = value; }
    }

    private string orthogonalLayout;
    [Setting(Key = "OrthogonalLayout")]
    public string OrthogonalLayout
    {
        get { return orthogonalLayout; }
        set { orthogonalLayout = value; }
    }

    private string classEditorLayout;
    [Setting(Key = "ClassEditorLayout")]
    public string ClassEditorLayout
    {
        get { return classEditorLayout; }
        set { classEditorLayout = value; }
    }
}
