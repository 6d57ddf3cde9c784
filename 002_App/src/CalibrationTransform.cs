using System;
using System.Globalization;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// Plane transformation fitted by least squares onto pairs of identical points. Each pair in points
/// holds the point in the target system (Point()) and the same point in the source system
/// (ReferencePoint); after Calculate its DifferencePoint holds the residual, target minus
/// transformed source, and MeasuredPoint the transformed source.
/// The kind fixes the parameters: XF_IDENT turns and shifts (scale 1), XF_ISOTROPIC adds one scale,
/// XF_ANISOTROPIC one scale a source axis, XF_AFFINITY is the general affine map, XF_USER keeps the
/// parameters loaded from a key file.
/// X = A0 + A1 x + A2 y, Y = B0 + B1 x + B2 y.
/// </summary>
public sealed class CalibrationTransform
{
    /// <summary>
    /// Options of the last fit: which parts its report shows.
    /// </summary>
    internal sealed class FitResult
    {
        internal ElementFlags Flags;
        internal int Count;
        internal double Rotation;
        internal double ScaleX = 1d;
        internal double ScaleY = 1d;
        internal double StandardError;
    }

    private enum ReportField : int
    {
        PntId = 0,
        DiffX = 1,
        DiffY = 2,
        DiffXY = 3,
    }

    private enum ParameterField : int
    {
        ShiftX = 0,
        ShiftY = 1,
        Rotation = 2,
        ScaleX = 3,
        ScaleY = 4,
        StandardError = 5,
        Count = 6,
    }

    internal TransformKind transformKind = TransformKind.XF_ISOTROPIC;
    internal ItemCollection3 points = new ItemCollection3();
    internal FitResult fitResult = new FitResult();

    /// <summary>
    /// Who made the transformation (name, code, note), shown and edited on the details page of the
    /// transformation window (ZoneSelector).
    /// </summary>
    internal string operatorName;
    internal string operatorCode;
    internal string operatorNote;

    /// <summary>
    /// NoProtocol keeps the fit out of the report (the write methods then write nothing).
    /// </summary>
    internal CalcOptions options;

    /// <summary>
    /// Centroid of the target points of the last fit and the largest distance of a used target
    /// point from it: points farther out are extrapolated (ValidationRules.ValidateDistanceRule).
    /// </summary>
    internal bool hasCentroid;
    internal GPntGeometry centroid;
    internal double searchRadius;

    private double a0;
    private double a1 = 1d;
    private double a2;
    private double b0;
    private double b1;
    private double b2 = 1d;
    private bool isValid;
    private ProjectionTaskBase.DisplayFlags displayFlags;

    public CalibrationTransform()
    {
    }

    public bool IsTransformValid()
    {
        return isValid;
    }

    public void SetValidity(bool value)
    {
        isValid = value;
    }

    public ProjectionTaskBase.DisplayFlags GetDisplayFlags()
    {
        return displayFlags;
    }

    public void SetDisplayFlags(ProjectionTaskBase.DisplayFlags value)
    {
        displayFlags = value;
    }

    public int GetPointCount()
    {
        return points.GetCount();
    }

    /// <summary>
    /// The target-system point of pair i (the measured point of an offset tool).
    /// </summary>
    public GPoint GetMeasuredPoint(int i)
    {
        return points[i].Point();
    }

    /// <summary>
    /// The source-system point of pair i (its offsets along and across the base line).
    /// </summary>
    public GPoint GetOffsetPoint(int i)
    {
        return points[i].ReferencePoint;
    }

    /// <summary>
    /// True when the measured points of the first two pairs carry heights, the two from which a
    /// height is interpolated along the offsets (OffsetPointTool.InterpolatePoint).
    /// </summary>
    public bool HasHeights
    {
        get
        {
            return points.GetCount() >= 2 && GetMeasuredPoint(0).HasCoordinateC() && GetMeasuredPoint(1).HasCoordinateC();
        }
    }

