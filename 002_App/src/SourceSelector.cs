using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The stored selection of the object browser (SelectionFilter.SelectDataSource stores it,
/// SelectDataObjects applies it): Collect takes the ids of a source's objects that carry an attribute,
/// Save keeps them as the stored selection and Load takes the stored ids back. The sources name no
/// file for it, so the stored selection lives as long as the program runs.
/// </summary>
public sealed class SourceSelector
{
    private static List<GPntId> stored;
    private List<GPntId> ids = new List<GPntId>();

    public void Collect(GDataSource source, DataObjectAttributes attribute)
    {
        ids = new List<GPntId>();
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.eOptions.eOptions_none, null);
        while (cursor.MoveNext())
        {
            IPointData data = cursor.GetCurrent();
            if (data != null && data.HasAttribute(attribute))
            {
                ids.Add(data.GetId().GetPointId().Copy());
            }
        }
    }

    /// <summary>
    /// An empty collection is stored too, and replaces the previous selection.
    /// </summary>
    public bool Save()
    {
        stored = new List<GPntId>(ids);
        return true;
    }

    /// <summary>
    /// False when no selection was stored yet.
    /// </summary>
    public bool Load()
    {
        if (stored == null)
        {
            return false;
        }
        ids = new List<GPntId>(stored);
        return true;
    }

    public List<GPntId> GetIds()
    {
        return ids;
    }
}
