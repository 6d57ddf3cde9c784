/// <summary>
/// Keeps the coordinates an import has read (MeasurementImporter2.Import hangs it under the
/// import's root element with the import's recorder): Save stores the primary source, the
/// imported coordinates, through its engine.
/// </summary>
public sealed class CacheDataFile : SourceSearchBase
{
    public CacheDataFile()
    {
    }

    /// <summary>
    /// False without a source or when the source does not store (it is busy).
    /// </summary>
    public bool Save()
    {
        if (GetPrimarySource() == null)
        {
            return false;
        }
        return GetPrimarySource().Save();
    }
}
