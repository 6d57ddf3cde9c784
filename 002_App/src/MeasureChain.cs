/*
 * Holds an ordered list of station measurement states, a face-orientation value and an optional
 * explicit active flag. Callers fill the list through Items(). The other methods read that list to
 * match stations by point id and flag state, run per-station computations, copy first-result
 * measurements into the second and third results with an optional angle reduction, and build a
 * short text of point ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalsatra.Core.BaseTypes;

public sealed class MeasureChain
{
    /// <summary>
    /// The stations.
    /// </summary>
    private readonly List<PointMeasurementState> stations = new List<PointMeasurementState>();

    private GMeasData.FaceOrientation dataSet;

    /// <summary>
    /// Null until SetExplicitFlag is called; a set value overrides the list-based answer of
    /// IsActive.
    /// </summary>
    private bool? closed;

    public MeasureChain()
    {
    }

    public List<PointMeasurementState> Items()
    {
        return stations;
    }

    #region Data set

    public GMeasData.FaceOrientation DataSet()
    {
        return dataSet;
    }

    public void SetDataSet(GMeasData.FaceOrientation l)
    {
        dataSet = l;
    }

    #endregion

    #region Active

    public bool IsActive()
    {
        if (closed.HasValue)
            return closed.Value;
        // With no explicit flag, the chain is active exactly when it has stations.
        return Items().Count > 0;
    }

    public void SetExplicitFlag(bool l)
    {
        closed = l;
    }

    #endregion

    public bool HasSameEndpoints()
    {
        // Needs at least three stations, so A,B,A is true while A,A is false.
        return Items().Count > 2 && Items()[0].GetPointId() == Items()[Items().Count - 1].GetPointId();
    }

    public bool Contains(PointMeasurementState station)
    {
        return Find(station) != null;
    }

    public PointMeasurementState Find(PointMeasurementState station)
    {
        // Stations match on point id and flagged state together; the first match is returned, or
        // null when there is none.
        return Items().Where(il => il.GetPointId() == station.GetPointId() && il.GetIsFlagged() == station.GetIsFlagged()).FirstOrDefault();
    }

    public void DrawAll(DrawContext context)
    {
        foreach (PointMeasurementState station in Items())
        {
            station.ComputeAdjustments(context);
        }
    }

    public void RefreshAll(DrawContext context)
    {
        foreach (PointMeasurementState station in Items())
        {
            station.IsFace1Auto();
        }
    }

    public void AlignAngles(bool l)
    {
        // Expects at least one station; the first station's horizontal angle is the reference, and
        // an undefined reference leaves every station unchanged.
        GAngle order = Items()[0].GetResultPoints1().GetMeasurement().GetHorizontalAngle();

        if (!order.IsDefined())
            return;

        foreach (PointMeasurementState station in Items())
        {
            station.GetResultPoints2().SetMeasurement(station.GetResultPoints1().GetMeasurement().GetTypedItem());

            // Example: with a reference of 30, a station at 100 gets 70 in its second result, and
            // the difference is normalized by GAngle.Normalize.
            if (l && station.IsFace1Auto())
                station.GetResultPoints2().GetMeasurement().SetHorizontalAngle((station.GetResultPoints1().GetMeasurement().GetHorizontalAngle() - order).Normalize());

            // The third result copies the second, including any reduced angle.
            station.GetResultPoints3().SetMeasurement(station.GetResultPoints2().GetMeasurement().GetTypedItem());
        }
    }

    public string Describe()
    {
        if (Items().Count == 0)
        {
            return "Not defined";
        }
        
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < Items().Count; i++)
        {
            // At most ten ids are listed; twelve stations give ten ids followed by " ...".
            if (i >= 10)
            {
                builder.Append(" ...");
                break;
            }
            if (i > 0)
                builder.Append(',');
            // Invalid point ids appear as '-'.
            if (GPntId.IsValid(Items()[i].GetPointId()))
                builder.Append(GeometryFactory.GetFormatter().Format(Items()[i].GetPointId(), ValueFormatter.FormatOptions.Short));
            else
                builder.Append('-');
        }
        return builder.ToString();
    }
}
