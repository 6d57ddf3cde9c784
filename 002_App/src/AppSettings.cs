/// <summary>
/// What a point store's setup is for (ServiceContext): ProjectManager writes cadastral points
/// differently from the others.
/// </summary>
public enum AppSettings
{
    None,
    Cadastre,
}
