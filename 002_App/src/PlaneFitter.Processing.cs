/*
 * Fits a plane through the entries flagged AllVisible and derives per-point results from it.
 * FitHorizontal, FitVertical and FitGeneral each build a PlaneEquation with a unit-length normal
 * and a sum of squared residuals. Where several candidate normals arise, the one with the smallest
 * residual wins. ProjectDistances then stores each point's signed distance, ApplyShift offsets
 * those distances, and ApplyProjection rewrites the output point read through GetPoint from the
 * input point read through Point, according to Settings.Projection. FindExtremes runs on the final
 * distances. Every step walks the shared entries collection, so later steps see the values written
 * by earlier ones.
 */
using Zalsatra.Core.BaseTypes;
using System;

/// <summary>
/// Tool to perform a calculation of a plane. Processing class.
/// </summary>
internal sealed partial class PlaneFitter
{
    /// <summary>
    /// Calculates the distance of each point to the plane.
    /// </summary>
    internal void ProjectDistances(PlaneEquation plane)
    {
        // The signed distance is n·p + Offset, which is a true length only because every fit here
        // returns a unit normal. For the plane z = 10, stored as (0,0,1,-10), a point at z = 12
        // gets +2 and one at z = 7 gets -3. Hidden points get a distance too.
        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            item.SetDistance((GDistance)(plane.NormalX * (double)item.Point().GetCoordinateA() +
                                         plane.NormalY * (double)item.Point().GetCoordinateB() +
                                         plane.NormalZ * (double)item.Point().GetCoordinateC() +
                                         plane.Offset));
        }
    }

    /// <summary>
    /// Transforms the points into the coordinate system of the plane.
    /// </summary>
    internal FitStatus ProjectOntoPlane(PlaneEquation plane)
    {
        // The averages and rotation below are computed from the perpendicular projections written
        // by ProjectPoints. For Vertical mode that holds only on a non-vertical plane, because a
        // vertical plane makes ProjectPoints stop after copying.
        ProjectPoints(plane, Settings.Projection);

        int index;
        double averageX = 0d;
        double averageY = 0d;
        double averageZ = 0d;
        int count = 0;

        for (index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            averageX += (double)item.GetPoint().GetCoordinateA();
            averageY += (double)item.GetPoint().GetCoordinateB();
            averageZ += (double)item.GetPoint().GetCoordinateC();
            count++;
        }

        // The count includes hidden entries, so the centre is the mean of all projected points,
        // not just the fitted ones.
        averageX /= count;
        averageY /= count;
        averageZ /= count;

        // NormalY is the divisor of the rotation angle below, so a plane whose normal has almost
        // no Y component is rejected.
        if (MathUtil.IsWithinTolerance(plane.NormalY, 0d, 1e-05))
        {
            return FitStatus.CalculationError;
        }

        // tan(angle) = -NormalX / NormalY makes (cos, sin) perpendicular to (NormalX, NormalY).
        // That direction is the plane's horizontal trace, so 'along' measures position along the
        // trace and 'across' measures the horizontal offset from it.
        double angle = Math.Atan(-(plane.NormalX / plane.NormalY));
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);

        for (index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            double dx = (double)item.GetPoint().GetCoordinateA() - averageX;
            double dy = (double)item.GetPoint().GetCoordinateB() - averageY;

            // Rotates the centred horizontal offset into the trace frame. With normal (0,1,0) the
            // angle is 0, giving along = dx and across = dy.
            double along = dx * cos + dy * sin;
            double across = dx * -sin + dy * cos;
            double height = (double)item.GetPoint().GetCoordinateC() - averageZ;

            // Combines the horizontal offset with the height into one in-plane coordinate running
            // down the slope, signed negative above the centre. On the vertical plane y = c, dy is
            // 0, so across becomes |h|; it is then negated when h > 0, yielding -h.
            across = Math.Sqrt(MathUtil.Square(across) + MathUtil.Square(height));
            if (height > 0d)
            {
                across *= -1d;
            }

            // The output point is reset from the input point before being overwritten with the 2-D
            // in-plane coordinates, with Z set to 0.
            item.SetPoint2(item.Point().GetTypedItem());
            item.GetPoint().SetXValue(along);
            item.GetPoint().SetYValue(across);
            item.GetPoint().SetZValue(0d);
        }

        return FitStatus.Success;
    }

    /// <summary>
    /// Projects the points onto the plane, vertically or along the normal.
    /// </summary>
    private void ProjectPoints(PlaneEquation plane, ProjectionMode mode)
    {
        // Output points start as the input coordinates. This copy is the result when the
        // vertical-projection check below returns early.
        for (int index = 0; index < entries.GetCount(); index++)
        {
            entries.GetItem(index).SetPoint2(entries.GetItem(index).Point().GetTypedItem());
        }

        // A vertical plane has NormalZ near 0, so solving for Z would divide by almost zero. The
        // user gets a warning instead, and the copies stay unprojected.
        if (mode == ProjectionMode.Vertical && plane.IsVertical())
        {
            AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString033(), null, null, MessageOptions.None);
            return;
        }

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            double x = (double)item.Point().GetCoordinateA();
            double y = (double)item.Point().GetCoordinateB();
            double z = (double)item.Point().GetCoordinateC();

            if (mode == ProjectionMode.Vertical)
            {
                // Vertical mode keeps X and Y and solves the plane equation for Z.
                item.GetPoint().SetZValue(-(plane.NormalX * x + plane.NormalY * y + plane.Offset) / plane.NormalZ);
            }
            else
            {
                // Every mode other than Vertical takes the foot of the perpendicular p + n·t with
                // t = -(n·p + Offset), which lands on the plane for a unit normal. For (0,0,1,-10)
                // and p = (1,2,13), t = -3 and the result is (1,2,10).
                double t = -plane.Offset - plane.NormalX * x - plane.NormalY * y - plane.NormalZ * z;
                item.GetPoint().SetXValue(x + plane.NormalX * t);
                item.GetPoint().SetYValue(y + plane.NormalY * t);
                item.GetPoint().SetZValue(z + plane.NormalZ * t);
            }
        }
    }

    /// <summary>
    /// Remove outliers.
    /// </summary>
    internal void RejectOutliers(double limit)
    {
        // Only clears AllVisible and never sets it, and the sign of limit is ignored. A limit of
        // -0.5 acts like 0.5, so distances of ±0.6 are excluded and 0.5 is kept.
        for (int index = 0; index < entries.GetCount(); index++)
        {
            if (Math.Abs((double)entries.GetItem(index).GetDistance()) > Math.Abs(limit))
            {
                entries.GetItem(index).AllVisible = false;
            }
        }
    }

    /// <summary>
    /// Shifts the distances by their minimum or maximum.
    /// </summary>
    private void ApplyShift()
    {
        // ShiftMode values other than Minimum and Maximum match no branch below, so they also
        // leave the distances unchanged.
        if (Settings.Shift == ShiftMode.None)
        {
            return;
        }

        int index;
        double minDist = 0d;
        double maxDist = 0d;
        bool isFirst = true;

        // The extremes come from visible entries only. If none are visible, min and max stay 0 and
        // the shift changes nothing.
        for (index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            if (!item.AllVisible)
            {
                continue;
            }

            // The first visible distance seeds both min and max, so negative-only or positive-only
            // sets are handled without sentinel values.
            if (isFirst)
            {
                minDist = maxDist = (double)item.GetDistance();
                isFirst = false;
                continue;
            }

            if ((double)item.GetDistance() < minDist)
            {
                minDist = (double)item.GetDistance();
            }

            if ((double)item.GetDistance() > maxDist)
            {
                maxDist = (double)item.GetDistance();
            }
        }

        // The shift applies to every entry, hidden ones included, so the whole column moves
        // together. With visible distances -0.2, 0.1 and 0.3, Minimum gives 0, 0.3 and 0.5, while
        // Maximum gives -0.5, -0.2 and 0.
        for (index = 0; index < entries.GetCount(); index++)
        {
            if (Settings.Shift == ShiftMode.Minimum)
            {
                PointDistanceItem item = entries.GetItem(index);
                item.SetDistance(item.GetDistance() - (GDistance)minDist);
            }

            if (Settings.Shift == ShiftMode.Maximum)
            {
                PointDistanceItem item = entries.GetItem(index);
                item.SetDistance(item.GetDistance() - (GDistance)maxDist);
            }
        }
    }

    /// <summary>
    /// Supplies independent candidate slots: FitVertical fills two and FitGeneral fills three.
    /// </summary>
    private void InitializeResults(out FitResult[] approximations)
    {
        approximations = new FitResult[3];

        for (int index = 0; index < 3; index++)
        {
            approximations[index] = new FitResult();
        }
    }

    /// <summary>
    /// Calculate the horizontal plane defined by the points.
    /// </summary>
    private FitStatus FitHorizontal(out FitResult result)
    {
        // The fitted plane is z = mean Z of the visible points. Z values 9, 10 and 11 give Offset
        // -10 and a residual of 1 + 0 + 1 = 2.
        result = new FitResult();

        double averageZ = 0d;
        int count = 0;

        for (int index = 0; index < entries.GetCount(); index++)
        {
            if (entries.GetItem(index).AllVisible)
            {
                count++;
                averageZ += (double)entries.GetItem(index).Point().GetCoordinateC();
            }
        }

        // This guard matters only for direct calls, since ProcessCore already requires three
        // visible points.
        if (count < 1)
        {
            return FitStatus.NotEnoughPoints;
        }

        averageZ /= count;

        double sumSquares = 0d;
        for (int index = 0; index < entries.GetCount(); index++)
        {
            if (entries.GetItem(index).AllVisible)
            {
                double dz = (double)entries.GetItem(index).Point().GetCoordinateC() - averageZ;
                sumSquares += dz * dz;
            }
        }

        result.Residual = sumSquares;
        result.Plane.NormalX = 0d;
        result.Plane.NormalY = 0d;
        result.Plane.NormalZ = 1d;
        result.Plane.Offset = -averageZ;
        return FitStatus.Success;
    }

    /// <summary>
    /// Calculate the vertical plane defined by the points.
    /// </summary>
    private FitStatus FitVertical(out FitResult result)
    {
        FitResult[] approximations;
        InitializeResults(out approximations);
        result = new FitResult();

        double sumX = 0d;
        double sumY = 0d;
        int count = 0;

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            // Output points and distances are cleared for all entries before fitting, so a failed
            // fit leaves no stale values.
            item.SetPoint2(null);
            item.SetDistance(default(GDistance));

            if (item.AllVisible)
            {
                count++;
                sumX += (double)item.Point().GetCoordinateA();
                sumY += (double)item.Point().GetCoordinateB();
            }
        }

        // After centring, sumX and sumY below are zero up to rounding. The general formulas still
        // carry them.
        double averageX = sumX / count;
        double averageY = sumY / count;

        sumX = sumY = 0d;
        double sumXX = 0d;
        double sumXY = 0d;
        double sumYY = 0d;

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            if (!item.AllVisible)
            {
                continue;
            }

            double dx = (double)item.Point().GetCoordinateA() - averageX;
            double dy = (double)item.Point().GetCoordinateB() - averageY;

            sumX += dx;
            sumY += dy;
            sumXX += dx * dx;
            sumXY += dx * dy;
            sumYY += dy * dy;
        }

        double a = count;
        // With centred sums the equation reduces to λ² + (Sxx+Syy)λ + (Sxx·Syy − Sxy²) = 0. Its
        // roots are the negatives of the eigenvalues of the 2×2 XY scatter matrix.
        double b = count * (sumXX + sumYY) - MathUtil.Square(sumX) - MathUtil.Square(sumY);
        double c = count * sumXX * sumYY + 2d * sumXY * sumX * sumY - sumYY * MathUtil.Square(sumX) - sumXX * MathUtil.Square(sumY) - count * MathUtil.Square(sumXY);
        double discriminant = MathUtil.Square(b) - 4d * a * c;

        // Since a equals count, this triggers only when no entry is visible.
        if (MathUtil.IsWithinTolerance(a, 0d, 1e-05))
        {
            return FitStatus.NotEnoughPoints;
        }

        if (discriminant < 0d)
        {
            return FitStatus.NoSolution;
        }

        double[] roots = new double[2];
        // Worked example: points (0,0), (1,1) and (2,2) give Sxx = Syy = Sxy = 2, a = 3, b = 12
        // and c = 0. The roots are then 0 and -4.
        roots[0] = (-b + Math.Sqrt(discriminant)) / 2d / a;
        roots[1] = (-b - Math.Sqrt(discriminant)) / 2d / a;

        for (int l = 0; l < 2; l++)
        {
            double denominator = count * sumXY - sumX * sumY;
            // Uncorrelated points lie along an axis: the normal is X when they spread along Y.
            bool uncorrelated = MathUtil.IsWithinTolerance(denominator, 0d, 1e-05);
            if (uncorrelated && count * sumXX - MathUtil.Square(sumX) > count * sumYY - MathUtil.Square(sumY))
            {
                return FitStatus.CalculationError;
            }

            approximations[l].Plane.NormalX = 1d;
            // Eigenvector with NormalX fixed at 1: NormalY = -(Sxx + λ) / Sxy. In the example, λ =
            // 0 gives NormalY = -1, which is the plane x − y = 0 with residual 0. λ = -4 gives +1,
            // the perpendicular direction with a larger residual.
            approximations[l].Plane.NormalY = uncorrelated ? 0d : (MathUtil.Square(sumX) - count * (sumXX + roots[l])) / denominator;
            approximations[l].Plane.NormalZ = 0d;

            // Scales (NormalX, NormalY) to unit length so that residuals and later distances are
            // in length units. The offset then forces the plane through the XY centroid.
            double norm = Math.Sqrt(1d / (MathUtil.Square(approximations[l].Plane.NormalX) + MathUtil.Square(approximations[l].Plane.NormalY)));
            approximations[l].Plane.NormalX *= norm;
            approximations[l].Plane.NormalY *= norm;
            approximations[l].Plane.Offset = -(approximations[l].Plane.NormalX * averageX + approximations[l].Plane.NormalY * averageY);
            approximations[l].Residual = 0d;

            for (int index = 0; index < entries.GetCount(); index++)
            {
                PointDistanceItem item = entries.GetItem(index);
                if (item.AllVisible)
                {
                    approximations[l].Residual += MathUtil.Square(approximations[l].Plane.NormalX * (double)item.Point().GetCoordinateA() +
                                                                  approximations[l].Plane.NormalY * (double)item.Point().GetCoordinateB() +
                                                                  approximations[l].Plane.Offset);
                }
            }
        }

        // The root with the smaller residual belongs to the smallest scatter eigenvalue, which is
        // the least-squares vertical plane. On equal residuals the second candidate is taken.
        if (approximations[0].Residual < approximations[1].Residual)
        {
            result = approximations[0];
        }
        else
        {
            result = approximations[1];
        }

        return FitStatus.Success;
    }

    /// <summary>
    /// Calculate the plane defined by the points. Method used to approximate the distances in the ortogonal direction.
    /// </summary>
    private FitStatus FitGeneral(out FitResult result)
    {
        FitResult[] approximations;
        InitializeResults(out approximations);
        result = new FitResult();

        // Calculate average values
        int measureCnt = 0;
        double sumX = 0d, sumY = 0d, sumZ = 0d;

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            // Clears prior output points and distances for all entries, as FitVertical does.
            item.SetPoint2(null);
            item.SetDistance(default(GDistance));

            if (item.AllVisible)
            {
                measureCnt++;
                sumX += (double)item.Point().GetCoordinateA();
                sumY += (double)item.Point().GetCoordinateB();
                sumZ += (double)item.Point().GetCoordinateC();
            }
        }

        double averageX = sumX / measureCnt;
        double averageY = sumY / measureCnt;
        double averageZ = sumZ / measureCnt;

        double sumDx2 = 0d, sumDxDy = 0d, sumDxDz = 0d;
        double sumDy2 = 0d, sumDyDz = 0d, sumDz2 = 0d;

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            if (!item.AllVisible)
            {
                continue;
            }

            double dx = (double)item.Point().GetCoordinateA() - averageX;
            double dy = (double)item.Point().GetCoordinateB() - averageY;
            double dz = (double)item.Point().GetCoordinateC() - averageZ;

            sumDx2 += dx * dx;
            sumDxDy += dx * dy;
            sumDxDz += dx * dz;
            sumDy2 += dy * dy;
            sumDyDz += dy * dz;
            sumDz2 += dz * dz;
        }

        // kP, bP and cP are the trace, the sum of principal 2×2 minors and the determinant of the
        // centred 3×3 scatter matrix. Together they form the cubic λ³ + kP·λ² + bP·λ + cP = 0,
        // whose roots are the negatives of its eigenvalues.
        double kP = sumDx2 + sumDy2 + sumDz2;
        double bP = sumDx2 * sumDy2 + sumDx2 * sumDz2 + sumDy2 * sumDz2 - MathUtil.Square(sumDxDy) - MathUtil.Square(sumDxDz) - MathUtil.Square(sumDyDz);
        double cP = sumDx2 * sumDy2 * sumDz2 - sumDx2 * MathUtil.Square(sumDyDz) - sumDy2 * MathUtil.Square(sumDxDz) - sumDz2 * MathUtil.Square(sumDxDy) + 2d * sumDxDy * sumDxDz * sumDyDz;

        // QP and RP are the depressed-cubic terms for the trigonometric solution. RP is written
        // with the opposite sign to the usual R, which the minus in tPhiP cancels.
        double QP = (-MathUtil.Square(kP) / 3d + bP) / 3d;
        double RP = (2d * kP * kP * kP / 27d - kP * bP / 3d + cP) / 2d;

        // Solve cubic.
        if (QP >= 0d)
        {
            // Three real roots require QP < 0, so QP ≥ 0 means the trigonometric method cannot be
            // applied.
            return FitStatus.NoSolution;
        }

        double tRho = Math.Sqrt(-QP * QP * QP);
        if (MathUtil.IsWithinTolerance(tRho, 0d, 1e-05))
        {
            return FitStatus.CalculationError;
        }

        // The cosine argument must lie in [-1, 1] for Acos, otherwise the result would be NaN.
        double tPhiP = -RP / Math.Sqrt(-QP * QP * QP);
        if (Math.Abs(tPhiP) > 1d)
        {
            return FitStatus.CalculationError;
        }

        double tTetaP = Math.Acos(tPhiP);

        double[] den = new double[3];
        // The three real roots come from the trigonometric formula. Each root equals the negated
        // eigenvalue, so the root smallest in magnitude matches the smallest sum of squared
        // distances.
        den[0] = -kP / 3d + 2d * Math.Sqrt(-QP) * Math.Cos(tTetaP / 3d);
        den[1] = -kP / 3d - 2d * Math.Sqrt(-QP) * Math.Cos((tTetaP + Math.PI) / 3d);
        den[2] = -kP / 3d - 2d * Math.Sqrt(-QP) * Math.Cos((tTetaP - Math.PI) / 3d);

        bool isMinimalZero = false;

        // Selects the root of smallest absolute value. On a tie the later index wins.
        int minimalIndex = Math.Abs(den[0]) < Math.Abs(den[1]) ? (Math.Abs(den[0]) < Math.Abs(den[2]) ? 0 : 2) : (Math.Abs(den[1]) < Math.Abs(den[2]) ? 1 : 2);

        // A near-zero smallest eigenvalue means the visible points lie almost exactly on one
        // plane. The fit still completes, but DegeneratePlane is returned instead of Success.
        if (Math.Abs(den[minimalIndex]) < 1e-05)
        {
            isMinimalZero = true;
        }

        // Calculate normal distances for various dependencies.
        for (int l = 0; l < 3; l++)
        {
            // Points that all share one Z make sumDxDz and sumDyDz zero, so this denominator is
            // zero and CalculationError is returned.
            double denominator = sumDxDz * sumDy2 + sumDxDz * den[l] - sumDxDy * sumDyDz;
            if (MathUtil.IsWithinTolerance(denominator, 0d, 1e-05))
            {
                return FitStatus.CalculationError;
            }

            // Solves the eigenvector equations with the X component fixed at 1 to get C, and then
            // B from the first row.
            double C = (sumDxDy * sumDxDy - sumDx2 * sumDy2 - den[l] * sumDx2 - den[l] * sumDy2 - MathUtil.Square(den[l])) / denominator;

            if (MathUtil.IsWithinTolerance(sumDxDy, 0d, 1e-05))
            {
                return FitStatus.CalculationError;
            }

            double B = (-sumDx2 - den[l] - C * sumDxDz) / sumDxDy;
            // A = 1/√(1+B²+C²) normalises (1, B, C) to unit length. The offset D then places the
            // plane through the centroid.
            double A = Math.Sqrt(1d / (1d + MathUtil.Square(B) + MathUtil.Square(C)));
            B *= A;
            C *= A;
            double D = -(A * averageX + B * averageY + C * averageZ);

            approximations[l].Plane.NormalX = A;
            approximations[l].Plane.NormalY = B;
            approximations[l].Plane.NormalZ = C;
            approximations[l].Plane.Offset = D;
            approximations[l].Residual = 0d;

            for (int index = 0; index < entries.GetCount(); index++)
            {
                PointDistanceItem item = entries.GetItem(index);
                if (!item.AllVisible)
                {
                    continue;
                }

                double res = A * (double)item.Point().GetCoordinateA() + B * (double)item.Point().GetCoordinateB() +
                             C * (double)item.Point().GetCoordinateC() + D;

                approximations[l].Residual += MathUtil.Square(res);
            }
        }

        // The candidate with the smallest residual becomes the result. When residuals tie, the
        // later candidate wins.
        int best = approximations[0].Residual < approximations[1].Residual ? (approximations[0].Residual < approximations[2].Residual ? 0 : 2) :
                                                                            (approximations[1].Residual < approximations[2].Residual ? 1 : 2);
        result = approximations[best];

        if (!isMinimalZero)
        {
            return FitStatus.Success;
        }
        return FitStatus.DegeneratePlane;
    }

    /// <summary>
    /// Calculates the output coordinates of the points.
    /// </summary>
    private void ApplyProjection(PlaneEquation plane)
    {
        // With no projection, output points are plain copies of the input coordinates.
        if (Settings.Projection == ProjectionMode.None)
        {
            for (int index = 0; index < entries.GetCount(); index++)
            {
                entries.GetItem(index).SetPoint2(entries.GetItem(index).Point().GetTypedItem());
            }
            return;
        }

        // Both modes delegate to ProjectPoints, which picks vertical or perpendicular projection
        // from the mode.
        if (Settings.Projection == ProjectionMode.Perpendicular || Settings.Projection == ProjectionMode.Vertical)
        {
            ProjectPoints(plane, Settings.Projection);
            return;
        }

        // ProjectOntoPlane's status is not read here. Its in-plane coordinates are then reordered
        // below.
        if (Settings.Projection == ProjectionMode.InPlaneWithDistance || Settings.Projection == ProjectionMode.InPlane)
        {
            ProjectOntoPlane(plane);

            for (int index = 0; index < entries.GetCount(); index++)
            {
                PointDistanceItem item = entries.GetItem(index);
                // ApplyShift runs before this step, so the Z written here is the shifted distance.
                if (Settings.Projection == ProjectionMode.InPlaneWithDistance)
                {
                    item.GetPoint().SetZValue((double)item.GetDistance());
                }
                else
                {
                    item.GetPoint().SetZValue(0d);
                }

                // Swaps and negates the in-plane axes: new X = -across and new Y = -along. For
                // example, along 3 and across -2 become X = 2 and Y = -3.
                double x = (double)item.GetPoint().GetCoordinateA();
                item.GetPoint().SetXValue(-(double)item.GetPoint().GetCoordinateB());
                item.GetPoint().SetYValue(-x);
            }
        }
    }

    /// <summary>
    /// Get extremum of the used and of the unused points.
    /// </summary>
    private void FindExtremes(FitResult result)
    {
        // Fresh holders start with Index -1 and a Value that does not report ready. Unfilled
        // extremes therefore match no row and print nothing.
        result.InMinimum = new ExtremePoint();
        result.InMaximum = new ExtremePoint();
        result.OutMinimum = new ExtremePoint();
        result.OutMaximum = new ExtremePoint();

        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            double distance = (double)item.GetDistance();

            // Visible and hidden points are tracked separately. Strict comparisons keep the first
            // index on equal distances.
            if (item.AllVisible)
            {
                if (!result.InMinimum.HasValue() || distance < (double)result.InMinimum.Value)
                {
                    result.InMinimum.Value = item.GetDistance();
                    result.InMinimum.Index = index;
                }

                if (!result.InMaximum.HasValue() || distance > (double)result.InMaximum.Value)
                {
                    result.InMaximum.Value = item.GetDistance();
                    result.InMaximum.Index = index;
                }
            }
            else
            {
                if (!result.OutMinimum.HasValue() || distance < (double)result.OutMinimum.Value)
                {
                    result.OutMinimum.Value = item.GetDistance();
                    result.OutMinimum.Index = index;
                }

                if (!result.OutMaximum.HasValue() || distance > (double)result.OutMaximum.Value)
                {
                    result.OutMaximum.Value = item.GetDistance();
                    result.OutMaximum.Index = index;
                }
            }
        }
    }
}
