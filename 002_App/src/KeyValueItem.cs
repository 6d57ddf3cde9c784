/// <summary>
/// Stores one key string and one value string behind plain getters and setters, with no checks;
/// both start as null.
/// </summary>
public sealed class KeyValueItem
{
    private string key;
    private string value;

    public string GetKey()
    {
        return key;
    }

    public void SetKey(string key)
    {
        this.key = key;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }
}
