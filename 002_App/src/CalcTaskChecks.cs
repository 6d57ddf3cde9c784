/*
 * Back-checks calculated results by recomputing distances, bearings, line offsets, transformed
 * points and heights from the input geometry, then comparing them with expected values under fixed
 * tolerances. CheckPointPair, CheckAngle, CheckDistance and CheckHeight pass at once when the
 * user's CheckBack setting is off. On a mismatch they hand formatted text to ReportFailure, which
 * throws when ThrowOnError is set and otherwise shows the error and records it. The task-level
 * checks combine these: geometry that cannot be computed gives CALCERROR, and a failed comparison
 * gives FAILED. Their geometry still runs with checking off, so they can return CALCERROR;
 * CheckPassed then still yields true.
 */
using System;

internal static partial class CalcTaskChecks
{
    /// <summary>
    /// Process-wide switch read by CheckPassed and ReportFailure: when true, a failure throws
    /// GroupException instead of returning false or showing a message.
    /// </summary>
    public static bool ThrowOnError = false;

    /// <summary>
    /// Reads the CheckBack option from the current user's calculation settings on every call, so a
    /// changed setting applies to the next check.
    /// </summary>
    public static bool IsCheckEnabled()
    {
        return (AppHost.GetUserSettings().GetCalculationSettings().CheckBack);
    }

    /// <summary>
    /// Only CALCTASK_CHECKBACK_OK passes, because it is the sole value at or above OK and every
    /// other code is negative. Example: with checking on and ThrowOnError false, CALCERROR (-2)
    /// gives false; with checking off, the same code gives true. When ThrowOnError is set, the
    /// exception text is the enum name produced by Convert.ToString.
    /// </summary>
    internal static bool CheckPassed(CalcTaskChecks.CheckBackResult result)
    {
        if ((IsCheckEnabled()))
        {
            if ((result >= CheckBackResult.CALCTASK_CHECKBACK_OK))
            {
                return true;
            }
            if ((ThrowOnError))
            {
                throw(new GroupException(Convert.ToString(result)));
            }
            return (false);
        }
        return (true);
    }

    /// <summary>
    /// Plain negation of CheckPassed, so it throws in the same cases CheckPassed does.
    /// </summary>
    internal static bool CheckNotPassed(CalcTaskChecks.CheckBackResult result)
    {
        if ((CheckPassed(result)))
        {
            return (false);
        }
        return true;
    }

    /// <summary>
    /// Shows the message with a localized text appended as an error, then writes the same text to
    /// the host's PointRecorder; returns true in every case where it does not throw.
    /// </summary>
    private static bool ReportFailure(IDocumentHost host, string message)
    {
        // The throw happens before anything is shown or recorded, so with ThrowOnError set nothing
        // reaches the recorder.
        if ((ThrowOnError))
        {
            throw(new GroupException(message));
        }
        string text = (message + CacheDecoder.LookupString(1405700356) + App.Views.LocalizedStrings4.LocalizedText054());
        AppHost.ShowErrorMessage(LogLevel3.Error, text, null, null, MessageOptions.None);
        // Recording is skipped when host equals TextElement.Empty; otherwise the recorder
        // registered for the host's status is used, or a new one is created for the host when none
        // is found.
        if ((host != TextElement.Empty))
        {
            PointRecorder recorder = (ItemRegistry.FindByOwner(host.GetStatus()) as PointRecorder);
            if (recorder == null)
            {
                recorder = (new PointRecorder(host));
            }
            recorder.WriteRaw(text, ActionMode.None);
        }
        return true;
    }

