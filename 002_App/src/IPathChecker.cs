using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// Reads and writes can be checked either by file handle or by path.
/// </summary>
public interface IPathChecker {
    bool CanRead(FileHandle file);
    bool CanRead(GPathName path);
    bool CanWrite(FileHandle file);
    bool CanWrite(GPathName path);
    /// <summary>
    /// Whether the file changed since the checker first saw it.
    /// </summary>
    bool IsModified(GPathName path);
    /// <summary>
    /// Lets go of a file before it is overwritten; false when it cannot be written.
    /// </summary>
    bool ReleaseFile(GPathName path);
}
