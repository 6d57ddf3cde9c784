/// <summary>
/// A module whose point code an edit session registers with the device; the session marks it
/// registered when the code is added and unregistered when it is removed.
/// </summary>
public abstract class RecordEntry
{
    private readonly ModuleInfo module;
    private bool registered;

    protected RecordEntry(ModuleInfo module)
    {
        this.module = module;
    }

    public ModuleInfo GetModule()
    {
        return module;
    }

    public void SetRegistered(bool value)
    {
        registered = value;
    }
}
