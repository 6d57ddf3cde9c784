/*
 * Builds summary counters and value ranges over points and measurements that are fed in one at a
 * time. RecordPoint updates the CoordinateCounters object and then calls UpdateCoordinateBounds.
 * RecordMeasurement updates the FieldPositions object and then calls UpdateMeasurementBounds. Both
 * objects are created with the accumulator and changed in place, so the setters are how a caller
 * supplies fresh ones to start over. The pass index, the range flags, the record count and the
 * finalised flag are only stored and returned here.
 */
using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Souhrnné počty a rozsahy bodů a měření.
/// </summary>
public sealed class MeasurementAccumulator
{
    private int passIndex;
    private bool coordinateRangeSet;
    private bool heightRangeSet;
    private int recordCount;
    private bool finalised;
    private CoordinateCounters coordinateStats = new CoordinateCounters();
    private FieldPositions measurementStats = new FieldPositions();

    public MeasurementAccumulator()
    {
    }

    public int GetPassIndex()
    {
        return passIndex;
    }

    public void SetPassIndex(int value)
    {
        passIndex = value;
    }

    public CoordinateCounters GetCoordinateStats()
    {
        return coordinateStats;
    }

    public void SetCoordinateStats(CoordinateCounters value)
    {
        coordinateStats = value;
    }

    public FieldPositions GetMeasurementStats()
    {
        return measurementStats;
    }

    public void SetMeasurementStats(FieldPositions value)
    {
        measurementStats = value;
    }

    public bool IsCoordinateRangeSet()
    {
        return coordinateRangeSet;
    }

    public void SetCoordinateRangeSet(bool value)
    {
        coordinateRangeSet = value;
    }

    public bool IsHeightRangeSet()
    {
        return heightRangeSet;
    }

    public void SetHeightRangeSet(bool value)
    {
        heightRangeSet = value;
    }

    public int GetRecordCount()
    {
        return recordCount;
    }

    public void SetRecordCount(int value)
    {
        recordCount = value;
    }

    public bool IsFinalised()
    {
        return finalised;
    }

    public void SetFinalised(bool value)
    {
        finalised = value;
    }

