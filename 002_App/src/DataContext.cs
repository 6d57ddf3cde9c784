/// <summary>
/// Size of a status text.
/// </summary>
public enum DataContext
{
    Normal = 0,
    Big
}
