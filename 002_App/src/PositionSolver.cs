/*
 * Fits a circle to the enabled points of an entry list and reports the result, and also provides a
 * decimal-based number rounder. PositionSolver.ProcessCore drives the fit. It first builds a
 * CentroidInfo holding the enabled count and mean position, then gets a starting centre and radius
 * from an algebraic least-squares solve. It refines them with repeated linearized corrections
 * until a correction becomes negligible, projects each entry onto the circle, stores distances and
 * the residual sum, and writes tables, a summary and drawing output. Settings (an optional fixed
 * radius) and State (the current solution) are public holders shared with callers, while
 * DecimalRounder.Round rounds doubles through decimal in two stages.
 */
using System;

/// <summary>
/// ProcessCore stores each entry's projection with SetPoint2, and later steps read GetPoint as the
/// counterpart of the measured Point().
/// </summary>
internal sealed class PositionSolver : ModelBase
{
    public PositionSolver()
    {
    }

    /// <summary>
    /// When its distance IsReady, the fit keeps the radius at that value and solves only for the
    /// centre: the algebraic step takes it as the radius and each correction leaves it unchanged.
    /// </summary>
    public sealed class SolverSettings
    {
        private Zalsatra.Core.BaseTypes.GDistance distance;

        public SolverSettings()
        {
        }

        public Zalsatra.Core.BaseTypes.GDistance GetDistance() { return distance; }
        public void SetDistance(Zalsatra.Core.BaseTypes.GDistance value) { distance = value; }
    }

    /// <summary>
    /// Serves both as the running solution (absolute centre and radius) and as one iteration's
    /// correction (deltas of centre and radius); flagged marks a solution that has received at
    /// least one refinement step, and output methods only write fitted data when it is set.
    /// </summary>
    public sealed class SolutionResult
    {
        private bool flagged = false;
        private Zalsatra.Core.BaseTypes.GPoint point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.NoInit);
        private Zalsatra.Core.BaseTypes.GDistance distance;

        public SolutionResult()
        {
        }

        public bool IsFlagged() { return flagged; }
        public void SetFlagged(bool value) { flagged = value; }

        public Zalsatra.Core.BaseTypes.GPoint GetPoint() { return point; }
        public void SetPoint(Zalsatra.Core.BaseTypes.GPoint value) { point = value; }

        public Zalsatra.Core.BaseTypes.GDistance GetDistance() { return distance; }
        public void SetDistance(Zalsatra.Core.BaseTypes.GDistance value) { distance = value; }

