/*
 * Adjusts a two-dimensional survey network by least squares from measured distances and
 * directions, then writes the input, control checks, residuals, adjusted coordinates and accuracy
 * figures to a report. Execute drives the run: PrepareObservations derives weights, observation
 * counts and the number of unknowns; WriteInput and CheckConnectivity validate the data; Adjust
 * builds datum constraints, the design matrix and normal equations, solves them, checks the
 * solution and passes the matrices to the report writers. State carries counts, sums of squares
 * and sigma from step to step, and LastUnknownIndex maps a point to its unknown columns. Each step
 * relies on values the earlier steps stored, so the call order in Execute and Adjust matters.
 */
using System;
using Zalsatra.Core.BaseTypes;

internal sealed partial class NetworkAdjustment : ReportBuilder2
{
    /// <summary>
    /// Shared results of the run. valueA holds sigma (first the a-priori value, later the
    /// a-posteriori one). countC counts visible points. thirdIndex counts unknowns, firstIndex all
    /// observations, fourthIndex the angles formed from directions, fifthIndex the equation rows,
    /// seventhIndex the constraint rows and eighthIndex the redundancy. valueF, valueE and valueB
    /// are three weighted sums of squared residuals that WriteSummary compares. valueG and valueH
    /// sum the distance and direction h-values. The geometry holds the centroid of the visible
    /// points.
    /// </summary>
    internal TaskParameters State = new TaskParameters();

    /// <summary>
    /// Passes the data set, configuration and recorder to the base report builder; no state of its
    /// own is set up here.
    /// </summary>
    public NetworkAdjustment(SurveyDataSet dataSet, ConfigLoader config, PointRecorder recorder) : base(dataSet, config, recorder)
    {
    }

    /// <summary>
    /// Returns the column of the last unknown that belongs to point pointIndex, by summing each
    /// point's Number (unknown count) from the first point up to and including it and subtracting
    /// one. With Numbers 0, 2 and 1, point 0 gives -1 (no column), point 1 gives 1 (columns 0 and
    /// 1) and point 2 gives 2. Callers use column - 1 as the point's other column when it has two
    /// unknowns. Every point in the list is counted, visible or not.
    /// </summary>
    private int LastUnknownIndex(int pointIndex)
    {
        int total = 0;
        for (int i = 0; i <= pointIndex; i++)
        {
            total += document.GetObservations()[i].Number;
        }
        return total - 1;
    }

    /// <summary>
    /// Sets the test thresholds, the a-priori sigma and the centroid of the visible points, and
    /// resets the per-point counters that PrepareObservations increments. It always returns true.
    /// </summary>
    internal bool InitializeAdjustment()
    {
        // auxDistanceB is the limit a standardized residual must exceed before
        // WriteDistanceResiduals and WriteDirectionResiduals print epsilon columns; auxDistanceA,
        // which adds the Beta quantile to it, scales residualError into the EpsMax column.
        GetDataSet().GetOptions().auxDistanceB = Matrix.InverseNormalCdf(GetDataSet().GetOptions().Alpha, 2);
        GetDataSet().GetOptions().auxDistanceA = GetDataSet().GetOptions().auxDistanceB + Matrix.InverseNormalCdf(GetDataSet().GetOptions().Beta, 1);
        // An OriginX of zero would give zero variances and weights in PrepareObservations, so it
        // is replaced by 0.5; OriginX then becomes the starting sigma in valueA.
        if (MathUtil.IsWithinTolerance(document.OriginX, 0d, 1e-08))
        {
            document.OriginX = 0.5;
        }
        State.valueA = document.OriginX;
        State.countC = 0;
        // Rank and Index count directions and distances per station and are rebuilt from zero by
        // PrepareObservations, so they must be cleared here first or repeated runs would add up.
        foreach (PointRecord4 point in document.GetObservations().GetEntries())
        {
            if (point.AllVisible)
            {
                State.countC++;
            }
            point.Rank = 0;
            point.Index = 0;
        }
        // The centroid of the visible points is stored here; BuildHelmertConstraints uses it to
        // reduce coordinates in its rotation row.
        State.SetGeometry(new GPntGeometry(GPntGeometry.CreationFlags.None));
        double sumX = 0d;
        double sumY = 0d;
        foreach (PointRecord4 point in document.GetObservations().GetEntries())
        {
            // Each coordinate is divided by countC as it is added, so the sums come out as the
            // mean directly; the countC > 0 test keeps the division off zero.
            if (State.countC > 0 && point.AllVisible)
            {
                sumX += (double)point.GetCoordinateA() / State.countC;
                sumY += (double)point.GetCoordinateB() / State.countC;
            }
        }
        // With no visible points the geometry keeps the empty state it was created with.
        if (State.countC > 0)
        {
            State.GetGeometry().SetX(new GCoordinate(GCoordinate.CoordinateType.TypeX, sumX));
            State.GetGeometry().SetY(new GCoordinate(GCoordinate.CoordinateType.TypeY, sumY));
        }
        return true;
    }

