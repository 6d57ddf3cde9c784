/// <summary>
/// Holds an enabled flag, false until set, and a StoreSet created with the object and returned by
/// reference.
/// </summary>
public sealed class ExportState
{
    private bool isEnabled;

    private readonly StoreSet settings = new StoreSet();

    public ExportState()
    {
    }

    public StoreSet GetSettings()
    {
        return this.settings;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }
}
