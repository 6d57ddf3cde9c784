/// <summary>
/// An object that hosts a view of data (data sources, their views and display settings). The
/// program calls nothing through it; it marks the hosts.
/// </summary>
public interface IDataViewHost
{
}
