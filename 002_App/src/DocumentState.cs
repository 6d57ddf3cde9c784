/// <summary>
/// State of a document view.
/// </summary>
public sealed class DocumentState : ViewBase3
{
    /// <summary>
    /// Null means nothing is selected.
    /// </summary>
    private ArchiveEntry? selection;
    private AccessorOptions? pendingEdit;
    /// <summary>
    /// Only changed through SetDirty; nothing in this class sets it by itself.
    /// </summary>
    private bool dirty;
    /// <summary>
    /// These three start as fresh instances so the getters never return null unless a caller stores
    /// one.
    /// </summary>
    private ImportState settings = new ImportState();
    private CoordinateContext layout = new CoordinateContext();
    private MeasurementAccumulator cache = new MeasurementAccumulator();

    /// <summary>
    /// The constructor.
    /// </summary>
    public DocumentState()
    {
    }

    /// <summary>
    /// Gets the selection.
    /// </summary>
    /// <returns>The selection.</returns>
    public ArchiveEntry? GetSelection()
    {
        return this.selection;
    }

    /// <summary>
    /// Sets the selection.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetSelection(ArchiveEntry? value)
    {
        this.selection = value;
    }

    /// <summary>
    /// Gets the settings.
    /// </summary>
    /// <returns>The settings.</returns>
    public ImportState GetSettings()
    {
        return this.settings;
    }

    /// <summary>
    /// Sets the settings.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetSettings(ImportState value)
    {
        this.settings = value;
    }

    /// <summary>
    /// Gets the layout.
    /// </summary>
    /// <returns>The layout.</returns>
    public CoordinateContext GetLayout()
    {
        return this.layout;
    }

    /// <summary>
    /// Sets the layout.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetLayout(CoordinateContext value)
    {
        this.layout = value;
    }

    /// <summary>
    /// Gets the cache.
    /// </summary>
    /// <returns>The cache.</returns>
    public MeasurementAccumulator GetCache()
    {
        return this.cache;
    }

    /// <summary>
    /// Sets the cache.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetCache(MeasurementAccumulator value)
    {
        // Replacing the cache drops everything accumulated in the previous instance.
        this.cache = value;
    }

    /// <summary>
    /// Gets the pending edit.
    /// </summary>
    /// <returns>The pending edit.</returns>
    public AccessorOptions? GetPendingEdit()
    {
        return this.pendingEdit;
    }

    /// <summary>
    /// Sets the pending edit.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetPendingEdit(AccessorOptions? value)
    {
        // Null means there is no pending edit.
        this.pendingEdit = value;
    }

    /// <summary>
    /// Is the document dirty?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool IsDirty()
    {
        return this.dirty;
    }

    /// <summary>
    /// Sets whether the document is dirty.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetDirty(bool value)
    {
        this.dirty = value;
    }

    /// <summary>
    /// The open input file that an import reads.
    /// </summary>
    private FileHandle file;
    /// <summary>
    /// Key of the data file the import fills (its path and contents type).
    /// </summary>
    private DataKey dataKey;
    private MeasurementImporter2 importer;
    private IScope scope;
    private DataSourceManager.SourceOptions options;
    private DataSourceManager.SourceFlags flags;

    public FileHandle GetFile()
    {
        return this.file;
    }

    public void SetFile(FileHandle value)
    {
        this.file = value;
    }

    public DataKey GetDataKey()
    {
        return this.dataKey;
    }

    public void SetDataKey(DataKey value)
    {
        this.dataKey = value;
    }

    /// <summary>
    /// The importer that runs this document's import.
    /// </summary>
    public void SetImporter(MeasurementImporter2 value)
    {
        this.importer = value;
    }

    /// <summary>
    /// The transaction scope the imported objects are stored in.
    /// </summary>
    public IScope GetScope()
    {
        return this.scope;
    }

    public void SetScope(IScope value)
    {
        this.scope = value;
    }

    public DataSourceManager.SourceOptions GetOptions()
    {
        return this.options;
    }

    public void SetOptions(DataSourceManager.SourceOptions value)
    {
        this.options = value;
    }

    public DataSourceManager.SourceFlags GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(DataSourceManager.SourceFlags value)
    {
        this.flags = value;
    }
}
