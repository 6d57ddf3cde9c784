/// <summary>
/// The coordinate report options of the user settings (ProjectSettings.GetCoordsSettings) that
/// CoordsOptionsWindow reads and writes: whether the gap report runs control 1 and control 2.
/// </summary>
[Setting(Section = "CoordsSettings")]
public sealed class CoordsSettings : ConfigurableItem
{
    private bool useControl1;
    private bool useControl2;

    [Setting(Key = "UseControl1")]
    public bool UseControl1
    {
        get { return useControl1; }
        set { useControl1 = value; }
    }

    [Setting(Key = "UseControl2")]
    public bool UseControl2
    {
        get { return useControl2; }
        set { useControl2 = value; }
    }
}
