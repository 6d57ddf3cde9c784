/*
 * Recomputes stored derived observation values from the current point coordinates of a
 * SurveyDataSet in three independent passes: bearings for direction entries, second distances for
 * target pairs, and second height differences for auxiliary observations. Each entry looks up its
 * anchor point and its own point, and is left unchanged when either lookup returns null. The
 * method returns true whatever happens in the passes.
 */
using Zalsatra.Core.BaseTypes;

public static class DeviationCalculator
{
    internal static bool RecalculateDerivedValues(SurveyDataSet data)
    {
        foreach (StationAngles direction in data.GetDirections().GetEntries())
        {
            PointRecord4 from = data.FindObservation(direction.GetAnchorPoint(), LookupFlags.Position);
            PointRecord4 to = data.FindObservation(direction.Point().PntId(), LookupFlags.Position);
            if (from != null && to != null)
            {
                // The bearing output is stored only when the calculation succeeds; otherwise the
                // old value is kept.
                if (GeometryOps.TryBearingAndDistance(
                    from.Point().GetPrimaryGeometry(),
                    to.Point().GetPrimaryGeometry(),
                    out GAngle bearing, out GDistance distance, CalcOptions.None))
                {
                    direction.SetAngleB(bearing);
                }
            }
        }

        foreach (DistancePair pair in data.GetTargets().GetEntries())
        {
            PointRecord4 from = data.FindObservation(pair.GetAnchorPoint(), LookupFlags.Position);
            PointRecord4 to = data.FindObservation(pair.Point().PntId(), LookupFlags.Position);
            if (from != null && to != null)
            {
                pair.SetSecondDistance(GeometryOps.Distance(
                    from.Point().GetPrimaryGeometry(),
                    to.Point().GetPrimaryGeometry()));
            }
        }

        foreach (AuxiliaryObservation observation in data.GetCodes().GetEntries())
        {
            // This pass reads only the third coordinate, so points are looked up with
            // RequireHeight instead of Position.
            PointRecord4 from = data.FindObservation(observation.GetAnchorPoint(), LookupFlags.RequireHeight);
            PointRecord4 to = data.FindObservation(observation.Point().PntId(), LookupFlags.RequireHeight);
            if (from != null && to != null)
            {
                // The difference is target minus anchor: an anchor at 100.25 and a target at
                // 101.75 store 1.50.
                observation.SetSecondHeightDifference((GHeight)(
                    (double)to.Point().GetCoordinateC() - (double)from.Point().GetCoordinateC()));
            }
        }

        return true;
    }
}
