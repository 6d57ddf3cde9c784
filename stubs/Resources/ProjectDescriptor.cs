/// <summary>
/// Stand-in for the program's product texts (ProjectDescriptor), which are not part of the code:
/// like the hidden-string stand-ins, each entry returns its own resource name.
/// </summary>
public static class ProjectDescriptor
{
    public static string GetShutdownMessage()
    {
        return nameof(GetShutdownMessage);
    }
}
