using System;
using System.Collections.Generic;
using System.IO;
using Zalsatra.Core.Io;

/// <summary>
/// The program's path checker (DefaultProviderHolder): a file can be read when it exists, and
/// written when its folder exists and the file, if there, is not read-only. It remembers when it
/// first saw a file, so it can tell whether the file was changed since.
/// </summary>
internal sealed class DefaultPathChecker : IPathChecker
{
    private readonly Dictionary<string, DateTime> seen = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

    public bool CanRead(FileHandle file)
    {
        return file != null && CanRead(file.GetPathName());
    }

    public bool CanRead(GPathName path)
    {
        return GPathCommonBase.IsValid(path) && File.Exists(path.GetPath());
    }

    public bool CanWrite(FileHandle file)
    {
        return file != null && CanWrite(file.GetPathName());
    }

    public bool CanWrite(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path))
        {
            return false;
        }
        try
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path.GetPath()));
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                return false;
            }
            return !File.Exists(path.GetPath()) || (File.GetAttributes(path.GetPath()) & FileAttributes.ReadOnly) == 0;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public bool IsModified(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path))
        {
            return false;
        }
        string key = path.GetFullPath();
        DateTime written = File.Exists(key) ? File.GetLastWriteTimeUtc(key) : DateTime.MinValue;
        lock (seen)
        {
            DateTime first;
            if (!seen.TryGetValue(key, out first))
            {
                seen[key] = written;
                return false;
            }
            return written != first;
        }
    }

    public bool ReleaseFile(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path))
        {
            return false;
        }
        lock (seen)
        {
            seen.Remove(path.GetFullPath());
        }
        return CanWrite(path);
    }
}
