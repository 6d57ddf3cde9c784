/// <summary>
/// Settings object for the Cadastre section whose two properties name their own Preferences section
/// and keys. A new instance starts with TestCadastreTols true, TolSet null and the initialized flag
/// set, and the setters store values without checks.
/// </summary>
[Setting(Section = "Cadastre")]
public sealed class CadastreSettings : ConfigurableItem
{
    private bool testCadastreTols;
    private string tolSet;
    private bool initialized;
    public CadastreSettings()
    {
        TestCadastreTols = true;
        SetInitialized(true);
    }
    [Setting(Key = "TestCadastreTols", Section = "Preferences")]
    public bool TestCadastreTols
    {
        get
        {
            return testCadastreTols;
        }
        set
        {
            testCadastreTols = value;
        }
    }
    [Setting(Key = "TolSet", Section = "Preferences")]
    public string TolSet
    {
        get
        {
            return tolSet;
        }
        set
        {
            tolSet = value;
        }
    }
    public bool IsInitialized()
    {
        return initialized;
    }
    public void SetInitialized(bool value)
    {
        initialized = value;
    }
}
