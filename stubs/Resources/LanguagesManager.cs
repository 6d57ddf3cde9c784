/// <summary>
/// Stand-in for the program's language manager (its localized texts by key), whose texts are not
/// part of the code: like the hidden-string stand-ins, each text returns its own key.
/// </summary>
public sealed class LanguagesManager
{
    private static readonly LanguagesManager instance = new LanguagesManager();

    public static LanguagesManager GetInstance()
    {
        return instance;
    }

    public string GetString(string key)
    {
        return key;
    }
}
