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
}
