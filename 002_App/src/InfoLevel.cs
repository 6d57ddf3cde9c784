/// <summary>
/// Which list of the runtime information page: the live entries or the history.
/// </summary>
public enum InfoLevel
{
    Live,
    History
}
