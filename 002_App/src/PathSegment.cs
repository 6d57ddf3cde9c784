/// <summary>
/// One piece of a path without folders: a file name with its extension, or a sub-folder name.
/// PathName.Combine joins it to a folder.
/// </summary>
[System.Serializable]
public sealed class PathSegment : Zalsatra.Core.Io.GPathCommonBase
{
    public PathSegment()
    {
    }

    public PathSegment(string name)
    {
        SetPath(name);
    }

    /// <summary>
    /// A file name with its extension (the extension carries its dot).
    /// </summary>
    public PathSegment(string name, FileExtension extension)
    {
        SetPath(name + extension.GetPath());
    }
}
