/*
 * Path type whose Combine joins this path with the other path's relative form, given a trailing
 * separator, into a new path.
 */
#pragma warning disable
public sealed class ResourcePath : Zalsatra.Core.Io.GPathCommonBase
{
    public ResourcePath(string _PathString)
    {
        Set(_PathString);
    }
    public ResourcePath Combine(ResourcePath _SpecificPath)
    {
        return new ResourcePath
        (
             PathUtil.JoinPaths(AsPath(), PathUtil.EnsureTrailingSeparator(_SpecificPath.AsRelativePath()))
        );
    }
}
