/// <summary>
/// Stand-in for the program's shared message texts (CommonConsts), whose texts are not part of the
/// code: each entry returns its own name.
/// </summary>
public static class CommonConsts
{
    public static string UnexpectedFunctionality { get { return nameof(UnexpectedFunctionality); } }
}
