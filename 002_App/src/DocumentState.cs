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
}
