/// <summary>
/// Job built from an object factory and project reference; its active flag starts false and can be
/// changed only from inside, through private SetActive.
/// </summary>
internal sealed class ExportJob : IActivatable
{
    private bool active;
    private IObjectFactory factory;
    private ProjectReference project;
    private IFrozen frozen;
    private IDataReader reader;
    public string jobName;

    internal ExportJob(IObjectFactory factory, ProjectReference project)
    {
        this.factory = factory;
        this.project = project;
    }

    public bool IsActive()
    {
        return active;
    }

    private void SetActive(bool value)
    {
        active = value;
    }
}
