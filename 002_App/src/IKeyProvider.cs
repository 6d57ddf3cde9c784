/// <summary>
/// Marks a page whose keys (window, title, help) name it to the program's layout and help.
/// </summary>
public interface IKeyProvider
{
}
