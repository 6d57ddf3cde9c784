/// <summary>
/// Stand-in for the program's localized message texts (I18n), whose texts are not part of the code:
/// like the hidden-string stand-ins, each entry returns its own resource name.
/// </summary>
public static class I18n
{
    public static string E1116 { get { return nameof(E1116); } }
}
