/*
 * Classifies one section point by the size of its distance from the axis against two limits and
 * updates the shared statistics.
 */
using System;

internal sealed class RegionClassifier
{
    public RegionClassifier(){

    }

    public static ResultState Classify(double p_SectionPointStation, double p_DistanceFromAxis, RunningStatistics p_Statistics,
        NumericPair p_Limits)
    {
        p_Statistics.AddValue(p_SectionPointStation);
        // Last is replaced by the distance whenever the distance is larger in magnitude; the signs
        // of the distance and the limits are ignored throughout.
        if (Math.Abs(p_DistanceFromAxis) > Math.Abs(p_Statistics.GetLast()))
            p_Statistics.SetLast(p_DistanceFromAxis);

        ResultState t_Output = new ResultState();
        // With limits 0.05 and 0.10, a distance of −0.07 exceeds only the first limit and gives
        // WarningLimit, counting D and C; C counts both warning and standard points.
        if (Math.Abs(p_DistanceFromAxis) > Math.Abs((double)p_Limits.GetSecond()))
        {
            t_Output.SetState(StateKind.OutOfLimit);
            p_Statistics.SetCountE(p_Statistics.GetCountE() + 1);
        }
        else if (Math.Abs(p_DistanceFromAxis) > Math.Abs((double)p_Limits.GetFirst()))
        {
            t_Output.SetState(StateKind.WarningLimit);
            p_Statistics.SetCountD(p_Statistics.GetCountD() + 1);
            p_Statistics.SetCountC(p_Statistics.GetCountC() + 1);
        }
        else
        {
            t_Output.SetState(StateKind.StandardPt);
            p_Statistics.SetCountB(p_Statistics.GetCountB() + 1);
            p_Statistics.SetCountC(p_Statistics.GetCountC() + 1);
        }

        return t_Output;
    }
}
