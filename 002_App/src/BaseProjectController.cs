using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Base of the project controllers (ProjectManager): holds the database session of the project and
/// declares the jobs every controller carries out on it, opening and switching the database and
/// loading, storing, exporting, saving and deleting points.
/// </summary>
public abstract class BaseProjectController
{
    private IProjectSession session;

    internal BaseProjectController(IProjectSession session)
    {
        this.session = session;
    }

    internal IProjectSession GetSession()
    {
        return session;
    }

    internal void SetSession(IProjectSession value)
    {
        session = value;
    }

    /// <summary>
    /// A controller is loaded while its session is connected.
    /// </summary>
    public bool IsLoaded()
    {
        return session != null && session.IsConnected();
    }

    /// <summary>
    /// The name shown for the project is its description.
    /// </summary>
    public string GetName()
    {
        return GetDescription();
    }

    internal abstract bool IsReadOnlyMode();

    public abstract string GetDescription();

    public abstract bool Open();

    public abstract void ResetDatabaseConnection();

    public abstract bool ChangeDatabase();

    public abstract void DisconnectDatabase();

    public abstract bool EnsureDatabaseReady();

    public abstract bool LoadPoints(PointImportBatch batch, GDataSource source);

    public abstract bool StorePoint(IFullPointRecord record, PointRecorder recorder);

    public abstract bool ExportPoints(GDataSource source);

    public abstract bool SaveChanges(GDataSource source);

    public abstract bool DeleteRemovedPoints(GDataSource source);
}
