/*
 * Intersects a line given by two points with the circle through three other points and reports the
 * result. ProcessCore gets the circle's center and radius, shifts the line ends so the center
 * becomes the origin, and writes the line as y = slope·x + intercept. It then solves the resulting
 * quadratic for the two crossings and shifts them back. Each crossing is checked against the
 * inputs and stored in State.Points with the worst precision of the five input points, and the
 * inputs and one result are written through a PointRecorder. ElementHolder separately keeps a
 * single FrameworkElement reference.
 */
using System;
using System.Windows;
using Zalsatra.Core.BaseTypes;

internal sealed class LineCircleIntersectionCommand : DrawingElement
{
    /// <summary>
    /// Input holds the five points ProcessCore reads as they are; State receives the center, radius
    /// and the two crossings.
    /// </summary>
    public IntersectionInput Input = new IntersectionInput();
    public IntersectionState State = new IntersectionState();

    // ctors
    public LineCircleIntersectionCommand()
    {
        // Fills both result slots, since the Points array in IntersectionState starts with null
        // entries.
        ClearInput();
    }

    /// <summary>
    /// Resets only the two result points; the input points keep their values.
    /// </summary>
    public override void ClearInput()
    {
        State.Points[0] = new GPoint(GDataObject.CreationOptions.Empty);
        State.Points[1] = new GPoint(GDataObject.CreationOptions.Empty);
    }

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        // A new PointRecorder is set on each run, so DrawInputs and DrawResult write into this
        // run's record; ActiveIndex 0 makes DrawResult report the first crossing.
        SetReference(new PointRecorder(this));
        State.ActiveIndex = 0;
        DrawInputs();
        State.Points[0].ResetAllFlags();
        State.Points[1].ResetAllFlags();

        // If no center and radius are found, the run ends as Failed before any result is stored or
        // written.
        if (!GeometryOps.TryCircumcenter(this, binding, Input.CirclePoint1, Input.CirclePoint2, Input.CirclePoint3, out State.Center, out State.Radius))
        {
            SetPhase(CalcResult.Failed);
            return false;
        }

        // line ends relative to the circle center
        GPoint start = new GPoint(GDataObject.CreationOptions.Empty);
        GPoint end = new GPoint(GDataObject.CreationOptions.Empty);
        // After the shift the circle is x² + y² = r², so the formulas below need no center terms;
        // the center is added back to each crossing afterwards.
        start.SetXValue((double)Input.LineStart.GetCoordinateA() - (double)State.Center.GetCoordinateA());
        start.SetYValue((double)Input.LineStart.GetCoordinateB() - (double)State.Center.GetCoordinateB());
        end.SetXValue((double)Input.LineEnd.GetCoordinateA() - (double)State.Center.GetCoordinateA());
        end.SetYValue((double)Input.LineEnd.GetCoordinateB() - (double)State.Center.GetCoordinateB());

        double dx = end.GetXValue() - start.GetXValue();
        double dy = end.GetYValue() - start.GetYValue();
        // A line whose dx is within 1e-08 of zero has no finite slope, so the run fails rather
        // than divide by it.
        if (MathUtil.IsNearZero(dx, 1e-08))
        {
            SetPhase(CalcResult.Failed);
            return false;
        }

        double slope = dy / dx;
        double intercept = start.GetYValue() - slope * start.GetXValue();
        // Substituting y = slope·x + intercept into x² + y² = r² gives (1 + slope²)x² +
        // 2·slope·intercept·x + intercept² − r² = 0; this value is that quadratic's discriminant
        // divided by four. Below zero the line misses the circle; at zero both crossings are the
        // same point.
        double discriminant = MathUtil.Square((double)State.Radius) * (1d + MathUtil.Square(slope)) - MathUtil.Square(intercept);
        GPoint[] results = new GPoint[2];
        if (discriminant < 0d)
        {
            SetPhase(CalcResult.Failed);
            return false;
        }
        discriminant = Math.Sqrt(discriminant);

