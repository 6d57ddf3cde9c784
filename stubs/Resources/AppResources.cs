/// <summary>
/// Stand-in for the program's resource texts of the base types (AppResources), whose texts are not
/// part of the code: like the hidden-string stand-ins, each entry returns its own resource name, so
/// equal keys still compare equal.
/// </summary>
public static class AppResources
{
    public static string Error_0001Val1NotSet { get { return nameof(Error_0001Val1NotSet); } }
    public static string Error_0002Val1NotSet { get { return nameof(Error_0002Val1NotSet); } }
    public static string Error_0005Val1Val2NotSet { get { return nameof(Error_0005Val1Val2NotSet); } }
    public static string Error_0009Val1NotSet { get { return nameof(Error_0009Val1NotSet); } }
    public static string Error_0010Val1NotNumeric { get { return nameof(Error_0010Val1NotNumeric); } }
    public static string Error_0011Val1NotSetHelp { get { return nameof(Error_0011Val1NotSetHelp); } }
    public static string Error_0012ReturnedNull { get { return nameof(Error_0012ReturnedNull); } }
    public static string Error_0032CoordWrongUseage { get { return nameof(Error_0032CoordWrongUseage); } }
    public static string Error_0033CompWrongType { get { return nameof(Error_0033CompWrongType); } }
    public static string Error_0034CoordTypeMismatch { get { return nameof(Error_0034CoordTypeMismatch); } }
    public static string Error_0035CoordUnsupportedTypeRequested { get { return nameof(Error_0035CoordUnsupportedTypeRequested); } }
    public static string Error_0046IllegalSetup { get { return nameof(Error_0046IllegalSetup); } }
    public static string Error_0047NullObjectNotValid { get { return nameof(Error_0047NullObjectNotValid); } }
    public static string Error_0048ParAssertNull1 { get { return nameof(Error_0048ParAssertNull1); } }
}
