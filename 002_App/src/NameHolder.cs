/// <summary>
/// Filter delegates with a name
/// </summary>
public sealed class NameHolder : FilterDelegates
{
    private string _name;

    public NameHolder( string name )
    {
        SetName( name );
    }

    public string GetName()
    {
        return _name;
    }

    private void SetName( string name )
    {
        _name = name;
    }
}