    /// <summary>
    /// Builds the mismatch text with the stored coordinates first and the computed ones second. A
    /// missing third coordinate is shown as a fixed placeholder string. Always returns false, so
    /// the check methods can return its result directly as their failed outcome.
    /// </summary>
    internal static bool ReportPointMismatch(IDocumentHost host, IFullPointRecord computed, IFullPointRecord stored)
    {
        string computedC;
        string storedC;
        string computedA = GeometryFactory.GetFormatter().Format(computed.GetCoordinateA());
        string computedB = GeometryFactory.GetFormatter().Format(computed.GetCoordinateB());
        if ((computed.HasCoordinateC()))
        {
            computedC = GeometryFactory.GetFormatter().Format(computed.GetCoordinateC());
        }
        else
        {
            computedC = CacheDecoder.LookupString(1405707029);
        }
        string storedA = GeometryFactory.GetFormatter().Format(stored.GetCoordinateA());
        string storedB = GeometryFactory.GetFormatter().Format(stored.GetCoordinateB());
        if ((stored.HasCoordinateC()))
        {
            storedC = GeometryFactory.GetFormatter().Format(stored.GetCoordinateC());
        }
        else
        {
            storedC = CacheDecoder.LookupString(1405707029);
        }
        string message = string.Format(App.Views.LocalizedStrings4.LocalizedText052(), storedA, storedB, storedC, computedA, computedB, computedC);
        CalcTaskChecks.ReportFailure(host, message);
        return (false);
    }

    /// <summary>
    /// Compares two points coordinate by coordinate with a tolerance of 0.0001 on each. The first
    /// coordinate that differs triggers one report and ends the check. Example: A values of
    /// 10.00000 and 10.00015 differ by 0.00015 &gt; 0.0001, so the pair fails even when B and C
    /// agree.
    /// </summary>
    internal static bool CheckPointPair(IDocumentHost host, IFullPointRecord computed, IFullPointRecord stored, CalcTaskChecks.CheckFlags flags)
    {
        if ((!CalcTaskChecks.IsCheckEnabled()))
        {
            return (true);
        }
        if ((Math.Abs((double)computed.GetCoordinateA() - (double)stored.GetCoordinateA())) > 0.0001)
        {
            return (CalcTaskChecks.ReportPointMismatch(host, computed, stored));
        }
        if ((Math.Abs((double)computed.GetCoordinateB() - (double)stored.GetCoordinateB())) > 0.0001)
        {
            return (CalcTaskChecks.ReportPointMismatch(host, computed, stored));
        }
        // Unless SkipHeight is set, the third coordinate must be present on both points or on
        // neither. Having it on only one side counts as a mismatch, just like a difference above
        // 0.0001.
        if ((flags & CalcTaskChecks.CheckFlags.SkipHeight) != CalcTaskChecks.CheckFlags.SkipHeight)
        {
            if (stored.HasCoordinateC())
            {
                if (computed.HasCoordinateC())
                {
                    if ((Math.Abs((double)computed.GetCoordinateC() - (double)stored.GetCoordinateC())) > 0.0001)
                    {
                        return (CalcTaskChecks.ReportPointMismatch(host, computed, stored));
                    }
                }
                else
                {
                    return (CalcTaskChecks.ReportPointMismatch(host, computed, stored));
                }
            }
            else
            {
                if (computed.HasCoordinateC())
                {
                    return (CalcTaskChecks.ReportPointMismatch(host, computed, stored));
                }
            }
        }
        return true;
    }

    internal static bool ReportAngleMismatch(IDocumentHost host, Zalsatra.Core.BaseTypes.GAngle computed, Zalsatra.Core.BaseTypes.GAngle expected, Zalsatra.Core.BaseTypes.GPoint from, Zalsatra.Core.BaseTypes.GPoint to)
    {
        string fromId = GeometryFactory.GetFormatter().Format(from.PntId(), ValueFormatter.FormatOptions.EV_DIST);
        string toId = GeometryFactory.GetFormatter().Format(to.PntId(), ValueFormatter.FormatOptions.EV_DIST);
        string computedText = GeometryFactory.GetFormatter().Format(computed);
        string expectedText = GeometryFactory.GetFormatter().Format(expected);
        string message = string.Format(App.Views.LocalizedStrings4.LocalizedText050(), fromId, toId, expectedText, computedText);
        CalcTaskChecks.ReportFailure(host, message);
        return (false);
    }

