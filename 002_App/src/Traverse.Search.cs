using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Building a traverse from a polar measurement source (PointSearchDialog): the stations of the
/// source are offered (FindAll), then after each chosen station the stations it measured to
/// (FindNext). The chosen chain becomes the leg's points, each with its backsight to the station
/// before and its foresight to the station after (ApplySelection).
/// </summary>
public sealed partial class Traverse
{
    /// <summary>
    /// A station offered in the search: its id and a cursor on its first measurement.
    /// </summary>
    public sealed class Match
    {
        public GPntId PointId;
        public GDataSourceCursor Cursor;

        public Match()
        {
        }

        public override string ToString()
        {
            return PointId == null ? string.Empty : PointId.ToString();
        }
    }

    private static bool SameId(GPntId a, GPntId b)
    {
        return a != null && b != null && a.Equals(b);
    }

    /// <summary>
    /// Every measurement of the source, each with a cursor on it.
    /// </summary>
    private static List<KeyValuePair<GMeasData, GDataSourceCursor>> Measurements(GDataSource source)
    {
        List<KeyValuePair<GMeasData, GDataSourceCursor>> list = new List<KeyValuePair<GMeasData, GDataSourceCursor>>();
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.eOptions.eOptions_none, null);
        while (cursor.MoveNext())
        {
            if (cursor.GetCurrentObject() is GMeasData data && data.GetStationId() != null)
                list.Add(new KeyValuePair<GMeasData, GDataSourceCursor>(data, cursor.Clone()));
        }
        return list;
    }

    /// <summary>
    /// The stations of the source, each once, in the order they first appear. Null without a
    /// source.
    /// </summary>
    public static List<Match> FindAll(GDataSource source)
    {
        if (source == null)
            return null;
        List<Match> stations = new List<Match>();
        foreach (KeyValuePair<GMeasData, GDataSourceCursor> entry in Measurements(source))
        {
            GPntId station = entry.Key.GetStationId();
            if (!stations.Exists(m => SameId(m.PointId, station)))
                stations.Add(new Match { PointId = station, Cursor = entry.Value });
        }
        return stations;
    }

    /// <summary>
    /// The stations that the given station measured to and that are not chosen yet.
    /// </summary>
    public static List<Match> FindNext(GDataSource source, Match from, List<Match> chosen)
    {
        List<Match> stations = FindAll(source);
        if (stations == null || from == null)
            return stations;
        List<Match> next = new List<Match>();
        foreach (KeyValuePair<GMeasData, GDataSourceCursor> entry in Measurements(source))
        {
            if (!SameId(entry.Key.GetStationId(), from.PointId))
                continue;
            GPntId target = entry.Key.PntId();
            Match station = stations.Find(m => SameId(m.PointId, target));
            if (station != null && !chosen.Exists(m => SameId(m.PointId, target)) && !next.Contains(station))
                next.Add(station);
        }
        return next;
    }

    private static GMeasData Find(List<KeyValuePair<GMeasData, GDataSourceCursor>> measurements, GPntId station, GPntId target)
    {
        if (target == null)
            return new GMeasData();
        foreach (KeyValuePair<GMeasData, GDataSourceCursor> entry in measurements)
        {
            if (SameId(entry.Key.GetStationId(), station) && SameId(entry.Key.PntId(), target))
                return entry.Key;
        }
        return new GMeasData();
    }

    /// <summary>
    /// Puts the chosen chain of stations into the leg: one traverse point per station, its
    /// backsight and foresight taken from the source (empty where the source has none).
    /// </summary>
    public static void ApplySelection(GDataSource source, TraverseLeg leg, List<Match> chosen, BuildNode args)
    {
        if (source == null || leg == null || chosen == null)
            return;
        List<KeyValuePair<GMeasData, GDataSourceCursor>> measurements = Measurements(source);
        leg.Points.ClearEntries();
        for (int i = 0; i < chosen.Count; i++)
        {
            GPntId station = chosen[i].PointId;
            TraversePoint point = new TraversePoint();
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(station);
            point.SetPoint(p);
            point.Backsight = Find(measurements, station, i > 0 ? chosen[i - 1].PointId : null);
            point.Foresight = Find(measurements, station, i + 1 < chosen.Count ? chosen[i + 1].PointId : null);
            leg.Points.InsertEntry(point, -1);
        }
        leg.State = LegState.New;
    }
}
