/*
 * Planar survey geometry, carried out in the A/B coordinate plane: bearings, distances, areas,
 * projections, line and circle intersections, circumcircles, and reductions of GMeasData between
 * horizontal distance, slope distance and zenith angle. Bearing and Distance are the building
 * blocks. TryIntersectLines does the line work for ClassifyCoincidence, TryCircumcenter and
 * TryLocateArcPoint. Failure comes back as false, a default value or a non-Solved CalcResult.
 * Messages appear only when CalcOptions.ShowErrors is set or when DrawingElement.ShouldRender
 * returns false. Results are written into GPoint objects that the caller supplies. Several
 * intersection routines end with a ToleranceConstraint check on the intersection angle and a
 * CalcTaskChecks check.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Collections.Generic;
using System.Linq;

static partial class GeometryOps
{
    /// <summary>
    /// Returns the turn from iAngle1 to iAngle2 as their difference, normalized through
    /// GAngle.Normalize so that the result does not depend on how often either angle wrapped.
    /// </summary>
    internal static GAngle DeltaAngle(GAngle iAngle1, GAngle iAngle2)
    {
        return (iAngle2 - iAngle1).Normalize();
    }

    /// <summary>
    /// Bearing in radians, measured from the +A axis toward +B. Atan of |dy/dx| gives the base
    /// angle, and the signs of dx and dy then pick the quadrant. Coincident points give the default
    /// (undefined) angle instead of a value.
    /// </summary>
    internal static GAngle Bearing(IPointGeometryView from, IPointGeometryView to, CalcOptions options)
    {
        double dx = (double)to.GetCoordinateA() - (double)from.GetCoordinateA(), dy = (double)to.GetCoordinateB() - (double)from.GetCoordinateB();
        // When the points coincide within 1e-8 no direction exists. The error is shown only when
        // ShowErrors is set; otherwise the caller has to test IsDefined on the result.
        if (MathUtil.IsWithinTolerance(Math.Sqrt(dx * dx + dy * dy), 0d, 1e-08))
        {
            if ((options & CalcOptions.ShowErrors) != 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString011(), null, null, MessageOptions.None);
            }

            return default(GAngle);
        }

        double angle;
        // Points that differ only in B lie on the B axis, so the angle is π/2 when dy is positive
        // and 3π/2 when it is negative. This case must be handled here because the general branch
        // divides by dx.
        if (MathUtil.IsWithinTolerance(dx, 0d, 1E-08))
        {
            if (MathUtil.IsWithinTolerance(dy, 0d, 1E-08))
            {
                return default(GAngle);
            }

            if (dy > 0d)
            {
                angle = Math.PI / 2d;
            }
            else
            {
                angle = 4.7123889803846897;
            }
        }
        else if (MathUtil.IsWithinTolerance(dy, 0d, 1E-08))
        {
            if (dx > 0d)
            {
                angle = 0d;
            }
            else
            {
                angle = Math.PI;
            }
        }
        else
        {
            // Worked example: dx=-1, dy=1 gives a base angle of π/4, which becomes π-π/4 = 3π/4.
            // With dx=-1, dy=-1 the result is 5π/4, and with dx=1, dy=-1 it is 7π/4.
            angle = Math.Atan(Math.Abs(dy / dx));
            if (dx < 0d && dy > 0d)
            {
                angle = 3.141592653589793 - angle;
            }
            else if (dx < 0d && dy < 0d)
            {
                angle += 3.141592653589793;
            }
            else if (dx > 0d && dy < 0d)
            {
                angle = 6.2831853071795862 - angle;
            }
        }

        return GAngle.Normalize((GAngle)angle);
    }

    /// <summary>
    /// Tests the record distance with IsSignificant before computing anything. If that test fails
    /// and ShowErrors is set, the message names both point ids in compact format. Otherwise it
    /// delegates to the view overload through GetExtendedD.
    /// </summary>
    internal static GAngle Bearing(IFullPointRecord from, IFullPointRecord to, CalcOptions options)
    {
        if (Distance(from, to).IsSignificant())
        {
            return Bearing(from.GetExtendedD(), to.GetExtendedD(), options);
        }
        if ((options & CalcOptions.ShowErrors) != 0)
        {
            String text1 = GeometryFactory.GetFormatter().Format(from.GetId(), ValueFormatter.FormatOptions.Compact);
            String text2 = GeometryFactory.GetFormatter().Format(to.GetId(), ValueFormatter.FormatOptions.Compact);
            String text = String.Format(LocalizedStrings.ResourceString012(), text1, text2);
            AppHost.ShowErrorMessage(LogLevel3.Error, text, null, null, MessageOptions.None);
        }
        return default(GAngle);
    }

    /// <summary>
    /// Unlike Bearing on records, this skips the distance pre-check and goes straight to the view
    /// overload. For coincident points it shows that overload's generic message and returns false.
    /// </summary>
    internal static bool TryBearing(IFullPointRecord from, IFullPointRecord to, out GAngle bearing, CalcOptions options)
    {
        bearing = Bearing(from.GetExtendedD(), to.GetExtendedD(), options);

        return bearing.IsDefined();
    }

    /// <summary>
    /// Plain Euclidean distance in the A/B plane. The C coordinate is ignored; Distance3D adds it.
    /// </summary>
    internal static GDistance Distance(IPointGeometryView from, IPointGeometryView to)
    {
        double dx = (double)to.GetCoordinateA() - (double)from.GetCoordinateA(), dy = (double)to.GetCoordinateB() - (double)from.GetCoordinateB();
        return new GDistance(Math.Sqrt(dx * dx + dy * dy));
    }

    internal static GDistance Distance(IFullPointRecord from, IFullPointRecord to)
    {
        double dx = (double)to.GetCoordinateA() - (double)from.GetCoordinateA(), dy = (double)to.GetCoordinateB() - (double)from.GetCoordinateB();
        return new GDistance(Math.Sqrt(dx * dx + dy * dy));
    }

    /// <summary>
    /// Always assigns the distance, even for coincident points. It returns false when the distance
    /// is not significant, so zero-length pairs can be detected without a second call.
    /// </summary>
    internal static bool TryDistance(IFullPointRecord from, IFullPointRecord to, out GDistance distance)
    {
        double dx = (double)to.GetCoordinateA() - (double)from.GetCoordinateA(), dy = (double)to.GetCoordinateB() - (double)from.GetCoordinateB();
        distance = new GDistance(Math.Sqrt(dx * dx + dy * dy));

        return distance.IsSignificant();
    }

    /// <summary>
    /// The result is only defined when both points report HasCoordinateC. Otherwise the default (not
    /// ready) distance is returned. The horizontal distance and dz combine by Pythagoras, so
    /// horizontal 3 and dz 4 give 5.
    /// </summary>
    internal static GDistance Distance3D(IFullPointRecord from, IFullPointRecord to)
    {
        GDistance result = default(GDistance);
        if (from.HasCoordinateC() && to.HasCoordinateC())
        {
            result = Distance(from, to);
            double dz = (double)to.GetCoordinateC() - (double)from.GetCoordinateC();
            result = (GDistance)Math.Sqrt((double)result * (double)result + dz * dz);
        }

        return result;
    }

    /// <summary>
    /// Both out values are always assigned, even when the method returns false. The method succeeds
    /// only if the bearing is defined and the distance is significant.
    /// </summary>
    internal static bool TryBearingAndDistance(IFullPointRecord from, IFullPointRecord to, out GAngle bearing, out GDistance distance, CalcOptions options)
    {
        bearing = Bearing(from, to, options);
        distance = Distance(from, to);

        return bearing.IsDefined() && distance.IsSignificant();
    }

    internal static bool TryBearingAndDistance(IPointGeometryView from, IPointGeometryView to, out GAngle bearing, out GDistance distance, CalcOptions options)
    {
        bearing = Bearing(from, to, options);
        distance = Distance(from, to);

        return bearing.IsDefined() && distance.IsSignificant();
    }

    /// <summary>
    /// Trapezoid form of the shoelace formula; Math.Abs makes the vertex order irrelevant. Fewer
    /// than three points give 0. For the unit square (0,0),(1,0),(1,1),(0,1) the sum is 2, so the
    /// area is 1.
    /// </summary>
    internal static GArea PolygonArea(IFullPointRecord[] points)
    {
        double result = 0d;
        if (points.Length < 3)
        {
            return (GArea)result;
        }

        int i = 0;
        for (; i < points.Length - 1; i++)
        {
            result += ((double)points[i].GetCoordinateA() - (double)points[i + 1].GetCoordinateA()) * ((double)points[i].GetCoordinateB() + (double)points[i + 1].GetCoordinateB());
        }

        // After the loop, i is the last index, so this term closes the ring back to points[0]. The
        // first point must not be repeated at the end of the array.
        result += ((double)points[i].GetCoordinateA() - (double)points[0].GetCoordinateA()) * ((double)points[i].GetCoordinateB() + (double)points[0].GetCoordinateB());
        return new GArea(Math.Abs(result / 2d));
    }

    /// <summary>
    /// Heron's formula. Sides 3, 4, 5 give a half-perimeter of 6 and √(6·3·2·1) = 6. If the sides
    /// cannot form a triangle the product is negative, and Math.Sqrt returns NaN.
    /// </summary>
    internal static GArea TriangleArea(GDistance sideA, GDistance sideB, GDistance sideC)
    {
        double halfPerimeter = (double)(sideA + sideB + sideC) / 2d;

        return new GArea(Math.Sqrt(halfPerimeter * (double)((GDistance)halfPerimeter - sideA) * (double)((GDistance)halfPerimeter - sideB) * (double)((GDistance)halfPerimeter - sideC)));
    }

    /// <summary>
    /// Finds the foot of the perpendicular from point onto the infinite line through lineStart and
    /// lineEnd. The foot is written into foot, and the unsigned distance from point to foot goes
    /// into offset. The final result comes from the CalcTaskChecks intersection-pair check.
    /// </summary>
    internal static bool ProjectPointOnLine(DrawingElement element, IFullPointRecord lineStart, IFullPointRecord lineEnd, IFullPointRecord point, out GPoint foot, out GDistance offset, CalcOptions options)
    {
        offset = default(GDistance);
        foot = point.GetTypedItem();
        double dx = (double)lineEnd.GetCoordinateA() - (double)lineStart.GetCoordinateA();
        double dy = (double)lineEnd.GetCoordinateB() - (double)lineStart.GetCoordinateB();
        // A line parallel to the B axis keeps point's B value and takes the line's A value. A line
        // parallel to the A axis keeps point's A value and takes the line's B value.
        if (MathUtil.IsWithinTolerance(dx, 0d, 1E-08))
        {
            foot.SetXValue((double)lineStart.GetCoordinateA());
        }
        else if (MathUtil.IsWithinTolerance(dy, 0d, 1E-08))
        {
            foot.SetYValue((double)lineStart.GetCoordinateB());
        }
        else
        {
            // The foot is where the line through lineStart with slope m meets the normal through
            // point with slope -1/m. Example: the line (0,0)-(2,2) and point (0,2) give m=1 and
            // normal -1, so x = 0+2/2 = 1, y = 2-1 = 1, and offset = √2.
            double slope = dy / dx;
            double normalSlope = -dx / dy;
            if (MathUtil.IsWithinTolerance(slope - normalSlope, 0d, 1E-08))
            {
                if ((options & CalcOptions.ShowErrors) != 0)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
                }

                return false;
            }

            foot.SetXValue((double)point.GetCoordinateA() + ((double)point.GetCoordinateB() - (double)lineStart.GetCoordinateB() - slope * ((double)point.GetCoordinateA() - (double)lineStart.GetCoordinateA())) / (slope - normalSlope));
            foot.SetYValue((double)point.GetCoordinateB() + normalSlope * (foot.GetXValue() - (double)point.GetCoordinateA()));
        }

        offset = Distance(point, foot);

        return CalcTaskChecks.CheckPassed(CalcTaskChecks.CheckIntersectionPair(element, lineStart, lineEnd, point, foot, offset));
    }

    /// <summary>
    /// Returns null for an empty list. The first candidate seeds the running minimum, and a later
    /// candidate replaces it only when strictly closer, so ties keep the earliest point.
    /// </summary>
    internal static GPoint NearestPoint(List<GPoint> points, IFullPointRecord reference)
    {
        GPoint result = null;
        GDistance distance, nearest;
        nearest = default(GDistance);

        foreach (GPoint candidate in points)
        {
            distance = Distance(candidate, reference);
            if (!nearest.IsReady())
            {
                nearest = distance;
            }

            if (result == null || (double)distance < (double)nearest)
            {
                result = candidate;
                nearest = distance;
            }
        }

        return result;
    }

    public static bool IsSolved(DrawingElement.CalcResult result)
    {
        return result == DrawingElement.CalcResult.Solved;
    }

    /// <summary>
    /// True for every result other than Solved, including NoSolution and CheckFailed.
    /// </summary>
    public static bool IsNotSolved(DrawingElement.CalcResult result)
    {
        return !IsSolved(result);
    }

    /// <summary>
    /// Intersects the line origin→target with a circle of the given radius centred on origin, and
    /// keeps the candidate nearest target. Example: origin (0,0), target (10,0), radius 3 gives
    /// candidates (±3,0) and returns (3,0). A target that differs from origin only in B yields
    /// NoSolution from CircleLineIntersections.
    /// </summary>
    internal static DrawingElement.CalcResult ClosestCircleIntersection(DrawingElement element, IFullPointRecord origin, GDistance radius, IFullPointRecord target, out GPoint point, CalcOptions options)
    {
        point = target.GetTypedItem();
        List<GPoint> candidates;
        // Origin is passed both as the line start and as the centre, so the line runs through the
        // centre and the two candidates lie on opposite sides of origin.
        DrawingElement.CalcResult calcResult = CircleLineIntersections(element, origin, target, origin, radius, out candidates, options);
        if (calcResult != DrawingElement.CalcResult.Solved)
        {
            return calcResult;
        }

        point = NearestPoint(candidates, target);
        point.CopyFrom(target);
        if (point != null)
        {
            return DrawingElement.CalcResult.Solved;
        }

        return DrawingElement.CalcResult.NoSolution;
    }

    /// <summary>
    /// Returns false when either point is null; otherwise compares the planar distance with
    /// tolerance through MathUtil.IsNearZero.
    /// </summary>
    internal static bool IsWithinDistance(IPointGeometryView first, IPointGeometryView second, double tolerance)
    {
        if (first == null || second == null)
        {
            return false;
        }

        return MathUtil.IsNearZero((double)Distance(first, second), tolerance);
    }

    /// <summary>
    /// Delegates through GetExtendedD so that records and views share one tolerance test.
    /// </summary>
    internal static bool IsWithinDistance(IFullPointRecord first, IFullPointRecord second, double tolerance)
    {
        if (first == null || second == null)
        {
            return false;
        }

        return IsWithinDistance(first.GetExtendedD(), second.GetExtendedD(), tolerance);
    }

    /// <summary>
    /// Reduces a measurement to a height for target, adds heightOffset, and stores the result in
    /// target's Z. Every guard returns false and leaves heightDifference at its default. The guards
    /// in order: the debug-option gate, null inputs, the point-code test, and missing height data.
    /// </summary>
    internal static bool TryResolveHeight(DrawingElement element, GPoint station, GPoint target, double heightOffset, GMeasData measurement, out GHeight heightDifference, CalcOptions options)
    {
        heightDifference = default(GHeight);
        if (!DrawingElement.IsDebugEnabled(options))
        {
            return false;
        }

        if (measurement == null)
        {
            return false;
        }

        if (target == null)
        {
            return false;
        }

        if (DrawingElement.IsValidPointCode(measurement.GetCode()))
        {
            ItemUpdater.ReportError(element, ErrorIds.InvalidPointCode(), measurement.PntId());
            return false;
        }

        if (!measurement.HasHeightData())
        {
            ItemUpdater.ReportError(element, ErrorIds.MissingHeightData(), measurement.PntId());
            return false;
        }

        GDistance distance;
        distance = default(GDistance);
        // A horizontal distance computed from station and target takes precedence. The measured
        // distance is used only when that is not available, and without either the height cannot
        // be reduced.
        if (station != null)
        {
            distance = Distance(station, target);
        }

        if (!distance.IsReady() && measurement.HasDistance())
        {
            distance = measurement.GetDistance();
        }

        if (!distance.IsReady())
        {
            return false;
        }

        // The chosen distance is written into the measurement before conversion, so the converter
        // works with it rather than with the original measured distance.
        measurement.SetDistance(distance);
        GHeight height = AppHost.GetMeasurementConverter().GetHeightOrReport(element, measurement, CalcOptions.None);
        if (!height.IsReady())
        {
            ItemUpdater.ReportError(element, ErrorIds.HeightNotComputed(), measurement.PntId());
            return false;
        }

        height += (GHeight)heightOffset;
        // If target already has a height, heightDifference is old minus new and Z becomes their
        // mean. Example: old 10 and computed 12 give a difference of -2 and Z 11. Otherwise Z is
        // set directly and heightDifference stays default.
        if (target.HasCoordinateC())
        {
            double difference = (double)((GHeight)target.GetZValue() - height);
            heightDifference = (GHeight)difference;
            target.SetZValue((double)((GHeight)target.GetZValue() + height) * 0.5f);
        }
        else
        {
            target.SetZValue((double)height);
        }

        return true;
    }

    /// <summary>
    /// Shifts both points by offset along the left-hand normal of the direction first→second,
    /// moving the segment parallel to itself. A non-significant offset returns true without
    /// changes. A zero-length segment fails, because no normal exists.
    /// </summary>
    internal static bool OffsetPerpendicular(GPoint first, GPoint second, GDistance offset, CalcOptions options)
    {
        if (!offset.IsSignificant())
        {
            return true;
        }

        GDistance length = Distance(first, second);
        if (!length.IsSignificant())
        {
            if ((options & CalcOptions.ShowErrors) != 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString060(), null, null, MessageOptions.None);
            }

            return false;
        }

        // The direction cosines are taken before either point moves, so updating second first does
        // not change the shift applied to first. Example: (0,0)-(10,0) with offset 2 gives cos 1
        // and sin 0, so both points move to B+2.
        double dx = second.GetXValue() - first.GetXValue();
        double dy = second.GetYValue() - first.GetYValue();
        double cos = dx / (double)length;
        double sin = dy / (double)length;
        second.SetXValue(second.GetXValue() - sin * (double)offset);
        second.SetYValue(second.GetYValue() + cos * (double)offset);
        first.SetXValue(first.GetXValue() - sin * (double)offset);
        first.SetYValue(first.GetYValue() + cos * (double)offset);
        return true;
    }

    /// <summary>
    /// Intersects the two infinite lines and then tests whether the intersection falls within each
    /// segment. Messages and the angle tolerance check are suppressed. The result is Failed when
    /// the lines do not intersect; otherwise it combines OnFirstLine and OnSecondLine.
    /// </summary>
    internal static GeometryOps.PointCoincidence ClassifyCoincidence(DrawingElement element, GPoint line1Start, GPoint line1End, GPoint line2Start, GPoint line2End, GPoint intersection)
    {
        GeometryOps.PointCoincidence coincidence = GeometryOps.PointCoincidence.None;

        // When the caller passes an intersection point it receives the computed coordinates;
        // otherwise a scratch point is used and discarded.
        GPoint point = ((intersection != null) ? intersection : new GPoint(GDataObject.CreationOptions.None));

        bool flag = !TryIntersectLines(element, KeyBinding2.Null, line1Start, line1End, line2Start, line2End, ref point, CalcOptions.SuppressMessages | CalcOptions.SkipAngleCheck);
        GeometryOps.PointCoincidence result;
        if (flag)
        {
            result = GeometryOps.PointCoincidence.Failed;
        }
        else
        {
            // An axis-wise range test with a 0.0001 margin. Because the point already lies on the
            // infinite line, falling inside the segment's A and B ranges means it lies on the
            // segment.
            if (MathUtil.IsBetweenWithMargin((double)point.GetCoordinateA(), (double)line1Start.GetCoordinateA(), (double)line1End.GetCoordinateA(), 0.0001) && MathUtil.IsBetweenWithMargin((double)point.GetCoordinateB(), (double)line1Start.GetCoordinateB(), (double)line1End.GetCoordinateB(), 0.0001))
            {
                coincidence |= GeometryOps.PointCoincidence.OnFirstLine;
            }

            if (MathUtil.IsBetweenWithMargin((double)point.GetCoordinateA(), (double)line2Start.GetCoordinateA(), (double)line2End.GetCoordinateA(), 0.0001) && MathUtil.IsBetweenWithMargin((double)point.GetCoordinateB(), (double)line2Start.GetCoordinateB(), (double)line2End.GetCoordinateB(), 0.0001))
            {
                coincidence |= GeometryOps.PointCoincidence.OnSecondLine;
            }

            result = coincidence;
        }

        return result;
    }

    /// <summary>
    /// Acute angle between the lines, in [0, π/2]; line direction does not matter. Example:
    /// bearings of 10° and 170° differ by -160°, which normalizes to 200°, folds to 160° and then
    /// to 20°. An undefined bearing from a zero-length line gives the default angle.
    /// </summary>
    internal static GAngle AngleBetweenLines(GPoint line1Start, GPoint line1End, GPoint line2Start, GPoint line2End)
    {
        GAngle first = Bearing(line1Start, line1End, CalcOptions.None);
        GAngle second = Bearing(line2Start, line2End, CalcOptions.None);
        GAngle difference;

        if (!first.IsDefined() || !second.IsDefined())
        {
            difference = default(GAngle);
            return difference;
        }
        else
        {
            difference = first - second;
            first = difference.Normalize();
            if ((double)first > Math.PI)
            {
                first = (GAngle)6.2831853071795862 - first;
            }

            if ((double)first > 1.5707963267948966)
            {
                first = (GAngle)3.141592653589793 - first;
            }
        }

        return first;
    }

    /// <summary>
    /// Reports false when either line has zero length, which lets the callers skip their angle
    /// tolerance check.
    /// </summary>
    private static bool TryAngleBetweenLines(GPoint line1Start, GPoint line1End, GPoint line2Start, GPoint line2End, out GAngle angle)
    {
        angle = AngleBetweenLines(line1Start, line1End, line2Start, line2End);

        return angle.IsDefined();
    }

    /// <summary>
    /// Intersects two infinite lines, writes A/B (and sometimes C) into intersection, and runs the
    /// angle and four-point checks. Lines shorter than 0.0001 fail. Messages appear only when
    /// ShouldRender returns false.
    /// </summary>
    internal static bool TryIntersectLines(DrawingElement element, KeyBinding2 binding, GPoint line1Start, GPoint line1End, GPoint line2Start, GPoint line2End, ref GPoint intersection, CalcOptions options)
    {
        double tolerance = 0.0001;
        if (IsWithinDistance(line1Start, line1End, tolerance))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, String.Format(LocalizedStrings.ResourceString012(), GeometryFactory.GetDefaultFormatter().Format(line1Start.PntId(), ValueFormatter.FormatOptions.Compact), GeometryFactory.GetDefaultFormatter().Format(line1End.PntId(), ValueFormatter.FormatOptions.Compact)), null, null, MessageOptions.None);
            }

            return false;
        }

        if (IsWithinDistance(line2Start, line2End, tolerance))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, String.Format(LocalizedStrings.ResourceString012(), GeometryFactory.GetDefaultFormatter().Format(line2Start.PntId(), ValueFormatter.FormatOptions.Compact), GeometryFactory.GetDefaultFormatter().Format(line2End.PntId(), ValueFormatter.FormatOptions.Compact)), null, null, MessageOptions.None);
            }

            return false;
        }

        if (IsWithinDistance(line1Start, line2Start, tolerance) || IsWithinDistance(line1Start, line2End, tolerance))
        {
            intersection.SetX(line1Start.GetCoordinateA());
            intersection.SetY(line1Start.GetCoordinateB());
            intersection.SetZ(line1Start.GetCoordinateC());
            return true;
        }

        if (IsWithinDistance(line1End, line2Start, tolerance) || IsWithinDistance(line1End, line2End, tolerance))
        {
            intersection.SetX(line1End.GetCoordinateA());
            intersection.SetY(line1End.GetCoordinateB());
            intersection.SetZ(line1End.GetCoordinateC());
            return true;
        }

        double dx1 = line1End.GetXValue() - line1Start.GetXValue();
        double dy1 = line1End.GetYValue() - line1Start.GetYValue();
        double dx2 = line2End.GetXValue() - line2Start.GetXValue();
        double dy2 = line2End.GetYValue() - line2Start.GetYValue();
        // Slopes are undefined for lines with no A extent. If both lines have none, they are
        // parallel and the call fails.
        if (MathUtil.IsNearZero(dx1, 1E-08) || MathUtil.IsNearZero(dx2, 1E-08))
        {
            if (MathUtil.IsNearZero(dx1, 1E-08) && MathUtil.IsNearZero(dx2, 1E-08))
            {
                if (!DrawingElement.ShouldRender(element, binding, options))
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString163(), null, null, MessageOptions.None);
                }

                return false;
            }

            GPoint basePoint, endPoint, verticalPoint;

            // The line with A extent becomes the base. The intersection takes the A value of the
            // line without A extent, and B is interpolated along the base line at that A.
            if (MathUtil.IsNearZero(dx1, 1E-08))
            {
                basePoint = line2Start.GetTypedItem();
                endPoint = line2End.GetTypedItem();
                verticalPoint = line1Start.GetTypedItem();
            }
            else
            {
                basePoint = line1Start.GetTypedItem();
                endPoint = line1End.GetTypedItem();
                verticalPoint = line2Start.GetTypedItem();
            }

            dx1 = endPoint.GetXValue() - basePoint.GetXValue();
            dy1 = endPoint.GetYValue() - basePoint.GetYValue();
            dx2 = verticalPoint.GetXValue() - basePoint.GetXValue();
            intersection.SetXValue(verticalPoint.GetXValue());
            intersection.SetYValue(basePoint.GetYValue() + dy1 / dx1 * dx2);
        }
        else
        {
            double slope1 = dy1 / dx1;
            double slope2 = dy2 / dx2;

            // Equal slopes within 1e-8 mean the lines are parallel or coincide, so there is no
            // single intersection.
            if (MathUtil.IsNearZero(slope1 - slope2, 1E-08))
            {
                if (!DrawingElement.ShouldRender(element, binding, options))
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString163(), null, null, MessageOptions.None);
                }

                return false;
            }

            // Solves yS1 + m1(x-xS1) = yS2 + m2(x-xS2) for x, written as an offset from
            // line2Start. Example: lines (0,0)-(2,2) and (0,2)-(2,0) give x = 0 + (2-0-0)/2 = 1
            // and y = 2-1 = 1.
            intersection.SetXValue(line2Start.GetXValue() + (line2Start.GetYValue() - line1Start.GetYValue() - slope1 * (line2Start.GetXValue() - line1Start.GetXValue())) / (slope1 - slope2));
            intersection.SetYValue(line2Start.GetYValue() + slope2 * (intersection.GetXValue() - line2Start.GetXValue()));
        }

        intersection.ResetCoordinateFlag();
        if (DrawingElement.IsDebugEnabled(CalcOptions.None) && line1Start.IsFree() && line1End.IsFree())
        {
            GDistance lineLength = Distance(line1Start, line1End);
            if (lineLength.IsSignificant())
            {
                GDistance distanceFromStart = Distance(line1Start, intersection);
                GDistance distanceFromEnd = Distance(line1End, intersection);
                if ((double)distanceFromEnd > (double)lineLength && (double)distanceFromEnd > (double)distanceFromStart)
                {
                    distanceFromStart = (GDistance)((double)distanceFromStart * -1d);
                }

                GHeight heightDifference = (GHeight)((double)line1End.GetCoordinateC() - (double)line1Start.GetCoordinateC());

                intersection.SetZValue((double)line1Start.GetCoordinateC() + (double)heightDifference / (double)lineLength * (double)distanceFromStart);
            }
        }

        // A near-parallel crossing amplifies coordinate errors, so the acute crossing angle is
        // checked against the TOL_INTERSECTANGLE tolerance. If constraint.Run returns true the
        // call fails. If the angle is undefined, the method returns true before the final
        // four-point check.
        if ((options & CalcOptions.SkipAngleCheck) == 0)
        {
            GAngle angle;
            if (!TryAngleBetweenLines(line1Start, line1End, line2Start, line2End, out angle))
            {
                return true;
            }

            ToleranceConstraint constraint = new ToleranceConstraint(ToleranceKind.TOL_INTERSECTANGLE);

            if (constraint.IsApplicable())
            {
                constraint.SetValue((double)angle);
                if (element != null)
                {
                    constraint.SetStyle(element);
                }

                if (constraint.Run(element))
                {
                    return false;
                }

                if (!constraint.ComparePrimaryMagnitude() && element != null)
                {
                    constraint.CheckCanApply(element.GetReference());
                }
            }
        }

        return CalcTaskChecks.CheckPassed(CalcTaskChecks.CheckFourPoints(element, line1Start, line1End, line2Start, line2End, intersection));
    }

    /// <summary>
    /// Intersects the infinite line through lineStart and lineEnd with a circle around center. On
    /// success it always adds two points, with the + root first. A line shorter than 1e-5, a line
    /// with no A extent, or a line that misses the circle gives NoSolution with an empty list.
    /// </summary>
    internal static DrawingElement.CalcResult CircleLineIntersections(DrawingElement element, IFullPointRecord lineStart, IFullPointRecord lineEnd, IFullPointRecord center, GDistance radius, out List<GPoint> intersections, CalcOptions options)
    {
        intersections = new List<GPoint>();

        if (IsWithinDistance(lineStart, lineEnd, 1E-05))
        {
            return DrawingElement.CalcResult.NoSolution;
        }

        GPoint point;
        GPoint start = new GPoint(GDataObject.CreationOptions.None);
        GPoint end = new GPoint(GDataObject.CreationOptions.None);
        // Working relative to the centre reduces the circle to x²+y² = r², so the line can be
        // written as y = m·x + c.
        start.SetXValue((double)lineStart.GetCoordinateA() - (double)center.GetCoordinateA());
        start.SetYValue((double)lineStart.GetCoordinateB() - (double)center.GetCoordinateB());
        end.SetXValue((double)lineEnd.GetCoordinateA() - (double)center.GetCoordinateA());
        end.SetYValue((double)lineEnd.GetCoordinateB() - (double)center.GetCoordinateB());
        double dx = end.GetXValue() - start.GetXValue();
        double dy = end.GetYValue() - start.GetYValue();
        if (MathUtil.IsNearZero(dx, 1E-08))
        {
            return DrawingElement.CalcResult.NoSolution;
        }

        double slope = dy / dx;
        double intercept = start.GetYValue() - slope * start.GetXValue();
        // Substituting the line into the circle gives (1+m²)x² + 2mc·x + c²-r² = 0, whose reduced
        // discriminant is r²(1+m²)-c². A negative value means the line misses the circle.
        double discriminant = MathUtil.Square((double)radius) * (1d + MathUtil.Square(slope)) - MathUtil.Square(intercept);
        if (discriminant < 0d)
        {
            return DrawingElement.CalcResult.NoSolution;
        }

        discriminant = Math.Sqrt(discriminant);
        // The + and - roots give the two crossings. Example: m=0, c=0, r=3 gives x = ±3, y = 0. A
        // tangent line has a zero discriminant, so the same point is added twice.
        for (int i = 0; i < 2; i++)
        {
            double sign;
            if (i == 0)
            {
                sign = 1d;
            }
            else
            {
                sign = -1d;
            }

            point = new GPoint(GDataObject.CreationOptions.None);

            point.SetXValue(-slope * intercept / (1d + MathUtil.Square(slope)) + sign / (1d + MathUtil.Square(slope)) * discriminant);
            point.SetYValue(intercept / (1d + MathUtil.Square(slope)) + sign * slope / (1d + MathUtil.Square(slope)) * discriminant);
            point.SetXValue(point.GetXValue() + (double)center.GetCoordinateA());
            point.SetYValue(point.GetYValue() + (double)center.GetCoordinateB());
            // A failed distance check stops the loop at once. If it fails on the second point, the
            // first point remains in intersections even though the result is CheckFailed.
            if (CalcTaskChecks.CheckNotPassed(CalcTaskChecks.CheckCircleDistances(element, lineStart, lineEnd, center, radius, point)))
            {
                return DrawingElement.CalcResult.CheckFailed;
            }

            // Each result carries the worst precision of the three input records.
            point.SetPrecision(ValidationRules.WorstPrecision(lineStart.GetPrecision(), lineEnd.GetPrecision()));
            point.SetPrecision(ValidationRules.WorstPrecision(point.GetPrecision(), center.GetPrecision()));
            intersections.Add(point);
        }

        return DrawingElement.CalcResult.Solved;
    }

    /// <summary>
    /// Writes the midpoint of first-second and a second point 50 units away on its perpendicular;
    /// together the two points define the perpendicular bisector. Example: (0,0),(10,0) give
    /// midpoint (5,0) and normal point (5,-50).
    /// </summary>
    internal static bool TryMidpointNormal(GPoint first, GPoint second, ref GPoint midpoint, ref GPoint normalPoint)
    {
        if (first == null || second == null || midpoint == null || normalPoint == null)
        {
            return false;
        }

        // The midpoint is written before the length test, so coincident points still update
        // midpoint while normalPoint stays untouched.
        midpoint.SetXValue((first.GetXValue() + second.GetXValue()) / 2d);
        midpoint.SetYValue((first.GetYValue() + second.GetYValue()) / 2d);
        double dx = second.GetXValue() - first.GetXValue();
        double dy = second.GetYValue() - first.GetYValue();
        double length = Math.Sqrt(MathUtil.Square(dx) + MathUtil.Square(dy));

        if (MathUtil.IsNearZero(length, 1E-08))
        {
            return false;
        }

        double normalX = dy / length;
        double normalY = -dx / length;
        normalPoint.SetXValue(midpoint.GetXValue() + normalX * 50d);
        normalPoint.SetYValue(midpoint.GetYValue() + normalY * 50d);

        return true;
    }

    /// <summary>
    /// The circumcentre is where the perpendicular bisectors of first-second and second-third meet,
    /// and the radius is its distance from first. Example: (0,0),(4,0),(0,3) give centre (2,1.5)
    /// and radius 2.5. Collinear points make the bisectors parallel, so TryIntersectLines fails.
    /// </summary>
    internal static bool TryCircumcenter(DrawingElement element, KeyBinding2 binding, GPoint first, GPoint second, GPoint third, out GPoint center, out GDistance radius)
    {
        GPoint centerPoint = new GPoint(GDataObject.CreationOptions.None);
        centerPoint.SetPntId(new GPntId(CacheDecoder.LookupString(1405700785)));
        bool result;
        center = centerPoint;
        radius = default(GDistance);

        GPoint midpoint1, normal1, midpoint2, normal2;
        GDistance side1 = Distance(first, second);
        GDistance side2 = Distance(second, third);
        GDistance side3 = Distance(third, first);
        // Any two coincident points leave a bisector undefined, so they are rejected before any
        // work.
        if (!side1.IsSignificant() || !side2.IsSignificant() || !side3.IsSignificant())
        {
            return false;
        }

        midpoint1 = new GPoint(GDataObject.CreationOptions.None);
        normal1 = new GPoint(GDataObject.CreationOptions.None);
        midpoint2 = new GPoint(GDataObject.CreationOptions.None);
        normal2 = new GPoint(GDataObject.CreationOptions.None);
        if (!TryMidpointNormal(first, second, ref midpoint1, ref normal1))
        {
            return false;
        }

        if (!TryMidpointNormal(second, third, ref midpoint2, ref normal2))
        {
            return false;
        }

        // The angle check is skipped because the crossing angle of the bisectors says nothing
        // about the quality of the circle. The four-point check inside TryIntersectLines still
        // runs.
        if (!TryIntersectLines(element, binding, midpoint1, normal1, midpoint2, normal2, ref center, CalcOptions.SkipAngleCheck))
        {
            return false;
        }

        radius = Distance(center, first);
        result = true;

        return result;
    }

    /// <summary>
    /// Returns one intersection of two circles, written into point. Radii or a centre distance that
    /// are not significant fail, as do circles that do not meet. A tangent case (half-chord 0)
    /// yields the touching point.
    /// </summary>
    internal static bool TryCircleCircleIntersection(DrawingElement element, KeyBinding2 binding, GPoint center1, GPoint center2, GDistance radius1, GDistance radius2, GPoint point, CalcOptions options)
    {
        if (!radius1.IsSignificant() || !radius2.IsSignificant())
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString192(), null, null, MessageOptions.None);
            }

            return false;
        }

        double dx = center1.GetXValue() - center2.GetXValue();
        double dy = center1.GetYValue() - center2.GetYValue();
        GDistance centerDistance = (GDistance)Math.Sqrt(dx * dx + dy * dy);
        if (!centerDistance.IsSignificant())
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString191(), null, null, MessageOptions.None);
            }

            return false;
        }

        // along is the distance from center2, toward center1, to the chord's foot, and the
        // half-chord follows by Pythagoras. Example: center2 (0,0), center1 (6,0) and both radii 5
        // give along = (36-25+25)/12 = 3 and half-chord √(25-9) = 4.
        GDistance along = (GDistance)((MathUtil.Square((double)centerDistance) - MathUtil.Square((double)radius1) + MathUtil.Square((double)radius2)) / (2d * (double)centerDistance));

        double halfChord = MathUtil.Square((double)radius2) - MathUtil.Square((double)along);
        if (halfChord < 0d)
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }

            return false;
        }

        halfChord = Math.Sqrt(halfChord);
        // Only the crossing to the left of the direction center2→center1 is produced, so the
        // example gives (3,4), never (3,-4). Swapping the centres and radii selects the other
        // crossing.
        point.SetXValue(center2.GetXValue() + dx / (double)centerDistance * (double)along - dy / (double)centerDistance * halfChord);
        point.SetYValue(center2.GetYValue() + dy / (double)centerDistance * (double)along + dx / (double)centerDistance * halfChord);

        // The crossing angle at point between the rays to the two centres is checked against the
        // intersection-angle tolerance unless SkipAngleCheck is set.
        if ((options & CalcOptions.SkipAngleCheck) == 0)
        {
            GAngle angle;
            if (!TryAngleBetweenLines(point, center1, point, center2, out angle))
            {
                return true;
            }

            ToleranceConstraint constraint = new ToleranceConstraint(ToleranceKind.TOL_INTERSECTANGLE);

            if (constraint.IsApplicable())
            {
                constraint.SetValue((double)angle);
                constraint.SetStyle(element);
                if (constraint.Run(element))
                {
                    return false;
                }
            }
        }

        return CalcTaskChecks.CheckPassed(CalcTaskChecks.CheckTwoDistances(element, center1, center2, radius1, radius2, point));
    }

    /// <summary>
    /// Intersects two rays that start at the stations and run along the given bearings, using the
    /// same axis convention as Bearing. The point is written into point. Unlike the other
    /// intersections, the angle tolerance check here runs regardless of SkipAngleCheck.
    /// </summary>
    internal static bool TryAngleAngleIntersection(DrawingElement element, KeyBinding2 binding, GPoint station1, GPoint station2, GAngle bearing1, GAngle bearing2, GPoint point, CalcOptions options)
    {
        double dx = station2.GetXValue() - station1.GetXValue();
        double dy = station2.GetYValue() - station1.GetYValue();

        if (!bearing1.IsDefined() || !bearing2.IsDefined())
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
            }

            return false;
        }

        bearing1 = bearing1.Normalize();
        // At π/2 and 3π/2 the tangent is unbounded, so bearings parallel to the B axis are
        // rejected instead of being handled.
        if (MathUtil.IsWithinTolerance((double)bearing1, 1.5707963267948966, 1E-08) || MathUtil.IsWithinTolerance((double)bearing1, 4.7123889803846897, 1E-08))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString013(), null, null, MessageOptions.None);
            }

            return false;
        }

        bearing2 = bearing2.Normalize();
        if (MathUtil.IsWithinTolerance((double)bearing2, Math.PI / 2d, 1E-08) || MathUtil.IsWithinTolerance((double)bearing2, 4.7123889803846897, 1E-08))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString013(), null, null, MessageOptions.None);
            }

            return false;
        }

        double tan1 = Math.Tan((double)bearing1);
        double tan2 = Math.Tan((double)bearing2);
        // Equal tangents mean parallel rays, or opposite rays since tan has period π, so the rays
        // have no single intersection.
        if (MathUtil.IsWithinTolerance(tan1 - tan2, 0d, 1E-08))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }

            return false;
        }

        // offset is the A distance from station2 to the point. Example: stations (0,0) and (10,0)
        // with bearings π/4 and 3π/4 give tan 1 and -1, so offset = (0-10)/2 = -5 and the point is
        // (5,5).
        double offset = (dy - dx * tan1) / (tan1 - tan2);
        point.SetXValue(station2.GetXValue() + offset);
        point.SetYValue(station2.GetYValue() + tan2 * offset);
        // Because tan cannot tell θ from θ+π, the computed point could lie behind a station.
        // Recomputing both bearings to the point and requiring a match within 1e-8 rejects such
        // solutions.
        GAngle check = Bearing(station1, point, CalcOptions.None);
        if (!check.IsDefined())
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }

            return false;
        }

        if (!MathUtil.IsWithinTolerance((double)check, (double)bearing1, 1E-08))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }

            return false;
        }

        check = Bearing(station2, point, CalcOptions.None);
        if (!MathUtil.IsWithinTolerance((double)check, (double)bearing2, 1E-08))
        {
            if (!DrawingElement.ShouldRender(element, binding, options))
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }

            return false;
        }

        GAngle angle;
        if (!TryAngleBetweenLines(point, station1, point, station2, out angle))
        {
            return true;
        }

        ToleranceConstraint constraint = new ToleranceConstraint(ToleranceKind.TOL_INTERSECTANGLE);
        if (constraint.IsApplicable())
        {
            constraint.SetValue((double)angle);
            constraint.SetStyle(element);
            if (constraint.Run(element))
            {
                return false;
            }
        }

        return CalcTaskChecks.CheckPassed(CalcTaskChecks.CheckTwoAngles(element, station1, station2, bearing1, bearing2, point));
    }

    /// <summary>
    /// Locates where a sighting from station, following measurement, meets the line
    /// lineStart-lineEnd. The point id, distance and target height of measurement are overwritten.
    /// point is replaced only on success.
    /// </summary>
    internal static bool TryLocateArcPoint(DrawingElement element, KeyBinding2 binding, GPoint lineStart, GPoint lineEnd, GPoint station, GHeight instrumentHeight, GMeasData measurement, ref GPoint point, CalcOptions options)
    {
        if (!measurement.PntId().IsNumberAssigned())
        {
            measurement.SetPntId(point.PntId());
        }

        // The provisional distance of 1000 and target height 0 make ComputePoint return an
        // auxiliary point that, with station, forms the second line for TryIntersectLines.
        measurement.SetDistance((GDistance)1000d);
        measurement.SetTargetHeight((GHeight)0d);

        GAngle zeroDirection = new GAngle(0d);
        GPoint auxiliary = PointCalculationCommand.ComputePoint(element, station, instrumentHeight, zeroDirection, measurement, options);

        if (auxiliary == null)
        {
            return false;
        }

        GPoint intersection = point.GetTypedItem();
        if (!TryIntersectLines(element, binding, lineStart, lineEnd, station, auxiliary, ref intersection, options))
        {
            return false;
        }

        measurement.SetDistance(Distance(station, intersection));
        GDistance auxiliaryDistance = Distance(station, auxiliary);
        GDistance intersectionDistance = Distance(station, intersection);
        GDistance gap = Distance(auxiliary, intersection);
        // Rejects an intersection on the far side of the station, which is recognised when the gap
        // to the auxiliary point is also larger than the station distance. Example: auxiliary
        // point 1000 ahead and intersection 50 behind give a gap of 1050, so it fails. An
        // intersection 1500 ahead has a gap of 500 and passes.
        if ((double)intersectionDistance > (double)auxiliaryDistance || (double)gap > (double)auxiliaryDistance)
        {
            if ((double)gap > (double)intersectionDistance)
            {
                if (!DrawingElement.ShouldRender(element, binding, options))
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
                }

                return false;
            }
        }

        // The point is recomputed from the measurement, which now carries the true distance, so
        // the result comes from the same reduction as any other measured point.
        intersection = PointCalculationCommand.ComputePoint(element, station, instrumentHeight, zeroDirection, measurement, CalcOptions.None);
        if (intersection == null)
        {
            return false;
        }

        GAngle direction = zeroDirection + measurement.GetDirection();
        GAngle normalizedDirection = direction.Normalize();
        if (CalcTaskChecks.CheckNotPassed(CalcTaskChecks.CheckAnglePoints(element, lineStart, lineEnd, station, normalizedDirection, intersection)))
        {
            return false;
        }

        point = intersection;
        return true;
    }

    /// <summary>
    /// Returns the horizontal distance. A distance not flagged as slope is returned as stored. A
    /// slope distance is reduced by the user's formula if one is set, otherwise by the zenith
    /// angle, otherwise by the height difference. Without any of these an error is reported and the
    /// default is returned.
    /// </summary>
    internal static GDistance ResolveDistance(GMeasData measurement)
    {
        if (measurement == null)
        {
            return default(GDistance);
        }

        if (!measurement.IsSlopeDistance())
        {
            return measurement.GetDistance();
        }

        if (!string.IsNullOrWhiteSpace(AppHost.GetUserSettings().GetCalculationSettings().DistanceFormula))
        {
            GMeasData copy = measurement.GetTypedItem();
            // The formula is evaluated on a copy whose zenith angle above π is folded into [0, π],
            // so the stored measurement is not altered.
            if ((double)copy.GetZenithAngle() > Math.PI)
            {
                copy.SetZenithAngle((GAngle)6.2831853071795862 - copy.GetZenithAngle());
            }

            FormulaEvaluator evaluator = new FormulaEvaluator();
            double result;
            if (evaluator.EvaluateMeasData(AppHost.GetUserSettings().GetCalculationSettings().DistanceFormula, copy, out result))
            {
                return new GDistance(result);
            }

            ItemUpdater.ReportError(ErrorIds.FormulaFailed(), measurement.PntId());

            return default(GDistance);
        }

        if (measurement.HasZenithAngle() && measurement.HasDistance())
        {
            // Horizontal = slope·sin(zenith), with second-face zeniths folded first. Example:
            // slope 100 and zenith π/3 give 86.6.
            return new GDistance((double)measurement.GetDistance() * Math.Sin((double)((double)measurement.GetZenithAngle() < 3.141592653589793 ? measurement.GetZenithAngle() : ((GAngle)6.2831853071795862 - measurement.GetZenithAngle()))), GDistance.DistAttributes.None);
        }

        if (measurement.HasHeightDifference() && measurement.HasDistance())
        {
            // Pythagoras: a slope of 5 with a height difference of 3 gives 4. A height difference
            // larger than the slope distance makes the square negative, which is reported.
            double square = MathUtil.Square((double)measurement.GetDistance()) - MathUtil.Square((double)measurement.GetHeightDifference());
            if (square < 0d)
            {
                ItemUpdater.ReportError(ErrorIds.HeightExceedsDistance(), measurement.PntId());
                return default(GDistance);
            }

            return new GDistance(Math.Sqrt(square));
        }

        ItemUpdater.ReportError(ErrorIds.InsufficientData(), measurement.PntId());
        return default(GDistance);
    }

    /// <summary>
    /// The measurement's distance is overwritten even when resolution fails, so a failed call
    /// leaves it without a usable distance.
    /// </summary>
    internal static bool TryResolveDistance(GMeasData measurement)
    {
        measurement.SetDistance(ResolveDistance(measurement));
        return measurement.HasDistance();
    }

    /// <summary>
    /// Inverse of ResolveDistance: produces a slope distance tagged Slope. Example: horizontal 86.6
    /// and zenith π/3 give 100; horizontal 4 with height difference 3 gives 5.
    /// </summary>
    internal static GDistance ResolveSlopeDistance(GMeasData measurement)
    {
        if (measurement == null)
        {
            return default(GDistance);
        }

        if (measurement.IsSlopeDistance())
        {
            return measurement.GetDistance();
        }

        if (measurement.HasZenithAngle() && measurement.HasDistance())
        {
            double sine = Math.Sin((double)((double)measurement.GetZenithAngle() < Math.PI ? (double)measurement.GetZenithAngle() : (6.2831853071795862 - (double)measurement.GetZenithAngle())));

            // A zenith of 0 or π has a sine of zero, and dividing by it would be unbounded, so it
            // is reported as an error.
            if (MathUtil.IsWithinTolerance(sine, 0d, 1e-08))
            {
                ItemUpdater.ReportError(ErrorIds.ZeroZenithAngle(), measurement.PntId());
                return default(GDistance);
            }

            return new GDistance((double)measurement.GetDistance() / sine, GDistance.DistAttributes.Slope);
        }

        if (measurement.HasHeightDifference() && measurement.HasDistance())
        {
            return new GDistance(Math.Sqrt(MathUtil.Square((double)measurement.GetDistance()) + MathUtil.Square((double)measurement.GetHeightDifference())), GDistance.DistAttributes.Slope);
        }

        ItemUpdater.ReportError(ErrorIds.InsufficientData(), measurement.PntId());
        return default(GDistance);
    }

    /// <summary>
    /// Overwrites the measurement's distance with the slope result even on failure, and returns
    /// whether a distance remains.
    /// </summary>
    internal static bool TryResolveSlopeDistance(GMeasData measurement)
    {
        measurement.SetDistance(ResolveSlopeDistance(measurement));
        return measurement.HasDistance();
    }

    /// <summary>
    /// Despite the name, this derives a zenith angle from height difference and distance.
    /// Second-face measurements are mirrored to 2π minus the first-face value. Without a height
    /// difference and a distance an error is reported and the default is returned.
    /// </summary>
    internal static GAngle ResolveBearing(GMeasData measurement)
    {
        GAngle angle;

        if (measurement == null)
        {
            angle = default(GAngle);
            return angle;
        }

        GMeasData.FaceOrientation face = measurement.GetFaceOrientation();

        // A level sight gives π/2, or 3π/2 on face two. Only the face-two value is also written
        // back into the measurement.
        if (measurement.HasHeightDifference() && MathUtil.IsWithinTolerance((double)measurement.GetHeightDifference(), 0d, 1E-08))
        {
            if (face == GMeasData.FaceOrientation.Face2)
            {
                measurement.SetZenithAngle(angle = (GAngle)4.7123889803846897);
                return new GAngle((double)angle);
            }

            return new GAngle(1.5707963267948966);
        }

        if (measurement.HasHeightDifference() && measurement.HasDistance())
        {
            GAngle result;
            result = default(GAngle);
            if (measurement.IsSlopeDistance())
            {
                // From a slope distance, asin(|dh|/d) is the elevation. Example: d 10 and dh 5
                // give π/6, so the zenith is π/3 for a rising sight and 2π/3 for a falling one.
                GAngle offset = (GAngle)Math.Asin(Math.Abs((double)measurement.GetHeightDifference()) / (double)measurement.GetDistance());
                if ((double)measurement.GetHeightDifference() > 0d)
                {
                    result = (GAngle)(Math.PI / 2d) - offset;
                }
                else
                {
                    result = (GAngle)(Math.PI / 2d) + offset;
                }
            }
            else
            {
                // From a horizontal distance, atan2(d, dh) is the zenith directly. Example: d 4
                // and dh 3 give about 0.927 rad, and a negative dh gives an angle above π/2.
                result = (GAngle)Math.Atan2((double)measurement.GetDistance(), (double)measurement.GetHeightDifference());
            }

            if (face == GMeasData.FaceOrientation.Face2)
            {
                result = (GAngle)(2d * Math.PI) - result;
            }

            return result;
        }

        ItemUpdater.ReportError(ErrorIds.InsufficientData(), measurement.PntId());
        angle = default(GAngle);

        return angle;
    }

    /// <summary>
    /// Where an intersection of two lines lies (ClassifyCoincidence): on the first segment, on the
    /// second, on both (an Intersection of the two segments) or on neither (None); Failed when the
    /// lines do not meet. The dimension tool reports its own states in the same type.
    /// </summary>
    [Flags]
    internal enum PointCoincidence
    {
        None = 0,
        OnFirstLine = 1,
        OnSecondLine = 2,
        /// <summary>
        /// Both, First, Second and Intersection only alias the flag values above them, so
        /// Enum.ToString may show either name for the same value.
        /// </summary>
        Both = OnFirstLine | OnSecondLine,
        First = OnFirstLine,
        Second = OnSecondLine,
        Intersection = Both,
        /// <summary>
        /// ClassifyCoincidence produces only None, OnFirstLine, OnSecondLine, their combination, or
        /// Failed on its own.
        /// </summary>
        Failed = 4,
        Error = 8,
        Unknown = 16,
        Finite = 32,
        Infinite = 64,
        Tangent = 128,
        Invalid = 256,
    }
}