    /// <summary>
    /// An undefined angle on either side returns false without a report, so the caller sees a
    /// failure but the user gets no message.
    /// </summary>
    internal static bool CheckAngle(IDocumentHost host, Zalsatra.Core.BaseTypes.GAngle computed, Zalsatra.Core.BaseTypes.GAngle expected, Zalsatra.Core.BaseTypes.GPoint from, Zalsatra.Core.BaseTypes.GPoint to)
    {
        if ((!CalcTaskChecks.IsCheckEnabled()))
        {
            return (true);
        }
        if ((!computed.IsDefined()))
        {
            return (false);
        }
        if ((!expected.IsDefined()))
        {
            return (false);
        }
        // Both angles are normalized before subtracting. The signed value of the difference is
        // then compared with a tolerance of about 1.57e-6 (π/2 × 10⁻⁶).
        computed = computed.Normalized();
        expected = expected.Normalized();
        if ((Math.Abs((double)(computed - expected).SignedValue())) > 1.5707963267948965e-06)
        {
            return (CalcTaskChecks.ReportAngleMismatch(host, computed, expected, from, to));
        }
        return true;
    }

    internal static bool ReportDistanceMismatch(IDocumentHost host, Zalsatra.Core.BaseTypes.GDistance computed, Zalsatra.Core.BaseTypes.GDistance expected, IFullPointRecord from, IFullPointRecord to)
    {
        string computedText = GeometryFactory.GetFormatter().Format(computed);
        string expectedText = GeometryFactory.GetFormatter().Format(expected);
        string fromId = GeometryFactory.GetFormatter().Format(from.GetId(), ValueFormatter.FormatOptions.EV_DIST);
        string toId = GeometryFactory.GetFormatter().Format(to.GetId(), ValueFormatter.FormatOptions.EV_DIST);
        string message = string.Format(App.Views.LocalizedStrings4.LocalizedText051(), fromId, toId, expectedText, computedText);
        CalcTaskChecks.ReportFailure(host, message);
        return (false);
    }

    /// <summary>
    /// As in CheckAngle, a distance that is not ready fails without a report. Otherwise the plain
    /// difference is tested against 0.0001.
    /// </summary>
    internal static bool CheckDistance(IDocumentHost host, Zalsatra.Core.BaseTypes.GDistance computed, Zalsatra.Core.BaseTypes.GDistance expected, IFullPointRecord from, IFullPointRecord to)
    {
        if ((!CalcTaskChecks.IsCheckEnabled()))
        {
            return (true);
        }
        if ((!computed.IsReady()))
        {
            return (false);
        }
        if ((!expected.IsReady()))
        {
            return (false);
        }
        if ((Math.Abs((double)(computed - expected))) > 0.0001)
        {
            return (CalcTaskChecks.ReportDistanceMismatch(host, computed, expected, from, to));
        }
        return true;
    }

    internal static bool ReportHeightMismatch(IDocumentHost host, Zalsatra.Core.BaseTypes.GHeight computed, Zalsatra.Core.BaseTypes.GHeight expected, Zalsatra.Core.BaseTypes.GPoint from, Zalsatra.Core.BaseTypes.GPoint to)
    {
        string computedText = GeometryFactory.GetFormatter().Format(computed);
        string expectedText = GeometryFactory.GetFormatter().Format(expected);
        string fromId = GeometryFactory.GetFormatter().Format(from.PntId(), ValueFormatter.FormatOptions.EV_DIST);
        string toId = GeometryFactory.GetFormatter().Format(to.PntId(), ValueFormatter.FormatOptions.EV_DIST);
        string message = string.Format(App.Views.LocalizedStrings4.LocalizedText051(), fromId, toId, expectedText, computedText);
        CalcTaskChecks.ReportFailure(host, message);
        return (false);
    }

    /// <summary>
    /// Unlike the angle and distance checks, heights get no readiness test; only the 0.0001
    /// tolerance applies. The report reuses the distance mismatch text.
    /// </summary>
    internal static bool CheckHeight(IDocumentHost host, Zalsatra.Core.BaseTypes.GHeight computed, Zalsatra.Core.BaseTypes.GHeight expected, Zalsatra.Core.BaseTypes.GPoint from, Zalsatra.Core.BaseTypes.GPoint to)
    {
        if ((!CalcTaskChecks.IsCheckEnabled()))
        {
            return (true);
        }
        if ((Math.Abs((double)(computed - expected))) > 0.0001)
        {
            return (CalcTaskChecks.ReportHeightMismatch(host, computed, expected, from, to));
        }
        return true;
    }