    /// <summary>
    /// Derives every weight, count and size the adjustment needs and rejects data that cannot be
    /// adjusted. Distance and direction weights are stored on the observations, per-station counts
    /// on the points, and the unknown, constraint and redundancy counts in State. It returns false
    /// when a station is missing, an accuracy is zero, there are no unknowns, or the redundancy is
    /// zero or negative; each of these except a missing station writes a title first.
    /// </summary>
    private bool PrepareObservations()
    {
        InitializeAdjustment();
        int count;
        double variance;
        // With directions present the variance is scaled by 100 so that distance weights come out
        // in the same unit scale as the direction misclosures, which FillDirectionEquations
        // multiplies by 63.66…×10000. With valueA 0.5 this gives 25, or 0.25 without directions.
        if (document.GetDirections().GetCount() > 0)
        {
            variance = MathUtil.Square(State.valueA) * 100d;
        }
        else
        {
            variance = MathUtil.Square(State.valueA);
        }
        // Each distance is weighted by variance over its squared accuracy (PrimaryValue). With
        // variance 25 and accuracy 5 the weight (SecondaryValue) is 1 and the cofactor
        // (TertiaryValue) is 1; with variance 0.25 the weight is 0.01 and the cofactor 100.
        foreach (DistancePair distance in document.GetTargets().GetEntries())
        {
            PointRecord4 station = document.FindObservation(distance.GetAnchorPoint(), LookupFlags.All);
            if (station == null)
            {
                return false;
            }
            // Index counts how many distances each station holds; FillDistanceEquations and the
            // report writers use it as the length of that station's run in the target list.
            count = station.Index;
            station.Index = count + 1;
            if (!MathUtil.IsNearZero(distance.GetPrimaryValue(), 1e-08))
            {
                distance.SetSecondaryValue(variance / MathUtil.Square(distance.GetPrimaryValue()));
                // A weight near zero leaves TertiaryValue unset rather than dividing by it.
                if (!MathUtil.IsNearZero(distance.GetSecondaryValue(), 1e-08))
                {
                    distance.SetTertiaryValue(1d / distance.GetSecondaryValue());
                }
            }
            else
            {
                // A zero accuracy would divide by zero, so the run stops and names both ends of
                // the distance.
                string fromName = writer.GetTranslator().Format(distance.GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string toName = writer.GetTranslator().Format(distance.Point().PntId(), ValueFormatter.FormatOptions.Short).Trim();
                WriteTitle(string.Format(ErrorMessages.ZeroDistanceAccuracy(), fromName, toName));
                return false;
            }
        }
        // Directions use the plain variance, without the factor of 100 applied to distances.
        variance = MathUtil.Square(State.valueA);
        foreach (StationAngles direction in document.GetDirections().GetEntries())
        {
            PointRecord4 station = document.FindObservation(direction.GetAnchorPoint(), LookupFlags.All);
            if (station == null)
            {
                return false;
            }
            count = station.Rank;
            station.Rank = count + 1;
            // The accuracy is multiplied by 63.66197723675813, which equals 200/π, before
            // squaring, so the weight ValueB and cofactor ValueC are on the gon-based scale of the
            // direction equations.
            if (!MathUtil.IsNearZero(direction.GetValueA(), 1e-08))
            {
                direction.SetValueB(variance / MathUtil.Square(direction.GetValueA() * 63.66197723675813));
                if (!MathUtil.IsNearZero(direction.GetValueB(), 1e-08))
                {
                    direction.SetValueC(1d / direction.GetValueB());
                }
            }
            else
            {
                string fromName = writer.GetTranslator().Format(direction.GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string toName = writer.GetTranslator().Format(direction.Point().PntId(), ValueFormatter.FormatOptions.Short).Trim();
                WriteTitle(string.Format(ErrorMessages.ZeroDirectionAccuracy(), fromName, toName));
                return false;
            }
        }
        // Only visible points are counted here. secondIndex ends as the number of stations that
        // carry directions; useFlagA marks a fixed-direction point and useFlagB a Helmert point.
        State.secondIndex = 0;
        foreach (IPointRecord point in document.GetObservations().GetEntries())
        {
            if (((PointRecord5)point).AllVisible)
            {
                switch (point.GetPointType())
                {
                    case PointType.TYPE_FIXDIR:
                        State.useFlagA = true;
                        State.countB++;
                        break;
                    case PointType.TYPE_HELMERT:
                        State.useFlagB = true;
                        break;
                }
                if (point.Rank() > 0)
                {
                    State.secondIndex++;
                }
                // Number is the point's unknown count. The point type's numeric value is capped at
                // 3 and values above 1 are reduced by one, so type values 0, 1, 2 and 3 or more
                // give 0, 1, 1 and 2 unknowns. LastUnknownIndex sums these values.
                point.Number((int)point.GetPointType() <= 3 ? (int)point.GetPointType() : 3);
                if (point.Number() > 1)
                {
                    count = point.Number();
                    point.Number(count - 1);
                }
            }
        }
        // firstIndex counts all observations. fourthIndex counts angles, because each station with
        // directions yields one fewer angle than directions, and fifthIndex (angles plus
        // distances) is the row count of the design matrix.
        State.firstIndex = document.CountTargets() + document.CountDirections();
        State.fourthIndex = document.CountDirections() - State.secondIndex;
        State.fifthIndex = State.fourthIndex + document.CountTargets();
        // thirdIndex is the total number of unknowns. sixthIndex is the number of coordinates held
        // fixed: with 4 visible points, one with no unknowns and three with two, it is 8 - 6 = 2.
        State.thirdIndex = LastUnknownIndex(document.CountObservations() - 1) + 1;
        State.sixthIndex = 2 * State.countC - State.thirdIndex;
        if (State.thirdIndex < 1)
        {
            WriteTitle(ErrorMessages.NoUnknowns());
            return false;
        }
        // A fixed-direction point needs one constraint row when distances exist and two without;
        // sixthIndex is then set to two more than that count.
        if (State.useFlagA)
        {
            if (document.CountTargets() > 0)
            {
                State.seventhIndex = 1;
            }
            else
            {
                State.seventhIndex = 2;
            }
            State.sixthIndex = State.seventhIndex + 2;
        }
        else if (State.sixthIndex == 0)
        {
            if (document.CountTargets() > 0)
            {
                State.seventhIndex = 3;
            }
            else
            {
                State.seventhIndex = 4;
            }
            State.sixthIndex = State.seventhIndex;
        }
        // Redundancy is equation rows minus unknowns plus constraint rows. With 10 distances, 8
        // directions at 2 stations (6 angles), 6 unknowns and no constraints it is 16 - 6 = 10.
        State.eighthIndex = State.fifthIndex - State.thirdIndex + State.seventhIndex;
        // A negative redundancy reports how many observations are missing: -2 reports 3.
        if (State.eighthIndex < 0)
        {
            WriteTitle(string.Format(ErrorMessages.MissingObservations(), Math.Abs(State.eighthIndex) + 1));
            return false;
        }
        // Zero redundancy would give a sigma of zero over zero and no residual tests, so the run
        // stops.
        if (State.eighthIndex == 0)
        {
            WriteTitle(ErrorMessages.NoRedundancy());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts how many distances and directions touch each point and rejects a point that no
    /// observation reaches, or a pair of distances measured in both directions. Auxiliary
    /// observations count as a connection but do not raise the Order count. Points with fewer than
    /// two observations get a warning but do not stop the run. It returns false with a title on the
    /// first failure.
    /// </summary>
    private bool CheckConnectivity()
    {
        int count;
        foreach (IPointRecord point in document.GetObservations().GetEntries())
        {
            // Order is rebuilt for every point, visible or not, from each observation in which the
            // point is the station or the target.
            point.Order(0);
            bool connected = false;
            foreach (StationAngles direction in document.GetDirections().GetEntries())
            {
                if (GPntId.IsEqual(point.PointId(), direction.GetAnchorPoint()))
                {
                    connected = true;
                    count = point.Order();
                    point.Order(count + 1);
                }
                if (GPntId.IsEqual(point.PointId(), direction.Point().PntId()))
                {
                    connected = true;
                    count = point.Order();
                    point.Order(count + 1);
                }
            }
            foreach (DistancePair distance in document.GetTargets().GetEntries())
            {
                if (GPntId.IsEqual(point.PointId(), distance.GetAnchorPoint()))
                {
                    connected = true;
                    count = point.Order();
                    point.Order(count + 1);
                }
                if (GPntId.IsEqual(point.PointId(), distance.Point().PntId()))
                {
                    connected = true;
                    count = point.Order();
                    point.Order(count + 1);
                }
            }
            foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries())
            {
                if (GPntId.IsEqual(point.PointId(), observation.GetAnchorPoint()))
                {
                    connected = true;
                }
                if (GPntId.IsEqual(point.PointId(), observation.Point().PntId()))
                {
                    connected = true;
                }
            }
            // The first unconnected point stops the whole check.
            if (!connected)
            {
                string pointName = writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim();
                WriteTitle(string.Format(ErrorMessages.PointNotConnected(), pointName));
                return false;
            }
        }
        // Only free and Helmert points are warned about, since they have two coordinates to
        // determine; the run continues after the warning.
        foreach (IPointRecord point in document.GetObservations().GetEntries())
        {
            if (((PointRecord5)point).AllVisible && point.Order() < 2)
            {
                if (point.GetPointType() == PointType.TYPE_FREE || point.GetPointType() == PointType.TYPE_HELMERT)
                {
                    string pointName = writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim();
                    WriteTitle(string.Format(ErrorMessages.PointUnderdetermined(), pointName));
                }
            }
        }
        // Each pair of distances is compared once (second starts after first). A reversed pair,
        // where each distance's station is the other's target, stops the run.
        for (int first = 0; first < document.GetTargets().GetCount(); first++)
        {
            for (int second = first + 1; second < document.GetTargets().GetCount(); second++)
            {
                if (GPntId.IsEqual(document.GetTargets()[first].GetAnchorPoint(), document.GetTargets()[second].Point().PntId())
                    && GPntId.IsEqual(document.GetTargets()[second].GetAnchorPoint(), document.GetTargets()[first].Point().PntId()))
                {
                    string fromName = writer.GetTranslator().Format(document.GetTargets()[first].GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                    string toName = writer.GetTranslator().Format(document.GetTargets()[second].GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                    WriteTitle(string.Format(ErrorMessages.ReciprocalDistance(), fromName, toName));
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Adds a note to the statistics table only when the network-parameters output is switched on;
    /// otherwise the text is dropped.
    /// </summary>
    private void AddConstraintNote(TextTable table, string text)
    {
        if (GetDataSet().GetContext().NetParams)
        {
            table.AddEntry(ResourceStrings3.GetResourceText042(), text, DataType.Unset, CellFlags.None);
        }
    }

    /// <summary>
    /// Builds the single constraint row for a network held by one fixed point and one
    /// fixed-direction point. The row holds the unit vector from the fixed point to the direction
    /// point, placed at the direction point's two unknown columns. It fails with a title when more
    /// than one fixed direction is recorded, when either point is missing, or when the two points
    /// coincide.
    /// </summary>
    private bool BuildFixedDirectionConstraint(Matrix constraints, TextTable table)
    {
        int fixedIndex = -1;
        int directionIndex = -1;
        int skipped = 0;
        if (State.countA > 1)
        {
            WriteTitle(ErrorMessages.MultipleFixedDirections());
            return false;
        }
        // fixedIndex and directionIndex end at the last visible matching point. skipped counts
        // invisible points seen before the first fixed-direction point is found; they are left out
        // of the column numbering.
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 point = document.GetObservations()[i];
            if (!point.AllVisible)
            {
                if (directionIndex < 0)
                {
                    skipped++;
                }
            }
            else if (point.GetPointType() == 0)
            {
                fixedIndex = i;
            }
            else if (point.GetPointType() == PointType.TYPE_FIXDIR)
            {
                directionIndex = i;
            }
        }
        // sixthIndex was set to seventhIndex plus 2 in PrepareObservations when a fixed direction
        // exists; zero here, or a missing point, leaves the constraint undefined.
        if (State.sixthIndex == 0 || fixedIndex < 0 || directionIndex < 0)
        {
            WriteTitle(ErrorMessages.FixedDirectionIncomplete());
            return false;
        }
        double dx = (double)document.GetObservationsView()[directionIndex].GetCoordinateA() - (double)document.GetObservationsView()[fixedIndex].GetCoordinateA();
        double dy = (double)document.GetObservationsView()[directionIndex].GetCoordinateB() - (double)document.GetObservationsView()[fixedIndex].GetCoordinateB();
        double length = Math.Sqrt(MathUtil.Square(dx) + MathUtil.Square(dy));
        string fixedName = writer.GetTranslator().Format(document.GetObservationsView()[fixedIndex].PointId, ValueFormatter.FormatOptions.Short).Trim();
        string directionName = writer.GetTranslator().Format(document.GetObservationsView()[directionIndex].PointId, ValueFormatter.FormatOptions.Short).Trim();
        // A zero length would divide by zero in the unit vector below.
        if (MathUtil.IsNearZero(length, 1e-08))
        {
            WriteTitle(string.Format(ErrorMessages.IdenticalPoints(), fixedName, directionName));
            return false;
        }
        // The column counts two unknowns for each visible point before the direction point and
        // none for the fixed point. For visible points [fixed, free, fixdir], 2 × (2 - 1 - 0) = 2,
        // which matches LastUnknownIndex(2) - 1 = 3 - 1. For [fixdir, fixed], the direction point
        // comes first and gets column 0.
        int column;
        if (directionIndex > fixedIndex)
        {
            column = 2 * (directionIndex - 1 - skipped);
        }
        else
        {
            column = 2 * (directionIndex - skipped);
        }
        // Only row 0 is written, so any second row allocated for the case without distances stays
        // as Allocate left it.
        constraints[0, column] = dx / length;
        constraints[0, column + 1] = -dy / length;
        table.AddEntry(ResourceStrings3.GetResourceText042(), string.Format(ResourceStrings3.GetResourceText044(), fixedName, directionName), DataType.Unset, CellFlags.None);
        return true;
    }

    /// <summary>
    /// Handles networks held by fixed coordinates, where no constraint rows are used, and decides
    /// from sixthIndex (the fixed coordinate count) whether the datum is complete. Fewer than three
    /// fixed coordinates fail; exactly three pass only when distances exist; four without distances
    /// pass and name the two fixed points; more than four pass. Notes go to the table only when
    /// network parameters are shown.
    /// </summary>
    private bool BuildMinimalConstraint(Matrix constraints, TextTable table)
    {
        // Too few fixed coordinates fail with the same text both in the table and as a title.
        if (State.sixthIndex < 3)
        {
            table.AddEntry(ResourceStrings3.GetResourceText042(), ResourceStrings3.GetResourceText051(), DataType.Unset, CellFlags.None);
            WriteTitle(ResourceStrings3.GetResourceText051());
            return false;
        }
        if (State.sixthIndex == 3)
        {
            if (document.CountTargets() > 0)
            {
                AddConstraintNote(table, string.Format(ResourceStrings3.GetResourceText045(), State.sixthIndex));
                return true;
            }
            AddConstraintNote(table, ResourceStrings3.GetResourceText051());
            return false;
        }
        if (State.sixthIndex == 4)
        {
            if (document.CountTargets() > 0)
            {
                AddConstraintNote(table, string.Format(ResourceStrings3.GetResourceText043(), State.sixthIndex));
                return true;
            }
            // countD and countE start at 65535 so the first visible fixed point goes to countD
            // (its value is then below CountObservations) and the next one to countE.
            State.countD = State.countE = 65535;
            for (int i = 0; i < document.CountObservations(); i++)
            {
                PointRecord4 point = document.GetObservations()[i];
                if (point.AllVisible && point.GetPointType() == 0)
                {
                    if (State.countD >= document.CountObservations())
                    {
                        State.countD = i;
                    }
                    else
                    {
                        State.countE = i;
                    }
                }
            }
            string firstName = writer.GetTranslator().Format(document.GetObservationsView()[State.countD].PointId, ValueFormatter.FormatOptions.Short).Trim();
            string secondName = writer.GetTranslator().Format(document.GetObservationsView()[State.countE].PointId, ValueFormatter.FormatOptions.Short).Trim();
            AddConstraintNote(table, string.Format(ResourceStrings3.GetResourceText052(), firstName, secondName));
        }
        // More than four fixed coordinates only adds a note; nothing else is checked.
        if (State.sixthIndex > 4)
        {
            AddConstraintNote(table, string.Format(ResourceStrings3.GetResourceText043(), State.sixthIndex));
        }
        return true;
    }

    /// <summary>
    /// Builds the three datum rows for a free network: two translation rows and one rotation row
    /// about the centroid, two columns per visible point. When Helmert points exist, the columns of
    /// all other points are zeroed so only Helmert points hold the datum. Each of the seventhIndex
    /// rows is then scaled to unit length. It fails when fewer than two Helmert points exist or
    /// when a row is all zeros, and it sets sixthIndex to seventhIndex.
    /// </summary>
    private bool BuildHelmertConstraints(Matrix constraints, TextTable table)
    {
        // Helmert points are counted over every point, visible or not.
        if (State.useFlagB)
        {
            int helmertCount = 0;
            foreach (IPointRecord point in document.GetObservations().GetEntries())
            {
                if (point.GetPointType() == PointType.TYPE_HELMERT)
                {
                    helmertCount++;
                }
            }
            if (helmertCount < 2)
            {
                WriteTitle(ErrorMessages.TooFewHelmertPoints());
                return false;
            }
        }
        // This path runs only when sixthIndex was 0, so every visible point has two unknowns and
        // the columns advance by two per point, starting at (0, 1).
        int column = 1;
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 point = document.GetObservations()[i];
            if (point.AllVisible)
            {
                // Column column (paired with coordinate A in the design matrix) gets 1 in row 1,
                // column - 1 (paired with coordinate B) gets 1 in row 0, and row 2 holds the
                // reduced coordinates with opposite roles and a sign change, which gives the
                // rotation row.
                constraints[0, column] = 0d;
                constraints[1, column] = 1d;
                constraints[2, column] = (double)point.GetCoordinateB() - (double)State.GetGeometry().GetCoordinateB();
                column--;
                constraints[0, column] = 1d;
                constraints[1, column] = 0d;
                constraints[2, column] = -((double)point.GetCoordinateA() - (double)State.GetGeometry().GetCoordinateA());
                column += 3;
            }
        }
        // A second pass over the same columns clears the entries of non-Helmert points; Helmert
        // points only advance the column.
        if (State.useFlagB)
        {
            column = 1;
            for (int i = 0; i < document.CountObservations(); i++)
            {
                PointRecord4 point = document.GetObservations()[i];
                if (point.AllVisible)
                {
                    if (point.GetPointType() != PointType.TYPE_HELMERT)
                    {
                        constraints[0, column] = 0d;
                        constraints[1, column] = 0d;
                        constraints[2, column] = 0d;
                        column--;
                        constraints[0, column] = 0d;
                        constraints[1, column] = 0d;
                        constraints[2, column] = 0d;
                        column += 3;
                    }
                    else
                    {
                        column += 2;
                    }
                }
            }
        }
        // Each row is scaled to unit length over the first thirdIndex columns. A row of ones over
        // three points sums to 3 and each entry becomes 1/√3 ≈ 0.577. An all-zero row, such as a
        // fourth row no code above fills, makes the method fail.
        for (int row = 0; row < State.seventhIndex; row++)
        {
            double sum = 0d;
            for (int k = 0; k < State.thirdIndex; k++)
            {
                sum += MathUtil.Square(constraints[row, k]);
            }
            if (MathUtil.IsNearZero(sum, 1e-08))
            {
                return false;
            }
            sum = 1d / Math.Sqrt(sum);
            for (int k = 0; k < State.thirdIndex; k++)
            {
                constraints[row, k] = constraints[row, k] * sum;
            }
        }
        State.sixthIndex = State.seventhIndex;
        AddConstraintNote(table, ResourceStrings3.GetResourceText050());
        return true;
    }

    /// <summary>
    /// Allocates seventhIndex × thirdIndex constraint rows and fills them by the datum type: fixed
    /// direction first, then fixed coordinates when seventhIndex is 0, otherwise Helmert rows.
    /// Returns null when allocation or the chosen builder fails. With no constraint rows the
    /// returned matrix is never allocated, and Adjust only uses it when seventhIndex is above 0.
    /// </summary>
    private Matrix BuildConstraints(TextTable table)
    {
        Matrix constraints = new Matrix();
        if (State.seventhIndex > 0 && !constraints.Allocate(State.seventhIndex, State.thirdIndex))
        {
            return null;
        }
        if (State.useFlagA)
        {
            if (BuildFixedDirectionConstraint(constraints, table))
            {
                return constraints;
            }
            return null;
        }
        if (State.seventhIndex == 0)
        {
            if (BuildMinimalConstraint(constraints, table))
            {
                return constraints;
            }
            return null;
        }
        if (BuildHelmertConstraints(constraints, table))
        {
            return constraints;
        }
        return null;
    }

    /// <summary>
    /// Writes one design row and one misclosure per distance, in station order, using the
    /// approximate coordinates. The station gets the negated direction cosines and the target the
    /// positive ones, at each point's unknown columns. The misclosure (measured minus computed) is
    /// in thousandths of a coordinate unit, and its weighted square is added to valueF. Fails on a
    /// missing station or target, coincident points, or a misclosure beyond the distance tolerance
    /// DstErrFrame.
    /// </summary>
    private bool FillDistanceEquations(Matrix design, Matrix misclosures)
    {
        int row = 0;
        int misclosureRow = 0;
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 station = document.GetObservations()[i];
            // Index is the station's distance count from PrepareObservations; FindTargetIndex must
            // return the first of a consecutive run of that many distances, which WriteInput
            // checks.
            if (station.AllVisible && station.Index > 0)
            {
                IFullPointRecord stationPoint = station.Point();
                PointType stationType = station.GetPointType();
                int first = document.FindTargetIndex(stationPoint.GetId());
                if (first < 0)
                {
                    return false;
                }
                for (int j = 0; j < document.GetObservationsView()[i].Index; row++, j++)
                {
                    int targetIndex = document.FindObservationIndex(document.GetTargetsView()[first + j].GetSourceAnchorPoint(), LookupFlags.All);
                    if (targetIndex < 0)
                    {
                        return false;
                    }
                    IFullPointRecord targetPoint = document.GetObservationsView()[targetIndex].Point();
                    PointType targetType = document.GetObservationsView()[targetIndex].GetPointType();
                    // The distance is taken from the current coordinates, which are still the
                    // approximate ones at this stage.
                    GDistance distance = GeometryOps.Distance(stationPoint, targetPoint);
                    if (!distance.IsSignificant())
                    {
                        string fromName = writer.GetTranslator().Format(stationPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                        string toName = writer.GetTranslator().Format(targetPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                        WriteTitle(string.Format(LocalizedStrings.ResourceString011(), fromName, toName));
                        return false;
                    }
                    // A difference above DstErrFrame indicates bad approximate coordinates or a
                    // blunder, and the run stops before it can distort the solution.
                    double difference = (double)(document.GetTargetsView()[first + j].GetDefaultDistance() - distance);
                    if (Math.Abs(difference) > (double)GetDataSet().GetOptions().DstErrFrame)
                    {
                        string fromName = writer.GetTranslator().Format(stationPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                        string toName = writer.GetTranslator().Format(targetPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                        string differenceText = writer.GetTranslator().Format(new GDistance(difference));
                        string toleranceText = writer.GetTranslator().Format(new GDistance(GetDataSet().GetOptions().DstErrFrame));
                        WriteTitle(string.Format(ErrorMessages.DistanceToleranceExceeded(), fromName, toName, differenceText, toleranceText));
                        return false;
                    }
                    misclosures[misclosureRow, 0] = difference * 1000d;
                    // The weighted squared misclosures start valueF; Adjust later adds the
                    // direction part and subtracts the solution term.
                    State.valueF += document.GetTargetsView()[first + j].GetSecondaryValue() * MathUtil.Square(misclosures[misclosureRow, 0]);
                    misclosureRow++;
                    // For a station at (0, 0) and a target at (30, 40) the distance is 50, so
                    // cosine 0.6 and sine 0.8; a measured 50.012 gives misclosure 12. With a free
                    // station on columns 0 and 1 its row entries are -0.8 and -0.6.
                    double dx = (double)targetPoint.GetCoordinateA() - (double)stationPoint.GetCoordinateA();
                    double dy = (double)targetPoint.GetCoordinateB() - (double)stationPoint.GetCoordinateB();
                    double cosine = dx / (double)distance;
                    double sine = dy / (double)distance;
                    // Fixed points share the column of the point before them but match no case in
                    // the switch, so they get no entry; the bound test skips columns beyond the
                    // matrix.
                    int column = LastUnknownIndex(i);
                    if (column < design.GetColumns())
                    {
                        // A point with one unknown gets only the term of the coordinate it keeps:
                        // cosine for TYPE_FIXY and sine for TYPE_FIXX.
                        switch (stationType)
                        {
                            case PointType.TYPE_FREE:
                            case PointType.TYPE_FIXDIR:
                            case PointType.TYPE_HELMERT:
                                design[row, column - 1] = -sine;
                                design[row, column] = -cosine;
                                break;
                            case PointType.TYPE_FIXY:
                                design[row, column] = -cosine;
                                break;
                            case PointType.TYPE_FIXX:
                                design[row, column] = -sine;
                                break;
                        }
                    }
                    column = LastUnknownIndex(targetIndex);
                    if (column < design.GetColumns())
                    {
                        switch (targetType)
                        {
                            case PointType.TYPE_FREE:
                            case PointType.TYPE_FIXDIR:
                            case PointType.TYPE_HELMERT:
                                design[row, column - 1] = sine;
                                design[row, column] = cosine;
                                break;
                            case PointType.TYPE_FIXY:
                                design[row, column] = cosine;
                                break;
                            case PointType.TYPE_FIXX:
                                design[row, column] = sine;
                                break;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns to minus from, adding 2π while the result is negative, so a crossing of zero is
    /// wrapped: from 6.0 to 0.5 gives -5.5 + 6.2832 ≈ 0.783. A difference already at or above 2π is
    /// left as is.
    /// </summary>
    private GAngle AngleDifference(GAngle from, GAngle to)
    {
        GAngle difference = to - from;
        while ((double)difference < 0d)
        {
            difference += (GAngle)6.283185307179586;
        }
        return difference;
    }

    /// <summary>
    /// Writes one design row and one misclosure per angle between consecutive directions at a
    /// station, so the unknown orientation of each station cancels and needs no column. Rows start
    /// after the distance rows. Each angle involves the station, the previous target and the
    /// current target. The misclosure, measured angle minus computed angle wrapped into (-π, π], is
    /// stored on the earlier direction via SetAngleC and scaled by 63.66…×10000. Fails on a missing
    /// station or target, a failed bearing, coincident points or an angle misclosure beyond
    /// dirErrFrameRad.
    /// </summary>
    private bool FillDirectionEquations(Matrix design, Matrix misclosures)
    {
        // The previous-target values carry over from the last station, but each station's first
        // direction (j == 0) overwrites them before any row uses them.
        double previousA = 0d;
        double coefficientA = 0d;
        double previousB = 0d;
        double coefficientB = 0d;
        GAngle previousBearing = default(GAngle);
        GAngle bearing = default(GAngle);
        IFullPointRecord previousPoint = null;
        PointType previousType = PointType.TYPE_NONE;
        int previousIndex = -1;
        int row = document.CountTargets();
        int misclosureRow = document.CountTargets();
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 station = document.GetObservationsView()[i];
            if (station.AllVisible && station.Rank > 0)
            {
                IFullPointRecord stationPoint = station.Point();
                PointType stationType = station.GetPointType();
                int first = document.FindDirectionIndex(stationPoint.GetId());
                if (first < 0)
                {
                    return false;
                }
                for (int j = 0; j < document.GetObservationsView()[i].Rank; j++)
                {
                    int targetIndex = document.FindObservationIndex(document.GetDirectionsView()[first + j].GetSourceAnchorPoint(), LookupFlags.All);
                    if (targetIndex < 0)
                    {
                        return false;
                    }
                    IFullPointRecord targetPoint = document.GetObservationsView()[targetIndex].Point();
                    PointType targetType = document.GetObservationsView()[targetIndex].GetPointType();
                    GDistance distance;
                    if (!GeometryOps.TryBearingAndDistance(stationPoint, targetPoint, out bearing, out distance, CalcOptions.ConsiderProjection))
                    {
                        return false;
                    }
                    // The computed distance is kept on the direction; WriteDirectionResiduals uses
                    // it to turn the angular residual into a lateral offset.
                    document.GetDirectionsView()[first + j].SetDistance(distance);
                    double dx = (double)targetPoint.GetCoordinateA() - (double)stationPoint.GetCoordinateA();
                    double dy = (double)targetPoint.GetCoordinateB() - (double)stationPoint.GetCoordinateB();
                    // The coefficient is dx × 63.66… × 10 over the squared distance, so with
                    // unknowns in millimetres it matches the misclosure scale of 63.66…×10000. For
                    // dx 30, dy 40 and distance 50 the scale is 3.927, giving coefficients 7.639
                    // and 10.186.
                    double scale = MathUtil.Square((double)distance) / 63.66197723675813 * 0.1;
                    coefficientA = dx / scale;
                    coefficientB = dy / scale;
                    // The first direction at a station only sets the previous-target values; rows
                    // begin with the second.
                    if (j > 0)
                    {
                        if (!GeometryOps.TryDistance(stationPoint, targetPoint, out distance))
                        {
                            string fromName = writer.GetTranslator().Format(stationPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                            string toName = writer.GetTranslator().Format(targetPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                            WriteTitle(string.Format(ErrorMessages.IdenticalPoints(), fromName, toName));
                            return false;
                        }
                        // The measured angle comes from the two direction readings and the
                        // computed angle from the two bearings; each is wrapped into [0, 2π) by
                        // AngleDifference before the difference is taken.
                        double measured = (double)AngleDifference(document.GetDirectionsView()[first + j - 1].GetAngleBCopy(), document.GetDirectionsView()[first + j].GetAngleBCopy());
                        double computed = (double)AngleDifference(previousBearing, bearing);
                        GAngle misclosure = (GAngle)(measured - computed);
                        misclosure = misclosure.Normalized();
                        // Normalized() followed by subtracting 2π above π leaves the misclosure in
                        // (-π, π], so a small negative angle stays small.
                        if ((double)misclosure > Math.PI)
                        {
                            misclosure -= (GAngle)6.283185307179586;
                        }
                        // The misclosure is stored on the earlier direction of the pair;
                        // WriteDirectionResiduals shows it for every direction except the last one
                        // at a station.
                        document.GetDirectionsView()[first + j - 1].SetAngleC(misclosure);
                        if (Math.Abs((double)misclosure) > (double)GetDataSet().GetOptions().dirErrFrameRad)
                        {
                            string stationName = writer.GetTranslator().Format(stationPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                            string previousName = writer.GetTranslator().Format(previousPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                            string targetName = writer.GetTranslator().Format(targetPoint.GetId(), ValueFormatter.FormatOptions.Short).Trim();
                            string misclosureText = writer.GetTranslator().Format(misclosure).Trim();
                            string toleranceText = writer.GetTranslator().Format(GetDataSet().GetOptions().dirErrFrameRad).Trim();
                            WriteTitle(string.Format(ErrorMessages.AngleToleranceExceeded(), stationName, previousName, targetName, misclosureText, toleranceText));
                            return false;
                        }
                        // 1 radian of misclosure becomes 63.66… × 10000 ≈ 636 620 units; 0.0001
                        // rad becomes about 63.66.
                        misclosures[misclosureRow++, 0] = (double)misclosure * 63.66197723675813 * 10000d;
                        // The station's coefficients are differences of the two directions'
                        // coefficients, the previous target gets the previous coefficients and the
                        // current target the current ones, with signs matching the differenced
                        // angle. Types with one unknown keep only their matching term.
                        int column = LastUnknownIndex(i);
                        if (column < design.GetColumns())
                        {
                            switch (stationType)
                            {
                                case PointType.TYPE_FREE:
                                case PointType.TYPE_FIXDIR:
                                case PointType.TYPE_HELMERT:
                                    design[row, column - 1] = previousA - coefficientA;
                                    design[row, column] = coefficientB - previousB;
                                    break;
                                case PointType.TYPE_FIXY:
                                    design[row, column] = coefficientB - previousB;
                                    break;
                                case PointType.TYPE_FIXX:
                                    design[row, column] = previousA - coefficientA;
                                    break;
                            }
                        }
                        column = LastUnknownIndex(previousIndex);
                        if (column < design.GetColumns())
                        {
                            switch (previousType)
                            {
                                case PointType.TYPE_FREE:
                                case PointType.TYPE_FIXDIR:
                                case PointType.TYPE_HELMERT:
                                    design[row, column - 1] = -previousA;
                                    design[row, column] = previousB;
                                    break;
                                case PointType.TYPE_FIXY:
                                    design[row, column] = previousB;
                                    break;
                                case PointType.TYPE_FIXX:
                                    design[row, column] = -previousA;
                                    break;
                            }
                        }
                        column = LastUnknownIndex(targetIndex);
                        if (column < design.GetColumns())
                        {
                            switch (targetType)
                            {
                                case PointType.TYPE_FREE:
                                case PointType.TYPE_FIXDIR:
                                case PointType.TYPE_HELMERT:
                                    design[row, column - 1] = coefficientA;
                                    design[row, column] = -coefficientB;
                                    break;
                                case PointType.TYPE_FIXY:
                                    design[row, column] = -coefficientB;
                                    break;
                                case PointType.TYPE_FIXX:
                                    design[row, column] = coefficientA;
                                    break;
                            }
                        }
                        // row advances only when a row was written, so each station adds Rank - 1
                        // rows.
                        row++;
                    }
                    previousA = coefficientA;
                    previousB = coefficientB;
                    previousBearing = bearing;
                    previousPoint = targetPoint;
                    previousIndex = targetIndex;
                    previousType = targetType;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Allocates fifthIndex × thirdIndex design rows and a matching misclosure column, then fills
    /// distance rows first and angle rows after them. Either filler's failure stops the build.
    /// </summary>
    private bool BuildDesignMatrix(out Matrix design, out Matrix misclosures)
    {
        design = new Matrix(State.fifthIndex, State.thirdIndex, null);
        misclosures = new Matrix(State.fifthIndex, 1, null);
        if (document.CountTargets() > 0 && !FillDistanceEquations(design, misclosures))
        {
            return false;
        }
        if (document.CountDirections() > 0 && !FillDirectionEquations(design, misclosures))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the weight matrix of the Rank - 1 angles at a station, the inverse of the cofactor
    /// matrix of differences of consecutive directions. With cofactors q0, q1, q2 that matrix is
    /// [[q0+q1, -q1], [-q1, q1+q2]]. When a transform matrix is passed, it is also filled with -q
    /// on the diagonal and the next q just below, one column per angle. Returns null with a title
    /// when the station has one direction or fewer, or when inversion fails.
    /// </summary>
    private Matrix BuildDirectionWeights(Matrix transform, int stationIndex)
    {
        int directionCount = document.GetObservationsView()[stationIndex].Rank;
        int size = directionCount - 1;
        if (directionCount <= 1)
        {
            string stationName = writer.GetTranslator().Format(document.GetObservationsView()[stationIndex].PointId, ValueFormatter.FormatOptions.Short).Trim();
            WriteTitle(string.Format(ErrorMessages.SingleDirection(), stationName));
            return null;
        }
        int first = document.FindDirectionIndex(document.GetObservationsView()[stationIndex].PointId);
        if (first < 0)
        {
            return null;
        }
        // unequal becomes true as soon as any direction's cofactor differs from the first one;
        // only then is a numeric inversion needed.
        bool unequal = false;
        int index = first + 1;
        for (int k = 1; k < directionCount; k++)
        {
            if (document.GetDirectionsView()[index++].GetValueC() != document.GetDirectionsView()[first].GetValueC())
            {
                unequal = true;
                break;
            }
        }
        // For three directions the columns come out as [-q0, q1, 0] and [0, -q1, q2].
        if (transform != null)
        {
            int source = first;
            transform.Allocate(directionCount, size);
            for (int column = 0; column < size; column++)
            {
                for (int row = 0; row < directionCount; row++)
                {
                    if (row == column)
                    {
                        transform[row, column] = -document.GetDirectionsView()[source++].GetValueC();
                    }
                    else if (row == column + 1)
                    {
                        transform[row, column] = document.GetDirectionsView()[source].GetValueC();
                    }
                }
            }
        }
        // The matrix is created with one extra column and then cut to square (Rank - 1) × (Rank -
        // 1).
        Matrix weights = new Matrix(directionCount - 1, directionCount, null);
        weights.Resize(directionCount - 1, directionCount - 1);
        if (unequal)
        {
            int current = first;
            for (int a = 0; a < size; a++)
            {
                for (int b = a; b < size; b++)
                {
                    weights[a, b] = 0d;
                    if (a == b)
                    {
                        // 1 / ValueB is the cofactor because ValueB is the weight. current
                        // advances on the diagonal, so the entry to its right uses the next
                        // direction's cofactor.
                        weights[a, b] = 1d / document.GetDirectionsView()[current].GetValueB() + 1d / document.GetDirectionsView()[current + 1].GetValueB();
                        current++;
                    }
                    else if (b == a + 1)
                    {
                        weights[a, b] = -1d / document.GetDirectionsView()[current].GetValueB();
                    }
                    weights[b, a] = weights[a, b];
                }
            }
            Matrix inverse;
            if (!weights.TryInvert(out inverse, string.Format(LocalizedStrings.ResourceString019(), document.GetObservationsView()[stationIndex].PointId)))
            {
                return null;
            }
            return inverse;
        }
        // With equal weights the inverse has a closed form: entry (a, b) for b ≥ a is w/n × (a +
        // 1) × (n - b - 1). For n = 3 and weight w this gives [[2w/3, w/3], [w/3, 2w/3]], the
        // inverse of q × [[2, -1], [-1, 2]].
        double variance = document.GetDirectionsView()[first].GetValueB();
        for (int a = 0; a < size; a++)
        {
            for (int b = a; b < size; b++)
            {
                double value = variance / directionCount * (a + 1) * (directionCount - b - 1);
                weights[b, a] = value;
                weights[a, b] = value;
            }
        }
        return weights;
    }

    /// <summary>
    /// Replaces columns start to end - 1 of each of the first rows rows of target with that slice
    /// multiplied by block, so the slice is right-multiplied in place. Adjust uses it to weight the
    /// angle columns of Aᵀ station by station. It always returns true.
    /// </summary>
    private bool MultiplyBlock(Matrix target, Matrix block, int rows, int columns, int start, int end)
    {
        // Each row's products go into the buffer first, since writing them straight back would
        // feed changed values into the remaining sums of the same row.
        double[] buffer = new double[block.GetColumns()];
        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                int blockRow = 0;
                double sum = 0d;
                for (int k = start; k < end; k++)
                {
                    sum += target[row, k] * block[blockRow, column];
                    blockRow++;
                }
                buffer[column] = sum;
            }
            int position = 0;
            for (int k = start; k < end; k++)
            {
                target[row, k] = buffer[position];
                position++;
            }
        }
        return true;
    }

    /// <summary>
    /// Sets the interval the sigma ratio is tested against: 1 ± √(2 / redundancy), with the lower
    /// bound held at 0 or above. Redundancy 8 gives [0.5, 1.5]; redundancy 1 gives a spread of
    /// 1.414, so [0, 2.414]. Returns false for zero or negative redundancy.
    /// </summary>
    private bool ComputeSigmaInterval()
    {
        if (State.eighthIndex <= 0)
        {
            return false;
        }
        double spread = Math.Sqrt(2d / State.eighthIndex);
        State.GetAttributes().SetLowerBound(1d - spread);
        if (State.GetAttributes().GetLowerBound() < 0d)
        {
            State.GetAttributes().SetLowerBound(0d);
        }
        State.GetAttributes().SetUpperBound(1d + spread);
        State.SetAttributes(State.GetAttributes());
        return true;
    }

    /// <summary>
    /// Widens a matrix whose direction columns hold one column per angle to one column per
    /// direction, so later code can index it by direction. A direction's column is the difference
    /// of the two neighbouring angle columns; for three directions with angle columns a0 and a1 the
    /// result is -a0, a0 - a1 and a1. Distance columns are left as they are. It always returns
    /// true.
    /// </summary>
    private bool ReduceDirectionColumns(Matrix matrix)
    {
        if (State.eighthIndex >= 0)
        {
            State.valueA = Math.Sqrt(State.valueF / State.eighthIndex);
        }
        Matrix buffer = new Matrix(1, document.CountDirections(), null);
        // The column count becomes all observations, one more per station than the angle layout.
        matrix.SetColumns(State.firstIndex);
        for (int row = 0; row < State.thirdIndex; row++)
        {
            int position = 0;
            int column = document.CountTargets();
            // column walks the angle columns; it steps once per direction and back once at the end
            // of each station, because each station has one angle fewer than directions.
            for (int i = 0; i < document.CountObservations(); i++)
            {
                if (document.GetObservationsView()[i].AllVisible && document.GetObservationsView()[i].Rank > 0)
                {
                    for (int j = 0; j < document.GetObservationsView()[i].Rank; j++)
                    {
                        if (j == 0)
                        {
                            buffer[0, position] = -1d * matrix[row, column];
                        }
                        else if (j == document.GetObservationsView()[i].Rank - 1)
                        {
                            buffer[0, position] = matrix[row, column - 1];
                        }
                        else
                        {
                            buffer[0, position] = matrix[row, column - 1] - matrix[row, column];
                        }
                        position++;
                        column++;
                    }
                    column--;
                }
            }
            // The buffer holds the whole row's direction values before any are written back, since
            // the writes overlap the angle columns still being read.
            for (position = 0; position < document.CountDirections(); position++)
            {
                matrix[row, position + document.CountTargets()] = buffer[0, position];
            }
        }
        return true;
    }

    /// <summary>
    /// Expands the direction columns of the passed matrix when directions exist, then sets sigma
    /// and its test interval. In auto-apply mode sigma is the a-priori OriginX (times 10 with
    /// directions, matching the scaling of direction weights); otherwise it is √(valueF /
    /// redundancy), the a-posteriori value.
    /// </summary>
    private bool ComputeSigma(Matrix matrix)
    {
        if (document.CountDirections() > 0 && !ReduceDirectionColumns(matrix))
        {
            return false;
        }
        AddMessage(matrix, CacheDecoder.LookupString(1405701514));
        if (GetDataSet().GetOptions().GetAutoApply())
        {
            State.valueA = document.OriginX;
            if (document.CountDirections() > 0)
            {
                State.valueA *= 10d;
            }
        }
        else
        {
            State.valueA = Math.Sqrt(State.valueF / State.eighthIndex);
        }
        ComputeSigmaInterval();
        return true;
    }

    /// <summary>
    /// Distance correction tables are written only when requested and not in auto-apply mode.
    /// </summary>
    private bool IsDistanceReportEnabled()
    {
        return GetDataSet().GetContext().AdjustedDists && !GetDataSet().GetOptions().GetAutoApply();
    }

    /// <summary>
    /// Direction correction tables are written only when requested and not in auto-apply mode.
    /// </summary>
    private bool IsDirectionReportEnabled()
    {
        return GetDataSet().GetContext().AdjustedDirs && !GetDataSet().GetOptions().GetAutoApply();
    }

    /// <summary>
    /// Writes the column legend once ahead of the correction tables, and only when one of them will
    /// appear and the protocol is not the simple one.
    /// </summary>
    private void WriteLegend()
    {
        if (GetDataSet().GetContext().SimpleProtocol)
        {
            return;
        }
        if (IsDirectionReportEnabled() || IsDistanceReportEnabled())
        {
            TextTable legend = new TextTable();
            legend.SetCaption(ResourceStrings3.GetResourceText066());
            legend.AddParsedEntry(ResourceStrings3.GetResourceText070(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText069(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText071(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText072(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText067(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText068(), CellFlags.None);
            legend.AddParsedEntry(ResourceStrings3.GetResourceText073(), CellFlags.None);
            writer.ApplyLayout(legend, FormatOptions.None);
            writer.WriteBlankLines(1);
        }
    }

    /// <summary>
    /// Reports each distance's correction, its precision and its test values, and adds the sums
    /// that WriteSummary compares. design is A, cofactors is Qxx·AᵀP with direction columns
    /// expanded, residuals is A·x − l and observations is l. The correction is recomputed from
    /// adjusted coordinates, so ApplyCorrections must run first. Rows follow the same station order
    /// as FillDistanceEquations. Fails when the number of distances walked differs from
    /// CountTargets.
    /// </summary>
    private bool WriteDistanceResiduals(Matrix design, Matrix cofactors, Matrix residuals, Matrix observations)
    {
        double sumMeasured = 0d;
        double sumComputed = 0d;
        if (document.CountTargets() <= 0)
        {
            return true;
        }
        if (IsDistanceReportEnabled())
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText009(), ActionMode.Heading);
        }
        int distanceIndex = 0;
        double sumMeanErrors = 0d;
        double weightedSum = 0d;
        if (GetDataSet().GetContext().SimpleProtocol)
        {
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText014(), null);
        }
        else
        {
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText013(), null);
        }
        writer.HasField(ResourceStrings3.GetResourceText015(), null);
        writer.SetFieldKind(DistanceCorrectionColumns.PointId, ColumnKind.PntId, null);
        writer.SetFieldKind(DistanceCorrectionColumns.Dist, ColumnKind.Distance, null);
        FormatTextRow(writer, DistanceCorrectionColumns.DistCorr);
        FormatTextRow(writer, DistanceCorrectionColumns.DistCorr_FromEq);
        FormatTextRow(writer, DistanceCorrectionColumns.MeanError);
        FormatTextRow(writer, DistanceCorrectionColumns.LeverageValue);
        WriteLabelCell(writer, DistanceCorrectionColumns.Redundancy);
        WriteLabelCell(writer, DistanceCorrectionColumns.StandardizedResidual);
        FormatTextRow(writer, DistanceCorrectionColumns.Epsilon);
        FormatTextRow(writer, DistanceCorrectionColumns.EpsMax);
        // The simple protocol hides the statistical columns but the values are still computed and
        // the sums still added.
        if (GetDataSet().GetContext().SimpleProtocol)
        {
            writer.SetFieldFlag(DistanceCorrectionColumns.DistCorr_FromEq, true, null);
            writer.SetFieldFlag(DistanceCorrectionColumns.LeverageValue, true, null);
            writer.SetFieldFlag(DistanceCorrectionColumns.Redundancy, true, null);
            writer.SetFieldFlag(DistanceCorrectionColumns.StandardizedResidual, true, null);
            writer.SetFieldFlag(DistanceCorrectionColumns.EpsMax, true, null);
        }
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 station = document.GetObservationsView()[i];
            if (station.AllVisible && document.GetObservationsView()[i].Index > 0)
            {
                if (IsDistanceReportEnabled())
                {
                    writer.WriteRaw(ResourceStrings3.GetResourceText016() + writer.GetTranslator().Format(station.PointId, ValueFormatter.FormatOptions.Short).Trim(), ActionMode.None);
                    writer.WriteRecords(ActionMode.Table);
                }
                for (int j = 0; j < document.GetObservationsView()[i].Index; j++)
                {
                    // A station listing more distances than exist would read past the list; the
                    // run stops instead.
                    if (distanceIndex >= document.CountTargets())
                    {
                        WriteTitle(ErrorMessages.ObservationCountMismatch());
                        return false;
                    }
                    int targetIndex = document.FindObservationIndex(document.GetTargetsView()[distanceIndex].GetSourceAnchorPoint(), LookupFlags.All);
                    if (targetIndex < 0)
                    {
                        return false;
                    }
                    IPointGeometryView targetGeometry = document.GetObservationsView()[targetIndex].Geometry;
                    GDistance computed = GeometryOps.Distance(station.Geometry, targetGeometry);
                    // Computed minus measured, times 1000, matching the scale of the misclosures.
                    double correction = (double)(computed - document.GetTargetsView()[distanceIndex].GetDefaultDistance()) * 1000d;
                    // The same residual from the equations (A·x − l) is shown next to the
                    // coordinate-based one.
                    double correctionFromEquations = residuals[distanceIndex, 0];
                    State.valueE += document.GetTargetsView()[distanceIndex].GetSecondaryValue() * MathUtil.Square(correction);
                    sumMeasured = (double)((GDistance)sumMeasured + document.GetTargetsView()[distanceIndex].GetDefaultDistance());
                    sumComputed = (double)((GDistance)sumComputed + computed);
                    double redundancy = 0d;
                    // redundancy here first holds the diagonal element of A·Qxx·AᵀP for this row,
                    // the share of the observation taken up by the unknowns, clamped to [0, 1]
                    // against rounding.
                    for (int k = 0; k < State.thirdIndex; k++)
                    {
                        redundancy += design[distanceIndex, k] * cofactors[k, distanceIndex];
                    }
                    if (redundancy < 0d)
                    {
                        redundancy = 0d;
                    }
                    if (redundancy > 1d)
                    {
                        redundancy = 1d;
                    }
                    // valueG sums these shares over all distances; WriteSummary compares the total
                    // with observations minus redundancy.
                    State.valueG += redundancy;
                    // Standard error of the adjusted distance: sigma × √(h × cofactor). With h
                    // 0.3, sigma 1 and cofactor 4 this is √1.2 ≈ 1.10.
                    double meanError = State.valueA * Math.Sqrt(redundancy * document.GetTargetsView()[distanceIndex].GetTertiaryValue());
                    sumMeanErrors += MathUtil.Square(meanError);
                    // From here redundancy is the redundancy number 1 - h; in the same example
                    // 0.7, giving residualError √2.8 ≈ 1.67.
                    redundancy = 1d - redundancy;
                    // A redundancy number below 1e-05 means the residual cannot show an error, so
                    // the test value is replaced by a text marker and epsilon is not computed.
                    bool uncontrolled = redundancy < 1e-05;
                    double residualError = State.valueA * Math.Sqrt(redundancy * document.GetTargetsView()[distanceIndex].GetTertiaryValue());
                    // A near-zero residual error is floored at 1e-05 so the test below never
                    // divides by zero.
                    if (MathUtil.IsNearZero(residualError, 1e-08))
                    {
                        residualError = 1e-05;
                    }
                    // Standardized residual: a correction of 5 over 1.67 gives about 2.99.
                    double testValue = Math.Abs(correction) / residualError;
                    // The weighted squares of the equation residuals go into valueB after the
                    // loop.
                    weightedSum += MathUtil.Square(residuals[distanceIndex, 0]) * document.GetTargetsView()[distanceIndex].GetSecondaryValue();
                    writer.SetValue(DistanceCorrectionColumns.PointId, document.GetTargetsView()[distanceIndex].GetSourceAnchorPoint());
                    writer.SetValue(DistanceCorrectionColumns.Dist, computed);
                    WriteDistanceCell(writer, DistanceCorrectionColumns.DistCorr, (GDistance)correction);
                    WriteDistanceCell(writer, DistanceCorrectionColumns.DistCorr_FromEq, (GDistance)correctionFromEquations);
                    WriteDistanceCell(writer, DistanceCorrectionColumns.MeanError, (GDistance)meanError);
                    WriteDistanceCell(writer, DistanceCorrectionColumns.LeverageValue, (GDistance)observations[distanceIndex, 0]);
                    WriteValueCell(writer, DistanceCorrectionColumns.Redundancy, redundancy);
                    if (uncontrolled)
                    {
                        writer.SetValue(DistanceCorrectionColumns.StandardizedResidual, CacheDecoder.LookupString(1405701529));
                    }
                    else
                    {
                        WriteValueCell(writer, DistanceCorrectionColumns.StandardizedResidual, testValue);
                    }
                    // Only residuals above the auxDistanceB threshold get epsilon (correction over
                    // the redundancy number, 5 / 0.7 ≈ 7.14 in the example) and EpsMax.
                    if (testValue > GetDataSet().GetOptions().auxDistanceB && !uncontrolled)
                    {
                        if (redundancy <= 0d)
                        {
                            redundancy = 1e-05;
                        }
                        double epsilon = correction / redundancy;
                        double epsilonMax = GetDataSet().GetOptions().auxDistanceA * residualError / redundancy;
                        WriteDistanceCell(writer, DistanceCorrectionColumns.Epsilon, (GDistance)epsilon);
                        WriteDistanceCell(writer, DistanceCorrectionColumns.EpsMax, (GDistance)epsilonMax);
                    }
                    if (IsDistanceReportEnabled())
                    {
                        writer.FlushRecords(null);
                    }
                    distanceIndex++;
                }
                if (IsDistanceReportEnabled())
                {
                    writer.WriteTrailer(ActionMode.Table);
                }
            }
        }
        // The root mean square of the adjusted-distance errors over all distances.
        double meanOfMeanErrors = Math.Sqrt(sumMeanErrors / document.CountTargets());
        State.valueB += weightedSum;
        if (IsDistanceReportEnabled())
        {
            TextTable summary = new TextTable();
            summary.AddEntry(ResourceStrings3.GetResourceText011(), meanOfMeanErrors.ToString(CacheDecoder.LookupString(1405707371)), CellFlags.Units, AdjustmentRunner2.LookupKeyThree);
            if (!IsFlagged())
            {
                summary.AddEntry(ResourceStrings3.GetResourceText012(), writer.GetTranslator().Format(new GDistance(sumMeasured / document.CountTargets())), CellFlags.Units, AdjustmentRunner2.LookupKeyTwo);
                summary.AddEntry(ResourceStrings3.GetResourceText010(), writer.GetTranslator().Format(new GDistance(sumComputed / document.CountTargets())), CellFlags.Units, AdjustmentRunner2.LookupKeyTwo);
            }
            writer.ApplyLayout(summary, FormatOptions.None);
            writer.WriteBlankLines(1);
        }
        // Invisible stations are skipped, so their distances are not walked; the count then falls
        // short and the run stops.
        if (distanceIndex != document.CountTargets())
        {
            WriteTitle(ErrorMessages.ObservationCountMismatch());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reports each direction's correction, precision and test values, station by station, and adds
    /// the sums that WriteSummary compares. misclosures is the A·x − l vector from Adjust, design
    /// is A and cofactors is Qxx·AᵀP with direction columns expanded; weights and transform are
    /// rebuilt for every station by BuildDirectionWeights. Residuals of the differenced angles are
    /// computed from adjusted coordinates and mapped back to single directions. Fails when the
    /// directions walked differ from CountDirections.
    /// </summary>
    private bool WriteDirectionResiduals(Matrix weights, Matrix misclosures, Matrix transform, Matrix design, Matrix cofactors)
    {
        int directionIndex = 0;
        if (document.CountDirections() <= 0)
        {
            return true;
        }
        if (IsDirectionReportEnabled())
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText004(), ActionMode.Heading);
        }
        writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText006(), null);
        writer.HasField(ResourceStrings3.GetResourceText007(), null);
        writer.SetFieldKind(DirectionCorrectionColumns.PointId, ColumnKind.PntId, null);
        writer.SetFieldKind(DirectionCorrectionColumns.Dir, ColumnKind.HzAngle, null);
        WriteWideTextCell(writer, DirectionCorrectionColumns.DirCorr);
        WriteWideTextCell(writer, DirectionCorrectionColumns.MeanError);
        WriteWideTextCell(writer, DirectionCorrectionColumns.LeverageValue);
        WriteLabelCell(writer, DirectionCorrectionColumns.Redundancy);
        WriteLabelCell(writer, DirectionCorrectionColumns.StandardizedResidual);
        WriteWideTextCell(writer, DirectionCorrectionColumns.w_FromEq);
        WriteWideTextCell(writer, DirectionCorrectionColumns.w_FromCrd);
        FormatTextRow(writer, DirectionCorrectionColumns.perp);
        WriteWideTextCell(writer, DirectionCorrectionColumns.Epsilon);
        WriteWideTextCell(writer, DirectionCorrectionColumns.EpsMax);
        if (GetDataSet().GetContext().SimpleProtocol)
        {
            writer.SetFieldFlag(DirectionCorrectionColumns.LeverageValue, true, null);
            writer.SetFieldFlag(DirectionCorrectionColumns.Redundancy, true, null);
            writer.SetFieldFlag(DirectionCorrectionColumns.StandardizedResidual, true, null);
            writer.SetFieldFlag(DirectionCorrectionColumns.w_FromEq, true, null);
            writer.SetFieldFlag(DirectionCorrectionColumns.w_FromCrd, true, null);
            writer.SetFieldFlag(DirectionCorrectionColumns.EpsMax, true, null);
        }
        // The largest direction count of any point sizes the per-direction scratch array, so it
        // fits every station.
        int maxDirections = 0;
        for (int i = 0; i < document.CountObservations(); i++)
        {
            if (document.GetObservationsView()[i].Rank > maxDirections)
            {
                maxDirections = document.GetObservationsView()[i].Rank;
            }
        }
        AngleResidual[] angleResiduals = new AngleResidual[maxDirections];
        double sumMeanErrors = 0d;
        int current = 0;
        int misclosureRow = 0;
        int designRow = 0;
        int stationCount = 0;
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 station = document.GetObservationsView()[i];
            if (station.AllVisible)
            {
                int directionCount = document.GetObservationsView()[i].Rank;
                if (directionCount > 0)
                {
                    weights = BuildDirectionWeights(transform, i);
                    // product (Rank × (Rank - 1)) maps angle residuals back to direction
                    // residuals.
                    Matrix product = new Matrix(transform.GetRows(), weights.GetColumns(), null);
                    Matrix.Product(transform, weights, product);
                    if (IsDirectionReportEnabled())
                    {
                        writer.WriteRaw(ResourceStrings3.GetResourceText008() + writer.GetTranslator().Format(station.PointId, ValueFormatter.FormatOptions.Short).Trim(), ActionMode.None);
                        writer.WriteRecords(ActionMode.Table);
                    }
                    // current counts directions handled at earlier stations; directionIndex
                    // restarts from it.
                    int stationStart = directionIndex = current;
                    double quadratic;
                    // The slice of A·x − l for this station's angles starts at the station's first
                    // direction plus CountTargets minus one for each earlier station, because each
                    // earlier station had one angle fewer than directions. valueB gains its
                    // weighted square sum.
                    Matrix.Quadratic(weights, misclosures, stationStart + document.CountTargets() - stationCount, stationStart + document.CountTargets() + document.GetObservationsView()[i].Rank - 1 - stationCount, out quadratic);
                    State.valueB += quadratic;
                    GAngle previousBearing = default(GAngle);
                    for (int j = 0; j < document.GetObservationsView()[i].Rank; j++)
                    {
                        if (directionIndex >= document.CountDirections())
                        {
                            WriteTitle(ErrorMessages.ObservationCountMismatch());
                            return false;
                        }
                        int targetIndex = document.FindObservationIndex(document.GetDirectionsView()[directionIndex].GetSourceAnchorPoint(), LookupFlags.All);
                        if (targetIndex < 0)
                        {
                            return false;
                        }
                        IPointGeometryView targetGeometry = document.GetObservationsView()[targetIndex].Geometry;
                        GAngle bearing = GeometryOps.Bearing(station.Geometry, targetGeometry, CalcOptions.None);
                        // Angle residuals from coordinates are computed angle minus measured
                        // angle, wrapped above π and converted to gon; there is one fewer than the
                        // directions.
                        if (j > 0)
                        {
                            double computed = (double)AngleDifference(previousBearing, bearing);
                            double measured = (double)AngleDifference(document.GetDirectionsView()[directionIndex - 1].GetAngleBCopy(), document.GetDirectionsView()[directionIndex].GetAngleBCopy());
                            angleResiduals[j - 1].ResidualWeight = computed - measured;
                            if (angleResiduals[j - 1].ResidualWeight > Math.PI)
                            {
                                angleResiduals[j - 1].ResidualWeight -= 6.283185307179586;
                            }
                            angleResiduals[j - 1].ResidualWeight = RadiansToGon(angleResiduals[j - 1].ResidualWeight);
                        }
                        previousBearing = bearing;
                        directionIndex++;
                    }
                    // Each direction's residual is its row of product times the angle residuals,
                    // converted back to radians.
                    for (int j = 0; j < document.GetObservationsView()[i].Rank; j++)
                    {
                        double sum = 0d;
                        for (int k = 0; k < directionCount - 1; k++)
                        {
                            sum += product[j, k] * angleResiduals[k].ResidualWeight;
                        }
                        angleResiduals[j].Residual = GonToRadians(sum);
                    }
                    // weights is reused as an (n - 1) × n matrix: row a holds the differencing row
                    // (-1 at direction a, +1 at a + 1) minus the angle design row times the
                    // expanded cofactor columns; designRow moves on one angle row at a time across
                    // stations.
                    weights.Resize(directionCount - 1, directionCount);
                    for (int a = 0; a < document.GetObservationsView()[i].Rank - 1; a++)
                    {
                        int column = stationStart;
                        for (int b = 0; b < document.GetObservationsView()[i].Rank; b++)
                        {
                            double sum = 0d;
                            for (int k = 0; k < State.thirdIndex; k++)
                            {
                                sum += design[designRow + document.CountTargets(), k] * cofactors[k, column + document.CountTargets()];
                            }
                            weights[a, b] = -sum;
                            if (a == b)
                            {
                                weights[a, b] = weights[a, b] - 1d;
                            }
                            if (a == b - 1)
                            {
                                weights[a, b] = weights[a, b] + 1d;
                            }
                            column++;
                        }
                        designRow++;
                    }
                    // Each direction's redundancy entry is 1 minus the diagonal of product times
                    // that matrix, clamped to [0, 1], and is added to valueH as h.
                    for (int j = 0; j < document.GetObservationsView()[i].Rank; j++)
                    {
                        double redundancy = 0d;
                        // The coordinate-based residuals, weighted, go into valueE for the summary
                        // comparison.
                        State.valueE += document.GetDirectionsView()[current].GetValueB() * MathUtil.Square(RadiansToScaledGon(angleResiduals[j].Residual));
                        if (j < directionCount)
                        {
                            redundancy = 1d;
                            for (int k = 0; k < document.GetObservationsView()[i].Rank - 1; k++)
                            {
                                redundancy -= product[j, k] * weights[k, j];
                            }
                            if (redundancy < 0d)
                            {
                                redundancy = 0d;
                            }
                            if (redundancy > 1d)
                            {
                                redundancy = 1d;
                            }
                        }
                        State.valueH += redundancy;
                        // Mean error is sigma × √(h × cofactor) on the scaled gon unit;
                        // multiplying by 0.0001 and converting gives radians.
                        double meanError = State.valueA * Math.Sqrt(redundancy * document.GetDirectionsView()[current].GetValueC());
                        meanError *= 0.0001;
                        meanError = GonToRadians(meanError);
                        sumMeanErrors += MathUtil.Square(meanError);
                        redundancy = 1d - redundancy;
                        // The residual error uses 1 - h; it is floored at 0.0001 so the test value
                        // stays finite.
                        double residualError = State.valueA * Math.Sqrt(redundancy * document.GetDirectionsView()[current].GetValueC());
                        residualError *= 0.0001;
                        residualError = GonToRadians(residualError);
                        if (MathUtil.IsNearZero(residualError, 1e-08))
                        {
                            residualError = 0.0001;
                        }
                        double testValue = Math.Abs(angleResiduals[j].Residual) / residualError;
                        writer.SetValue(DirectionCorrectionColumns.PointId, document.GetDirectionsView()[current].GetSourceAnchorPoint());
                        writer.SetValue(DirectionCorrectionColumns.Dir, document.GetDirectionsView()[current].GetAngleBCopy() + (GAngle)angleResiduals[j].Residual);
                        WriteAngleCell(writer, DirectionCorrectionColumns.DirCorr, angleResiduals[j].Residual);
                        // The lateral offset at the target is distance × residual in radians ×
                        // 1000; 200 m and 0.00005 rad give 10.
                        WriteDistanceCell(writer, DirectionCorrectionColumns.perp, (GDistance)((double)document.GetDirectionsView()[current].GetDistance() * angleResiduals[j].Residual * 1000d));
                        WriteAngleCell(writer, DirectionCorrectionColumns.MeanError, meanError);
                        // The last direction of a station has no angle following it, so it has no
                        // stored misclosure and no row in the equation vector; misclosureRow
                        // advances only for the others.
                        if (j < document.GetObservationsView()[i].Rank - 1)
                        {
                            WriteAngleCell(writer, DirectionCorrectionColumns.LeverageValue, (double)document.GetDirectionsView()[current].GetAngleC());
                        }
                        WriteValueCell(writer, DirectionCorrectionColumns.Redundancy, redundancy);
                        WriteValueCell(writer, DirectionCorrectionColumns.StandardizedResidual, testValue);
                        if (j < document.GetObservationsView()[i].Rank - 1)
                        {
                            WriteAngleCell(writer, DirectionCorrectionColumns.w_FromEq, GonToRadians(misclosures[misclosureRow + document.CountTargets(), 0] * 0.0001));
                            WriteAngleCell(writer, DirectionCorrectionColumns.w_FromCrd, GonToRadians(angleResiduals[j].ResidualWeight));
                            misclosureRow++;
                        }
                        // Unlike distances, there is no uncontrolled marker here; epsilon divides
                        // by the redundancy number as it stands.
                        if (testValue > GetDataSet().GetOptions().auxDistanceB)
                        {
                            double epsilon = angleResiduals[j].Residual / redundancy;
                            double epsilonMax = GetDataSet().GetOptions().auxDistanceA * residualError / redundancy / 10d;
                            WriteAngleCell(writer, DirectionCorrectionColumns.Epsilon, epsilon);
                            WriteAngleCell(writer, DirectionCorrectionColumns.EpsMax, epsilonMax);
                        }
                        if (IsDirectionReportEnabled())
                        {
                            writer.FlushRecords(null);
                        }
                        current++;
                    }
                    if (IsDirectionReportEnabled())
                    {
                        writer.WriteTrailer(ActionMode.Table);
                    }
                    stationCount++;
                }
            }
        }
        if (IsDirectionReportEnabled())
        {
            // The root mean square of direction errors in radians is shown after × 200/π × 10000.
            double meanOfMeanErrors = Math.Sqrt(sumMeanErrors / document.CountDirections());
            TextTable summary = new TextTable();
            summary.AddEntry(ResourceStrings3.GetResourceText005(), (meanOfMeanErrors * 200d / Math.PI * 10000d).ToString(CacheDecoder.LookupString(1405707371)), CellFlags.Units, AdjustmentRunner2.LookupKeyFour);
            writer.ApplyLayout(summary, FormatOptions.None);
            writer.WriteBlankLines(1);
        }
        // directionIndex ends at the number of directions walked at visible stations, so a station
        // left out makes the run stop here.
        if (directionIndex != document.CountDirections())
        {
            WriteTitle(ErrorMessages.ObservationCountMismatch());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes the global results: the three weighted residual sums, redundancy, a-priori and
    /// a-posteriori sigma, their ratio and its interval, and the h sums. The three sums are
    /// computed by separate routes, so a spread above 10 % between them is reported as an
    /// inconsistency. A ratio outside the interval raises a warning message. It always returns
    /// true.
    /// </summary>
    private bool WriteSummary()
    {
        writer.WriteWithFlags(ResourceStrings3.GetResourceText116(), ActionMode.Heading);
        TextTable summary = new TextTable();
        // When IsFlagged is true the sums and the h totals are not listed, but the consistency
        // check still runs.
        if (!IsFlagged())
        {
            summary.AddEntry(ResourceStrings3.GetResourceText129(), State.valueE.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
            summary.AddEntry(ResourceStrings3.GetResourceText130(), State.valueF.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
            if (document.CountDirections() > 0)
            {
                summary.AddEntry(ResourceStrings3.GetResourceText131(), State.valueB.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
            }
        }
        // valueB takes part even without directions, as it then holds the distance part alone.
        double maximum;
        double minimum = maximum = State.valueE;
        minimum = Math.Min(State.valueF, minimum);
        maximum = Math.Max(State.valueF, maximum);
        minimum = Math.Min(State.valueB, minimum);
        maximum = Math.Max(State.valueB, maximum);
        // With 10, 10.5 and 11.5, (11.5 - 10) / 10 = 0.15 exceeds 0.1 and the warning is written;
        // a minimum near zero skips the check.
        if (!MathUtil.IsNearZero(minimum, 1e-08) && Math.Abs((maximum - minimum) / minimum) > 0.1)
        {
            WriteTitle(ErrorMessages.InconsistentSums());
            writer.WriteBlankLines(1);
        }
        summary.AddEntry(ResourceStrings3.GetResourceText128(), State.eighthIndex.ToString(), DataType.Unset, CellFlags.None);
        double value;
        string aprioriText;
        if (document.CountDirections() > 0)
        {
            value = CentimetresToMillimetres(document.OriginX);
            aprioriText = value.ToString(CacheDecoder.LookupString(1405707371));
        }
        else
        {
            value = document.OriginX * 0.001;
            aprioriText = value.ToString(CacheDecoder.LookupString(1405707371));
        }
        summary.AddEntry(ResourceStrings3.GetResourceText126(), aprioriText, CellFlags.Units, AdjustmentRunner2.LookupKeyFour);
        summary.AddEntry(ResourceStrings3.GetResourceText125(), State.valueA.ToString(CacheDecoder.LookupString(1405707371)), CellFlags.Units, AdjustmentRunner2.LookupKeyFour);
        string interval = State.GetAttributes().FormatInterval();
        // The ratio divides by 10 when directions exist, undoing the factor ComputeSigma applies
        // to sigma: OriginX 0.5 and sigma 6 give 6 / 0.5 / 10 = 1.2.
        if (!MathUtil.IsNearZero(document.OriginX, 1e-08))
        {
            double ratio = State.valueA / document.OriginX;
            if (document.CountDirections() > 0)
            {
                ratio /= 10d;
            }
            State.GetAttributes().SetRatio(ratio);
            summary.AddEntry(ResourceStrings3.GetResourceText127(), State.GetAttributes().FormatRatio(), DataType.Unset, CellFlags.None);
            if (State.GetAttributes().IsOutside())
            {
                string message = string.Format(ErrorMessages.SigmaOutOfRange(), State.GetAttributes().FormatRatio(), interval);
                AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
            }
        }
        summary.AddEntry(ResourceStrings3.GetResourceText121(), interval, DataType.Unset, CellFlags.None);
        if (!IsFlagged())
        {
            value = State.valueG + State.valueH;
            string totalText = value.ToString(CacheDecoder.LookupString(1405701953));
            string separator = CacheDecoder.LookupString(1405707080);
            string expectedFormat = ResourceStrings3.GetResourceText028();
            // The expected total of h values is observations minus redundancy, shown next to the
            // sum valueG + valueH.
            value = State.firstIndex - State.eighthIndex;
            summary.AddEntry(ResourceStrings3.GetResourceText122(), totalText + separator + string.Format(expectedFormat, value.ToString(CacheDecoder.LookupString(1405701953))), DataType.Unset, CellFlags.None);
            summary.AddEntry(ResourceStrings3.GetResourceText124(), State.valueG.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
            summary.AddEntry(ResourceStrings3.GetResourceText123(), State.valueH.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
        }
        writer.ApplyLayout(summary, FormatOptions.None);
        writer.WriteBlankLines(1);
        return true;
    }

    /// <summary>
    /// Adjusted coordinates are the reference coordinates plus the corrections set in Adjust.
    /// Position() goes to X and TargetPosition() to Y.
    /// </summary>
    private void ApplyCorrections()
    {
        // Only visible points are moved. The residual, accuracy and relative-accuracy reports that
        // follow read point geometry, so Adjust calls this before them.
        foreach (IPointRecord point in document.GetObservationsView().GetEntries())
        {
            if (((PointRecord5)point).AllVisible)
            {
                point.Geometry().SetXValue((double)point.Reference().GetCoordinateA() + (double)point.Position());
                point.Geometry().SetYValue((double)point.Reference().GetCoordinateB() + (double)point.TargetPosition());
            }
        }
    }

    /// <summary>
    /// Writes the summary, and unless in auto-apply mode or flagged, a table of adjusted
    /// coordinates with their corrections. Returns false only when the summary fails.
    /// </summary>
    private bool WriteCoordinates()
    {
        if (!WriteSummary())
        {
            return false;
        }
        // Auto-apply stops after the summary; the coordinate table is not needed there.
        if (GetDataSet().GetOptions().GetAutoApply())
        {
            return true;
        }
        if (!IsFlagged())
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText001(), ActionMode.Heading);
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText002(), null);
            writer.HasField(ResourceStrings3.GetResourceText003(), null);
            writer.SetFieldKind(CoordinatesTableColumns.PointId, ColumnKind.PntId, null);
            writer.SetFieldKind(CoordinatesTableColumns.CoordX, ColumnKind.Coord_X, null);
            writer.SetFieldKind(CoordinatesTableColumns.CoordY, ColumnKind.Coord_Y, null);
            WriteTypedCell(writer, CoordinatesTableColumns.DeltaX, ColumnKind.Coord_X_Text);
            WriteTypedCell(writer, CoordinatesTableColumns.DeltaY, ColumnKind.Coord_Y_Text);
            writer.WriteRecords(ActionMode.Table);
            foreach (IPointRecord point in document.GetObservationsView().GetEntries())
            {
                if (((PointRecord5)point).AllVisible)
                {
                    writer.SetValue(CoordinatesTableColumns.PointId, point.PointId());
                    writer.SetValue(CoordinatesTableColumns.CoordX, point.Geometry().GetCoordinateA());
                    writer.SetValue(CoordinatesTableColumns.CoordY, point.Geometry().GetCoordinateB());
                    // Corrections are stored in coordinate units and shown times 1000.
                    WriteNumberCell(writer, CoordinatesTableColumns.DeltaX, (double)point.Position() * 1000d);
                    WriteNumberCell(writer, CoordinatesTableColumns.DeltaY, (double)point.TargetPosition() * 1000d);
                    writer.FlushRecords(null);
                }
            }
            writer.WriteTrailer(ActionMode.Table);
            writer.WriteBlankLines(1);
        }
        return true;
    }

    /// <summary>
    /// Builds the cofactor matrix of the unknowns from M = Qxx·AᵀP, as passed by WriteAccuracy:
    /// entry (a, b) is the sum over observations of M[a,k] × M[b,k] × cofactor k, that is M·Q·Mᵀ.
    /// Both triangles are filled, so the result is symmetric.
    /// </summary>
    private Matrix ComputeCofactors(Matrix matrix)
    {
        Matrix result = new Matrix(matrix.GetRows(), matrix.GetRows(), null);
        for (int a = 0; a < State.thirdIndex; a++)
        {
            for (int b = 0; b < State.thirdIndex; b++)
            {
                double sum = 0d;
                // Columns below CountTargets are distances, which use TertiaryValue; later columns
                // are directions, which use ValueC. This relies on the direction columns already
                // being expanded by ReduceDirectionColumns.
                for (int k = 0; k < document.CountTargets() + document.CountDirections(); k++)
                {
                    if (k < document.CountTargets())
                    {
                        sum += matrix[a, k] * matrix[b, k] * document.GetTargetsView()[k].GetTertiaryValue();
                    }
                    else
                    {
                        sum += matrix[a, k] * matrix[b, k] * document.GetDirectionsView()[k - document.CountTargets()].GetValueC();
                    }
                }
                result[a, b] = result[b, a] = sum;
            }
        }
        return result;
    }

    /// <summary>
    /// Fills the error-ellipse values of a block from its cofactors: Value1 for coordinate A,
    /// Value2 for coordinate B and Value3 for their covariance. The doubled angle is the bearing of
    /// (Value1 - Value2, 2 × Value3); half of it goes in Value8. Value4 and Value5 are sigma times
    /// the square roots of the cofactor projected on that axis and on the one across it. Value6 is
    /// sigma × √(trace / 2) and Value7 sigma × √trace.
    /// </summary>
    private void ComputeEllipse(ValueBlock block)
    {
        GPoint origin = new GPoint(GDataObject.CreationOptions.None);
        origin.SetYValue(0d);
        origin.SetXValue(0d);
        GPoint axis = new GPoint(GDataObject.CreationOptions.None);
        axis.SetYValue(2d * block.Value3);
        axis.SetXValue(block.Value1 - block.Value2);
        GAngle angle;
        GDistance length;
        GeometryOps.TryBearingAndDistance(origin, axis, out angle, out length, CalcOptions.None);
        // Equal variances with no covariance give no defined bearing, so the angle falls back to
        // 0.
        if (!angle.IsValid())
        {
            angle = (GAngle)0d;
        }
        // sin(2θ) × Value3 is the cross term 2 sinθ cosθ × covariance of the rotated variance.
        double cross = Math.Sin((double)angle) * block.Value3;
        block.Value8 = (double)angle / 2d;
        double sinSquare = MathUtil.Square(Math.Sin(block.Value8));
        double cosSquare = 1d - sinSquare;
        // If the bearing is 0 with cofactors 4, 1 and 0 and sigma 1, the axes are √4 = 2 and √1 =
        // 1; Abs guards against small negative values from rounding.
        block.Value4 = State.valueA * Math.Sqrt(Math.Abs(block.Value1 * cosSquare + block.Value2 * sinSquare + cross));
        block.Value5 = State.valueA * Math.Sqrt(Math.Abs(block.Value2 * cosSquare + block.Value1 * sinSquare - cross));
        // In the same example, Value6 is √2.5 ≈ 1.58 and Value7 is √5 ≈ 2.24.
        block.Value6 = State.valueA * Math.Sqrt((block.Value1 + block.Value2) / 2d);
        block.Value7 = State.valueA * Math.Sqrt(block.Value1 + block.Value2);
    }

    /// <summary>
    /// Reads an element, returning 0 when the row or column lies beyond the matrix size.
    /// </summary>
    private double GetElement(Matrix matrix, int row, int column)
    {
        if (row >= matrix.GetRows())
        {
            return 0d;
        }
        if (column >= matrix.GetColumns())
        {
            return 0d;
        }
        return matrix[row, column];
    }

    /// <summary>
    /// Stores an error ellipse on each visible point from the covariance matrix. Fixed points get
    /// zero cofactors; others read their two unknown columns through GetElement, so out-of-range
    /// reads give 0. Returns false without storing anything when the largest axes recorded by
    /// WriteAccuracy are both near zero.
    /// </summary>
    private bool StoreEllipses(Matrix covariance)
    {
        if (MathUtil.IsNearZero(Math.Max(State.valueC, State.valueD), 1e-08))
        {
            return false;
        }
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 point = document.GetObservationsView()[i];
            if (point.AllVisible)
            {
                ValueBlock block = new ValueBlock();
                if (point.GetPointType() == 0)
                {
                    block.Value1 = block.Value2 = block.Value3 = 0d;
                }
                else
                {
                    int column = LastUnknownIndex(i);
                    block.Value1 = GetElement(covariance, column, column);
                    block.Value2 = GetElement(covariance, column - 1, column - 1);
                    block.Value3 = GetElement(covariance, column, column - 1);
                }
                ComputeEllipse(block);
                point._Values = block;
            }
        }
        return true;
    }

    /// <summary>
    /// Searches the distances or the directions, chosen by kind, for one that runs from from to to;
    /// direction matters, so the reverse observation does not count.
    /// </summary>
    private bool HasObservation(GPntId from, GPntId to, ObservationKind kind)
    {
        int count = kind == ObservationKind.Distance ? document.CountTargets() : document.CountDirections();
        for (int i = 0; i < count; i++)
        {
            GPntId station, target;
            if (kind == ObservationKind.Distance)
            {
                station = document.GetTargetsView()[i].GetAnchorPoint();
                target = document.GetTargetsView()[i].GetSourceAnchorPoint();
            }
            else
            {
                station = document.GetDirectionsView()[i].GetAnchorPoint();
                target = document.GetDirectionsView()[i].GetSourceAnchorPoint();
            }
            if (GPntId.IsEqual(from, station) && GPntId.IsEqual(to, target))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the derivatives of distance and bearing between two points with respect to the first
    /// point's coordinates; the second point's values are the negatives. For (0, 0) to (3, 4) the
    /// cosine is -0.6, the sine -0.8, bearingA 0.8 / 5 × 636.62 ≈ 101.86 and bearingB -0.6 / 5 ×
    /// 636.62 ≈ -76.39. Returns false with all outputs zero when the points coincide.
    /// </summary>
    private bool ComputeCoefficients(GPntGeometry from, GPntGeometry to, out double cosine, out double sine, out double bearingA, out double bearingB)
    {
        cosine = sine = bearingA = bearingB = 0d;
        GDistance distance = GeometryOps.Distance(from, to);
        if (!distance.IsSignificant())
        {
            return false;
        }
        double dx = (double)to.GetCoordinateA() - (double)from.GetCoordinateA();
        double dy = (double)to.GetCoordinateB() - (double)from.GetCoordinateB();
        cosine = -dx / (double)distance;
        sine = -dy / (double)distance;
        bearingA = -sine / (double)distance * 63.66197723675813 * 10d;
        bearingB = cosine / (double)distance * 63.66197723675813 * 10d;
        return true;
    }

    /// <summary>
    /// For each visible station with observations, propagates the cofactors of the station and each
    /// observed target into standard errors of the distance, the bearing and the two coordinate
    /// differences, and the distance error divided by the distance. Only pairs with a distance or
    /// direction from station to target are listed. A 4 × 4 covariance with entries for station A,
    /// station B, target A and target B is filled per pair, and selector rows pick the parts each
    /// quadratic form uses. Tables are written only when adjusted values are requested. It always
    /// returns true.
    /// </summary>
    private bool WriteRelativeAccuracy(Matrix cofactors)
    {
        if (GetDataSet().GetContext().AdjustedValues)
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText117(), ActionMode.Heading);
        }
        Matrix covariance = new Matrix(4, 4, null);
        Matrix ySelector = new Matrix(1, 4, null);
        Matrix xSelector = new Matrix(1, 4, null);
        Matrix distanceCoefficients = new Matrix(1, 4, null);
        Matrix bearingCoefficients = new Matrix(1, 4, null);
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 station = document.GetObservationsView()[i];
            if (station.AllVisible)
            {
                // Points with neither distances nor directions observed from them are not treated
                // as stations.
                if (station.Index > 0 || station.Rank > 0)
                {
                    if (GetDataSet().GetContext().AdjustedValues)
                    {
                        writer.WriteRaw(ResourceStrings3.GetResourceText120() + writer.GetTranslator().Format(station.PointId, ValueFormatter.FormatOptions.Short).Trim(), ActionMode.None);
                        writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText118(), null);
                        writer.HasField(ResourceStrings3.GetResourceText119(), null);
                        writer.SetFieldKind(SideCheckColumns.PointId, ColumnKind.PntId, null);
                        writer.SetFieldKind(SideCheckColumns.Bearing, ColumnKind.HzAngle, null);
                        WriteWideTextCell(writer, SideCheckColumns.BearingM);
                        writer.SetFieldKind(SideCheckColumns.Dist, ColumnKind.Distance, null);
                        FormatTextRow(writer, SideCheckColumns.DistM);
                        WriteTypedCell(writer, SideCheckColumns.MisclosureX, ColumnKind.Text);
                        WriteTypedCell(writer, SideCheckColumns.MisclosureY, ColumnKind.Text);
                        WriteTypedCell(writer, SideCheckColumns.RelativePrecision, ColumnKind.Text);
                        writer.WriteRecords(ActionMode.Table);
                    }
                    IPointRecord from = station;
                    IPointRecord target = null;
                    int stationColumn = LastUnknownIndex(i);
                    int stationColumnPrev = stationColumn - 1;
                    PointType type = station.GetPointType();
                    // The station's block of the covariance depends on its type: one diagonal
                    // entry for a point with one unknown, the full 2 × 2 block for free and
                    // Helmert points.
                    switch (type)
                    {
                        case PointType.TYPE_FIXX:
                            covariance[0, 0] = cofactors[stationColumn, stationColumn];
                            xSelector[0, 0] = 1d;
                            break;
                        case PointType.TYPE_FIXY:
                            covariance[1, 1] = cofactors[stationColumn, stationColumn];
                            ySelector[0, 1] = 1d;
                            break;
                        case PointType.TYPE_FREE:
                        case PointType.TYPE_HELMERT:
                            covariance[0, 0] = cofactors[stationColumnPrev, stationColumnPrev];
                            covariance[0, 1] = cofactors[stationColumnPrev, stationColumn];
                            covariance[1, 1] = cofactors[stationColumn, stationColumn];
                            ySelector[0, 1] = 1d;
                            xSelector[0, 0] = 1d;
                            break;
                    }
                    for (int j = 0; j < document.CountObservations(); j++)
                    {
                        if (document.GetObservationsView()[i].AllVisible && i != j)
                        {
                            target = document.GetObservationsView()[j];
                            bool hasDistance = HasObservation(from.PointId(), target.PointId(), ObservationKind.Distance);
                            bool hasDirection = HasObservation(from.PointId(), target.PointId(), ObservationKind.Direction);
                            GDistance distance;
                            GAngle bearing;
                            // The bearing and distance between the adjusted points are needed for
                            // the relative precision and the table; pairs where they cannot be
                            // computed are skipped.
                            if ((hasDirection | hasDistance) && GeometryOps.TryBearingAndDistance(from.Geometry(), target.Geometry(), out bearing, out distance, CalcOptions.ConsiderProjection))
                            {
                                int targetColumn = LastUnknownIndex(j);
                                int targetColumnPrev = targetColumn - 1;
                                double cosine, sine, bearingA, bearingB;
                                // All four columns must be non-negative; a point ahead of any
                                // unknown column gets -1 from LastUnknownIndex and its pair is
                                // skipped.
                                if (stationColumn >= 0 && stationColumnPrev >= 0 && targetColumn >= 0 && targetColumnPrev >= 0 && ComputeCoefficients(from.Geometry(), target.Geometry(), out cosine, out sine, out bearingA, out bearingB))
                                {
                                    distanceCoefficients[0, 0] = sine;
                                    distanceCoefficients[0, 1] = cosine;
                                    distanceCoefficients[0, 2] = -sine;
                                    distanceCoefficients[0, 3] = -cosine;
                                    bearingCoefficients[0, 0] = bearingB;
                                    bearingCoefficients[0, 1] = bearingA;
                                    bearingCoefficients[0, 2] = -bearingB;
                                    bearingCoefficients[0, 3] = -bearingA;
                                    type = document.GetObservationsView()[i].GetPointType();
                                    // Fixed coordinates of the station drop their derivative
                                    // terms, so they do not add to the propagated error.
                                    switch (type)
                                    {
                                        case PointType.TYPE_FIXED:
                                            distanceCoefficients[0, 0] = 0d;
                                            distanceCoefficients[0, 1] = 0d;
                                            bearingCoefficients[0, 0] = 0d;
                                            bearingCoefficients[0, 1] = 0d;
                                            break;
                                        case PointType.TYPE_FIXX:
                                            distanceCoefficients[0, 1] = 0d;
                                            bearingCoefficients[0, 1] = 0d;
                                            break;
                                        case PointType.TYPE_FIXY:
                                            distanceCoefficients[0, 0] = 0d;
                                            bearingCoefficients[0, 0] = 0d;
                                            break;
                                    }
                                    // The target's type decides which cross terms with the station
                                    // and which target variances are read; a target column beyond
                                    // the cofactor matrix skips this target.
                                    type = document.GetObservationsView()[j].GetPointType();
                                    switch (type)
                                    {
                                        case PointType.TYPE_FIXED:
                                            distanceCoefficients[0, 2] = 0d;
                                            distanceCoefficients[0, 3] = 0d;
                                            bearingCoefficients[0, 2] = 0d;
                                            bearingCoefficients[0, 3] = 0d;
                                            xSelector[0, 2] = 0d;
                                            xSelector[0, 3] = 0d;
                                            break;
                                        case PointType.TYPE_FIXX:
                                            if (targetColumn >= cofactors.GetColumns() || targetColumnPrev >= cofactors.GetColumns())
                                            {
                                                continue;
                                            }
                                            distanceCoefficients[0, 3] = 0d;
                                            bearingCoefficients[0, 3] = 0d;
                                            ySelector[0, 3] = 0d;
                                            xSelector[0, 2] = -1d;
                                            covariance[0, 2] = GetElement(cofactors, stationColumnPrev, targetColumn);
                                            covariance[1, 2] = GetElement(cofactors, stationColumn, targetColumn);
                                            covariance[2, 2] = GetElement(cofactors, targetColumn, targetColumn);
                                            break;
                                        case PointType.TYPE_FIXY:
                                            if (targetColumn >= cofactors.GetColumns() || targetColumnPrev >= cofactors.GetColumns())
                                            {
                                                continue;
                                            }
                                            distanceCoefficients[0, 2] = 0d;
                                            bearingCoefficients[0, 2] = 0d;
                                            ySelector[0, 3] = -1d;
                                            xSelector[0, 2] = 0d;
                                            covariance[0, 3] = GetElement(cofactors, stationColumnPrev, targetColumn);
                                            covariance[1, 3] = GetElement(cofactors, stationColumn, targetColumn);
                                            covariance[2, 3] = GetElement(cofactors, targetColumnPrev, targetColumn);
                                            covariance[3, 3] = GetElement(cofactors, targetColumn, targetColumn);
                                            break;
                                        case PointType.TYPE_FREE:
                                        case PointType.TYPE_FIXDIR:
                                        case PointType.TYPE_HELMERT:
                                            if (targetColumn >= cofactors.GetColumns() || targetColumnPrev >= cofactors.GetColumns())
                                            {
                                                continue;
                                            }
                                            if (stationColumn < 0 || stationColumnPrev < 0)
                                            {
                                                Logger.Log(CacheDecoder.LookupString(1405701614));
                                            }
                                            if (targetColumn < 0 || targetColumnPrev < 0)
                                            {
                                                Logger.Log(CacheDecoder.LookupString(1405701596));
                                            }
                                            xSelector[0, 2] = -1d;
                                            ySelector[0, 3] = -1d;
                                            covariance[0, 2] = GetElement(cofactors, stationColumnPrev, targetColumnPrev);
                                            covariance[1, 2] = GetElement(cofactors, stationColumn, targetColumnPrev);
                                            covariance[2, 2] = GetElement(cofactors, targetColumnPrev, targetColumnPrev);
                                            covariance[0, 3] = GetElement(cofactors, stationColumnPrev, targetColumn);
                                            covariance[1, 3] = GetElement(cofactors, stationColumn, targetColumn);
                                            covariance[2, 3] = GetElement(cofactors, targetColumnPrev, targetColumn);
                                            covariance[3, 3] = GetElement(cofactors, targetColumn, targetColumn);
                                            break;
                                    }
                                    // A TYPE_FIXX station keeps its variance at [0, 0], while the
                                    // target cases read its cross terms into row 1, so they are
                                    // moved to row 0 to line up.
                                    if (document.GetObservationsView()[i].GetPointType() == PointType.TYPE_FIXX)
                                    {
                                        covariance[0, 2] = covariance[1, 2];
                                        covariance[0, 3] = covariance[1, 3];
                                    }
                                    // Each figure is sigma × √(cᵀ·C·c) for its coefficient row;
                                    // bearing errors are converted from the scaled gon unit to
                                    // radians, and coordinate differences are multiplied by 0.001.
                                    double quadratic;
                                    Matrix.Quadratic(covariance, distanceCoefficients, 0, 4, out quadratic);
                                    double distanceError = State.valueA * Math.Sqrt(quadratic);
                                    Matrix.Quadratic(covariance, bearingCoefficients, 0, 4, out quadratic);
                                    double bearingError = ScaledGonToRadians(State.valueA * Math.Sqrt(quadratic));
                                    Matrix.Quadratic(covariance, ySelector, 0, 4, out quadratic);
                                    double misclosureX = State.valueA * Math.Sqrt(quadratic) * 0.001;
                                    Matrix.Quadratic(covariance, xSelector, 0, 4, out quadratic);
                                    double misclosureY = State.valueA * Math.Sqrt(quadratic) * 0.001;
                                    // Relative precision is the distance error over the distance:
                                    // 5 over 500 gives 0.01, shown as 10 after × 1000.
                                    double relative = distanceError / (double)distance;
                                    if (GetDataSet().GetContext().AdjustedValues)
                                    {
                                        writer.SetValue(SideCheckColumns.PointId, target.PointId());
                                        writer.SetValue(SideCheckColumns.Bearing, bearing);
                                        if (hasDirection)
                                        {
                                            WriteAngleCell(writer, SideCheckColumns.BearingM, bearingError);
                                        }
                                        writer.SetValue(SideCheckColumns.Dist, distance);
                                        if (hasDistance)
                                        {
                                            WriteDistanceCell(writer, SideCheckColumns.DistM, (GDistance)distanceError);
                                        }
                                        WriteNumberCell(writer, SideCheckColumns.MisclosureX, misclosureX * 1000d);
                                        WriteNumberCell(writer, SideCheckColumns.MisclosureY, misclosureY * 1000d);
                                        WriteNumberCell(writer, SideCheckColumns.RelativePrecision, relative * 1000d);
                                        writer.FlushRecords(null);
                                    }
                                }
                            }
                        }
                    }
                    if (GetDataSet().GetContext().AdjustedValues)
                    {
                        writer.WriteTrailer(ActionMode.Table);
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Writes the accuracy of each adjusted point and stores its errors on the point. It builds the
    /// cofactor matrix of the unknowns from cofactors (Qxx·AᵀP), gives each point its coordinate
    /// errors and, for points with two unknowns, an error ellipse, and keeps the largest semi-axes
    /// in valueC and valueD. Global figures follow: mean coordinate error, trace, norm and spread
    /// of the diagonalised matrix. The covariance is returned for WriteRelativeAccuracy. Fails only
    /// when the trace is negative.
    /// </summary>
    private bool WriteAccuracy(Matrix cofactors, Matrix work, out Matrix covariance)
    {
        int column = 0;
        writer.WriteWithFlags(ResourceStrings3.GetResourceText080(), ActionMode.Heading);
        writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText081(), null);
        writer.HasField(ResourceStrings3.GetResourceText082(), null);
        writer.SetFieldKind(FixedPointColumns.PointId, ColumnKind.PntId, null);
        writer.SetFieldKind(FixedPointColumns.FixType, ColumnKind.Text, null);
        writer.SetFieldOrder(FixedPointColumns.FixType, 0, null);
        writer.SetFieldKind(FixedPointColumns.CoordX, ColumnKind.Coord_X, null);
        writer.SetFieldKind(FixedPointColumns.CoordY, ColumnKind.Coord_Y, null);
        WriteTypedCell(writer, FixedPointColumns.ErrorX, ColumnKind.Coord_X_Text);
        WriteTypedCell(writer, FixedPointColumns.ErrorY, ColumnKind.Coord_Y_Text);
        WriteTypedCell(writer, FixedPointColumns.ErrorEllipseX, ColumnKind.Coord_X_Text);
        WriteTypedCell(writer, FixedPointColumns.ErrorEllipseY, ColumnKind.Coord_Y_Text);
        FormatTextRow(writer, FixedPointColumns.ErrorCovariance);
        writer.SetFieldKind(FixedPointColumns.ElRot, ColumnKind.Text, null);
        writer.SetFieldOrder(FixedPointColumns.ElRot, 8, null);
        writer.SetFieldAlign(FixedPointColumns.ElRot, ColumnFormat2.Default, null);
        // The cofactor matrix replaces the inverse of the normal equations for all later precision
        // figures.
        covariance = ComputeCofactors(cofactors);
        AddMessage(covariance, CacheDecoder.LookupString(1405701426));
        // When flagged, the ellipse columns are hidden; otherwise the coordinate columns are.
        if (IsFlagged())
        {
            writer.SetFieldFlag(FixedPointColumns.ErrorEllipseX, true, null);
            writer.SetFieldFlag(FixedPointColumns.ErrorEllipseY, true, null);
            writer.SetFieldFlag(FixedPointColumns.ElRot, true, null);
        }
        else
        {
            writer.SetFieldFlag(FixedPointColumns.CoordX, true, null);
            writer.SetFieldFlag(FixedPointColumns.CoordY, true, null);
        }
        writer.WriteRecords(ActionMode.Table);
        // The largest semi-axes are rebuilt for this run; StoreEllipses needs at least one
        // non-zero.
        State.valueC = State.valueD = 0d;
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 point = document.GetObservationsView()[i];
            ValueBlock ellipse = null;
            if (point.AllVisible)
            {
                // Fixed points are left out when flagged; otherwise they get a row with a type
                // label.
                if (!IsFlagged() || point.GetPointType() != 0)
                {
                    writer.SetValue(FixedPointColumns.PointId, point.PointId);
                    double error = 0d;
                    double errorX = 0d;
                    double errorY = 0d;
                    if (point.GetPointType() != 0)
                    {
                        column = LastUnknownIndex(i);
                        error = State.valueA * Math.Sqrt(Math.Abs(covariance[column, column]));
                    }
                    writer.SetValue(FixedPointColumns.PointId, point.PointId);
                    switch (point.GetPointType())
                    {
                        // A fixed point gets zero error values and a label in the type column, and
                        // continue skips its coordinates and errors.
                        case PointType.TYPE_FIXED:
                            point.RawPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX);
                            point.AdjustedPosition = new GCoordinate(GCoordinate.CoordinateType.TypeY);
                            point.PreviousPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX);
                            writer.SetFieldInt(1, 8, null);
                            writer.SetTextValue(1, ResourceStrings3.GetResourceText106());
                            writer.FlushRecords(null);
                            continue;
                        // The single error goes to the coordinate the point type leaves free.
                        case PointType.TYPE_FIXX:
                            errorY = error;
                            break;
                        case PointType.TYPE_FIXY:
                            errorX = error;
                            break;
                        // Free, fixed-direction and Helmert points read the variance of column for
                        // the X error and column - 1 for the Y error, and build an ellipse from
                        // the same 2 × 2 block.
                        case PointType.TYPE_FREE:
                        case PointType.TYPE_FIXDIR:
                        case PointType.TYPE_HELMERT:
                            errorX = error;
                            errorY = State.valueA * Math.Sqrt(Math.Abs(covariance[column - 1, column - 1]));
                            ellipse = new ValueBlock();
                            ellipse.Value1 = covariance[column, column];
                            ellipse.Value2 = covariance[column - 1, column - 1];
                            ellipse.Value3 = covariance[column, column - 1];
                            ComputeEllipse(ellipse);
                            if (ellipse.Value4 > State.valueC)
                            {
                                State.valueC = ellipse.Value4;
                            }
                            if (ellipse.Value5 > State.valueD)
                            {
                                State.valueD = ellipse.Value5;
                            }
                            break;
                    }
                    // The errors are stored on the point; PreviousPosition receives the ellipse's
                    // Value6 when an ellipse exists.
                    point.RawPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX, errorX);
                    point.AdjustedPosition = new GCoordinate(GCoordinate.CoordinateType.TypeY, errorY);
                    if (ellipse != null)
                    {
                        point.PreviousPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX, ellipse.Value6);
                    }
                    // The State distance tracks the largest PreviousPosition value seen over the
                    // points.
                    if ((double)point.PreviousPosition > State.GetDistance())
                    {
                        State.SetDistance((double)point.PreviousPosition);
                    }
                    writer.SetValue(FixedPointColumns.CoordX, point.Geometry.GetCoordinateA());
                    writer.SetValue(FixedPointColumns.CoordY, point.Geometry.GetCoordinateB());
                    WriteNumberCell(writer, FixedPointColumns.ErrorX, errorX);
                    WriteNumberCell(writer, FixedPointColumns.ErrorY, errorY);
                    if (ellipse != null)
                    {
                        WriteNumberCell(writer, FixedPointColumns.ErrorEllipseX, ellipse.Value4);
                        WriteNumberCell(writer, FixedPointColumns.ErrorEllipseY, ellipse.Value5);
                        WriteDistanceCell(writer, FixedPointColumns.ErrorCovariance, (GDistance)ellipse.Value6);
                        WriteNumberCell(writer, FixedPointColumns.ElRot, ellipse.Value8 * 63.66197723675813);
                    }
                    writer.FlushRecords(null);
                }
            }
        }
        writer.WriteTrailer(ActionMode.Table);
        // A negative trace is taken as a failed solution and stops the report.
        double trace = covariance.Trace();
        double meanError = trace;
        if (meanError < 0d)
        {
            return false;
        }
        TextTable table = new TextTable();
        // Mean coordinate error: trace 12 over 6 unknowns with sigma 2 gives √2 × 2 ≈ 2.83.
        meanError = Math.Sqrt(meanError / State.thirdIndex) * State.valueA;
        table.AddEntry(ResourceStrings3.GetResourceText114(), meanError.ToString(CacheDecoder.LookupString(1405707371)), CellFlags.Units, CacheDecoder.LookupString(1405701377));
        double norm = covariance.Norm();
        // Duplicate gives a separate matrix for Diagonalize, so covariance itself is still the one
        // StoreEllipses and WriteRelativeAccuracy receive.
        covariance.Duplicate(out work);
        Matrix.Diagonalize(work, null);
        double diagonalTrace = work.Trace();
        double maximum;
        double minimum = maximum = work[0, 0];
        // Only the first thirdIndex − seventhIndex diagonal entries are scanned for the largest
        // and smallest values; the last seventhIndex entries are left out.
        for (int count = State.thirdIndex - State.seventhIndex, k = 1; k < count; k++)
        {
            double value = work[k, k];
            if (value > maximum)
            {
                maximum = value;
            }
            if (value < minimum)
            {
                minimum = value;
            }
        }
        double range = maximum - minimum;
        if (GetDataSet().GetContext().CovMatrix)
        {
            table.AddEntry(ResourceStrings3.GetResourceText109(), trace.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText110(), diagonalTrace.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText107(), norm.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText112(), maximum.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText113(), minimum.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText111(), range.ToString(CacheDecoder.LookupString(1405701402)), DataType.Unset, CellFlags.None);
        }
        writer.ApplyLayout(table, FormatOptions.None);
        // The ellipses are stored on the points whatever StoreEllipses returns.
        StoreEllipses(covariance);
        return true;
    }

    /// <summary>
    /// Runs the least-squares solution and the report after it. It builds the constraints and
    /// design matrix, forms AᵀP with distance weights and per-station angle weight blocks, adds
    /// constraint terms to the normal matrix, inverts it, solves for the corrections and stores
    /// them on the points. Control checks (constraint orthogonality, inversion statistics,
    /// constraint fulfilment, residual norm) are collected, and a largest check value above 0.0001
    /// stops the run. Then sigma, residuals, coordinates and accuracy are written. Returns false on
    /// the first failure.
    /// </summary>
    private bool Adjust(ProgressDialog dialog)
    {
        // The data set is locked for the duration of the run; only a successful end unlocks it.
        GetDataSet().SetEditable(false);
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressConstraints());
        TextTable statistics = CreateStatisticsTable();
        Matrix constraints = BuildConstraints(statistics);
        if (constraints == null)
        {
            return false;
        }
        if (!IsFlagged())
        {
            writer.ApplyLayout(statistics, FormatOptions.None);
            writer.WriteBlankLines(1);
            if (GetDataSet().GetContext().NetParams && !GetDataSet().GetOptions().GetAutoApply())
            {
                WriteDetails();
                writer.WriteBlankLines(1);
            }
        }
        TextTable checks = new TextTable(ResourceStrings3.GetResourceText030());
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressDesignMatrix());
        Matrix design;
        Matrix observations;
        if (!BuildDesignMatrix(out design, out observations))
        {
            return false;
        }
        AddMessage(design, CacheDecoder.LookupString(1405701395));
        AddMessage(observations, CacheDecoder.LookupString(1405701474));
        // The scratch matrices are square and large enough for design rows, unknowns and all
        // observations, because they are reused for products of different shapes.
        int size = Math.Max(Math.Max(design.GetRows(), design.GetColumns()), State.firstIndex);
        Matrix transposed = new Matrix(size, size, null);
        design.CopyTransposedTo(transposed);
        double maxError = 0d;
        // For a free network with translation and rotation rows and no Helmert points, the design
        // rows are checked against the constraint rows: the sum of squared products is reported
        // and counts towards maxError.
        if (!State.useFlagB && State.seventhIndex > 2)
        {
            double orthogonality = 0d;
            for (int a = 0; a < State.fifthIndex; a++)
            {
                for (int b = 0; b < State.seventhIndex; b++)
                {
                    double product = 0d;
                    for (int k = 0; k < State.thirdIndex; k++)
                    {
                        product += design[a, k] * constraints[b, k];
                    }
                    orthogonality += MathUtil.Square(product);
                }
            }
            checks.AddEntry(ResourceStrings3.GetResourceText034(), string.Format(CacheDecoder.LookupString(1405701766), orthogonality) + CacheDecoder.LookupString(1405707080) + ResourceStrings3.GetResourceText029(), DataType.Unset, CellFlags.None);
            if (Math.Abs(orthogonality) > maxError)
            {
                maxError = Math.Abs(orthogonality);
            }
        }
        // work is Aᵀ (unknowns × equations); the distance columns are multiplied by their weights
        // here, and the angle columns by their weight blocks below.
        Matrix work = new Matrix(Math.Max(State.thirdIndex, State.fifthIndex), Math.Max(State.thirdIndex, State.fifthIndex), null);
        work.SetRows(State.thirdIndex);
        work.SetColumns(State.fifthIndex);
        Matrix.CopyTo(transposed, work);
        if (document.CountTargets() > 0)
        {
            for (int k = 0; k < document.CountTargets(); k++)
            {
                for (int a = 0; a < State.thirdIndex; a++)
                {
                    work[a, k] = transposed[a, k] * document.GetTargetsView()[k].GetSecondaryValue();
                }
            }
        }
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressNormalEquations());
        Matrix directionWeights = null;
        // Each station with directions owns Rank - 1 consecutive angle columns after the distance
        // columns; start and end mark its block.
        if (document.CountDirections() > 0)
        {
            int end = document.CountTargets();
            for (int i = 0; i < document.CountObservations(); i++)
            {
                if (document.GetObservationsView()[i].Rank > 0)
                {
                    int count = document.GetObservationsView()[i].Rank - 1;
                    int start = end;
                    end = start + count;
                    // A station whose weight block cannot be built stops the run.
                    directionWeights = BuildDirectionWeights(null, i);
                    if (directionWeights == null)
                    {
                        return false;
                    }
                    MultiplyBlock(work, directionWeights, State.thirdIndex, count, start, end);
                    double quadratic;
                    // The weighted square sum of this station's misclosures is added, completing
                    // lᵀPl in valueF together with the distance part.
                    Matrix.Quadratic(directionWeights, observations, start, end, out quadratic);
                    State.valueF += quadratic;
                }
            }
        }
        // normal becomes the normal matrix AᵀPA.
        Matrix normal = new Matrix(size, size, null);
        Matrix.Product(work, design, normal);
        Matrix inverse;
        // With constraint rows, the product GramOut builds from them is added to the normal
        // matrix; without them the matrix is inverted as it stands.
        if (State.seventhIndex > 0)
        {
            Matrix.GramOut(constraints, out inverse);
            AddMessage(constraints, CacheDecoder.LookupString(1405701489));
            Matrix.Add(normal, inverse, normal);
        }
        // The normal matrix is copied before inversion and restored into normal below.
        Matrix.CopyTo(normal, transposed);
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressInversion());
        // Statistics gathered during inversion are reported only if the run flag is still set
        // afterwards.
        Matrix.GetStatistics().SetIsRunning(true);
        if (!normal.TryInvert(out inverse, LocalizedStrings.ResourceString020()))
        {
            return false;
        }
        if (Matrix.GetStatistics().GetIsRunning())
        {
            checks.AddEntry(ResourceStrings3.GetResourceText035(), string.Format(CacheDecoder.LookupString(1405701766), Matrix.GetStatistics().GetMinValue()) + CacheDecoder.LookupString(1405707080) + ResourceStrings3.GetResourceText029(), DataType.Unset, CellFlags.None);
            checks.AddEntry(ResourceStrings3.GetResourceText036(), string.Format(CacheDecoder.LookupString(1405701766), Matrix.GetStatistics().GetMaxValue()) + CacheDecoder.LookupString(1405707080) + ResourceStrings3.GetResourceText029(), DataType.Unset, CellFlags.None);
            if (Math.Abs(Matrix.GetStatistics().GetMinValue()) > maxError)
            {
                maxError = Math.Abs(Matrix.GetStatistics().GetMinValue());
            }
            if (Math.Abs(Matrix.GetStatistics().GetMaxValue()) > maxError)
            {
                maxError = Math.Abs(Matrix.GetStatistics().GetMaxValue());
            }
        }
        transposed.Duplicate(out normal);
        // transposed becomes Qxx·AᵀP, normal becomes AᵀP·l and work becomes the correction vector
        // x = Qxx·AᵀP·l.
        Matrix.Product(inverse, work, transposed);
        Matrix.Product(work, observations, normal);
        Matrix.Product(transposed, observations, work);
        AddMessage(work, CacheDecoder.LookupString(1405701440));
        double dot;
        Matrix.Dot(work, normal, out dot);
        // Subtracting x·AᵀP·l turns lᵀPl into the weighted sum of squared residuals, the valueF
        // that ComputeSigma divides by the redundancy.
        State.valueF -= dot;
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressCorrections());
        // Corrections are reset for every visible point before the ones its type allows are set;
        // fixed points keep zero.
        for (int i = 0; i < document.CountObservations(); i++)
        {
            PointRecord4 point = document.GetObservationsView()[i];
            if (point.AllVisible)
            {
                int column = LastUnknownIndex(i);
                point.Position = new GCoordinate(GCoordinate.CoordinateType.TypeX, 0d);
                point.Position2 = new GCoordinate(GCoordinate.CoordinateType.TypeY, 0d);
                switch (document.GetObservationsView()[i].GetPointType())
                {
                    case PointType.TYPE_FIXX:
                        // Corrections are in millimetres, so 0.001 turns them into coordinate
                        // units. A point with two unknowns takes column-1 for Position2 and column
                        // for Position.
                        document.GetObservationsView()[i].Position2 = new GCoordinate(GCoordinate.CoordinateType.TypeX, work[column, 0] * 0.001);
                        break;
                    case PointType.TYPE_FIXY:
                        document.GetObservationsView()[i].Position = new GCoordinate(GCoordinate.CoordinateType.TypeY, work[column, 0] * 0.001);
                        break;
                    case PointType.TYPE_FREE:
                    case PointType.TYPE_FIXDIR:
                    case PointType.TYPE_HELMERT:
                        document.GetObservationsView()[i].Position2 = new GCoordinate(GCoordinate.CoordinateType.TypeX, work[column - 1, 0] * 0.001);
                        document.GetObservationsView()[i].Position = new GCoordinate(GCoordinate.CoordinateType.TypeY, work[column, 0] * 0.001);
                        break;
                }
            }
        }
        // Each constraint row times x should be near zero; the products are listed and count
        // towards maxError.
        if (State.seventhIndex > 0)
        {
            for (int k = 0; k < State.seventhIndex; k++)
            {
                double sum = 0d;
                for (int a = 0; a < State.thirdIndex; a++)
                {
                    sum += constraints[k, a] * work[a, 0];
                }
                int number = k + 1;
                checks.AddEntry(string.Format(ResourceStrings3.GetResourceText032(), number.ToString()), string.Format(CacheDecoder.LookupString(1405701766), sum) + CacheDecoder.LookupString(1405707080) + ResourceStrings3.GetResourceText029(), DataType.Unset, CellFlags.None);
                if (Math.Abs(sum) > maxError)
                {
                    maxError = Math.Abs(sum);
                }
            }
        }
        // normal now holds A·x − l, the residual of each equation, which the residual writers
        // receive.
        normal = new Matrix(State.fifthIndex, 1, null);
        for (int a = 0; a < State.fifthIndex; a++)
        {
            double sum = 0d;
            for (int k = 0; k < State.thirdIndex; k++)
            {
                sum += design[a, k] * work[k, 0];
            }
            normal[a, 0] = sum - observations[a, 0];
        }
        AddMessage(normal, CacheDecoder.LookupString(1405701463));
        // Qxx·AᵀP times the residual vector is near zero when x satisfies the normal equations;
        // its length is the last control check.
        Matrix.Product(transposed, normal, work);
        double residualNorm;
        Matrix.Dot(work, work, out residualNorm);
        residualNorm = Math.Sqrt(residualNorm);
        checks.AddEntry(ResourceStrings3.GetResourceText031(), string.Format(CacheDecoder.LookupString(1405701766), residualNorm) + CacheDecoder.LookupString(1405707080) + ResourceStrings3.GetResourceText029(), DataType.Unset, CellFlags.None);
        if (Math.Abs(residualNorm) > maxError)
        {
            maxError = Math.Abs(residualNorm);
        }
        if (!IsFlagged())
        {
            writer.ApplyLayout(checks, FormatOptions.None);
            writer.WriteBlankLines(1);
        }
        // The limit of 0.0001 applies to the largest absolute value of all checks above.
        if (maxError > 0.0001)
        {
            WriteTitle(ErrorMessages.ControlCheckFailed());
            return false;
        }
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressSigma());
        // ComputeSigma widens transposed to one column per direction; the writers below depend on
        // that layout.
        if (!ComputeSigma(transposed))
        {
            return false;
        }
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressResiduals());
        WriteLegend();
        // The corrections are added to the coordinates before the residual writers compute
        // distances and bearings from them.
        ApplyCorrections();
        if (!WriteDistanceResiduals(design, transposed, normal, observations))
        {
            return false;
        }
        // work is passed as the transform buffer; BuildDirectionWeights reallocates it for each
        // station.
        if (!WriteDirectionResiduals(directionWeights, normal, work, design, transposed))
        {
            return false;
        }
        dialog.Step(); dialog.SetKey(ErrorMessages.ProgressAccuracy());
        if (!WriteCoordinates())
        {
            return false;
        }
        Matrix covariance;
        // The covariance built here goes to the relative-accuracy report.
        if (!WriteAccuracy(transposed, work, out covariance))
        {
            return false;
        }
        if (!WriteRelativeAccuracy(covariance))
        {
            return false;
        }
        GetDataSet().SetEditable(true);
        return true;
    }

    /// <summary>
    /// Returns the text for an enum value from a whitespace-split resource list, skipping its first
    /// field: value 2 picks field 3. A value beyond the list is logged and a fixed fallback string
    /// returned.
    /// </summary>
    internal string GetEnumDescription(Enum value, string text)
    {
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405698156));
        parser.SplitFields(ResourceStrings3.GetResourceText053());
        int index = Convert.ToInt32(value) + 1;
        if (parser.FieldCount() <= index)
        {
            Logger.Log(CacheDecoder.LookupString(1405701286), value, null, Logger.LogOptions.None);
            return CacheDecoder.LookupString(1405707029);
        }
        return parser.GetFields()[index];
    }

    /// <summary>
    /// Writes the input part of the report: a heading chosen by auto-apply and save state, a
    /// summary, and optional tables of approximate coordinates, measured distances and measured
    /// directions. The distance and direction tables also check that each station's observations
    /// form a consecutive run in the list starting at the index found for it; a break logs and
    /// returns false. Execute runs this before Adjust, so data the equation builders could not walk
    /// stops here.
    /// </summary>
    private bool WriteInput()
    {
        // Auto-apply wins over the saveable state in choosing the heading.
        if (GetDataSet().GetOptions().GetAutoApply())
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText137(), ActionMode.Heading);
        }
        else if (GetDataSet().GetSavable())
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText136(), ActionMode.Heading);
        }
        else
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText135(), ActionMode.Heading);
        }
        WriteResultSummary();
        if (GetDataSet().GetContext().ApproxCoordinates)
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText026(), ActionMode.Heading);
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText027(), null);
            writer.SetFieldKind(PointReportColumns.PointId, ColumnKind.PntId, null);
            writer.SetFieldKind(PointReportColumns.CoordX, ColumnKind.Coord_X, null);
            writer.SetFieldKind(PointReportColumns.CoordY, ColumnKind.Coord_Y, null);
            writer.SetFieldKind(PointReportColumns.AdjustmentType, ColumnKind.Text, null);
            writer.SetFieldOrder(PointReportColumns.AdjustmentType, 14, null);
            writer.SetFieldKind(PointReportColumns.DistsCount, ColumnKind.Integer, null);
            writer.SetFieldKind(PointReportColumns.DirsCount, ColumnKind.Integer, null);
            writer.WriteRecords(ActionMode.Table);
            foreach (IPointRecord point in document.GetObservations().GetEntries())
            {
                if (((PointRecord5)point).AllVisible)
                {
                    writer.SetValue(PointReportColumns.PointId, point.PointId());
                    writer.SetValue(PointReportColumns.CoordX, point.Reference().GetCoordinateA());
                    writer.SetValue(PointReportColumns.CoordY, point.Reference().GetCoordinateB());
                    writer.SetValue(PointReportColumns.AdjustmentType, GetEnumDescription(point.GetPointType(), ResourceStrings3.GetResourceText053()));
                    writer.SetValue(PointReportColumns.DistsCount, point.Index());
                    writer.SetValue(PointReportColumns.DirsCount, point.Rank());
                    writer.FlushRecords(null);
                }
            }
            writer.WriteTrailer(ActionMode.Table);
            writer.WriteBlankLines(1);
        }
        // Distances are listed per point with distances, read as Index consecutive entries from
        // the first one found for it.
        if (GetDataSet().GetContext().MeasuredDists && document.CountTargets() > 0)
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText063(), ActionMode.Heading);
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText064(), null);
            writer.SetFieldKind(DistanceReportColumns.PointId, ColumnKind.PntId, null);
            writer.SetFieldKind(DistanceReportColumns.Dist, ColumnKind.Distance, null);
            FormatTextRow(writer, DistanceReportColumns.MeasuredDifference);
            WriteHeaderCell(writer, DistanceReportColumns.Weight);
            foreach (IPointRecord point in document.GetObservations().GetEntries())
            {
                if (point.Index() > 0)
                {
                    int first = document.FindTargetIndex(point.PointId());
                    if (first < 0)
                    {
                        Logger.Log(CacheDecoder.LookupString(1405701259));
                        return false;
                    }
                    writer.WriteRaw(ResourceStrings3.GetResourceText065() + writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim(), ActionMode.None);
                    writer.WriteRecords(ActionMode.Table);
                    for (int k = 0; k < point.Index(); k++)
                    {
                        DistancePair distance = document.GetTargetsView()[k + first];
                        // An entry whose station differs from the point means that point's
                        // distances are not consecutive.
                        if (!GPntId.IsEqual(distance.GetAnchorPoint(), point.PointId()))
                        {
                            Logger.Log(CacheDecoder.LookupString(1405701346));
                            return false;
                        }
                        writer.SetValue(DistanceReportColumns.PointId, distance.GetSourceAnchorPoint());
                        writer.SetValue(DistanceReportColumns.Dist, distance.GetDefaultDistance());
                        WriteDistanceCell(writer, DistanceReportColumns.MeasuredDifference, (GDistance)distance.GetPrimaryValue());
                        WriteDecimalCell(writer, DistanceReportColumns.Weight, distance.GetSecondaryValue());
                        writer.FlushRecords(null);
                    }
                    writer.WriteTrailer(ActionMode.Table);
                    writer.WriteBlankLines(1);
                }
            }
        }
        // Directions are listed the same way, using Rank and the first direction found for the
        // point.
        if (GetDataSet().GetContext().MeasuredDirs && document.CountDirections() > 0)
        {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText060(), ActionMode.Heading);
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText061(), null);
            writer.SetFieldKind(DirectionReportColumns.PointId, ColumnKind.PntId, null);
            writer.SetFieldKind(DirectionReportColumns.Dir, ColumnKind.HzAngle, null);
            FormatTextRow(writer, DirectionReportColumns.MeasuredDifference);
            WriteHeaderCell(writer, DirectionReportColumns.Weight);
            foreach (IPointRecord point in document.GetObservations().GetEntries())
            {
                if (point.Rank() > 0)
                {
                    int first = document.FindDirectionIndex(point.PointId());
                    if (first < 0)
                    {
                        Logger.Log(CacheDecoder.LookupString(1405701337));
                        return false;
                    }
                    writer.WriteRaw(ResourceStrings3.GetResourceText062() + writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim(), ActionMode.None);
                    writer.WriteRecords(ActionMode.Table);
                    for (int k = 0; k < point.Rank(); k++)
                    {
                        StationAngles direction = document.GetDirectionsView()[k + first];
                        if (!GPntId.IsEqual(direction.GetAnchorPoint(), point.PointId()))
                        {
                            Logger.Log(CacheDecoder.LookupString(1405701168));
                            return false;
                        }
                        writer.SetValue(DirectionReportColumns.PointId, direction.GetSourceAnchorPoint());
                        writer.SetValue(DirectionReportColumns.Dir, direction.GetAngleBCopy());
                        WriteAngleCell(writer, DirectionReportColumns.MeasuredDifference, CentimetresToMillimetres(direction.GetValueA() * 0.0001));
                        WriteDecimalCell(writer, DirectionReportColumns.Weight, direction.GetValueB());
                        writer.FlushRecords(null);
                    }
                    writer.WriteTrailer(ActionMode.Table);
                    writer.WriteBlankLines(1);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the table of network counts shown before the solution: visible points, stations with
    /// directions, unknowns, distances and directions, and unless flagged the observation, angle,
    /// equation, fixed-coordinate and constraint counts. All values come from PrepareObservations,
    /// so it must run after it.
    /// </summary>
    private TextTable CreateStatisticsTable()
    {
        TextTable table = new TextTable();
        table.SetCaption(ResourceStrings3.GetResourceText088());
        string format = CacheDecoder.LookupString(1405701978);
        table.AddEntry(ResourceStrings3.GetResourceText103(), string.Format(format, State.countC), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText104(), string.Format(format, State.secondIndex), DataType.Unset, CellFlags.None);
        if (!IsFlagged())
        {
            table.AddEntry(ResourceStrings3.GetResourceText105(), string.Format(format, State.thirdIndex), DataType.Unset, CellFlags.None);
        }
        table.AddEntry(ResourceStrings3.GetResourceText095(), string.Format(format, document.CountTargets()), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText094(), string.Format(format, document.CountDirections()), DataType.Unset, CellFlags.None);
        if (!IsFlagged())
        {
            table.AddEntry(ResourceStrings3.GetResourceText102(), string.Format(format, State.firstIndex), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText100(), string.Format(format, State.fourthIndex), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText101(), string.Format(format, State.fifthIndex), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText092(), string.Format(format, State.sixthIndex), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText091(), string.Format(format, State.seventhIndex), DataType.Unset, CellFlags.None);
        }
        return table;
    }

    /// <summary>
    /// Runs the whole adjustment with a progress dialog: prepare, write input, check connectivity,
    /// then adjust. Any step returning false ends the run with false. Fewer than two observations
    /// in total skip everything and return false. The dialog is disposed even when a step throws.
    /// </summary>
    internal bool Execute()
    {
        bool result = false;
        // With at most one observation no network can be adjusted, so no dialog is shown.
        if (document.GetDirections().GetCount() + document.GetTargets().GetCount() > 1)
        {
            ProgressDialog dialog = new ProgressDialog(ProgressDialog.DialogKind.DialogBox);
            try
            {
                dialog.SetMaximum(10L);
                dialog.SetTitle(ErrorMessages.AdjustmentTitle());
                dialog.SetKey(ErrorMessages.ExecutionText());
                dialog.SetPosition(1L);
                dialog.SetStatusKind(StatusTypes.StatusKind.Generic);
                if (!PrepareObservations())
                {
                    return false;
                }
                dialog.Step(); dialog.SetKey(ErrorMessages.ProgressInput());
                if (!WriteInput())
                {
                    return false;
                }
                dialog.Step(); dialog.SetKey(ErrorMessages.ProgressChecking());
                result = CheckConnectivity();
                if (result)
                {
                    result = Adjust(dialog);
                }
            }
            finally
            {
                // Disposal happens on every exit from the try block, including the early returns.
                dialog.Dispose();
            }
        }
        return result;
    }

    /// <summary>
    /// Column positions of the adjusted-coordinate table written by WriteCoordinates.
    /// </summary>
    private enum CoordinatesTableColumns : int
    {
        PointId = 0,
        CoordX = 1,
        CoordY = 2,
        DeltaX = 3,
        DeltaY = 4,
    }

    /// <summary>
    /// Column positions of the measured-distance table in WriteInput.
    /// </summary>
    private enum DistanceReportColumns : int
    {
        PointId = 0,
        Dist = 1,
        MeasuredDifference = 2,
        Weight = 3,
    }

    /// <summary>
    /// Column positions of the approximate-coordinate table in WriteInput.
    /// </summary>
    private enum PointReportColumns : int
    {
        PointId = 0,
        CoordX = 1,
        CoordY = 2,
        AdjustmentType = 3,
        DistsCount = 4,
        DirsCount = 5,
    }

    /// <summary>
    /// Column positions of the distance correction table in WriteDistanceResiduals.
    /// </summary>
    private enum DistanceCorrectionColumns : int
    {
        PointId = 0,
        Dist = 1,
        DistCorr = 2,
        DistCorr_FromEq = 3,
        MeanError = 4,
        LeverageValue = 5,
        Redundancy = 6,
        StandardizedResidual = 7,
        Epsilon = 8,
        EpsMax = 9,
    }

    /// <summary>
    /// Column positions of the measured-direction table in WriteInput.
    /// </summary>
    private enum DirectionReportColumns : int
    {
        PointId = 0,
        Dir = 1,
        MeasuredDifference = 2,
        Weight = 3,
    }

    /// <summary>
    /// Column positions of the direction correction table in WriteDirectionResiduals.
    /// </summary>
    private enum DirectionCorrectionColumns : int
    {
        PointId = 0,
        Dir = 1,
        DirCorr = 2,
        perp = 3,
        MeanError = 4,
        LeverageValue = 5,
        Redundancy = 6,
        StandardizedResidual = 7,
        w_FromEq = 8,
        w_FromCrd = 9,
        Epsilon = 10,
        EpsMax = 11,
    }

    /// <summary>
    /// Column positions of the point accuracy table in WriteAccuracy; WriteAccuracy also writes to
    /// column 1 by number for fixed points.
    /// </summary>
    private enum FixedPointColumns : int
    {
        PointId = 0,
        FixType = 1,
        CoordX = 2,
        CoordY = 3,
        ErrorX = 4,
        ErrorY = 5,
        ErrorEllipseX = 6,
        ErrorEllipseY = 7,
        ErrorCovariance = 8,
        ElRot = 9,
    }

    /// <summary>
    /// Scratch values per direction in WriteDirectionResiduals: Residual holds the direction's
    /// residual in radians, and ResidualWeight the angle residual from coordinates in gon, for the
    /// angle that starts at that direction.
    /// </summary>
    private struct AngleResidual
    {
        public double Residual;
        public double ResidualWeight;
    }

    /// <summary>
    /// Column positions of the relative-accuracy table in WriteRelativeAccuracy.
    /// </summary>
    private enum SideCheckColumns : int
    {
        PointId = 0,
        Bearing = 1,
        BearingM = 2,
        Dist = 3,
        DistM = 4,
        MisclosureX = 5,
        MisclosureY = 6,
        RelativePrecision = 7,
    }

    /// <summary>
    /// Kind of an observation of the network.
    /// </summary>
    public enum ObservationKind
    {
        Direction,
        Distance,
    }
}
