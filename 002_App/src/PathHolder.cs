/*
 * Holds a path name, and reports changes whenever the default provider instance says that path is
 * modified.
 */
using Zalsatra.Core.Io;

public sealed class PathHolder : ExportPlaceholder, IChangeTracker
{
  private Zalsatra.Core.Io.GPathName mPath;

  public PathHolder()
  {
  }

  public Zalsatra.Core.Io.GPathName GetPath()
  {
    return mPath;
  }

  public void SetPath(Zalsatra.Core.Io.GPathName rPath)
  {
    mPath = rPath;
  }

  public bool HasChanges()
  {
    return DefaultProviderHolder.GetInstance().IsModified(GetPath());
  }

}
