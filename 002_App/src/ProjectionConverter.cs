/*
 * Converts point coordinates between two reference frames using ellipsoid and projection
 * constants, a shift grid and a height grid read from files under a source path. StartLoading runs
 * LoadGrids on a separate STA thread. LoadGrids reads the shift grid, then the height grid, and
 * moves the state from NotStarted through Loading to Ready or Failed. No transform runs until the
 * state is Ready. The forward chain shifts, unprojects, corrects height, goes to Cartesian,
 * applies a seven-parameter transform and returns to the other ellipsoid; the inverse chain runs
 * counterpart steps in reverse. Grids, ellipsoid and projection constants are static, so every
 * instance shares them, and each chain sets the ellipsoid it needs before using them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.GeoTools;
using Zalsatra.Core.Io;
using Zalsatra.Core.OsLayer;

/// <summary>
/// Implements IGeometryResolver: TryGetGeometry routes to the forward chain and TryGetGeometryAlt
/// to the inverse chain.
/// </summary>
public sealed class ProjectionConverter : IGeometryResolver
{
    /// <summary>
    /// Projection constants derived in set_elipsoid_parameters from the current ellipsoid and read
    /// by merkator_to_gk and gk_to_merkator, so the ellipsoid must be set before either projection
    /// step runs.
    /// </summary>
    static double SECANT_LATITUDE;
    static double Merc_a;
    static double Merc_rho0;
    static double secant_longitude;
    static double Merc_alpha;
    static double Merc_Ra;
    static double Merc_k;
    static double Merc_lat;
    private PathName mySource;
    /// <summary>
    /// Replaced with a new object on every set_elipsoid_parameters call, so the last call decides
    /// which ellipsoid every static step uses.
    /// </summary>
    private static ProjectionConverter.EllipsoidParams myEllipsoid;
    /// <summary>
    /// Holds the per-node dx/dy shifts; stays null until read_krasovski_to_pulkovo23 creates it,
    /// which IsInsideBounds checks for.
    /// </summary>
    private static ProjectionConverter.ShiftGrid myShiftGrid;
    /// <summary>
    /// Holds per-node heights, read by krasovski_to_merkator and merkator_to_krasovski; created by
    /// read_krasovski_to_betell.
    /// </summary>
    private static ProjectionConverter.ShiftGrid myHeightGrid;
    private ProjectionConverter.ProcessState myStatus;
    /// <summary>
    /// Stores the directory that both grid files are resolved against; grids are not loaded until
    /// StartLoading or LoadGrids runs.
    /// </summary>
    public ProjectionConverter(PathName l)
    {
        this.SetSource(l);
        this.setStatus(ProjectionConverter.ProcessState.NotStarted);
    }
    /// <summary>
    /// File name of the shift grid, combined with the source path in read_krasovski_to_pulkovo23,
    /// which opens it twice.
    /// </summary>
    private static readonly PathSegment myShiftDoc = new PathSegment(CacheDecoder.LookupString(1405700383));
    /// <summary>
    /// Coefficients for poly_function_xx and poly_function_yy: entries 0 and 1 are the constant
    /// offsets for X and Y, and later entries weight the higher-degree terms.
    /// </summary>
    private static readonly double[] krasToPulkovoParams = new double[] { 0.02946529277, 0.02515965696, 1.193845912E-07, -4.668270147E-07, 9.233980362E-12, 1.523735715E-12, 1.696780024E-18, 4.408314235E-18, -8.331083518E-24, -3.689471323E-24 };
    /// <summary>
    /// Every number read from the grid files is parsed with this culture, so the decimal separator
    /// in the files must match it.
    /// </summary>
    private static readonly CultureInfo myCuliture = new CultureInfo(CacheDecoder.LookupString(1405700450));
    public PathName GetSource()
    {
        return this.mySource;
    }
    public void SetSource(PathName l)
    {
        this.mySource = l;
    }
    public ProjectionConverter.ProcessState GetState()
    {
        return this.myStatus;
    }
    private void setStatus(ProjectionConverter.ProcessState l)
    {
        this.myStatus = l;
    }
    /// <summary>
    /// True only in the Ready state, which LoadGrids sets after both grids have loaded.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public bool HasGeometry()
    {
        return this.GetState() == ProjectionConverter.ProcessState.Ready;
    }
    public bool IsInsideBounds(GPntGeometry l)
    {
        // Bounds are inclusive and use the shift grid's extents on raw coordinates A and B, the
        // same values pulkovo23_to_krasovski looks up. A point passing here can still fail later,
        // because GetShift needs a 6×6 window that begins two steps before the point.
        return l.IsReady() && ProjectionConverter.myShiftGrid != null && ((double)l.GetCoordinateA() >= ProjectionConverter.myShiftGrid.MinX && (double)l.GetCoordinateA() <= ProjectionConverter.myShiftGrid.MaxX && (double)l.GetCoordinateB() >= ProjectionConverter.myShiftGrid.MinY && (double)l.GetCoordinateB() <= ProjectionConverter.myShiftGrid.MaxY);
    }
    private static double sqr(double l)
    {
        return l * l;
    }
    /// <summary>
    /// True when l and m differ by strictly less than r.
    /// </summary>
    private static bool DBL_EQ2(double l, double m, double r)
    {
        return System.Math.Abs(l - m) < r;
    }
    /// <summary>
    /// Sets the ellipsoid and recomputes every derived projection constant for it. Example: Bessel
    /// gives e = sqrt(0.00667437223062) ≈ 0.0816968, WGS gives e ≈ 0.0818192.
    /// </summary>
    private static bool set_elipsoid_parameters(ProjectionConverter.ProjectionKind l)
    {
        // Created before the switch, so an unknown kind leaves a zeroed ellipsoid and returns
        // false without recomputing the derived constants.
        ProjectionConverter.myEllipsoid = new ProjectionConverter.EllipsoidParams();
        switch (l)
        {
        case ProjectionConverter.ProjectionKind.EllipsoidBessel:
            ProjectionConverter.myEllipsoid.SemiMajorAxis = 6377397.155;
            ProjectionConverter.myEllipsoid.EccentricitySquared = 0.00667437223062;
            break;
        case ProjectionConverter.ProjectionKind.EllipsoidWGS:
            ProjectionConverter.myEllipsoid.SemiMajorAxis = 6378137.0;
            ProjectionConverter.myEllipsoid.EccentricitySquared = 0.006694380022901;
            break;
        default:
            return false;
        }
        ProjectionConverter.myEllipsoid.EccentricityE = System.Math.Sqrt(ProjectionConverter.myEllipsoid.EccentricitySquared);
        // The derived constants depend only on the semi-major axis, the eccentricity and fixed
        // angles, so calling this twice with the same kind gives the same values.
        ProjectionConverter.SECANT_LATITUDE = System.Math.Sin(1.3700834628155487);
        ProjectionConverter.Merc_Ra = System.Math.Tan(1.4704398948052226);
        ProjectionConverter.secant_longitude = System.Math.Sqrt(1.0 + ProjectionConverter.myEllipsoid.EccentricitySquared * ProjectionConverter.sqr(ProjectionConverter.sqr(System.Math.Cos(0.8639379797371932))) / (1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared));
        ProjectionConverter.Merc_lat = System.Math.Asin(System.Math.Sin(0.8639379797371932) / ProjectionConverter.secant_longitude);
        // Eccentricity factor at the fixed angle, raised to secant_longitude·e/2; it makes Merc_k
        // consistent with the ellipsoid factor used in the projection steps.
        double num = System.Math.Pow((1.0 + ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin(0.8639379797371932)) / (1.0 - ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin(0.8639379797371932)), ProjectionConverter.secant_longitude * ProjectionConverter.myEllipsoid.EccentricityE / 2.0);
        ProjectionConverter.Merc_k = System.Math.Tan(ProjectionConverter.Merc_lat / 2.0 + 0.7853981633974483) / System.Math.Pow(System.Math.Tan(1.2173671532660448), ProjectionConverter.secant_longitude) * num;
        ProjectionConverter.Merc_a = ProjectionConverter.myEllipsoid.SemiMajorAxis * System.Math.Sqrt(1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared) / (1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared * ProjectionConverter.sqr(System.Math.Sin(0.8639379797371932)));
        // Base radius used by both projection directions as the radial scale.
        ProjectionConverter.Merc_rho0 = 0.9999 * ProjectionConverter.Merc_a * System.Math.Cos(1.3700834628155487) / System.Math.Sin(1.3700834628155487);
        ProjectionConverter.Merc_alpha = 0.5286277629901537;
        return true;
    }
    /// <summary>
    /// Correction for projected X. u = l − 1.089e6 and v = m − 654000 are offsets from a fixed
    /// centre, and the terms are real and imaginary parts of powers of (u + iv) up to the fourth,
    /// each weighted by a krasToPulkovoParams entry.
    /// </summary>
    private static double poly_function_xx(double l, double m)
    {
        double num = l - 1.089E+06;
        double num2 = ProjectionConverter.sqr(num);
        double num3 = m - 654000.0;
        double num4 = ProjectionConverter.sqr(num3);
        return ProjectionConverter.krasToPulkovoParams[0] + ProjectionConverter.krasToPulkovoParams[2] * num - ProjectionConverter.krasToPulkovoParams[3] * num3 + ProjectionConverter.krasToPulkovoParams[4] * (num2 - num4) - 2.0 * ProjectionConverter.krasToPulkovoParams[5] * num * num3 + ProjectionConverter.krasToPulkovoParams[6] * num * (num2 - 3.0 * num4) - ProjectionConverter.krasToPulkovoParams[7] * num3 * (3.0 * num2 - num4) + 4.0 * ProjectionConverter.krasToPulkovoParams[8] * num * num3 * (num2 - num4) + ProjectionConverter.krasToPulkovoParams[9] * (ProjectionConverter.sqr(num2) + ProjectionConverter.sqr(num4) - 6.0 * num2 * num4);
    }
    /// <summary>
    /// Companion to poly_function_xx for Y, built from the same centred offsets and coefficients
    /// with the real and imaginary roles swapped.
    /// </summary>
    private static double poly_function_yy(double l, double m)
    {
        double num = l - 1.089E+06;
        double num2 = ProjectionConverter.sqr(num);
        double num3 = m - 654000.0;
        double num4 = ProjectionConverter.sqr(num3);
        return ProjectionConverter.krasToPulkovoParams[1] + ProjectionConverter.krasToPulkovoParams[2] * num3 + ProjectionConverter.krasToPulkovoParams[3] * num + 2.0 * ProjectionConverter.krasToPulkovoParams[4] * num * num3 + ProjectionConverter.krasToPulkovoParams[5] * (num2 - num4) + ProjectionConverter.krasToPulkovoParams[7] * num * (num2 - 3.0 * num4) + ProjectionConverter.krasToPulkovoParams[6] * num3 * (3.0 * num2 - num4) - 4.0 * ProjectionConverter.krasToPulkovoParams[9] * num * num3 * (num2 - num4) + ProjectionConverter.krasToPulkovoParams[8] * (ProjectionConverter.sqr(num2) + ProjectionConverter.sqr(num4) - 6.0 * num2 * num4);
    }
    /// <summary>
    /// Removes the 5e6 offset from A and B, then subtracts the interpolated grid shift looked up at
    /// the offset-free position. Returns false, with X and Y untouched, when the lookup window
    /// leaves the grid.
    /// </summary>
    private static bool krasovski_to_pulkovo23(GPntGeometry l)
    {
        double num = (double)l.GetCoordinateA() - 5.0E+06;
        double num2 = (double)l.GetCoordinateB() - 5.0E+06;
        double num5;
        double num6;
        if (!ProjectionConverter.myShiftGrid.GetShift(num, num2, out num5, out num6))
        {
            return false;
        }
        // Only the planar coordinates change; any third coordinate is left as it was.
        l.setX(num - num5);
        l.setY(num2 - num6);
        return true;
    }
    /// <summary>
    /// Looks up the shift at the raw A/B, adds it and restores the 5e6 offset, so its output
    /// matches what merkator_to_gk expects to strip.
    /// </summary>
    private static bool pulkovo23_to_krasovski(GPntGeometry l)
    {
        double num = (double)l.GetCoordinateA();
        double num2 = (double)l.GetCoordinateB();
        double num3;
        double num4;
        if (!ProjectionConverter.myShiftGrid.GetShift(num, num2, out num3, out num4))
        {
            return false;
        }
        l.setX(num + num3 + 5.0E+06);
        l.setY(num2 + num4 + 5.0E+06);
        return true;
    }
    /// <summary>
    /// Inverse projection: strips the 5e6 offset, applies the polynomial corrections, converts to
    /// polar form around the projection origin and solves for the angles set through setLatitude
    /// and setLongitude.
    /// </summary>
    private static bool merkator_to_gk(GPntGeometry l)
    {
        double num = (double)l.GetCoordinateA() - 5.0E+06;
        double num2 = (double)l.GetCoordinateB() - 5.0E+06;
        // X is corrected first, so poly_function_yy receives the already-corrected X together with
        // the original Y; swapping these lines changes the result.
        num += ProjectionConverter.poly_function_xx(num, num2);
        num2 += ProjectionConverter.poly_function_yy(num, num2);
        // Radius and angle from the origin; Atan(Y/X) assumes X is positive, as in the grid's
        // region.
        double num3 = System.Math.Sqrt(ProjectionConverter.sqr(num) + ProjectionConverter.sqr(num2));
        double num5 = System.Math.Atan(num2 / num) / ProjectionConverter.SECANT_LATITUDE;
        double num6 = 2.0 * (System.Math.Atan(System.Math.Pow(ProjectionConverter.Merc_rho0 / num3, 1.0 / ProjectionConverter.SECANT_LATITUDE) * System.Math.Tan(1.4704398948052226)) - 0.7853981633974483);
        double num8;
        double num7 = System.Math.Asin(System.Math.Cos(ProjectionConverter.Merc_alpha) * System.Math.Sin(num6) - System.Math.Sin(ProjectionConverter.Merc_alpha) * System.Math.Cos(num6) * System.Math.Cos(num5));
        // The second angle is closed-form, so only the first needs iteration.
        double num9 = 0.43342343091192514 - System.Math.Asin(System.Math.Cos(num6) * System.Math.Sin(num5) / System.Math.Cos(num7)) / ProjectionConverter.secant_longitude;
        num8 = num7;
        // Fixed-point iteration for the ellipsoidal angle, starting from the spherical value num7.
        // Each pass rescales by Merc_k and the eccentricity factor at the previous estimate.
        for (int i = 0; i < 10; i++)
        {
            double num10 = num8;
            double num11 = System.Math.Pow(ProjectionConverter.Merc_k, -1.0 / ProjectionConverter.secant_longitude);
            double num12 = System.Math.Pow(System.Math.Tan(num7 / 2.0 + 0.7853981633974483), 1.0 / ProjectionConverter.secant_longitude);
            double num13 = System.Math.Pow((1.0 + ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin(num8)) / (1.0 - ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin(num8)), ProjectionConverter.myEllipsoid.EccentricityE / 2.0);
            num8 = 2.0 * (System.Math.Atan(num11 * num12 * num13) - 0.7853981633974483);
            // Stops on a change below 1e-15 and writes both angles only then; nothing is written
            // if this never happens.
            if (System.Math.Abs(num10 - num8) < 1E-15)
            {
                l.setLatitude(num8);
                l.setLongitude(num9);
                return true;
            }
        }
        // After ten passes without converging, returns false and leaves the point unchanged.
        return false;
    }
    /// <summary>
    /// Forward counterpart of merkator_to_gk, from coordinates D and E (radians) to planar X/Y. It
    /// reverses the iteration in closed form, so it always returns true.
    /// </summary>
    private static bool gk_to_merkator(GPntGeometry l)
    {
        double num = System.Math.Pow((1.0 + ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin((double)l.GetCoordinateD())) / (1.0 - ProjectionConverter.myEllipsoid.EccentricityE * System.Math.Sin((double)l.GetCoordinateD())), ProjectionConverter.secant_longitude * ProjectionConverter.myEllipsoid.EccentricityE / 2.0);
        double num2 = System.Math.Pow(System.Math.Abs(System.Math.Tan((double)l.GetCoordinateD() / 2.0 + 0.7853981633974483)), ProjectionConverter.secant_longitude);
        double num3 = System.Math.Atan(ProjectionConverter.Merc_k * num2 / num);
        double num4 = 2.0 * (num3 - 0.7853981633974483);
        // Longitude-like input moved by a fixed offset and scaled by secant_longitude before the
        // oblique rotation.
        double num5 = (double)l.GetCoordinateE() + 0.3083415011856649;
        double num6 = ProjectionConverter.secant_longitude * (0.74176493209759 - num5);
        double num7 = System.Math.Asin(System.Math.Cos(ProjectionConverter.Merc_alpha) * System.Math.Sin(num4) + System.Math.Sin(ProjectionConverter.Merc_alpha) * System.Math.Cos(num4) * System.Math.Cos(num6));
        double num8 = System.Math.Sin(1.3700834628155487);
        double num9 = System.Math.Asin(System.Math.Cos(num4) * System.Math.Sin(num6) / System.Math.Cos(num7));
        double num10 = num8 * num9;
        // Radius on the cone from the rotated angle, using the same sine exponent that
        // merkator_to_gk inverts.
        double num11 = ProjectionConverter.Merc_rho0 * System.Math.Pow(System.Math.Tan(1.4704398948052226), num8) / System.Math.Pow(System.Math.Tan(num7 / 2.0 + 0.7853981633974483), num8);
        double num12 = num11 * System.Math.Cos(num10);
        double num13 = num11 * System.Math.Sin(num10);
        // Corrections are evaluated at the uncorrected projected values and subtracted, then the
        // 5e6 offset is restored for krasovski_to_pulkovo23.
        l.setX(num12 - ProjectionConverter.poly_function_xx(num12, num13) + 5.0E+06);
        l.setY(num13 - ProjectionConverter.poly_function_yy(num12, num13) + 5.0E+06);
        return true;
    }
    /// <summary>
    /// Reads no coordinates but D and E, converted from radians to degrees for the height-grid
    /// lookup. z_out is a plus the grid value; e.g. a = 200, grid value 45.3 gives 245.3. Returns
    /// false, with z_out = 0, outside the grid.
    /// </summary>
    private static bool krasovski_to_merkator(GPntGeometry l, double a, out double z_out)
    {
        z_out = 0.0;
        double num;
        if (!ProjectionConverter.myHeightGrid.GetHeight((double)l.GetCoordinateD() * 180.0 / 3.141592653589793, (double)l.GetCoordinateE() * 180.0 / 3.141592653589793, out num))
        {
            return false;
        }
        z_out = a + num;
        return true;
    }
    /// <summary>
    /// Same lookup as krasovski_to_merkator, but subtracts the grid value, so a = 245.3 with grid
    /// value 45.3 gives 200.
    /// </summary>
    private static bool merkator_to_krasovski(GPntGeometry l, double a, out double z_out)
    {
        z_out = 0.0;
        double num;
        if (!ProjectionConverter.myHeightGrid.GetHeight((double)l.GetCoordinateD() * 180.0 / 3.141592653589793, (double)l.GetCoordinateE() * 180.0 / 3.141592653589793, out num))
        {
            return false;
        }
        z_out = a - num;
        return true;
    }
    /// <summary>
    /// Ellipsoid-to-Cartesian conversion with N, the prime-vertical radius, and height F. Example:
    /// at D = 0, N equals the semi-major axis, X = (N + F)·cos E and Z = 0.
    /// </summary>
    private static bool geo_to_cgs_cartesian(GPntGeometry l)
    {
        double num = ProjectionConverter.myEllipsoid.SemiMajorAxis / System.Math.Sqrt(1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared * ProjectionConverter.sqr(System.Math.Sin((double)l.GetCoordinateD())));
        double value = (num + (double)l.GetCoordinateF()) * System.Math.Cos((double)l.GetCoordinateD()) * System.Math.Cos((double)l.GetCoordinateE());
        double value2 = (num + (double)l.GetCoordinateF()) * System.Math.Cos((double)l.GetCoordinateD()) * System.Math.Sin((double)l.GetCoordinateE());
        double value3 = (num * (1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared) + (double)l.GetCoordinateF()) * System.Math.Sin((double)l.GetCoordinateD());
        l.setX(value);
        l.setY(value2);
        l.setZ(new double?(value3));
        return true;
    }
    /// <summary>
    /// Cartesian-to-ellipsoid conversion: longitude in closed form, latitude by fixed-point
    /// iteration, height as a by-product of that iteration.
    /// </summary>
    private static bool cgs_cartesian_to_geo(GPntGeometry l)
    {
        double longitude = System.Math.Atan((double)l.GetCoordinateB() / (double)l.GetCoordinateA());
        double num3 = (double)l.GetCoordinateC() / System.Math.Sqrt(ProjectionConverter.sqr((double)l.GetCoordinateA()) + ProjectionConverter.sqr((double)l.GetCoordinateB()));
        // Starting guess is the latitude for zero height, where Z/p is scaled by 1 + e²/(1 − e²).
        double num = System.Math.Atan(num3 * (1.0 + ProjectionConverter.myEllipsoid.EccentricitySquared / (1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared)));
        for (int num2 = 0; num2 < 10; num2++)
        {
            double num4 = num;
            double num5 = ProjectionConverter.myEllipsoid.SemiMajorAxis / System.Math.Sqrt(1.0 - ProjectionConverter.myEllipsoid.EccentricitySquared * ProjectionConverter.sqr(System.Math.Sin(num)));
            // Height from the current latitude estimate; feeding it into the next latitude couples
            // the two until they settle.
            double num6 = System.Math.Sqrt(ProjectionConverter.sqr((double)l.GetCoordinateA()) + ProjectionConverter.sqr((double)l.GetCoordinateB())) / System.Math.Cos(num) - num5;
            num = System.Math.Atan(num3 / (1.0 - num5 * ProjectionConverter.myEllipsoid.EccentricitySquared / (num5 + num6)));
            // Writes latitude, longitude and height only on convergence below 1e-15; otherwise
            // returns false after ten passes with the point unchanged.
            if (System.Math.Abs(num4 - num) < 1E-15)
            {
                l.setLatitude(num);
                l.setLongitude(longitude);
                l.setHeight(num6);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Seven-parameter linear transform: translation m[0..2], scale m[3], and a small-rotation
    /// matrix whose off-diagonal terms come from m[4], m[5] and m[6]. It overwrites X, Y and Z and
    /// always returns true.
    /// </summary>
    private static bool cgs_cartesian_to_gsk(GPntGeometry l, double[] m)
    {
        double value = m[3] * ((double)l.GetCoordinateA() + m[4] * (double)l.GetCoordinateB() - m[5] * (double)l.GetCoordinateC()) + m[0];
        double value2 = m[3] * (-m[4] * (double)l.GetCoordinateA() + (double)l.GetCoordinateB() + m[6] * (double)l.GetCoordinateC()) + m[1];
        double value3 = m[3] * (m[5] * (double)l.GetCoordinateA() - m[6] * (double)l.GetCoordinateB() + (double)l.GetCoordinateC()) + m[2];
        l.setX(value);
        l.setY(value2);
        l.setZ(new double?(value3));
        return true;
    }
    /// <summary>
    /// Parameter set for the forward chain, applied on the source ellipsoid's Cartesian
    /// coordinates.
    /// </summary>
    private static bool gsk_to_cgs_cartesian(GPntGeometry l)
    {
        double[] array = new double[]
        {
        572.213,
        85.334,
        461.94,
        1.0000035378,
        -2.5444770853020313E-05,
        -7.412761235517482E-06,
        -2.411056801441137E-05
        };
        return ProjectionConverter.cgs_cartesian_to_gsk(l, array);
    }
    /// <summary>
    /// Parameter set for the inverse chain, with the opposite sign on every translation and
    /// rotation term and the scale below 1.
    /// </summary>
    private static bool gsk_to_cgs_cartesian_rev(GPntGeometry l)
    {
        double[] array = new double[]
        {
        -572.203,
        -85.328,
        -461.934,
        0.9999964607,
        2.544460800410483E-05,
        7.412805402043831E-06,
        2.4110352902581064E-05
        };
        return ProjectionConverter.cgs_cartesian_to_gsk(l, array);
    }
    /// <summary>
    /// Parses with myCuliture; on failure it logs the offending text and culture and rethrows, so
    /// one bad field aborts the whole grid load.
    /// </summary>
    private double stod(string l)
    {
        double result;
        try
        {
            result = Convert.ToDouble(l, ProjectionConverter.myCuliture);
        }
        catch (System.Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405700470) + l + CacheDecoder.LookupString(1405700434) + ProjectionConverter.myCuliture?.ToString() + CacheDecoder.LookupString(1405708516), ex, Logger.LogOptions.None);
            throw ex;
        }
        return result;
    }
    /// <summary>
    /// Reads the shift grid in two passes over the same file. The first finds extents and step
    /// sizes; the second fills dx/dy per node. Each line holds y, x, dy, dx in that column order.
    /// </summary>
    private bool read_krasovski_to_pulkovo23()
    {
        ProjectionConverter.myShiftGrid = new ProjectionConverter.ShiftGrid();
        ProjectionConverter.myShiftGrid.Reset();
        GPathName path = this.GetSource().Combine(ProjectionConverter.myShiftDoc);
        StreamReader reader;
        try
        {
            // An unopenable file returns false without throwing; LoadGrids then sets Failed.
            reader = new StreamReader(path.getPath());
        }
        catch (System.Exception ex)
        {
            Console.WriteLine(CacheDecoder.LookupString(1405700286), path, ex.Message);
            return false;
        }
        // num and num2 hold the previous x and y. flag skips step checks on the first line,
        // because no previous point exists yet.
        double num = 0.0;
        double num2 = 0.0;
        bool flag = true;
        char[] separator = new char[]
        {
        ' ',
        '\t'
        };
        using (reader)
        {
            string text;
            while ((text = reader.ReadLine()) != null)
            {
                // Every line must carry at least two fields here and four in the second pass, or
                // the indexing throws.
                string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                double num3 = this.stod(parts[0]);
                double num4 = this.stod(parts[1]);
                // A step mismatch ends the scan early, and the grid is sized from the lines read
                // so far. Later lines then fail SetShift in the second pass.
                if (!flag && !ProjectionConverter.myShiftGrid.AddSample(num4, num3, num, num2))
                {
                    break;
                }
                flag = false;
                num = num4;
                num2 = num3;
            }
            // Needs the extents and steps from the first pass; a zero-sized grid fails the load.
            if (!ProjectionConverter.myShiftGrid.AllocateShifts())
            {
                return false;
            }
            reader.Close();
        }
        // Second pass: every point must fall on a node inside the first pass's extents.
        StreamReader shiftReader;
        try
        {
            shiftReader = new StreamReader(path.getPath());
        }
        catch (System.Exception ex)
        {
            Console.WriteLine(CacheDecoder.LookupString(1405700286), path, ex.Message);
            return false;
        }
        using (shiftReader)
        {
            string text;
            while ((text = shiftReader.ReadLine()) != null)
            {
                string[] parts = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                double y = this.stod(parts[0]);
                double x = this.stod(parts[1]);
                double dy_y = this.stod(parts[2]);
                double dx_x = this.stod(parts[3]);
                if (!ProjectionConverter.myShiftGrid.SetShift(x, y, dx_x, dy_y))
                {
                    return false;
                }
            }
        }
        shiftReader.Close();
        return true;
    }
    /// <summary>
    /// Reads the height grid. A header line gives the count and step sizes, a later line gives the
    /// origin, and each remaining line gives x, y, height.
    /// </summary>
    private bool read_krasovski_to_betell()
    {
        ProjectionConverter.myHeightGrid = new ProjectionConverter.ShiftGrid();
        ProjectionConverter.myHeightGrid.Reset();
        using (FileHandle gridFile = new FileHandle(this.GetSource().Combine(new PathSegment(CacheDecoder.LookupString(1405700345)))))
        {
            if (!gridFile.read(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.AscProcSingle))
            {
                return false;
            }
            char[] separator = new char[]
            {
            ' ',
            '\t'
            };
            // The second line is read and overwritten, so the origin comes from the third line.
            string text = gridFile.readLine();
            string line = gridFile.readLine();
            line = gridFile.readLine();
            string[] array = text.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            // One count sets both extents; the second field is parsed only to validate it.
            int num3 = Convert.ToInt32(array[0], ProjectionConverter.myCuliture);
            Convert.ToInt32(array[1], ProjectionConverter.myCuliture);
            ProjectionConverter.myHeightGrid.StepX = this.stod(array[2]);
            ProjectionConverter.myHeightGrid.StepY = this.stod(array[3]);
            string[] array2 = line.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            ProjectionConverter.myHeightGrid.MinX = this.stod(array2[0]);
            ProjectionConverter.myHeightGrid.MinY = this.stod(array2[1]);
            // Example: count 60, steps 1/60 and origin (20, 45) give maxima (21, 46), and
            // AllocateHeights then makes 61 × 61 nodes.
            ProjectionConverter.myHeightGrid.MaxX = ProjectionConverter.myHeightGrid.MinX + num3 * ProjectionConverter.myHeightGrid.StepX;
            ProjectionConverter.myHeightGrid.MaxY = ProjectionConverter.myHeightGrid.MinY + num3 * ProjectionConverter.myHeightGrid.StepY;
            // A step within 0.0001 of 1/60 is replaced by exactly 1/60, so parsed rounding cannot
            // shift node indices.
            if (ProjectionConverter.DBL_EQ2(ProjectionConverter.myHeightGrid.StepX, 0.016666666666666666, 0.0001))
            {
                ProjectionConverter.myHeightGrid.StepX = 0.016666666666666666;
            }
            // AllocateHeights sizes the grid from the header values; it needs nonzero steps.
            if (!ProjectionConverter.myHeightGrid.AllocateHeights())
            {
                return false;
            }
            string text2;
            // Data lines are placed through SetHeight; a point off the header's extent fails the
            // whole load.
            while ((text2 = gridFile.readLine()) != null)
            {
                string[] arr = text2.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                double dx_x = this.stod(arr[0]);
                double num4 = this.stod(arr[1]);
                double num5 = this.stod(arr[2]);
                if (!ProjectionConverter.myHeightGrid.SetHeight(dx_x, num4, num5))
                {
                    return false;
                }
            }
            gridFile.close();
        }
        return true;
    }
    /// <summary>
    /// Forward chain, run in place on the point. C is saved as the base height. Each step must
    /// succeed, or the method returns false with the point partly transformed.
    /// </summary>
    private bool TransformForward(GPntGeometry l)
    {
        if (!this.HasGeometry())
        {
            return false;
        }
        if (!l.IsFixed())
        {
            return false;
        }
        if (!this.IsInsideBounds(l))
        {
            return false;
        }
        if (!l.HasCoordinateC())
        {
            return false;
        }
        // The Bessel ellipsoid must be active for the unprojection and the first Cartesian
        // conversion.
        ProjectionConverter.set_elipsoid_parameters(ProjectionConverter.ProjectionKind.EllipsoidBessel);
        double rsk = (double)l.GetCoordinateC();
        if (!ProjectionConverter.pulkovo23_to_krasovski(l))
        {
            return false;
        }
        if (!ProjectionConverter.merkator_to_gk(l))
        {
            return false;
        }
        double value;
        // Adds the height-grid value at the unprojected position to the saved C;
        // geo_to_cgs_cartesian needs this as height F.
        if (!ProjectionConverter.krasovski_to_merkator(l, rsk, out value))
        {
            return false;
        }
        l.setHeight(value);
        if (!ProjectionConverter.geo_to_cgs_cartesian(l))
        {
            return false;
        }
        if (!ProjectionConverter.gsk_to_cgs_cartesian(l))
        {
            return false;
        }
        // The switch comes after the seven-parameter step, so only the final conversion back to
        // angles uses WGS.
        ProjectionConverter.set_elipsoid_parameters(ProjectionConverter.ProjectionKind.EllipsoidWGS);
        if (!ProjectionConverter.cgs_cartesian_to_geo(l))
        {
            return false;
        }
        // The grid is queried again at the new angles, and the result replaces the earlier height,
        // both built from the same saved C.
        if (!ProjectionConverter.krasovski_to_merkator(l, rsk, out value))
        {
            return false;
        }
        l.setHeight(value);
        return true;
    }
    /// <summary>
    /// On success returns the transformed point. On failure returns a new Undefined geometry that
    /// carries over only phi and origin.
    /// </summary>
    public bool TransformForward(IPointGeometryView l, out GPntGeometry m)
    {
        GPntGeometry gPntGeometry = l.GetGeometry();
        if (this.TransformForward(gPntGeometry))
        {
            m = gPntGeometry;
            return true;
        }
        GPntGeometry gPntGeometry2 = new GPntGeometry(GPntGeometry.CreationFlags.Undefined);
        gPntGeometry2.setPhi(gPntGeometry.getPhi());
        gPntGeometry2.setOrigin(gPntGeometry.GetOrigin());
        m = gPntGeometry2;
        return false;
    }
    /// <summary>
    /// Inverse chain in place. The point must be complete and have a note. The final Z is the input
    /// height minus the grid value, computed before any coordinate changes.
    /// </summary>
    private bool TransformInverse(GPntGeometry l)
    {
        if (!this.HasGeometry())
        {
            return false;
        }
        if (!l.IsComplete())
        {
            return false;
        }
        if (!l.HasNote())
        {
            return false;
        }
        // WGS is active for the height lookup and first Cartesian conversion; Bessel follows for
        // the rest.
        ProjectionConverter.set_elipsoid_parameters(ProjectionConverter.ProjectionKind.EllipsoidWGS);
        double num;
        if (!ProjectionConverter.merkator_to_krasovski(l, (double)l.GetCoordinateF(), out num))
        {
            return false;
        }
        // Uses the unchanged input height F; the grid-corrected value waits in num until the end.
        if (!ProjectionConverter.geo_to_cgs_cartesian(l))
        {
            return false;
        }
        ProjectionConverter.set_elipsoid_parameters(ProjectionConverter.ProjectionKind.EllipsoidBessel);
        if (!ProjectionConverter.gsk_to_cgs_cartesian_rev(l))
        {
            return false;
        }
        if (!ProjectionConverter.cgs_cartesian_to_geo(l))
        {
            return false;
        }
        if (!ProjectionConverter.gk_to_merkator(l))
        {
            return false;
        }
        if (!ProjectionConverter.krasovski_to_pulkovo23(l))
        {
            return false;
        }
        // Z is set last, after the planar steps have rewritten X and Y.
        l.setZ(new double?(num));
        return true;
    }
    public bool TransformInverse(IPointGeometryView l, out GPntGeometry m)
    {
        GPntGeometry gPntGeometry = l.GetGeometry();
        if (this.TransformInverse(gPntGeometry))
        {
            m = gPntGeometry;
            return true;
        }
        // Failure returns a ZeroData geometry with nothing copied from the input.
        m = new GPntGeometry(GPntGeometry.CreationFlags.ZeroData);
        return false;
    }
    public bool TryGetGeometry(IPointGeometryView l, out GPntGeometry m)
    {
        return this.TransformForward(l, out m);
    }
    public bool TryGetGeometryAlt(IPointGeometryView l, out GPntGeometry m)
    {
        return this.TransformInverse(l, out m);
    }
    /// <summary>
    /// Loads both grids only from the NotStarted state; any other state returns immediately. The
    /// shift grid must load before the height grid, and Ready is set only after both succeed. Any
    /// exception sets Failed.
    /// </summary>
    [System.STAThread]
    public void LoadGrids()
    {
        if (this.GetState() == ProjectionConverter.ProcessState.NotStarted)
        {
            try
            {
                Logger.WriteLog(CacheDecoder.LookupString(1405700289), null);
                this.setStatus(ProjectionConverter.ProcessState.Loading);
                if (!this.read_krasovski_to_pulkovo23())
                {
                    this.setStatus(ProjectionConverter.ProcessState.Failed);
                }
                else
                {
                    if (!this.read_krasovski_to_betell())
                    {
                        this.setStatus(ProjectionConverter.ProcessState.Failed);
                    }
                    else
                    {
                        this.setStatus(ProjectionConverter.ProcessState.Ready);
                        Logger.WriteLog(CacheDecoder.LookupString(1405700133), null);
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.setStatus(ProjectionConverter.ProcessState.Failed);
                Logger.Log(CacheDecoder.LookupString(1405700110), ex, Logger.LogOptions.None);
            }
        }
    }
    /// <summary>
    /// Starts LoadGrids on a new STA thread and returns before loading ends, so callers watch
    /// GetState or HasGeometry. Returns true while Loading and false once Failed; from Ready the
    /// thread starts but does nothing.
    /// </summary>
    [System.STAThread]
    public bool StartLoading()
    {
        if (this.GetState() == ProjectionConverter.ProcessState.Loading)
        {
            return true;
        }
        if (this.GetState() == ProjectionConverter.ProcessState.Failed)
        {
            return false;
        }
        Thread thread = new Thread(new ThreadStart(this.LoadGrids));
        thread.Name = CacheDecoder.LookupString(1405700219);
        thread.SetApartmentState(ApartmentState.STA);
        Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405700180), thread.Name), null);
        thread.Start();
        return true;
    }
    /// <summary>
    /// Loading lifecycle: NotStarted, then Loading, then Ready or Failed. Nothing in this class
    /// moves the state back out of Failed.
    /// </summary>
    public enum ProcessState
    {
        NotStarted = 0,
        Ready = 1,
        Loading = 2,
        Failed = 3
    }
    private enum ProjectionKind
    {
        EllipsoidBessel = 0,
        EllipsoidWGS = 1
    }
    /// <summary>
    /// Semi-major axis, eccentricity and its square; only set_elipsoid_parameters writes them.
    /// </summary>
    private sealed class EllipsoidParams
    {
        public double SemiMajorAxis;
        public double EccentricityE;
        public double EccentricitySquared;
    }
    /// <summary>
    /// Regular grid over x/y holding either dx/dy shifts or heights, indexed by the nearest node
    /// and read through a 6×6 interpolation window.
    /// </summary>
    private sealed class ShiftGrid
    {
        public double MinX;
        public double MaxX;
        public double MinY;
        public double MaxY;
        public double StepX;
        public double StepY;
        private double[] shiftX;
        private double[] shiftY;
        private double[] heights;
        private int nx;
        private int ny;
        public ShiftGrid()
        {
            this.shiftX = null;
            this.shiftY = null;
            this.heights = null;
        }
        /// <summary>
        /// Minima start huge and maxima tiny, so the first AddSample replaces both; zero steps mean
        /// no step has been seen yet.
        /// </summary>
        public void Reset()
        {
            this.MinX = 1E+16;
            this.MinY = 1E+16;
            this.MaxX = -1E+16;
            this.MaxY = -1E+16;
            this.StepX = (this.StepY = 0.0);
            this.nx = (this.ny = 0);
        }
        /// <summary>
        /// The first nonzero change in x (or y) fixes the step. Every later change must be near a
        /// multiple of that step within 0.0001, as judged by MathUtil, or this returns false.
        /// Extents grow to include each sample.
        /// </summary>
        public bool AddSample(double x, double y, double previousX, double previousY)
        {
            if (x != previousX)
            {
                if (this.StepX == 0.0)
                {
                    this.StepX = x - previousX;
                }
                else
                {
                    if (!MathUtil.IsWithinTolerance(MathUtil.ModuloNearest(x - previousX, this.StepX), 0.0, 0.0001))
                    {
                        return false;
                    }
                }
            }
            if (y != previousY)
            {
                if (this.StepY == 0.0)
                {
                    this.StepY = y - previousY;
                }
                else
                {
                    if (!MathUtil.IsWithinTolerance(MathUtil.ModuloNearest(y - previousY, this.StepY), 0.0, 0.0001))
                    {
                        return false;
                    }
                }
            }
            if (x < this.MinX)
            {
                this.MinX = x;
            }
            if (x > this.MaxX)
            {
                this.MaxX = x;
            }
            if (y < this.MinY)
            {
                this.MinY = y;
            }
            if (y > this.MaxY)
            {
                this.MaxY = y;
            }
            return true;
        }
        /// <summary>
        /// Rounds to the nearest node. Example: MinX 0, StepX 1000 and x 2600 give ix = (int)(2.6 +
        /// 0.5) = 3. Outside the extents or the allocated counts, it returns false with indices
        /// zero.
        /// </summary>
        private bool getElementNumbers(double x, double y, out int ix, out int iy)
        {
            ix = (iy = 0);
            if (x < this.MinX || x > this.MaxX)
            {
                return false;
            }
            if (y < this.MinY || y > this.MaxY)
            {
                return false;
            }
            ix = (int)((x - this.MinX) / this.StepX + 0.5);
            iy = (int)((y - this.MinY) / this.StepY + 0.5);
            return ix >= 0 && ix < this.nx && iy >= 0 && iy < this.ny;
        }
        /// <summary>
        /// Nodes are stored column by column: all ny y-values for one x, then the next x.
        /// </summary>
        private int getElementNumber(int ix, int iy)
        {
            return ix * this.ny + iy;
        }
        public bool SetShift(double x, double y, double dx, double dy)
        {
            int num;
            int num2;
            if (!this.getElementNumbers(x, y, out num, out num2))
            {
                return false;
            }
            this.shiftX[this.getElementNumber(num, num2)] = dx;
            this.shiftY[this.getElementNumber(num, num2)] = dy;
            return true;
        }
        public bool SetHeight(double x, double y, double z)
        {
            int num;
            int num2;
            if (!this.getElementNumbers(x, y, out num, out num2))
            {
                return false;
            }
            this.heights[this.getElementNumber(num, num2)] = z;
            return true;
        }
        /// <summary>
        /// Node count per axis is the rounded span over step plus one. Example: span 10000 with
        /// step 1000 gives 11; a zero product fails.
        /// </summary>
        public bool AllocateShifts()
        {
            this.nx = (int)((this.MaxX - this.MinX) / this.StepX + 0.5) + 1;
            this.ny = (int)((this.MaxY - this.MinY) / this.StepY + 0.5) + 1;
            if (this.nx * this.ny == 0)
            {
                return false;
            }
            this.shiftX = new double[this.nx * this.ny];
            this.shiftY = new double[this.nx * this.ny];
            return true;
        }
        /// <summary>
        /// Same sizing as AllocateShifts, but only the height array is created.
        /// </summary>
        public bool AllocateHeights()
        {
            this.nx = (int)((this.MaxX - this.MinX) / this.StepX + 0.5) + 1;
            this.ny = (int)((this.MaxY - this.MinY) / this.StepY + 0.5) + 1;
            if (this.nx * this.ny == 0)
            {
                return false;
            }
            this.heights = new double[this.nx * this.ny];
            return true;
        }
        /// <summary>
        /// Interpolates each of the six x-rows along y, then interpolates those six results along
        /// x, with the window's third node, index 2, at (x0, y0).
        /// </summary>
        private bool interpolate_2D(double x, double y, double x0, double y0, double[,] b, out double result)
        {
            double num = this.StepX;
            double num2 = this.StepY;
            double[] array = new double[6];
            double[] array2 = new double[6];
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    array[j] = b[i, j];
                }
                ProjectionConverter.ShiftGrid.interpolate_1D(y, y0, num2, array, out array2[i]);
            }
            ProjectionConverter.ShiftGrid.interpolate_1D(x, x0, num, array2, out result);
            return true;
        }
        /// <summary>
        /// Six-point Gauss forward interpolation. With p = (x − x0)/dx0 and x0 at index 2, terms
        /// use difference orders one to five with weights p, p(p−1)/2!, (p+1)p(p−1)/3!, and so on.
        /// </summary>
        private static bool interpolate_1D(double x_innew, double x0, double dx0, double[] data, out double data_new)
        {
            double[] array = new double[6];
            for (int i = 0; i < 6; i++)
            {
                array[i] = data[i];
            }
            // Index 2 is the window's anchor node, so the interpolation starts from data[2].
            int num = 2;
            double num2 = (x_innew - x0) / dx0;
            double num3 = 1.0;
            double num4 = num2;
            int num5 = -1;
            int num6 = num;
            data_new = data[num6];
            for (int i = 0; i < 5; i++)
            {
                // The difference index follows 2, 1, 1, 0, 0, which keeps each difference centred
                // on the anchor as its order rises.
                num6 = num6 - 1 + (i + 1) % 2;
                if (num6 < 0 || num6 >= 6 - i)
                {
                    return true;
                }
                for (int j = 0; j < 6 - i - 1; j++)
                {
                    // Replaces the array with its next-order differences in place; each pass
                    // leaves one fewer valid entry.
                    array[j] = array[j + 1] - array[j];
                }
                // Shifts the weight's factor alternately to p−1, p+1, p−2, p+2, matching the
                // zig-zag difference indices.
                num4 -= i * (double)num5;
                num5 = -num5;
                num3 *= num4 / (i + 1);
                data_new += num3 * array[num6];
            }
            return true;
        }
        /// <summary>
        /// Snaps the point down to a node, takes the 6×6 block starting two steps earlier and
        /// interpolates dy and then dx. Returns false when any block node is off the grid.
        /// </summary>
        public bool GetShift(double x, double y, out double dx, out double dy)
        {
            dx = (dy = 0.0);
            // Truncates after adding 0.01 step, so values a hair below a node snap onto it.
            // Example: step 1000, x 12345 gives 12000.
            double num = (long)(x / this.StepX + 0.01) * this.StepX;
            double num2 = (long)(y / this.StepY + 0.01) * this.StepY;
            int num3;
            int num4;
            if (!this.getElementNumbers(num - 2.0 * this.StepX, num2 - 2.0 * this.StepY, out num3, out num4))
            {
                return false;
            }
            double[,] array = new double[6, 6];
            double[,] array2 = new double[6, 6];
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    int element = this.getElementNumber(num3 + i, num4 + j);
                    // Guards the array bounds and the y count; the product index alone would let a
                    // y overrun wrap into the next column.
                    if (element >= this.shiftX.Length || num4 + j >= this.ny)
                    {
                        return false;
                    }
                    array[i, j] = this.shiftX[element];
                    array2[i, j] = this.shiftY[element];
                }
            }
            // dy is computed before dx; on failure both outputs stay zero.
            if (!this.interpolate_2D(x, y, num, num2, array2, out dy))
            {
                return false;
            }
            return this.interpolate_2D(x, y, num, num2, array, out dx);
        }
        /// <summary>
        /// Same window and interpolation as GetShift, applied to the height array.
        /// </summary>
        public bool GetHeight(double x, double y, out double z)
        {
            z = 0.0;
            double num = (long)(x / this.StepX + 0.01) * this.StepX;
            double num2 = (long)(y / this.StepY + 0.01) * this.StepY;
            int num3;
            int num4;
            if (!this.getElementNumbers(num - 2.0 * this.StepX, num2 - 2.0 * this.StepY, out num3, out num4))
            {
                return false;
            }
            double[,] array = new double[6, 6];
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    int element = this.getElementNumber(num3 + i, num4 + j);
                    if (element >= this.heights.Length || num4 + j >= this.ny)
                    {
                        return false;
                    }
                    array[i, j] = this.heights[element];
                }
            }
            return this.interpolate_2D(x, y, num, num2, array, out z);
        }
    }
}
