using Zalsatra.Core.BaseTypes;

/// <summary>
/// The rest of PointContext (PointContext.cs holds its main part): the database record of the
/// project point it stands for (ProjectManager.CreateContext fills it, SaveChanges reads it back)
/// and the scope of the items it works on.
/// </summary>
public sealed partial class PointContext
{
    /// <summary>Which items a context works on.</summary>
    public enum ItemScope
    {
        All,
        Selected,
        Insert
    }

    private GDbId dbId;
    private ElementSet record;
    private GCadastreNo cadastreNo;
    private GZoneNumber zoneNumber;

    public GDbId GetDbId()
    {
        return dbId;
    }

    public void SetDbId(GDbId value)
    {
        dbId = value;
    }

    public ElementSet GetRecord()
    {
        return record;
    }

    public void SetRecord(ElementSet value)
    {
        record = value;
    }

    public GCadastreNo GetCadastreNo()
    {
        return cadastreNo;
    }

    public void SetCadastreNo(GCadastreNo value)
    {
        cadastreNo = value;
    }

    public void SetZoneNumber(GZoneNumber value)
    {
        zoneNumber = value;
    }

    /// <summary>
    /// Whether the context stands for a project point: it holds the database id and the record read
    /// for it (ProjectManager.CreateContext). ItemSequence.HasProjectPoint hands it on, and SaveChanges and
    /// DeleteRemovedPoints go on only while it is true.
    /// </summary>
    public bool IsProjectPoint()
    {
        return dbId != (GDbId)null && record != null;
    }
}
