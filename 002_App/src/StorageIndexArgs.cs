using Zalsatra.Core.BaseTypes;

#nullable enable
/// <summary>
/// Change arguments carrying a storage index.
/// </summary>
public sealed class StorageIndexArgs : ChangeArgs
{
    /// <summary>
    /// Storage index.
    /// </summary>
    private readonly StorageIndex mStorageIndex;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="index">Storage index.</param>
    public StorageIndexArgs(StorageIndex index)
    {
        // Set only once here; the value does not change after construction.
        mStorageIndex = index;
    }

    /// <summary>
    /// Storage index access.
    /// </summary>
    public StorageIndex GetStorageIndex()
    {
        return mStorageIndex;
    }
}
