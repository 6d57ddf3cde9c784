/// <summary>
/// The integration options of the user settings (ProjectSettings.GetIntegrationSettings): the code
/// mask with which the point code table matches a part of a point code (CodeTableRegistry).
/// </summary>
[Setting(Section = "IntegrationSettings")]
public sealed class IntegrationSettings : ConfigurableItem
{
    private string codeMask;
    [Setting(Key = "CodeMask")]
    public string CodeMask
    {
        get { return codeMask; }
        set { codeMask = value; }
    }
}
