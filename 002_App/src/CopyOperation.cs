using System.IO;
using Zalsatra.Core.Io;

/// <summary>
/// One file copied while new dictionaries are installed (DictionaryImporter.InstallDictionaries):
/// the source file and the place it was copied to, so that the copy can be reverted
/// (ChangeRollback).
/// </summary>
public sealed class CopyOperation : IChangeTracker
{
    private readonly GPathName source;
    private readonly GPathName target;

    public CopyOperation(GPathName source, GPathName target)
    {
        this.source = source;
        this.target = target;
    }

    public GPathName GetSource()
    {
        return source;
    }

    public GPathName GetTarget()
    {
        return target;
    }

    /// <summary>
    /// The copy left a file at its target.
    /// </summary>
    public bool HasChanges()
    {
        return GPathCommonBase.IsValid(target) && File.Exists(target.GetFullPath());
    }
}