    /// <summary>
    /// Verifies a point placed on a line by a bearing from a station. The target's perpendicular
    /// offset from the line lineStart–lineEnd must be zero within 0.0001, and the bearing from
    /// station to target must match expectedBearing. The line test runs first, so a failing offset
    /// returns FAILED before any bearing is computed.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckAnglePoints(DrawingElement host, Zalsatra.Core.BaseTypes.GPoint lineStart, Zalsatra.Core.BaseTypes.GPoint lineEnd, Zalsatra.Core.BaseTypes.GPoint station, Zalsatra.Core.BaseTypes.GAngle expectedBearing, Zalsatra.Core.BaseTypes.GPoint target)
    {
        Zalsatra.Core.BaseTypes.GPoint foot;
        Zalsatra.Core.BaseTypes.GDistance offset;
        if ((!GeometryOps.ProjectPointOnLine(host, lineStart, lineEnd, target, out foot, out offset, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GDistance zero = (new Zalsatra.Core.BaseTypes.GDistance(0d));
        // Comparing the offset with a zero distance passes only when the target lies on the line;
        // the foot point serves only as the second point named in the report.
        if ((!CalcTaskChecks.CheckDistance(host, offset, zero, target, foot)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        Zalsatra.Core.BaseTypes.GAngle bearing;
        Zalsatra.Core.BaseTypes.GDistance distance;
        if ((!GeometryOps.TryBearingAndDistance(station, target, out bearing, out distance, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckAngle(host, bearing, expectedBearing, station, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Verifies a point built from two distances: the distance from each given point to target must
    /// match its expected value. A distance that is not significant, such as target coinciding with
    /// first, gives CALCERROR rather than FAILED.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckTwoDistances(IDocumentHost host, Zalsatra.Core.BaseTypes.GPoint first, Zalsatra.Core.BaseTypes.GPoint second, Zalsatra.Core.BaseTypes.GDistance firstDistance, Zalsatra.Core.BaseTypes.GDistance secondDistance, Zalsatra.Core.BaseTypes.GPoint target)
    {
        Zalsatra.Core.BaseTypes.GDistance distance = GeometryOps.Distance(first, target);
        if ((!distance.IsSignificant()))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckDistance(host, distance, firstDistance, first, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        distance = GeometryOps.Distance(second, target);
        if ((!distance.IsSignificant()))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckDistance(host, distance, secondDistance, second, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Array form. linePoints must hold at least two points and circlePoints at least three,
    /// because indexes 0–1 and 0–2 are read directly. Besides target lying on the line and at
    /// radius from center, each of the three circle points must also lie at radius from center.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckCircleDistances(DrawingElement host, Zalsatra.Core.BaseTypes.GPoint[] linePoints, Zalsatra.Core.BaseTypes.GPoint[] circlePoints, Zalsatra.Core.BaseTypes.GPoint center, Zalsatra.Core.BaseTypes.GDistance radius, Zalsatra.Core.BaseTypes.GPoint target)
    {
        Zalsatra.Core.BaseTypes.GDistance distance;
        distance = default(Zalsatra.Core.BaseTypes.GDistance);
        Zalsatra.Core.BaseTypes.GPoint foot;
        if ((!GeometryOps.ProjectPointOnLine(host, linePoints[0], linePoints[1], target, out foot, out distance, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GDistance zero = (new Zalsatra.Core.BaseTypes.GDistance(0d));
        if ((!CalcTaskChecks.CheckDistance(host, distance, zero, target, foot)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        distance = GeometryOps.Distance(center, target);
        if ((!CalcTaskChecks.CheckDistance(host, distance, radius, center, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        // Tests exactly three circle points; any further array entries are ignored.
        for (int index = 0; (index < 3); ++index)
        {
            distance = GeometryOps.Distance(center, circlePoints[index]);
            if ((!CalcTaskChecks.CheckDistance(host, distance, radius, center, circlePoints[index])))
            {
                return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
            }
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Record form: checks only that target lies on the line and at radius from center; no circle
    /// points are tested.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckCircleDistances(DrawingElement host, IFullPointRecord lineStart, IFullPointRecord lineEnd, IFullPointRecord center, Zalsatra.Core.BaseTypes.GDistance radius, IFullPointRecord target)
    {
        Zalsatra.Core.BaseTypes.GDistance distance;
        distance = default(Zalsatra.Core.BaseTypes.GDistance);
        Zalsatra.Core.BaseTypes.GPoint foot;
        if ((!GeometryOps.ProjectPointOnLine(host, lineStart, lineEnd, target, out foot, out distance, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GDistance zero = (new Zalsatra.Core.BaseTypes.GDistance(0d));
        if ((!CalcTaskChecks.CheckDistance(host, distance, zero, target, foot)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        distance = GeometryOps.Distance(center, target);
        if ((!CalcTaskChecks.CheckDistance(host, distance, radius, center, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Target must lie on both lines, that is at their intersection. The zero distance is reused
    /// for both offset tests, and the second projection overwrites foot and offset.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckFourPoints(DrawingElement host, Zalsatra.Core.BaseTypes.GPoint firstStart, Zalsatra.Core.BaseTypes.GPoint firstEnd, Zalsatra.Core.BaseTypes.GPoint secondStart, Zalsatra.Core.BaseTypes.GPoint secondEnd, Zalsatra.Core.BaseTypes.GPoint target)
    {
        Zalsatra.Core.BaseTypes.GPoint foot;
        Zalsatra.Core.BaseTypes.GDistance offset;
        if ((!GeometryOps.ProjectPointOnLine(host, firstStart, firstEnd, target, out foot, out offset, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GDistance zero = (new Zalsatra.Core.BaseTypes.GDistance(0d));
        if ((!CalcTaskChecks.CheckDistance(host, offset, zero, target, foot)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        if ((!GeometryOps.ProjectPointOnLine(host, secondStart, secondEnd, target, out foot, out offset, CalcOptions.AVLB_NORMAL)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckDistance(host, offset, zero, target, foot)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Rebuilds a point from the base line first→second, a distance along it and a perpendicular
    /// offset. The candidate nearest to check is then compared with check by position only.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckIntersectionPair(DrawingElement host, IFullPointRecord first, IFullPointRecord second, IFullPointRecord check, Zalsatra.Core.BaseTypes.GPoint target, Zalsatra.Core.BaseTypes.GDistance offset)
    {
        Zalsatra.Core.BaseTypes.GDistance baseDistance = GeometryOps.Distance(first, second);
        if (!baseDistance.IsSignificant())
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GDistance targetDistance = GeometryOps.Distance(first, target);
        // When target coincides with first, its bearing cannot be taken, so the base bearing is
        // used instead. The angle difference is then zero and the along-line distance is taken as
        // positive.
        bool sameDirection = false;
        if ((!targetDistance.IsSignificant()))
        {
            sameDirection = (true);
        }
        Zalsatra.Core.BaseTypes.GAngle baseBearing;
        // This call also replaces baseDistance with the value it computes, and that value sets
        // second's X in the local frame.
        if ((!GeometryOps.TryBearingAndDistance(first, second, out baseBearing, out baseDistance, CalcOptions.AVLB_EMODE_POINT)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GAngle targetBearing;
        if ((sameDirection))
        {
            targetBearing = baseBearing;
        }
        else
        {
            if ((!GeometryOps.TryBearingAndDistance(first, target, out targetBearing, out targetDistance, CalcOptions.AVLB_EMODE_POINT)))
            {
                return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
            }
        }
        // Sets up a local frame with first at (0, 0) and second at (baseDistance, 0). Each source
        // point is a copy that is enabled and given an id made from its own id and 1 or 2 before
        // being added.
        CalibrationTransform transform;
        transform = (new CalibrationTransform());
        Zalsatra.Core.BaseTypes.GPoint local;
        local = (new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
        local.SetXValue(0d);
        local.SetYValue(0d);
        Zalsatra.Core.BaseTypes.GPoint source = first.GetTypedItem();
        source.SetEnabled(true);
        source.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(source.PntId(), new Zalsatra.Core.BaseTypes.GNum(1)));
        transform.UpsertPoint(source, local, -1);
        local.SetXValue((double)baseDistance);
        source = second.GetTypedItem();
        source.SetEnabled(true);
        source.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(source.PntId(), new Zalsatra.Core.BaseTypes.GNum(2)));
        transform.UpsertPoint(source, local, -1);
        // Calculate fits the identity-kind transform to the two point pairs. On failure the points
        // are cleared before returning CALCERROR.
        transform.transformKind = TransformKind.XF_IDENT;
        if ((!transform.Calculate(host)))
        {
            transform.ClearPoints();
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GAngle angleDiff;
        // The normalized difference is folded into (−π/2, 3π/2] by subtracting 2π above 3π/2.
        // Below π/2 the target lies ahead of first along the base line; otherwise it lies behind.
        // Example: a normalized difference of 6.08 folds to about −0.2 and gives +targetDistance;
        // a difference of π gives −targetDistance.
        angleDiff = (baseBearing - targetBearing).Normalized();
        if (((double)angleDiff > 4.71238898038469))
        {
            angleDiff -= (Zalsatra.Core.BaseTypes.GAngle)6.283185307179586;
        }
        if (((double)angleDiff < 1.5707963267948966))
        {
            local.SetXValue((double)targetDistance);
        }
        else
        {
            local.SetXValue(-(double)targetDistance);
        }
        Zalsatra.Core.BaseTypes.GPoint[] candidates = new Zalsatra.Core.BaseTypes.GPoint[2];
        Zalsatra.Core.BaseTypes.GDistance[] distances = new Zalsatra.Core.BaseTypes.GDistance[2];
        // Two candidates mirror each other across the base line, with Y = +offset and Y = −offset.
        // Each is transformed back to the original coordinates and measured against check.
        for (int index = 0; (index < 2); ++index)
        {
            if ((index == 0))
            {
                local.SetYValue((double)offset);
            }
            else
            {
                local.SetYValue(-(double)offset);
            }
            candidates[index] = transform.TransformPoint(local, CalcOptions.AVLB_NORMAL);
            distances[index] = GeometryOps.Distance(candidates[index], check);
        }
        transform.ClearPoints();
        // On equal distances the second candidate, the one with negative Y, is chosen.
        int nearest = 0;
        if (((double)distances[0] < (double)distances[1]))
        {
            nearest = 0;
        }
        else
        {
            nearest = 1;
        }
        // SkipHeight limits the comparison to the first two coordinates. check is passed as the
        // computed point and the chosen candidate as the stored one.
        if ((!CalcTaskChecks.CheckPointPair(host, check, candidates[nearest], CalcTaskChecks.CheckFlags.SkipHeight)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Recomputes a polar measurement from station and target and compares it with the reading.
    /// Bearing minus orientation is tested against the horizontal angle, and the station-to-target
    /// distance against the slope distance; the height difference is tested only in some cases.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckMeasurement(IDocumentHost host, Zalsatra.Core.BaseTypes.GPoint station, Zalsatra.Core.BaseTypes.GHeight instrumentHeight, Zalsatra.Core.BaseTypes.GAngle orientation, Zalsatra.Core.BaseTypes.GMeasData measurement, Zalsatra.Core.BaseTypes.GPoint target, CalcOptions options)
    {
        Zalsatra.Core.BaseTypes.GAngle bearing;
        Zalsatra.Core.BaseTypes.GDistance distance;
        if ((!GeometryOps.TryBearingAndDistance(station, target, out bearing, out distance, CalcOptions.AVLB_EMODE_POINT)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        Zalsatra.Core.BaseTypes.GAngle reducedBearing = bearing - orientation;
        Zalsatra.Core.BaseTypes.GAngle measuredAngle = measurement.GetHorizontalAngle();
        // Face 2 readings are turned to face 1 by subtracting π and normalizing. Example: a face 2
        // reading of 3.5 becomes about 0.358.
        if ((measurement.GetFace() == Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face2))
        {
            measuredAngle -= (Zalsatra.Core.BaseTypes.GAngle)3.141592653589793;
            measuredAngle = measuredAngle.Normalized();
        }
        Zalsatra.Core.BaseTypes.GAngle expectedAngle;
        expectedAngle = measuredAngle;
        if ((!CalcTaskChecks.CheckAngle(host, reducedBearing, expectedAngle, station, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        Zalsatra.Core.BaseTypes.GDistance measuredDistance = measurement.GetSlopeDistance();
        if ((!CalcTaskChecks.CheckDistance(host, distance, measuredDistance, station, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        Zalsatra.Core.BaseTypes.GHeight heightDifference;
        // The height test runs only when IsDebugEnabled(options) is true, both points carry a
        // third coordinate and the reading has height data. Otherwise the method can pass without
        // any height comparison.
        if ((DrawingElement.IsDebugEnabled(options) && target.HasCoordinateC() && station.HasCoordinateC() && measurement.HasHeightData()))
        {
            // Expected height difference is ΔZ plus target height minus instrument height.
            // Example: Z values of 105.0 and 100.0, target height 1.5 and instrument height 1.6
            // give 4.9, which is compared with the reading's height difference if it has one.
            heightDifference = (Zalsatra.Core.BaseTypes.GHeight)(target.GetZValue() - station.GetZValue());
            heightDifference += measurement.GetTargetHeight();
            heightDifference -= instrumentHeight;
            if ((measurement.HasHeightDifference() && !CalcTaskChecks.CheckHeight(host, heightDifference, measurement.GetHeightDifference(), station, target)))
            {
                return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
            }
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Transforms point with the calibration transform and compares the result with stored,
    /// including the third coordinate.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckRelatedPoint(IDocumentHost host, IFullPointRecord stored, Zalsatra.Core.BaseTypes.GPoint point, CalibrationTransform transform, CalcOptions options)
    {
        // The AVLB_XP_ABPREC_SMALLUEXP bit is toggled, and AVLB_XP_ABPREC_SMALLUROW is added in
        // both cases. Example: options without the SMALLUEXP bit come out with both bits set;
        // options with it lose SMALLUEXP and gain SMALLUROW.
        CalcOptions inverseOptions = options;
        if ((options & CalcOptions.AVLB_XP_ABPREC_SMALLUEXP) == CalcOptions.AVLB_XP_ABPREC_SMALLUEXP)
        {
            inverseOptions &= ~CalcOptions.AVLB_XP_ABPREC_SMALLUEXP;
        }
        else
        {
            inverseOptions |= CalcOptions.AVLB_XP_ABPREC_SMALLUEXP;
        }
        inverseOptions |= CalcOptions.AVLB_XP_ABPREC_SMALLUROW;
        Zalsatra.Core.BaseTypes.GPoint transformed = transform.TransformPoint(point, inverseOptions);
        // A null transform result counts as a calculation error, not a failed comparison.
        if (transformed == null)
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckPointPair(host, transformed, stored, CalcTaskChecks.CheckFlags.None)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Verifies a point built from two bearings: the bearing from each given point to target must
    /// match its expected bearing. The first pair is tested before the second bearing is computed.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckTwoAngles(IDocumentHost host, Zalsatra.Core.BaseTypes.GPoint first, Zalsatra.Core.BaseTypes.GPoint second, Zalsatra.Core.BaseTypes.GAngle firstBearing, Zalsatra.Core.BaseTypes.GAngle secondBearing, Zalsatra.Core.BaseTypes.GPoint target)
    {
        Zalsatra.Core.BaseTypes.GAngle bearing;
        Zalsatra.Core.BaseTypes.GDistance distance;
        if ((!GeometryOps.TryBearingAndDistance(first, target, out bearing, out distance, CalcOptions.AVLB_EMODE_POINT)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckAngle(host, bearing, firstBearing, first, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        if ((!GeometryOps.TryBearingAndDistance(second, target, out bearing, out distance, CalcOptions.AVLB_EMODE_POINT)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
        }
        if ((!CalcTaskChecks.CheckAngle(host, bearing, secondBearing, second, target)))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// Re-derives each visible observation's point from its adjusted reading and compares it with
    /// the observation's point. Returns NOTTESTED when the adjustment is not computed, and OK when
    /// no observation is visible or there are none.
    /// </summary>
    internal static CalcTaskChecks.CheckBackResult CheckTestedMeasurements(StationAdjustment adjustment)
    {
        if ((!adjustment.GetIsComputed()))
        {
            return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_NOTTESTED);
        }
        for (int index = 0; (index < adjustment.GetObservationCount()); ++index)
        {
            if ((adjustment.Observations[index].AllVisible))
            {
                // Works on a copy of the reading with the observation's angle error added to the
                // horizontal angle. Face 2 copies are then normalized by the measurement
                // converter.
                Zalsatra.Core.BaseTypes.GMeasData measurement = adjustment.Observations[index].GetMeasData().GetTypedItem();
                measurement.SetHorizontalAngle(measurement.GetHorizontalAngle() + adjustment.Observations[index].GetAngleError());
                if ((measurement.GetFace() == Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face2))
                {
                    AppHost.GetMeasurementConverter().NormalizeFace2Angles(measurement);
                }
                // The copy's slope distance is replaced by the distance from station to
                // observation point. A distance that is not significant returns CALCERROR and,
                // unlike the other error exits, leaves IsComputed unchanged.
                Zalsatra.Core.BaseTypes.GDistance distance = GeometryOps.Distance(adjustment.GetStation(), adjustment.Observations[index].Point());
                if ((!distance.IsSignificant()))
                {
                    return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
                }
                measurement.SetSlopeDistance(distance);
                CalcTaskChecks.CheckFlags flags = CalcTaskChecks.CheckFlags.None;
                Zalsatra.Core.BaseTypes.GPoint computed;
                computed = PointCalculationCommand.ComputePoint(adjustment.GetParent() as IDocumentHost, adjustment.GetStation(), adjustment.GetInstrumentHeight(), adjustment.GetOrientation(), measurement, CalcOptions.AVLB_NORMAL);
                // A failed point computation clears IsComputed on the adjustment before returning.
                if ((computed == null))
                {
                    adjustment.SetIsComputed(false);
                    return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR);
                }
                // A known height error is added to the computed Z when that point has one. Without
                // a height error, SkipHeight limits the comparison to position.
                if ((adjustment.Observations[index].GetHeightError().IsReady()))
                {
                    if ((computed.HasCoordinateC()))
                    {
                        computed.SetZValue((double)((Zalsatra.Core.BaseTypes.GHeight)computed.GetZValue() + adjustment.Observations[index].GetHeightError()));
                    }
                }
                else
                {
                    flags |= CalcTaskChecks.CheckFlags.SkipHeight;
                }
                // A failed comparison also clears IsComputed, and the loop stops at the first
                // failing observation.
                if ((!CalcTaskChecks.CheckPointPair(adjustment.GetParent() as IDocumentHost, computed, adjustment.Observations[index].Point(), flags)))
                {
                    adjustment.SetIsComputed(false);
                    return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED);
                }
            }
        }
        return (CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK);
    }

    /// <summary>
    /// A positive code means pass and negative codes mean not passed. CheckPassed relies on this by
    /// testing result &gt;= OK, so a new passing value must stay at or above 1 and a new failing
    /// one below it.
    /// </summary>
    public enum CheckBackResult
    {
        CALCTASK_CHECKBACK_OK = 1,
        CALCTASK_CHECKBACK_FAILED = -1,
        CALCTASK_CHECKBACK_CALCERROR = -2,
        CALCTASK_CHECKBACK_NOTTESTED = -3
    }

    /// <summary>
    /// Options of a point comparison: SkipHeight compares the position only. The polar task names
    /// the same option CALCTASK_CHECKBACK_TESTDIST (test the distance, not the height).
    /// </summary>
    [Flags]
    internal enum CheckFlags
    {
        None = 0,
        SkipHeight = 1,
        CALCTASK_CHECKBACK_TESTDIST = SkipHeight,
    }
}