        /// <summary>
        /// Applied to a correction: all three deltas must be below 1e-6 in absolute value, e.g.
        /// (2e-7, -5e-7, 0) passes but (2e-6, 0, 0) does not.
        /// </summary>
        public bool IsConverged() { return Math.Abs((double)GetPoint().GetCoordinateA()) < 0.000001 && Math.Abs((double)GetPoint().GetCoordinateB()) < 0.000001 && Math.Abs((double)GetDistance()) < 0.000001; }
        /// <summary>
        /// Sum of absolute deltas, e.g. (0.1, -0.2, 0.05) gives 0.35; ProcessCore compares
        /// successive values to detect a growing correction.
        /// </summary>
        public double GetResidual() { return Math.Abs((double)GetPoint().GetCoordinateA()) + Math.Abs((double)GetPoint().GetCoordinateB()) + Math.Abs((double)GetDistance()); }
    }

    /// <summary>
    /// Exposes the state as a public field so ProcessCore can replace the solution inside it after
    /// convergence.
    /// </summary>
    public sealed class StateHolder
    {
        public SolverState Current = new SolverState();

        public StateHolder()
        {
        }
    }

    /// <summary>
    /// Coordinates are shifted by this mean before building equations, which keeps the squared
    /// terms of the design matrix near zero rather than growing with absolute coordinate size.
    /// </summary>
    private sealed class CentroidInfo
    {
        private int count;
        private double centerX;
        private double centerY;
        private readonly SolverSettings settings;

        public CentroidInfo(ModelBase.EntryList list, PositionSolver.SolverSettings solverSettings)
        {
            settings = solverSettings;

            // Each visible coordinate is divided by the count as it is added, so the sums end up
            // as the mean; e.g. points (0,0), (2,0), (4,6) with count 3 give centre (2,2).
            SetCount(list.CountEnabled());
            for (int r = 0; r < list.GetCount(); r++)
            {
                if (list.GetEntry(r).AllVisible)
                {
                    SetCenterX(GetCenterX() + list.GetEntry(r).Point().GetXValue() / GetCount());
                    SetCenterY(GetCenterY() + list.GetEntry(r).Point().GetYValue() / GetCount());
                }
            }
        }

        public int GetCount() { return count; }
        public void SetCount(int value) { count = value; }

        public double GetCenterX() { return centerX; }
        public void SetCenterX(double value) { centerX = value; }

        public double GetCenterY() { return centerY; }
        public void SetCenterY(double value) { centerY = value; }

        public SolverSettings GetSettings() { return settings; }
    }

    /// <summary>
    /// residualSum receives the sum of squared point-to-circle distances from ComputeResiduals.
    /// </summary>
    public sealed class SolverState
    {
        private SolutionResult solution = new SolutionResult();
        private double residualSum = 0;

        public SolverState()
        {
        }

        public SolutionResult GetSolution() { return solution; }
        public void SetSolution(SolutionResult value) { solution = value; }

        public double GetResidualSum() { return residualSum; }
        public void SetResidualSum(double value) { residualSum = value; }
    }

    public sealed class SettingsHolder
    {
        private SolverSettings settings = new SolverSettings();

        public SettingsHolder()
        {
        }

        public SolverSettings GetSettings() { return settings; }
        public void SetSettings(SolverSettings value) { settings = value; }
    }

    /// <summary>
    /// Column indices of the point tables written by WritePointLists; Distance is index 3, which is
    /// why the distance is written with SetValue(3, ...).
    /// </summary>
    private enum ColumnKind
    {
        PntId = 0,
        CoordX = 1,
        CoordY = 2,
        Distance = 3
    }

    /// <summary>
    /// Callers set an optional fixed radius here before ProcessCore runs; a non-positive value is
    /// discarded at the start of the run.
    /// </summary>
    public SettingsHolder Settings = new SettingsHolder();
    public StateHolder State = new StateHolder();

    /// <summary>
    /// Needs ProjectPoints to have run so each entry has a projection. Every entry gets its
    /// distance set, but only AllVisible entries add its square to the sum; e.g. distances 0.1 and
    /// 0.2 give 0.05. The method returns true unconditionally.
    /// </summary>
    private bool ComputeResiduals(SolverState state)
    {
        //Calculate delta from point to its projection
        state.SetResidualSum(0.0);
        for (int i = 0; i < entries.GetCount(); i++)
        {
            entries.GetEntry(i).SetDistance(GeometryOps.Distance(entries.GetEntry(i).Point(), entries.GetEntry(i).GetPoint()));
            if (entries.GetEntry(i).AllVisible)
                state.SetResidualSum(state.GetResidualSum() + MathUtil.Square((double)entries.GetEntry(i).GetDistance()));
        }
        return true;
    }

    /// <summary>
    /// Every entry, disabled ones included, is intersected with the solution circle using the
    /// ClosestToReference option; the first unsolved entry returns false, leaving earlier entries
    /// already updated.
    /// </summary>
    private bool ProjectPoints(SolverState state)
    {
        for (int i = 0; i < entries.GetCount(); i++)
        {
            Zalsatra.Core.BaseTypes.GPoint p;
            if (GeometryOps.IsNotSolved(GeometryOps.ClosestCircleIntersection(this, state.GetSolution().GetPoint(), state.GetSolution().GetDistance(), entries.GetEntry(i).Point(), out p, CalcOptions.ClosestToReference)))
                return false;
            entries.GetEntry(i).SetPoint2(p);
        }
        return true;
    }

    /// <summary>
    /// Normal-equation solve: for n rows and k columns, A'A is k×k, A'B is k×1 and the result is
    /// k×1. Any step that cannot be formed or inverted returns null, which callers treat as no
    /// solution.
    /// </summary>
    private Matrix? SolveLeastSquares(Matrix a, Matrix b)
    {
        //Solve AX = B : X = [A'A]^(-1)A'B
        Matrix gram;
        if (!Matrix.GramOut(a, out gram))
            return null;

        // A null inverse means A'A is singular, e.g. when two design columns are proportional.
        Matrix inverse = gram.Invert(LocalizedStrings.ResourceString003());
        if (inverse is null)
            return null;

        Matrix product;
        if (!Matrix.MultiplyTransposedLeft(a, b, out product))
            return null;

        return inverse.Multiply(product);
    }

    /// <summary>
    /// With the right-hand side fixed to 1, the fitted a, b, c describe x²+y² + (b/a)x + (c/a)y −
    /// 1/a = 0, giving centre (−b/2a, −c/2a) and radius √(b²+c²+4a)/(2a). Example: centred points
    /// on x²+y²=4 give a=0.25, b=c=0 and radius √1/2/0.25 = 2.
    /// </summary>
    private SolutionResult? SolveAlgebraic(CentroidInfo info)
    {
        //Organize equations : a*(x^2 + y^2) + b*x + c*y + d = 0
        Matrix a;

        int i, j;
        int size = entries.CountEnabled();

        // Three unknowns need at least three enabled points.
        if (size < 3)
        {
            SetPhase(DrawingElement.CalcResult.NotEnoughPoints);
            return null;
        }

        // Rows come only from AllVisible entries; j counts filled rows, so the number of such
        // entries has to match CountEnabled to fill exactly size rows.
        Matrix design = new Matrix(size, 3, null);
        j = 0;
        for (i = 0; i < entries.GetCount(); i++)
        {
            if (!entries.GetEntry(i).AllVisible)
                continue;

            double x = (double)entries.GetEntry(i).Point().GetCoordinateA() - info.GetCenterX();
            double y = (double)entries.GetEntry(i).Point().GetCoordinateB() - info.GetCenterY();
            design[j,0] = x*x + y*y;
            design[j,1] = x;
            design[j,2] = y;
            j++;
        }
        Matrix rhs = new Matrix(size, 1, null);
        // Fixing every right-hand value to 1 sets the scale of the otherwise homogeneous equation,
        // so the constant term is effectively −1.
        for (i = 0; i < size; i++)
            rhs[i,0] = 1;

        Matrix? solved = SolveLeastSquares(design, rhs);
        if (solved == null)
            return null;
        a = solved!;

        Zalsatra.Core.BaseTypes.GDistance configured = info.GetSettings().GetDistance();
        double radius;
        // Without a fixed radius, the radius is derived from the fitted coefficients using the
        // formula above.
        if (!configured.IsReady())
        {
            radius = Math.Sqrt(4*a[0,0] + MathUtil.Square(a[1,0]) + MathUtil.Square(a[2,0]))/2/a[0,0];
        }
        else
        {
            configured = info.GetSettings().GetDistance();
            radius = configured.GetValue();
        }

        SolutionResult ret = new SolutionResult();
        {
            Zalsatra.Core.BaseTypes.GPoint pnt = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.NoInit);
            pnt.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(CacheDecoder.LookupString(1405699573)));
            // Centre coordinates are computed in centred space and shifted back by the mean to
            // give absolute coordinates.
            pnt.SetX(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, -a[1,0]/(2*a[0,0]) + info.GetCenterX()));
            pnt.SetY(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeY, -a[2,0]/(2*a[0,0]) + info.GetCenterY()));
            ret.SetPoint(pnt);
        }
        ret.SetDistance((Zalsatra.Core.BaseTypes.GDistance)radius);
        return ret;
    }

    /// <summary>
    /// One Gauss–Newton step on the geometric fit. Each row linearizes distance(centre, point) −
    /// radius: the partial derivatives of the distance are (x−px)/d and (y−py)/d, the radius column
    /// is −1, and the right-hand side is radius − d. Example: a centred point (3,0) with centre
    /// (0,0) and radius 2 gives d=3, row [−1, 0, −1] and right-hand side −1.
    /// </summary>
    private SolutionResult? ComputeCorrection(SolutionResult current, CentroidInfo info)
    {
        int i, j;
        double x = ((double)current.GetPoint().GetCoordinateA() - info.GetCenterX());
        double y = ((double)current.GetPoint().GetCoordinateB() - info.GetCenterY());
        // The current centre is absolute, so it is shifted by the same mean as the points to keep
        // both in centred space.
        int size = info.GetCount();
        Matrix design;
        // With a fixed radius the radius column is dropped and only two unknowns are solved.
        if (info.GetSettings().GetDistance().IsReady())
            design = new Matrix(size, 2, null);
        else
            design = new Matrix(size, 3, null);
        Matrix rhs = new Matrix(info.GetCount(), 1, null);

        i = 0;
        for (j = 0; j < entries.GetCount(); j++)
        {
            if (!entries.GetEntry(j).AllVisible)
                continue;

            double px = (double)entries.GetEntry(j).Point().GetCoordinateA() - info.GetCenterX();
            double py = (double)entries.GetEntry(j).Point().GetCoordinateB() - info.GetCenterY();
            design[i, 0] = (x - px) / Math.Sqrt(MathUtil.Square(px - x) + MathUtil.Square(py - y));
            design[i, 1] = (y - py) / Math.Sqrt(MathUtil.Square(px - x) + MathUtil.Square(py - y));
            if (!info.GetSettings().GetDistance().IsReady())
                design[i, 2] = -1.0;
            rhs[i, 0] = (double)(current.GetDistance() - (Zalsatra.Core.BaseTypes.GDistance)Math.Sqrt(MathUtil.Square(px - x) + MathUtil.Square(py - y)));
            i++;
        }

        Matrix? solved = SolveLeastSquares(design, rhs);
        if (solved == null)
            return null;
        Matrix correction = solved!;

        SolutionResult result = new SolutionResult();
        {
            Zalsatra.Core.BaseTypes.GPoint pnt = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.NoInit);
            pnt.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(CacheDecoder.LookupString(1405699573)));
            // These coordinates are deltas to add to the current centre, not a position.
            pnt.SetX(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, correction[0,0]));
            pnt.SetY(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeY, correction[1,0]));
            result.SetPoint(pnt);
        }
        // A fixed radius gets a zero radius delta, so it stays at its configured value.
        if (!info.GetSettings().GetDistance().IsReady())
            result.SetDistance((Zalsatra.Core.BaseTypes.GDistance)correction[2,0]);
        else
            result.SetDistance((Zalsatra.Core.BaseTypes.GDistance)0.0);
        return result;
    }

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        int i;

        // A zero or negative fixed radius is replaced by the default distance, so it is not used
        // as a constraint.
        if (Settings.GetSettings().GetDistance().IsReady() && (double)Settings.GetSettings().GetDistance() <= 0.0)
        {
            Settings.GetSettings().SetDistance(default(Zalsatra.Core.BaseTypes.GDistance));
        }

        //Get data
        CentroidInfo info = new CentroidInfo(entries, Settings.GetSettings());

        // Previous projections, distances and the flag are cleared first, so a run that fails
        // early leaves no stale results on the entries.
        State.Current.GetSolution().SetFlagged(false);
        for (i = 0; i < entries.GetCount(); i++)
        {
            entries.GetEntry(i).SetPoint2(null);
            entries.GetEntry(i).SetDistance(default(Zalsatra.Core.BaseTypes.GDistance));
        }
        if (info.GetCount() < 3)
        {
            SetPhase(DrawingElement.CalcResult.NotEnoughPoints);
            return false;
        }

        //Algebraic solution of system
        if (SolveAlgebraic(info) is not SolutionResult solution)
        {
            SetPhase(DrawingElement.CalcResult.NoSolution);
            return false;
        }

        //Least squares solution
        {
            // Starting at MaxValue keeps the first iteration from tripping the growth test.
            double previousResidual = Double.MaxValue;
            bool done = false;
            int iterations = 0;

            while (!done)
            {
                if (ComputeCorrection(solution, info) is not SolutionResult correction)
                {
                    SetPhase(DrawingElement.CalcResult.Failed);
                    return false;
                }
                // The correction is added to the running centre and radius; the convergence tests
                // below look at the correction, not the total.
                solution.GetPoint().SetXValue((double)solution.GetPoint().GetCoordinateA() + (double)correction.GetPoint().GetCoordinateA());
                solution.GetPoint().SetYValue((double)solution.GetPoint().GetCoordinateB() + (double)correction.GetPoint().GetCoordinateB());
                solution.SetDistance(solution.GetDistance() + correction.GetDistance());
                solution.SetFlagged(true);

                //If is close to solution - stop
                if (correction.IsConverged())
                {
                    // Only this path stores the solution into State; the failure paths return
                    // earlier and leave State.Current with the unflagged solution.
                    SetPhase(DrawingElement.CalcResult.Ok);
                    State.Current.SetSolution(solution);
                    break;
                }

                //If is ascending - stop
                if (correction.GetResidual() > 2.0 * previousResidual)
                {
                    // Stops when a correction's residual is more than twice the previous one, e.g.
                    // a previous value of 0.3 and a current value of 0.7.
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString006(), null, null, MessageOptions.None);
                    SetPhase(DrawingElement.CalcResult.Failed);
                    return false;
                }

                //Store for next cycle
                previousResidual = correction.GetResidual();

                iterations++;
                // The check comes after the convergence test, so up to 101 corrections are tried
                // before the run fails.
                if (iterations > 100)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString006(), null, null, MessageOptions.None);
                    SetPhase(DrawingElement.CalcResult.Failed);
                    return false;
                }
            }
        }

        //Project
        if (!ProjectPoints(State.Current))
        {
            SetPhase(DrawingElement.CalcResult.Failed);
            return false;
        }

        //Delta
        ComputeResiduals(State.Current);

        //Display results
        WritePointLists(State.Current);

        // Order matters here: WritePointLists creates the recorder whose translator this summary
        // uses, and both need the distances set by ComputeResiduals.
        WriteCircleSummary(State.Current);

        DrawResults(State.Current);

        //OK
        SetPhase(DrawingElement.CalcResult.Ok);
        return true;
    }

    /// <summary>
    /// Writes two tables to a new recorder: measured visible points with their distances, then the
    /// projected points when a fitted solution exists.
    /// </summary>
    private void WritePointLists(SolverState state)
    {
        //Prepare taytless list of points
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(Messages.Message009());
        GetReference().WriteRaw(Messages.Message010(), ActionMode.Append);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message011(), null);
        // Maps the table's column indices to their field kinds before records are written.
        GetReference().SetFieldKind(ColumnKind.PntId, global::ColumnKind.PntId, null);
        GetReference().SetFieldKind(ColumnKind.CoordX, global::ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ColumnKind.CoordY, global::ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ColumnKind.Distance, global::ColumnKind.Distance, null);
        GetReference().WriteRecords(ActionMode.Append);
        for (int i = 0; i < entries.GetCount(); i++)
        {
            if (entries.GetEntry(i).AllVisible)
            {
                GetReference().AddMeasurement(entries.GetEntry(i).Point(), SurveyTable.UpdateMode.None);
                // The distance column is filled only after a fit, since distances are cleared at
                // the start of ProcessCore.
                if (state.GetSolution().IsFlagged())
                    GetReference().SetValue(3, entries.GetEntry(i).GetDistance());
                GetReference().FlushRecords(null);
            }
        }
        GetReference().WriteTrailer(ActionMode.Append);
        GetReference().WriteBlankLines(1);

        //Projected
        if (state.GetSolution().IsFlagged())
        {
            GetReference().WriteRaw(Messages.Message017(), ActionMode.Append);
            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message011(), null);
            GetReference().SetFieldKind(ColumnKind.PntId, global::ColumnKind.PntId, null);
            GetReference().SetFieldKind(ColumnKind.CoordX, global::ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(ColumnKind.CoordY, global::ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(ColumnKind.Distance, global::ColumnKind.Distance, null);
            GetReference().WriteRecords(ActionMode.Append);
            for (int i = 0; i < entries.GetCount(); i++)
            {
                // The projected table includes every entry when IsEnabled2() returns true, and
                // otherwise only AllVisible entries.
                if ((entries.GetEntry(i).AllVisible || IsEnabled2()))
                {
                    GetReference().AddMeasurement(entries.GetEntry(i).GetPoint(), SurveyTable.UpdateMode.None);
                    if (state.GetSolution().IsFlagged())
                        GetReference().SetValue(3, entries.GetEntry(i).GetDistance());
                    GetReference().FlushRecords(null);
                }
            }
            GetReference().WriteTrailer(ActionMode.Append);
            GetReference().WriteBlankLines(1);
        }
    }

    /// <summary>
    /// Writes centre, radius and a combined text line; the centre's axis order follows the display
    /// setting so it matches coordinates shown elsewhere.
    /// </summary>
    private void WriteCircleSummary(SolverState state)
    {
        if (state.GetSolution().IsFlagged())
        {
            TextTable wdw = new TextTable(Messages.Message012());
            string pnt;
            // Axis order of the centre follows the display's axis direction (inverted axes write
            // Y before X), so it matches how coordinates are shown elsewhere.
            if ((AppHost.GetUserSettings().GetDisplay().PlotAxes == AxisDirection.Inverted))
                pnt = GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateB()).Trim() + CacheDecoder.LookupString(1405709714) + GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateA()).Trim();
            else
                pnt = GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateA()).Trim() + CacheDecoder.LookupString(1405709714) + GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateB()).Trim();
            wdw.AddEntry((AppHost.GetUserSettings().GetDisplay().PlotAxes == AxisDirection.Inverted) ? Messages.Message014() : Messages.Message013(), pnt, Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            wdw.AddEntry(Messages.Message016(), GetReference().GetTranslator().Format(state.GetSolution().GetDistance()).Trim(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            // The combined row joins both centre coordinates and the radius with fixed separator
            // texts from CacheDecoder.
            wdw.AddEntry(Messages.Message015(), CacheDecoder.LookupString(1405699533) + GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateA()).Trim() + CacheDecoder.LookupString(1405699521) + GetReference().GetTranslator().Format(state.GetSolution().GetPoint().GetCoordinateB()).Trim() + CacheDecoder.LookupString(1405699539) + GetReference().GetTranslator().Format(state.GetSolution().GetDistance()).Trim() + CacheDecoder.LookupString(1405699360), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            GetReference().ApplyLayout(wdw, FormatOptions.None);
            GetReference().WriteBlankLines(1);
        }
    }

    /// <summary>
    /// Draws the fitted circle, then for each shown entry its measured point, its projection and a
    /// line joining them. Nothing is drawn without a fitted solution.
    /// </summary>
    private void DrawResults(SolverState state)
    {
        if (!state.GetSolution().IsFlagged())
            return;
        //Graphics output
        ViewerCommands.AddCircle(state.GetSolution().GetPoint().GetPrimaryGeometry(), state.GetSolution().GetDistance(), ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.Default);
        for (int i = 0; i < entries.GetCount(); i++)
        {
            ViewerCommands.BeginSelection();
            if (entries.GetEntry(i).AllVisible || IsEnabled2())
            {
                ViewerCommands.AddPoint(entries.GetEntry(i).Point(), ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(entries.GetEntry(i).GetPoint(), ViewerCommands.LabelAlignment.Alternate, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddLine(entries.GetEntry(i).Point(), entries.GetEntry(i).GetPoint(), ViewerCommands.LabelAlignment.Alternate, ViewerCommands.LabelPlacement.Middle);
            }
        }
        ViewerCommands.EndSelection();
    }
}

public sealed class DecimalRounder : IScaleConverter
{
    private readonly DecimalRounder.RoundingMode mode = DecimalRounder.RoundingMode.AwayFromZero;

    /// <summary>
    /// Any mode other than AwayFromZero throws ArgumentException with the mode name appended, so a
    /// constructed instance always holds AwayFromZero.
    /// </summary>
    public DecimalRounder(DecimalRounder.RoundingMode roundingMode = DecimalRounder.RoundingMode.AwayFromZero)
    {
        if (roundingMode != DecimalRounder.RoundingMode.AwayFromZero)
            throw new ArgumentException(CacheDecoder.LookupString(1405776525) + roundingMode.ToString());
        mode = roundingMode;
    }

    /// <summary>
    /// AwayFromZero takes the implicit value 2.
    /// </summary>
    public enum RoundingMode
    {
        Up = 1,
        AwayFromZero
    }

    public RoundingMode GetMode() { return mode; }

    #region Math round

    /// <summary>
    /// Powers of ten from 10^0 to 10^15, indexed by the number of decimals.
    /// </summary>
    static readonly double[] DoublePowers = new double[16]
    {
        1.0,
        10.0,
        100.0,
        1000.0,
        10000.0,
        100000.0,
        1000000.0,
        10000000.0,
        100000000.0,
        1000000000.0,
        10000000000.0,
        100000000000.0,
        1000000000000.0,
        10000000000000.0,
        100000000000000.0,
        1000000000000000.0
    };

    static readonly decimal[] DecimalPowers = new decimal[16]
    {
        Decimal.One,
        10,
        100,
        1000,
        10000,
        100000,
        1000000,
        10000000,
        100000000,
        1000000000,
        10000000000,
        100000000000,
        1000000000000,
        10000000000000,
        100000000000000,
        1000000000000000
    };

    /// <summary>
    /// Midpoints go away from zero, e.g. Round(2.345, 2) gives 2.35 and Round(-2.345, 2) gives
    /// -2.35.
    /// </summary>
    public double Round(double value, int decimals)
    {
        return RoundDecimal(value, decimals);
    }

    /// <summary>
    /// Truncation moves toward zero, so -2.7 splits into whole -2 and a fraction of about -0.7, and
    /// the fraction keeps the sign.
    /// </summary>
    private static void Split(double value, out double whole, out double fraction)
    {
        whole = Math.Truncate(value);
        fraction = value - whole;
    }

    private static void Split(decimal value, out decimal whole, out decimal fraction)
    {
        whole = Math.Truncate(value);
        fraction = value - whole;
    }

    /// <summary>
    /// Decimals outside 0..15, or values with magnitude 1e16 or more, come back unchanged. Example
    /// in AwayFromZero with 0 decimals: 2.5 splits into 2 and 0.5 and becomes 3, while -2.5 becomes
    /// -3.
    /// </summary>
    private double RoundHalf(double value, int decimals)
    {
        if (decimals < 0 || decimals > 15)
            return value;

        // ReSharper disable once CompareOfFloatsByEqualityOperator
        if (Math.Abs(value) < 1e16)
        {
            double factor = DoublePowers[decimals];
            value *= factor;
            double t, x;
            Split(value, out t, out x);
            if (GetMode() == DecimalRounder.RoundingMode.AwayFromZero)
            {
                if (Math.Abs(x) >= 0.5)
                    t += Math.Sign(x);
            }
            else if (GetMode() == DecimalRounder.RoundingMode.Up)
            {
                // The 1e-8 tolerance lets scaled values such as 215.49999999999997 count as exact
                // halves.
                if (Math.Abs(x) > 0.5)
                    t += Math.Sign(x);
                // Handle precision issue in .NET, such as:
                //   2.155 * 100 => 215.49999999999997
                //   1.055 * 100 => 105.49999999999999
                //   0.145 * 100 => 14.499999999999998
                // ReSharper disable once CompareOfFloatsByEqualityOperator
                if (MathUtil.IsWithinTolerance(Math.Abs(x), 0.5, 1e-08) && t >= 0)
                    t += Math.Sign(x);
            }
            else
                throw new ArgumentException(CacheDecoder.LookupString(1405776620));
            return t / factor;
        }

        return value;
    }

    /// <summary>
    /// There is no range check here: decimals must be 0..15 because it indexes DecimalPowers
    /// directly.
    /// </summary>
    private decimal RoundHalf(decimal value, int decimals)
    {
        if (Math.Abs(value) < 10000000000000000)
        {
            decimal factor = DecimalPowers[decimals];
            value *= factor;
            decimal t, x;
            Split(value, out t, out x);
            if (GetMode() == DecimalRounder.RoundingMode.AwayFromZero)
            {
                if (Math.Abs(x) >= 0.5M)
                    t += Math.Sign(x);
            }
            else if (GetMode() == DecimalRounder.RoundingMode.Up)
            {
                if (Math.Abs(x) > 0.5M)
                    t += Math.Sign(x);
                // Handle precision issue in .NET, such as:
                //   2.155 * 100 => 215.49999999999997
                //   1.055 * 100 => 105.49999999999999
                //   0.145 * 100 => 14.499999999999998
                if (Math.Abs(x) == 0.5M && t >= 0)
                    t += Math.Sign(x);
            }
            else
                throw new ArgumentException(CacheDecoder.LookupString(1405776620));
            return t / factor;
        }

        return value;
    }

    /// <summary>
    /// First rounds to decimals+8 places, then to decimals, both away from zero. A cast overflow
    /// (e.g. 1e30, NaN) or a place count outside 0..28 throws inside the try; the exception is
    /// logged with the value and decimals, and the input is returned unchanged.
    /// </summary>
    private double RoundDecimal(double value, int decimals)
    {
        try
        {
            // We assume 8 digits is maximum precision of .Net decimal numbers and use rounding as a precaution for bug DF-10103
            // We would like to use 15 digits of accuracy for greater accuracy, however not possible with .Net as there is
            // a buffer size precision issue with .Net which prevents conversion back to decimal in the next step
            // ReSharper disable once RedundantCast
            return (double)Math.Round(Math.Round((decimal)value, decimals + 8, MidpointRounding.AwayFromZero), decimals, MidpointRounding.AwayFromZero);
        }
        catch (Exception ex)
        {
            Logger.Log(string.Format(CacheDecoder.LookupString(1405776638), value, decimals), ex, Logger.LogOptions.None);
            return value;
        }
    }

    /// <summary>
    /// decimals must be at most 7 because the first stage indexes the 16-entry power table at
    /// decimals+8.
    /// </summary>
    private double RoundDecimalTwoStep(double value, int decimals)
    {
        // We assume 8 digits is maximum precision of .Net decimal numbers and use rounding as a precaution for bug DF-10103
        // NB: MidpointRounding.AwayFromZero
        decimal intermediate = RoundHalf((decimal)value, decimals + 8);
        // ReSharper disable once RedundantCast
        return (double)RoundHalf(intermediate, decimals);
    }

    /// <summary>
    /// The first stage is capped at 15 places to stay within the table; for decimals above 15 the
    /// second stage returns its input unchanged.
    /// </summary>
    private double RoundDoubleTwoStep(double value, int decimals)
    {
        // We assume 8 digits is maximum precision of .Net decimal numbers and use rounding as a precaution for bug DF-10103
        // We would like to use 15 digits of accuracy for greater accuracy, however not possible with .Net as there is
        // a buffer size precision issue with .Net which prevents conversion back to decimal in the next step
        // NB: MidpointRounding.AwayFromZero
        double intermediate = RoundHalf(value, Math.Min(decimals + 8, 15));
        return RoundHalf(intermediate, decimals);
    }

    /// <summary>
    /// Adds half a step (10^-decimals) and then cuts the formatted text after the wanted digits,
    /// e.g. 2.345 with 2 decimals becomes about 2.35 and is cut to "2.35". In AwayFromZero mode the
    /// sign is removed first and restored at the end.
    /// </summary>
    private double RoundByString(double value, int decimals)
    {
        string text;
        double work = value;
        double step;
        int pointIndex;
        int k;

        if (decimals < 0 || decimals > 12)
            return value;

        step = 1.0;
        for (k = 0; k < decimals; k++)
            step *= 10;
        step = 1.0 / step;

        double sign;
        if (GetMode() == DecimalRounder.RoundingMode.AwayFromZero)
        {
            sign = Math.Sign(work);
            work = Math.Abs(work);
        }
        else
            sign = 1;

        work += 0.5 * step;
        text = work.ToString(CacheDecoder.LookupString(1405776384));
        text = String.Format(CacheDecoder.LookupString(1405776410), work);
        // A comma is accepted as the separator when no point is found, and that case is logged.
        pointIndex = text.IndexOf('.');
        if (pointIndex < 0)
        {
            pointIndex = text.IndexOf(',');
            Logger.Log(CacheDecoder.LookupString(1405776488));
        }
        if (pointIndex >= 0)
        {
            // Substring keeps everything up to the point plus decimals digits; with 0 decimals it
            // keeps the whole part and the separator.
            int end = pointIndex + decimals;
            if (end <= text.Length)
                text = text.Substring(0, end + 1);
            value = RecordFormat.ParseDouble(text);
        }

        return value * sign;
    }

    /// <summary>
    /// Same half-step-and-cut approach as RoundByString, but the sign is always stripped, the
    /// format depends on whether decimals is below 6, and only a point is recognised as the
    /// separator.
    /// </summary>
    private double RoundByStringShort(double value, int decimals)
    {
        string text;
        double work = value;
        int end;
        double step;
        int k;
        int pointIndex;

        if (decimals < 0 || decimals > 12)
            return value;

        step = 1.0;
        for (k = 0; k < decimals; k++)
            step *= 10;
        step = 1.0 / step;

        // Math.Sign(0) is 0, so a zero input returns 0.
        double sign = Math.Sign(work);
        work = Math.Abs(work);

        work += 0.5 * step;

        if (decimals < 6)
            text = (work).ToString(CacheDecoder.LookupString(1405776470));
        else
            text = (work).ToString(CacheDecoder.LookupString(1405739830));

        pointIndex = text.IndexOf('.');
        if (pointIndex >= 0)
        {
            end = pointIndex + decimals;
            if (end <= text.Length)
                text = text.Substring(0, end + 1);
            value = RecordFormat.ParseDouble(text);
        }

        return value * sign;
    }

    #endregion
}
