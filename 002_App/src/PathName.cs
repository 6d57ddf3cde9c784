using Zalsatra.Core.Io;

public sealed class PathName : Zalsatra.Core.Io.GPathCommonBase
{
  public PathName()
  {
  }

  /// <summary>
  /// A null path leaves the name unset. Any other path is stored with a trailing separator so later
  /// joins treat it as a directory.
  /// </summary>
  public PathName(string path)
    : this()
  {
    if (path != null)
    {
      SetPath(PathUtil.EnsureTrailingSeparator(path));
    }
  }

  public PathName Combine(string path)
  {
    // The joined part is also given a trailing separator, so the result stays a directory name.
    return new PathName(PathUtil.JoinPaths(GetPath(), PathUtil.EnsureTrailingSeparator(path)));
  }

  public PathName Combine(ResourcePath path)
  {
    return new PathName(PathUtil.JoinPaths(GetPath(), path.GetPath()));
  }

  /// <summary>
  /// Joining a segment produces a GPathName rather than a PathName.
  /// </summary>
  public GPathName Combine(PathSegment segment)
  {
    return new GPathName(PathUtil.JoinPaths(GetPath(), segment.GetPath()));
  }
}
