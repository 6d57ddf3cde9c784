/// <summary>
/// Public class with only a parameterless constructor and no state or other members.
/// </summary>
public class EmptyBase
{
    public EmptyBase()
    {
    }
}
