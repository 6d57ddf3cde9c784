/// <summary>
/// The project description of the user settings (ProjectSettings.GetProjectInfo): its name, from which
/// FieldDescriptor builds its signature.
/// </summary>
[Setting(Section = "ProjectInfo")]
public sealed class ProjectInfoSettings : ConfigurableItem
{
    private string name;

    [Setting(Key = "Name")]
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
}