        // i = 0 takes the + root and i = 1 the − root. Example: radius 5 and line y = 3 relative
        // to the center (slope 0, intercept 3) give discriminant 25 − 9 = 16 and root 4, so the
        // crossings are (4, 3) and (−4, 3) before the center is added.
        for (int i = 0; i < 2; i++)
        {
            double sign = i == 0 ? 1d : -1d;
            double denominator = 1d + MathUtil.Square(slope);

            results[i] = State.Points[0].GetTypedItem();
            results[i].SetXValue(-slope * intercept / denominator + sign / denominator * discriminant);
            results[i].SetYValue(intercept / denominator + sign * slope / denominator * discriminant);
            results[i].SetXValue(results[i].GetXValue() + State.Center.GetXValue());
            results[i].SetYValue(results[i].GetYValue() + State.Center.GetYValue());

            GPoint[] linePoints = new GPoint[2];
            linePoints[0] = Input.LineStart.GetTypedItem();
            linePoints[1] = Input.LineEnd.GetTypedItem();

            GPoint[] circlePoints = new GPoint[3];
            circlePoints[0] = Input.CirclePoint1.GetTypedItem();
            circlePoints[1] = Input.CirclePoint2.GetTypedItem();
            circlePoints[2] = Input.CirclePoint3.GetTypedItem();

            // A failed check ends the run as CheckFailed; if it is the second crossing that fails,
            // the first one is already stored in State.Points[0].
            if (CalcTaskChecks.CheckNotPassed(CalcTaskChecks.CheckCircleDistances(this, linePoints, circlePoints, State.Center, State.Radius, results[i])))
            {
                SetPhase(CalcResult.CheckFailed);
                return false;
            }

            State.Points[i] = results[i];
            // Precision starts as the worst of the three circle points and is then combined with
            // LineStart and LineEnd, so each crossing carries the worst precision of all five
            // inputs.
            State.Points[i].SetPrecision(ValidationRules.WorstPrecision(circlePoints));
            State.Points[i].SetPrecision(ValidationRules.WorstPrecision(State.Points[i].GetPrecision(), Input.LineStart.GetPrecision()));
            State.Points[i].SetPrecision(ValidationRules.WorstPrecision(State.Points[i].GetPrecision(), Input.LineEnd.GetPrecision()));
        }

        SetPhase(CalcResult.Success);
        DrawResult();
        return true;
    }

    /// <summary>
    /// Writes two blocks, circle points first and then line points, each with header, records and
    /// trailer; only points whose IsFixed is true get a data row, so a block can be empty.
    /// </summary>
    public bool DrawInputs()
    {
        GetReference().BeginRecord(Messages.Message103());

        GetReference().AppendText(Messages.Message104(), ActionMode.Block);
        GetReference().WritePointHeader();
        GetReference().WriteRecords(ActionMode.Block);
        if (Input.CirclePoint1.IsFixed())
            GetReference().WritePointData(Input.CirclePoint1);
        if (Input.CirclePoint2.IsFixed())
            GetReference().WritePointData(Input.CirclePoint2);
        if (Input.CirclePoint3.IsFixed())
            GetReference().WritePointData(Input.CirclePoint3);
        GetReference().WriteTrailer(ActionMode.Block);

        GetReference().AppendText(Messages.Message106(), ActionMode.Block);
        GetReference().WritePointHeader();
        GetReference().WriteRecords(ActionMode.Block);
        if (Input.LineStart.IsFixed())
            GetReference().WritePointData(Input.LineStart);
        if (Input.LineEnd.IsFixed())
            GetReference().WritePointData(Input.LineEnd);
        GetReference().WriteTrailer(ActionMode.Block);
        return true;
    }

    /// <summary>
    /// Writes only the point at ActiveIndex, not both crossings, and relies on ProcessCore having
    /// filled State.Points.
    /// </summary>
    public bool DrawResult()
    {
        GetReference().AppendText(Messages.Message105(), ActionMode.Block);
        GetReference().WritePointHeader();
        GetReference().WriteRecords(ActionMode.Block);
        GetReference().WritePointData(State.Points[State.ActiveIndex]);
        GetReference().WriteTrailer(ActionMode.Block);
        return true;
    }

    /// <summary>
    /// Output of ProcessCore: the two crossings, the circle center and radius, and the index of the
    /// crossing DrawResult writes.
    /// </summary>
    public sealed class IntersectionState
    {
        public GPoint[] Points = new GPoint[2];
        public GPoint Center = new GPoint(GDataObject.CreationOptions.Empty);
        public GDistance Radius;
        public int ActiveIndex;
    }

    /// <summary>
    /// Three points define the circle and two define the line; all start as empty points.
    /// </summary>
    public sealed class IntersectionInput
    {
        public GPoint CirclePoint1 = new GPoint(GDataObject.CreationOptions.Empty);
        public GPoint CirclePoint2 = new GPoint(GDataObject.CreationOptions.Empty);
        public GPoint CirclePoint3 = new GPoint(GDataObject.CreationOptions.Empty);
        public GPoint LineStart = new GPoint(GDataObject.CreationOptions.Empty);
        public GPoint LineEnd = new GPoint(GDataObject.CreationOptions.Empty);
    }
}

/// <summary>
/// Holds one FrameworkElement reference, which stays null until SetElement is called.
/// </summary>
public class ElementHolder
{
    private FrameworkElement _element;

    // ctors
    public ElementHolder()
    {
    }

    public FrameworkElement GetElement() => _element;
    public void SetElement(FrameworkElement value) => _element = value;
}
