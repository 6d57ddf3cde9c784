using Zalsatra.Core.BaseTypes;

/// <summary>
/// Measurement modes of the text command files. MeasureMode is the mode digit of a measurement row
/// (0 to 6; Unknown, -1, when a row gives none and the file's or the settings' mode applies);
/// GeometryCommandKind is the command number that starts a section of a geometry command file.
/// </summary>
public static class MeasureModes
{
    public enum MeasureMode
    {
        Unknown = -1,
        /// <summary>Horizontal distance, zenith angle.</summary>
        Horizontal = 0,
        /// <summary>Slope distance, zenith angle: reduced with sin z.</summary>
        SlopeStandard = 1,
        /// <summary>Slope distance of the Dimess instrument, inclination constant subtracted.</summary>
        Dimess1 = 2,
        /// <summary>Slope distance of the Dimess instrument, inclination constant added.</summary>
        Dimess2 = 3,
        /// <summary>Horizontal distance with a measured height difference instead of a zenith angle.</summary>
        HorizontalWithDh = 4,
    }

    public enum GeometryCommandKind
    {
        EndOfFile = 0,
        Orthogonal = 1,
        Polar = 2,
        ProjectToLine = 3,
        LineIntersection = 4,
        ConstrDist = 5,
        RoofOverlaps = 6,
        RoofOverlapsWithAdjustment = 7,
        DistIntersection = 8,
        BackIntersection = 9,
        CheckDists = 10,
        SupplementalCoordinateList = 11,
    }

    /// <summary>
    /// The default mode of the measurement settings: a distance mode other than 0 means slope
    /// distances; with horizontal distances an angle mode other than 0 means measured height
    /// differences instead of zenith angles.
    /// </summary>
    public static MeasureMode FromSettings(int angleMode, int distanceMode)
    {
        if (distanceMode != 0)
        {
            return MeasureMode.SlopeStandard;
        }
        return angleMode != 0 ? MeasureMode.HorizontalWithDh : MeasureMode.Horizontal;
    }

    public static bool IsHorizontal(MeasureMode mode)
    {
        return mode == MeasureMode.Horizontal || mode == MeasureMode.HorizontalWithDh;
    }

    /// <summary>
    /// The part of the height difference that comes from the heights of the instrument and of the
    /// target (instrument height minus target height); a horizontal row with a measured height
    /// difference carries the whole difference itself and gets none.
    /// </summary>
    public static GHeight ComputeHeightDifference(GHeight instrumentHeight, GHeight signalHeight, MeasureMode mode)
    {
        if (mode == MeasureMode.HorizontalWithDh)
        {
            return default(GHeight);
        }
        return (GHeight)((double)instrumentHeight - (double)signalHeight);
    }
}
