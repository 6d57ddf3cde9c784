/// <summary>
/// A key and value pair of strings, both null until set.
/// </summary>
public sealed class NamedText
{
    public string Key;
    public string Value;

    public NamedText()
    {
    }
}
