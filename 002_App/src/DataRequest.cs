using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// A search in a data source (GDataSource.Search, FindMatches, FindStationMatches, FindPoint): what
/// is looked for (a point id key or a record), how (flags, required attributes, a start cursor),
/// and what was found (cursors at the matching records, and where the key would stand).
/// </summary>
public sealed class DataRequest
{
    private IKeyedItem key;
    private IFullPointRecord record;
    private DrawFlags flags;
    private DataObjectAttributes requiredAttributes;
    private GDataSourceCursor startCursor;
    private readonly List<GDataSourceCursor> results = new List<GDataSourceCursor>();
    private StorageIndex anchor = StorageIndex.Invalid;
    private StorageIndex matchIndex = StorageIndex.Invalid;

    public DataRequest()
    {
    }

    public DataRequest(DrawFlags flags)
    {
        this.flags = flags;
    }

    /// <summary>
    /// Forgets the results of an earlier search; what is looked for stays.
    /// </summary>
    public void Reset()
    {
        results.Clear();
        anchor = StorageIndex.Invalid;
        matchIndex = StorageIndex.Invalid;
    }

    public IKeyedItem GetKey() { return key; }
    public void SetKey(IKeyedItem value) { key = value; }
    public IFullPointRecord GetRecord() { return record; }
    public void SetRecord(IFullPointRecord value) { record = value; }
    public DrawFlags GetFlags() { return flags; }
    public void SetFlags(DrawFlags value) { flags = value; }
    public void SetDrawFlags(DrawFlags value) { flags = value; }
    public DataObjectAttributes GetRequiredAttributes() { return requiredAttributes; }
    public void SetRequiredAttributes(DataObjectAttributes value) { requiredAttributes = value; }
    public GDataSourceCursor GetStartCursor() { return startCursor; }
    public void SetStartCursor(GDataSourceCursor value) { startCursor = value; }

    /// <summary>
    /// Keeps a copy of the cursor at a matching record; true when it was kept.
    /// </summary>
    public bool AddResult(GDataSourceCursor cursor)
    {
        if (cursor == null)
        {
            return false;
        }
        results.Add(cursor.Clone());
        matchIndex = cursor.GetStorageIndex();
        return true;
    }

    public List<GDataSourceCursor> GetResults() { return results; }
    public int GetResultCount() { return results.Count; }
    // Other names the callers use for the same members.
    public void SetPointId(IKeyedItem value) { key = value; }
    public void AddPointId(IKeyedItem value) { key = value; }
    public void SetAttributes(DataObjectAttributes value) { requiredAttributes = value; }
    public List<GDataSourceCursor> GetMatches() { return results; }
    public int GetMatchCount() { return results.Count; }
    public bool IsFound() { return results.Count > 0; }

    /// <summary>
    /// Storage position of the last match (or End when nothing matched).
    /// </summary>
    public StorageIndex GetMatchIndex() { return matchIndex; }
    public void SetMatchIndex(StorageIndex value) { matchIndex = value; }

    /// <summary>
    /// Storage position where the key stands or would be inserted in the source's order.
    /// </summary>
    public StorageIndex GetAnchor() { return anchor; }
    public void SetAnchor(StorageIndex value) { anchor = value; }
}