    /// <summary>
    /// Widens the stored id and coordinate ranges to include one point. Each axis is handled on its
    /// own, so the X range may come from different points than the Y or Z range.
    /// </summary>
    private void UpdateCoordinateBounds(GPoint point)
    {
        var bounds = GetCoordinateStats().GetBounds();
        // For the first point, both the min and max id are seeded with its id. The comparisons
        // below then find it equal and change nothing.
        if (!bounds.GetMinId().IsReady())
        {
            bounds.SetMinId(point.PntId().GetTypedItem());
            bounds.SetMaxId(point.PntId().GetTypedItem());
        }
        // Ids are ordered by AppHost's default comparer, not by any order within this class.
        if (AppHost.GetDefaultComparer().Compare(point.PntId(), bounds.GetMaxId()) > 0)
        {
            bounds.SetMaxId(point.PntId().GetTypedItem());
        }
        if (AppHost.GetDefaultComparer().Compare(point.PntId(), bounds.GetMinId()) < 0)
        {
            bounds.SetMinId(point.PntId().GetTypedItem());
        }
        // A point without coordinate A leaves the X range untouched. The first value seen sets
        // both ends; later values go through Math.Min/Math.Max and are wrapped in a new
        // GCoordinate of the matching type. For example, X values 5, 3 and 8 give min 3 and max 8.
        if (point.HasCoordinateA())
        {
            if (bounds.GetMinX().HasValue())
                bounds.SetMinX(new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Min((double)bounds.GetMinX(), (double)point.GetCoordinateA())));
            else
                bounds.SetMinX(point.GetCoordinateA());
            if (bounds.GetMaxX().HasValue())
                bounds.SetMaxX(new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Max((double)bounds.GetMaxX(), (double)point.GetCoordinateA())));
            else
                bounds.SetMaxX(point.GetCoordinateA());
        }
        if (point.HasCoordinateB())
        {
            if (bounds.GetMinY().HasValue())
                bounds.SetMinY(new GCoordinate(GCoordinate.CoordinateType.TypeY, Math.Min((double)bounds.GetMinY(), (double)point.GetCoordinateB())));
            else
                bounds.SetMinY(point.GetCoordinateB());
            if (bounds.GetMaxY().HasValue())
                bounds.SetMaxY(new GCoordinate(GCoordinate.CoordinateType.TypeY, Math.Max((double)bounds.GetMaxY(), (double)point.GetCoordinateB())));
            else
                bounds.SetMaxY(point.GetCoordinateB());
        }
        if (point.HasCoordinateC())
        {
            if (bounds.GetMinZ().HasValue())
                bounds.SetMinZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, Math.Min((double)bounds.GetMinZ(), (double)point.GetCoordinateC())));
            else
                bounds.SetMinZ(point.GetCoordinateC());
            if (bounds.GetMaxZ().HasValue())
                bounds.SetMaxZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, Math.Max((double)bounds.GetMaxZ(), (double)point.GetCoordinateC())));
            else
                bounds.SetMaxZ(point.GetCoordinateC());
        }
    }

    /// <summary>
    /// Same id tracking as UpdateCoordinateBounds, but on the column map, followed by separate
    /// ranges for direction, distance and height.
    /// </summary>
    public void UpdateMeasurementBounds(GMeasData measurement)
    {
        var map = GetMeasurementStats().GetColumnMap();
        if (!map.GetMinId().IsReady())
        {
            map.SetMinId(measurement.PntId().GetTypedItem());
            map.SetMaxId(measurement.PntId().GetTypedItem());
        }
        if (AppHost.GetDefaultComparer().Compare(measurement.PntId(), map.GetMaxId()) > 0)
        {
            map.SetMaxId(measurement.PntId().GetTypedItem());
        }
        if (AppHost.GetDefaultComparer().Compare(measurement.PntId(), map.GetMinId()) < 0)
        {
            map.SetMinId(measurement.PntId().GetTypedItem());
        }
        // Existing angle bounds are tested with HasValue, while distance and height bounds below
        // are tested with IsReady.
        if (measurement.HasDirection())
        {
            GAngle angle;
            // Directions above π are folded to 2π minus the value before entering the range. For
            // example, 3π/2 is stored as π/2, so directions in 0..2π give a range within 0..π.
            if ((double)measurement.GetDirection() > Math.PI)
                angle = (GAngle)(2.0 * Math.PI) - measurement.GetDirection();
            else
                angle = measurement.GetDirection();
            if (map.GetMinAngle().HasValue())
                map.SetMinAngle((GAngle)Math.Min((double)map.GetMinAngle(), (double)angle));
            else
                map.SetMinAngle(angle);
            if (map.GetMaxAngle().HasValue())
                map.SetMaxAngle((GAngle)Math.Max((double)map.GetMaxAngle(), (double)angle));
            else
                map.SetMaxAngle(angle);
        }
        if (measurement.HasDistance())
        {
            if (map.GetMinDistance().IsReady())
                map.SetMinDistance((GDistance)Math.Min((double)map.GetMinDistance(), (double)measurement.GetDistance()));
            else
                map.SetMinDistance(measurement.GetDistance());
            if (map.GetMaxDistance().IsReady())
                map.SetMaxDistance((GDistance)Math.Max((double)map.GetMaxDistance(), (double)measurement.GetDistance()));
            else
                map.SetMaxDistance(measurement.GetDistance());
        }
        if (measurement.HasHeight())
        {
            if (map.GetMinHeight().IsReady())
                map.SetMinHeight((GHeight)Math.Min((double)map.GetMinHeight(), (double)measurement.GetHeight()));
            else
                map.SetMinHeight(measurement.GetHeight());
            if (map.GetMaxHeight().IsReady())
                map.SetMaxHeight((GHeight)Math.Max((double)map.GetMaxHeight(), (double)measurement.GetHeight()));
            else
                map.SetMaxHeight(measurement.GetHeight());
        }
    }

    /// <summary>
    /// Every point adds one to the total. It then adds one to exactly one of with/without height
    /// (decided by coordinate C) and one of coded/uncoded. As long as these counters are changed
    /// only here, total = withHeight + withoutHeight = coded + uncoded.
    /// </summary>
    public void RecordPoint(GPoint point)
    {
        CoordinateCounters stats = GetCoordinateStats();
        stats.SetTotal(stats.GetTotal() + 1);
        if (point.HasCoordinateC())
            stats.SetWithHeight(stats.GetWithHeight() + 1);
        else
            stats.SetWithoutHeight(stats.GetWithoutHeight() + 1);
        if (point.IsPntCodeValid())
            stats.SetCoded(stats.GetCoded() + 1);
        else
            stats.SetUncoded(stats.GetUncoded() + 1);
        UpdateCoordinateBounds(point);
    }

    /// <summary>
    /// Each counter sits in a FieldPositions setter under the name it has there. The X column
    /// counts every measurement and the Y column counts station points. The instrument/observer
    /// pair splits on code validity, and the distance/height pair splits on face.
    /// </summary>
    public void RecordMeasurement(GMeasData measurement, MeasurementFilter filter)
    {
        FieldPositions stats = GetMeasurementStats();
        stats.SetXColumn(stats.GetXColumn() + 1);
        if (measurement.IsStationPoint())
            stats.SetYColumn(stats.GetYColumn() + 1);
        if (measurement.IsPntCodeValid())
            stats.SetInstrumentColumn(stats.GetInstrumentColumn() + 1);
        else
            stats.SetObserverColumn(stats.GetObserverColumn() + 1);
        // A distance is counted only when the measurement has one and the filter does not ignore
        // distances.
        if (measurement.HasDistance() && !filter.IsDistanceIgnored())
        {
            // The distance kind is read from the filter, not from the measurement. So in one run,
            // all counted distances land in the same counter: the Z column for slope, the code
            // column for any other kind.
            if (filter.GetDistanceType() == GMeasData.DistanceKind.DST_SLOPE)
                stats.SetZColumn(stats.GetZColumn() + 1);
            else
                stats.SetCodeColumn(stats.GetCodeColumn() + 1);
        }
        if (measurement.HasDirection())
            stats.SetDateColumn(stats.GetDateColumn() + 1);
        // Any face other than Face2 counts into the height column.
        if (measurement.GetFace() == GMeasData.FaceOrientation.Face2)
            stats.SetDistanceColumn(stats.GetDistanceColumn() + 1);
        else
            stats.SetHeightColumn(stats.GetHeightColumn() + 1);
        if (measurement.HasTargetHeight())
            stats.SetTimeColumn(stats.GetTimeColumn() + 1);
        // Ranges are updated for every measurement, even where the counters above skipped a
        // distance that the filter ignores.
        UpdateMeasurementBounds(measurement);
    }
}
