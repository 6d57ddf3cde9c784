/// <summary>
/// An entry of a combo box that stands for a key and shows its text (RecordEditor's list fields:
/// the stored value and the text of a choice); the combo box shows it by its text.
/// </summary>
public sealed class KeyValueItem2
{
    private readonly string key;
    private readonly string text;

    public KeyValueItem2(string key, string text)
    {
        this.key = key;
        this.text = text;
    }

    public string GetKey()
    {
        return key;
    }

    public string GetText()
    {
        return text;
    }

    public override string ToString()
    {
        return text;
    }
}