    /// <summary>
    /// Fewest used pairs that fix the parameters of a kind; 0 for a kind that is not fitted.
    /// </summary>
    internal static int GetMinimumPairs(TransformKind kind)
    {
        switch (kind)
        {
            case TransformKind.XF_IDENT:
            case TransformKind.XF_ISOTROPIC:
                return 2;
            case TransformKind.XF_ANISOTROPIC:
            case TransformKind.XF_AFFINITY:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Number of parameters of a kind: the redundancy of a fit is twice the pairs less this.
    /// </summary>
    private static int GetParameterCount(TransformKind kind)
    {
        switch (kind)
        {
            case TransformKind.XF_IDENT:
                return 3;
            case TransformKind.XF_ISOTROPIC:
                return 4;
            case TransformKind.XF_ANISOTROPIC:
                return 5;
            case TransformKind.XF_AFFINITY:
                return 6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// A user transform is always ready; a fitted kind needs its fewest pairs.
    /// </summary>
    public bool CanCalculate()
    {
        if (transformKind == TransformKind.XF_USER)
        {
            return true;
        }
        int minimum = GetMinimumPairs(transformKind);
        return minimum > 0 && points.CountEnabled() >= minimum;
    }

    public void ClearPoints()
    {
        points.ClearEntries();
        hasCentroid = false;
        SetValidity(false);
    }

    /// <summary>
    /// Adds the pair point (target system) / reference (source system), or replaces the pair that
    /// holds a point of the same id. Returns the index of the pair.
    /// </summary>
    public int UpsertPoint(GPoint point, GPoint reference, int index)
    {
        int existing = points.FindIndex(point.PntId(), 0);
        if (existing >= 0)
        {
            points[existing].SetPoint(point);
            points[existing].ReferencePoint = reference;
            return existing;
        }
        PositionErrorInfo pair = new PositionErrorInfo();
        pair.SetPoint(point);
        pair.ReferencePoint = reference;
        points.InsertEntry(pair, index);
        return index < 0 || index >= points.GetCount() ? points.GetCount() - 1 : index;
    }

    /// <summary>
    /// Fits the parameters onto the used pairs (a user transform keeps its own), then fills the
    /// residuals of every pair. False when the pairs are too few or their source points coincide.
    /// </summary>
    public bool Calculate(IDocumentHost host)
    {
        SetValidity(false);
        hasCentroid = false;
        if (transformKind != TransformKind.XF_USER)
        {
            if (!CanCalculate() || !Fit())
            {
                return false;
            }
        }
        SetValidity(true);
        ComputeResiduals();
        return true;
    }

    private bool Fit()
    {
        int count = 0;
        double xs = 0d, ys = 0d, tx = 0d, ty = 0d;
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null || !pair.AllVisible)
            {
                continue;
            }
            xs += pair.ReferencePoint.GetXValue();
            ys += pair.ReferencePoint.GetYValue();
            tx += pair.Point().GetXValue();
            ty += pair.Point().GetYValue();
            count++;
        }
        xs /= count;
        ys /= count;
        tx /= count;
        ty /= count;

        // Sums over the centred coordinates: d* of the source, D* of the target.
        double sxx = 0d, syy = 0d, sxy = 0d;
        double sxX = 0d, syY = 0d, sxY = 0d, syX = 0d;
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null || !pair.AllVisible)
            {
                continue;
            }
            double dx = pair.ReferencePoint.GetXValue() - xs;
            double dy = pair.ReferencePoint.GetYValue() - ys;
            double dX = pair.Point().GetXValue() - tx;
            double dY = pair.Point().GetYValue() - ty;
            sxx += dx * dx;
            syy += dy * dy;
            sxy += dx * dy;
            sxX += dx * dX;
            syY += dy * dY;
            sxY += dx * dY;
            syX += dy * dX;
        }
        if (sxx + syy < 1e-12)
        {
            return false;
        }

        double rotation;
        double scaleX = 1d;
        double scaleY = 1d;
        switch (transformKind)
        {
            case TransformKind.XF_IDENT:
                rotation = Math.Atan2(sxY - syX, sxX + syY);
                a1 = Math.Cos(rotation);
                a2 = -Math.Sin(rotation);
                b1 = Math.Sin(rotation);
                b2 = Math.Cos(rotation);
                break;
            case TransformKind.XF_ISOTROPIC:
            {
                double a = (sxX + syY) / (sxx + syy);
                double b = (sxY - syX) / (sxx + syy);
                a1 = a;
                a2 = -b;
                b1 = b;
                b2 = a;
                rotation = Math.Atan2(b, a);
                scaleX = scaleY = Math.Sqrt(a * a + b * b);
                break;
            }
            case TransformKind.XF_ANISOTROPIC:
            {
                if (sxx < 1e-12 || syy < 1e-12)
                {
                    return false;
                }
                // Turn and the two scales are fitted in turn: for a fixed turn the scales are
                // linear, for fixed scales the turn is the one of the rigid fit.
                rotation = Math.Atan2(sxY - syX, sxX + syY);
                for (int iteration = 0; iteration < 100; iteration++)
                {
                    double cos = Math.Cos(rotation);
                    double sin = Math.Sin(rotation);
                    scaleX = (cos * sxX + sin * sxY) / sxx;
                    scaleY = (-sin * syX + cos * syY) / syy;
                    double next = Math.Atan2(scaleX * sxY - scaleY * syX, scaleX * sxX + scaleY * syY);
                    bool done = Math.Abs(next - rotation) < 1e-13;
                    rotation = next;
                    if (done)
                    {
                        break;
                    }
                }
                a1 = scaleX * Math.Cos(rotation);
                a2 = -scaleY * Math.Sin(rotation);
                b1 = scaleX * Math.Sin(rotation);
                b2 = scaleY * Math.Cos(rotation);
                break;
            }
            case TransformKind.XF_AFFINITY:
            {
                double det = sxx * syy - sxy * sxy;
                if (Math.Abs(det) < 1e-12)
                {
                    return false;
                }
                a1 = (sxX * syy - syX * sxy) / det;
                a2 = (syX * sxx - sxX * sxy) / det;
                b1 = (sxY * syy - syY * sxy) / det;
                b2 = (syY * sxx - sxY * sxy) / det;
                rotation = Math.Atan2(b1, a1);
                scaleX = Math.Sqrt(a1 * a1 + b1 * b1);
                scaleY = Math.Sqrt(a2 * a2 + b2 * b2);
                break;
            }
            default:
                return false;
        }
        a0 = tx - a1 * xs - a2 * ys;
        b0 = ty - b1 * xs - b2 * ys;

        fitResult.Count = count;
        fitResult.Rotation = rotation;
        fitResult.ScaleX = scaleX;
        fitResult.ScaleY = scaleY;

        GPoint centre = new GPoint(GDataObject.CreationOptions.None);
        centre.SetXValue(tx);
        centre.SetYValue(ty);
        centroid = centre.GetPrimaryGeometry();
        searchRadius = 0d;
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null || !pair.AllVisible)
            {
                continue;
            }
            double distance = Math.Sqrt(Square(pair.Point().GetXValue() - tx) + Square(pair.Point().GetYValue() - ty));
            if (distance > searchRadius)
            {
                searchRadius = distance;
            }
        }
        hasCentroid = true;
        return true;
    }

    /// <summary>
    /// Residuals of every pair, used or not; the standard error comes from the used ones.
    /// </summary>
    private void ComputeResiduals()
    {
        double sum = 0d;
        int used = 0;
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null)
            {
                continue;
            }
            double x = pair.ReferencePoint.GetXValue();
            double y = pair.ReferencePoint.GetYValue();
            double X = a0 + a1 * x + a2 * y;
            double Y = b0 + b1 * x + b2 * y;
            pair.MeasuredPoint = pair.Point().GetTypedItem();
            pair.MeasuredPoint.SetXValue(X);
            pair.MeasuredPoint.SetYValue(Y);
            pair.DifferencePoint = new GPoint(GDataObject.CreationOptions.None);
            pair.DifferencePoint.SetXValue(pair.Point().GetXValue() - X);
            pair.DifferencePoint.SetYValue(pair.Point().GetYValue() - Y);
            if (pair.AllVisible)
            {
                sum += Square(pair.Point().GetXValue() - X) + Square(pair.Point().GetYValue() - Y);
                used++;
            }
        }
        int redundancy = 2 * used - GetParameterCount(transformKind);
        fitResult.StandardError = redundancy > 0 ? Math.Sqrt(sum / redundancy) : 0d;
    }

    /// <summary>
    /// The point carried into the target system, or, with AVLB_XP_ABPREC_SMALLUEXP, back into the
    /// source system. Its height and other data are those of the given point. Null when the
    /// transform is not valid or cannot be inverted.
    /// </summary>
    public GPoint TransformPoint(IFullPointRecord point, CalcOptions options)
    {
        GPoint result;
        if (!TransformPoint(point, out result, options))
        {
            return null;
        }
        return result;
    }

    public bool TransformPoint(IFullPointRecord point, out GPoint result, CalcOptions options)
    {
        result = null;
        if (!IsTransformValid() || point == null)
        {
            return false;
        }
        double x = (double)point.GetCoordinateA();
        double y = (double)point.GetCoordinateB();
        double X;
        double Y;
        if ((options & CalcOptions.AVLB_XP_ABPREC_SMALLUEXP) != 0)
        {
            double det = a1 * b2 - a2 * b1;
            if (Math.Abs(det) < 1e-15)
            {
                return false;
            }
            X = (b2 * (x - a0) - a2 * (y - b0)) / det;
            Y = (-b1 * (x - a0) + a1 * (y - b0)) / det;
        }
        else
        {
            X = a0 + a1 * x + a2 * y;
            Y = b0 + b1 * x + b2 * y;
        }
        GPoint source = point as GPoint;
        result = source != null ? source.GetTypedItem() : new GPoint(GDataObject.CreationOptions.None);
        if (source == null && point.GetCoordinateC().HasValue())
        {
            result.SetZValue((double)point.GetCoordinateC());
        }
        result.SetXValue(X);
        result.SetYValue(Y);
        return true;
    }

    /// <summary>
    /// Pairs the points of the two sources that have the same id: source gives the source system,
    /// target the target system. Pairs already listed are replaced.
    /// </summary>
    public int MergeSources(GDataSource target, GDataSource source)
    {
        if (target == null || source == null)
        {
            return 0;
        }
        int count = 0;
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (cursor.SkipForward())
        {
            GPoint reference = cursor.GetFullRecord() as GPoint;
            if (reference == null)
            {
                continue;
            }
            GPoint point = target.FindPoint(reference.PntId(), DrawFlags.None);
            if (point == null)
            {
                continue;
            }
            UpsertPoint(point.GetTypedItem(), reference.GetTypedItem(), -1);
            count++;
        }
        SetValidity(false);
        return count;
    }

    internal static TransformKind ParseTransformKind(string text)
    {
        TransformKind kind;
        if (!string.IsNullOrWhiteSpace(text) && Enum.TryParse(text.Trim(), true, out kind) && Enum.IsDefined(typeof(TransformKind), kind))
        {
            return kind;
        }
        return TransformKind.XF_NONE;
    }

    internal static string FormatTransformKind(TransformKind kind)
    {
        return kind.ToString();
    }

    /// <summary>
    /// Reads a key of a transform: its kind and its six parameters A0 A1 A2 B0 B1 B2, as
    /// "name value" lines. A key with all six parameters makes the
    /// transform valid.
    /// </summary>
    public bool LoadFile(GPathName path)
    {
        string file = path.ToString();
        if (!File.Exists(file))
        {
            return false;
        }
        double[] values = new double[6];
        bool[] found = new bool[6];
        string[] names = { "A0", "A1", "A2", "B0", "B1", "B2" };
        foreach (string line in File.ReadAllLines(file))
        {
            string[] parts = line.Split(new char[] { ' ', '\t', '=' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                continue;
            }
            if (string.Equals(parts[0], "KIND", StringComparison.OrdinalIgnoreCase))
            {
                transformKind = ParseTransformKind(parts[1]);
                continue;
            }
            int index = Array.FindIndex(names, n => string.Equals(n, parts[0], StringComparison.OrdinalIgnoreCase));
            double value;
            if (index >= 0 && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                values[index] = value;
                found[index] = true;
            }
        }
        if (Array.IndexOf(found, false) >= 0)
        {
            SetValidity(false);
            return false;
        }
        a0 = values[0];
        a1 = values[1];
        a2 = values[2];
        b0 = values[3];
        b1 = values[4];
        b2 = values[5];
        SetValidity(true);
        return true;
    }

    /// <summary>
    /// Table of the pairs with their residuals, when the fit asks to show residuals.
    /// </summary>
    public void WritePointTable(PointRecorder recorder)
    {
        if ((options & CalcOptions.NoProtocol) != 0 || (fitResult.Flags & ElementFlags.ShowResiduals) == 0 || !IsTransformValid())
        {
            return;
        }
        recorder.SetFieldKind(ReportField.PntId, ColumnKind.PntId, null);
        recorder.SetFieldKind(ReportField.DiffX, ColumnKind.CoordDiff_X, null);
        recorder.SetFieldKind(ReportField.DiffY, ColumnKind.CoordDiff_Y, null);
        recorder.SetFieldKind(ReportField.DiffXY, ColumnKind.DistanceError, null);
        recorder.WriteRecords(ActionMode.Report);
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null)
            {
                continue;
            }
            recorder.SetValue(ReportField.PntId, pair.Point().PntId());
            recorder.SetValue(ReportField.DiffX, pair.DifferencePoint.GetCoordinateA());
            recorder.SetValue(ReportField.DiffY, pair.DifferencePoint.GetCoordinateB());
            recorder.SetValue(ReportField.DiffXY, pair.CalculateDistanceError());
            recorder.FlushRecords(null);
        }
        recorder.WriteTrailer(ActionMode.Report);
    }

    /// <summary>
    /// The parameters of the transform, when the fit asks to show them.
    /// </summary>
    public void WriteLabels(PointRecorder recorder)
    {
        if ((options & CalcOptions.NoProtocol) != 0 || (fitResult.Flags & ElementFlags.ShowParameters) == 0 || !IsTransformValid())
        {
            return;
        }
        recorder.SetFieldKind(ParameterField.ShiftX, ColumnKind.Coord_X, null);
        recorder.SetFieldKind(ParameterField.ShiftY, ColumnKind.Coord_Y, null);
        recorder.SetFieldKind(ParameterField.Rotation, ColumnKind.Angle, null);
        recorder.SetFieldKind(ParameterField.ScaleX, ColumnKind.Float, null);
        recorder.SetFieldKind(ParameterField.ScaleY, ColumnKind.Float, null);
        recorder.WriteRecords(ActionMode.Report);
        recorder.SetValue(ParameterField.ShiftX, new GCoordinate(GCoordinate.CoordinateType.TypeX, a0));
        recorder.SetValue(ParameterField.ShiftY, new GCoordinate(GCoordinate.CoordinateType.TypeY, b0));
        recorder.SetValue(ParameterField.Rotation, (GAngle)fitResult.Rotation);
        recorder.SetValue(ParameterField.ScaleX, fitResult.ScaleX);
        recorder.SetValue(ParameterField.ScaleY, fitResult.ScaleY);
        recorder.FlushRecords(null);
        recorder.WriteTrailer(ActionMode.Report);
    }

    /// <summary>
    /// Writes the standard error and the number of used pairs (unless NoProtocol), and checks every
    /// used pair against the tolerance of its point's precision. False when a residual is out of
    /// tolerance.
    /// </summary>
    public bool WriteResultsAndValidate(PointRecorder recorder)
    {
        if (!IsTransformValid())
        {
            return false;
        }
        bool valid = true;
        if ((options & CalcOptions.NoProtocol) == 0)
        {
            recorder.SetFieldKind(ParameterField.StandardError, ColumnKind.Distance, null);
            recorder.SetFieldKind(ParameterField.Count, ColumnKind.Integer, null);
            recorder.WriteRecords(ActionMode.Report);
            recorder.SetValue(ParameterField.StandardError, (GDistance)fitResult.StandardError);
            recorder.SetValue(ParameterField.Count, fitResult.Count);
            recorder.FlushRecords(null);
            recorder.WriteTrailer(ActionMode.Report);
        }
        for (int i = 0; i < points.GetCount(); i++)
        {
            PositionErrorInfo pair = points[i];
            if (pair == null || !pair.AllVisible)
            {
                continue;
            }
            if ((double)pair.CalculateDistanceError() > ValidationRules.GetPrecisionTolerance(pair.Point().GetPrecision()))
            {
                valid = false;
            }
        }
        return valid;
    }

    private static double Square(double value)
    {
        return value * value;
    }
}
