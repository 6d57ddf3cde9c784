/// <summary>
/// Holds a name fixed at construction and returns it unchanged.
/// </summary>
public sealed class NameHolder2
{
    private readonly string name;

    public NameHolder2(string name)
    {
        this.name = name;
    }

    public string GetName()
    {
        return name;
    }
}
