/*
 * Computes a point from two known points and a distance from each, as a circle-circle
 * intersection, and writes the inputs and the result into the report. ProcessCore runs the
 * intersection and gives the result the worse of the two input precisions. It then calls
 * BuildOutput, checks the angle at the new point, and records Ok, WeakGeometry or Failed through
 * SetPhase. Callers fill input before processing and read output.point afterwards.
 */
using Zalsatra.Core.BaseTypes;

internal sealed class PointDistanceStep : DrawingElement
{
    private readonly int index = 5;
    private readonly string text = Messages.Message075();
    public DistanceInput input = new DistanceInput();
    public PointOutput output = new PointOutput();

    public override int GetIndex()
    {
        return index;
    }

    public override string GetText()
    {
        return text;
    }

    /// <summary>
    /// Returns true only when the phase is Ok. WeakGeometry and Failed both return false, and only
    /// the phase tells them apart.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        if (GeometryOps.TryCircleCircleIntersection(this, binding, input.pointA, input.pointB, input.distanceA, input.distanceB, output.point, GetFlags2()))
        {
            output.point.SetPrecision(ValidationRules.WorstPrecision(input.pointA.GetPrecision(), input.pointB.GetPrecision()));
            // The report is written before the angle check, so a point judged weak geometry still
            // appears in the output.
            BuildOutput();
            if (!ValidationRules.ValidateAngleAtPoint(this, output.point, input.pointA, input.pointB, ValidationRules.CheckOptions.Standard))
            {
                SetPhase(CalcResult.WeakGeometry);
                return false;
            }
            SetPhase(CalcResult.Ok);
            return true;
        }
        SetPhase(CalcResult.Failed);
        return false;
    }

    /// <summary>
    /// If the reference is licensed, first writes a block for point A and then for point B, each
    /// with a header, a caption, its data and a blank line. Then, in every case, writes a result
    /// table with point ID, both distances and X/Y coordinates. Always returns true.
    /// </summary>
    public bool BuildOutput()
    {
        SetText(Messages.Message075());
        if (GetReference().IsLicensed())
        {
            GetReference().WritePointHeader();
            GetReference().WriteRaw(Messages.Message077(), ActionMode.None);
            GetReference().WriteRecords(ActionMode.LineBreak);
            GetReference().WritePointData(input.pointA);
            GetReference().WriteBlankLines(1);
            GetReference().WritePointHeader();
            GetReference().WriteRaw(Messages.Message078(), ActionMode.None);
            GetReference().WriteRecords(ActionMode.LineBreak);
            GetReference().WritePointData(input.pointB);
            GetReference().WriteBlankLines(1);
        }
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message076(), null);
        // These column declarations follow PointField, and the SetValue calls below address the
        // same columns through those enum values.
        GetReference().SetFieldKind(PointField.PointId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(PointField.DistA, ColumnKind.Distance, null);
        GetReference().SetFieldKind(PointField.DistB, ColumnKind.Distance, null);
        GetReference().SetFieldKind(PointField.CoordX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(PointField.CoordY, ColumnKind.Coord_Y, null);
        GetReference().WriteRecords(ActionMode.LineBreak);
        GetReference().AddMeasurement(output.point, SurveyTable.UpdateMode.Append);
        // Distances are set after AddMeasurement and before FlushRecords, so they go into the same
        // pending row as the point.
        GetReference().SetValue(PointField.DistA, input.distanceA);
        GetReference().SetValue(PointField.DistB, input.distanceB);
        GetReference().FlushRecords(null);
        return true;
    }

    public sealed class PointOutput
    {
        public GPoint point = new GPoint(GDataObject.CreationOptions.None);
    }

    /// <summary>
    /// Filled by the caller before processing. The precisions of pointA and pointB set the result's
    /// precision.
    /// </summary>
    public sealed class DistanceInput
    {
        public GDistance distanceA;
        public GDistance distanceB;
        public GPoint pointA = new GPoint(GDataObject.CreationOptions.None);
        public GPoint pointB = new GPoint(GDataObject.CreationOptions.None);
    }

    /// <summary>
    /// Column indexes for the result table. They must stay in step with the SetFieldKind calls in
    /// BuildOutput.
    /// </summary>
    private enum PointField : int
    {
        PointId = 0,
        DistA = 1,
        DistB = 2,
        CoordX = 3,
        CoordY = 4,
    }
}
