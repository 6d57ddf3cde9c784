/*
 * Walks the measurement records of a source and hands them to ProcessRecordPair in three phases.
 * First comes a Select call with no edge, carrying the Selection handle bit when the source has a
 * selection. Then comes one Execute call per usable record, and finally a closing Reset call. Any
 * false return stops the walk and returns false.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public abstract class TraverseWalkerBase
{
    public abstract bool ProcessRecordPair(EdgeRecord record, NodeLink link);

    protected TraverseWalkerBase()
    {
    }

    public bool WalkTraverse(GDataSource source, KeyBinding2 binding)
    {
        var link = new NodeLink(binding);

        if (source.HasSelection())
            link.SetSecondary(link.GetSecondary() | LinkHandle.Selection);
        link.SetPrimary(LinkTarget.Select);

        if (!ProcessRecordPair(null, link)) return false;

        link.SetPrimary(LinkTarget.Execute);

        GDataSourceCursor cursor = new GDataSourceCursor(source);

        GMeasData record;

        IFullPointRecord point;

        IMeasurementSource station = null;

        IFullPointRecord stationPoint = null;

        while (cursor.MoveNext())
        {
            record = cursor.GetMeasData();

            point = AppHost.GetMessageHub().FindPoint(record.PntId(), binding, DrawFlags.None);

            // Records whose point is missing or not fixed are reported and skipped, station
            // records included.
            if (point is null || !point.IsFixed())
            {
                ItemUpdater.ReportMissingPoint(record.PntId());
                continue;
            }

            // A station record replaces the current station and its point.
            if (record.IsStationPoint())
            {
                station = record;
                stationPoint = point;
            }

            // Observations seen before any station are skipped.
            if (stationPoint is null || !stationPoint.IsFixed())
                continue;

            EdgeRecord edge;

            // A station record yields a station-only edge; other records pair the current station
            // with their own point.
            if (record.IsStationPoint())
                edge = new EdgeRecord(station, stationPoint);

            else
                edge = new EdgeRecord(station, stationPoint, record, point);

            if (!ProcessRecordPair(edge, link)) 
                return false;
        }

        link.SetPrimary(LinkTarget.Reset);
        if (!ProcessRecordPair(null, link))
            return false;
        else 
            return true;
    }
}
