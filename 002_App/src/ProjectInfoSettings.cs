/// <summary>
/// The project description of the user settings (ProjectSettings.GetProjectInfo): its name, from which
/// FieldDescriptor builds its signature.
/// </summary>
[Setting(apal = "ProjectInfo")]
public sealed class ProjectInfoSettings : ConfigurableItem
{
    private string name;

    [Setting(apan = "Name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
