using Zalsatra.Core.Io;

/// <summary>
/// One settings (project) file known to the program: its path and the name shown for it.
/// </summary>
public sealed class ProjectEntry
{
    private GPathName filePath;
    private string displayName;

    public GPathName GetPath()
    {
        return filePath;
    }

    public void SetFilePath(GPathName value)
    {
        filePath = value;
    }

    public string GetDisplayName()
    {
        return displayName;
    }

    public void SetDisplayName(string value)
    {
        displayName = value;
    }

    public string GetName()
    {
        return GetDisplayName();
    }
}
