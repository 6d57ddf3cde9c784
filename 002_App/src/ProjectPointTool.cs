/*
 * Moves an origin point along the line from a computed foot point, writes the result to a report
 * and tracks its precision. ProcessCore gets the foot and an offset from
 * GeometryOps.TryCircumcenter over the start, end and reference points, places the result at that
 * offset from the foot toward the origin, and passes it to PublishResult. PublishResult first
 * writes the report header through InitializeColumns when the header is pending, then appends one
 * row.
 */
using Zalsatra.Core.BaseTypes;

internal sealed class ProjectPointTool : DrawingElement
{
    public ProjectionPoints Inputs = new ProjectionPoints();
    public ProjectionState Results = new ProjectionState();

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        // The result point starts from Origin.GetTypedItem(); only its X, Y and precision are set
        // below.
        Results.Position = Inputs.Origin.GetTypedItem();

        if (!GeometryOps.TryCircumcenter(this, binding, Inputs.Start, Inputs.End, Inputs.Reference, out Results.Foot, out Results.Fraction)) 
        {
            SetPhase(CalcResult.Fail);
            return false;
        }

        GDistance lLength = GeometryOps.Distance(Inputs.Origin, Results.Foot);

        // The offsets below are divided by this length, so an insignificant foot-to-origin length
        // would leave the direction undefined; the tool fails instead.
        if (!lLength.IsSignificant()) 
        {
            SetPhase(CalcResult.Fail);
            return false;
        }

        // The result lies Fraction units from the foot toward the origin: foot (0,0), origin
        // (3,4), length 5 and Fraction 10 give (6,8).
        Results.Position.SetXValue(
            Results.Foot.GetXValue() + (Inputs.Origin.GetXValue() - Results.Foot.GetXValue()) / (double)lLength * (double)Results.Fraction);

        Results.Position.SetYValue(
            Results.Foot.GetYValue() + (Inputs.Origin.GetYValue() - Results.Foot.GetYValue()) / (double)lLength * (double)Results.Fraction);

        // The result takes the worst precision of all four input points.
        GPntPrec lPrec = ValidationRules.WorstPrecision(Inputs.Start.GetPrecision(), Inputs.End.GetPrecision());
        lPrec = ValidationRules.WorstPrecision(lPrec, Inputs.Reference.GetPrecision());
        lPrec = ValidationRules.WorstPrecision(lPrec, Inputs.Origin.GetPrecision());

        Results.Position.SetPrecision(lPrec);

        // Distance2 is the shift from the origin to the result, and it is reported in the Distance
        // column.
        Results.Distance2 = GeometryOps.Distance(Inputs.Origin, Results.Position);

        PublishResult();

        SetPhase(CalcResult.Ok);

        return true;
    }

    /// <summary>
    /// Creates the recorder and writes the title and text, a point header, each fixed input among
    /// start, end and reference, and then the table heading with each ProjectionColumn mapped to a
    /// column kind. The origin is not listed here; every result row carries it through OldX and
    /// OldY.
    /// </summary>
    public bool InitializeColumns()
    {
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(Messages.Message182());
        GetReference().AppendText(Messages.Message183(), ActionMode.Append);
        GetReference().WritePointHeader();
        GetReference().WriteRecords(ActionMode.Append);
        if (Inputs.Start.IsFixed())
            GetReference().WritePointData(Inputs.Start);
        if (Inputs.End.IsFixed())
            GetReference().WritePointData(Inputs.End);
        if (Inputs.Reference.IsFixed())
            GetReference().WritePointData(Inputs.Reference);
        GetReference().WriteTrailer(ActionMode.Append);
        GetReference().AppendText(Messages.Message185(), ActionMode.Append);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message184(), null);
        GetReference().SetFieldKind(ProjectionColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ProjectionColumn.ProjectedX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ProjectionColumn.ProjectedY, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ProjectionColumn.Prec, ColumnKind.Prec, null);
        GetReference().SetFieldKind(ProjectionColumn.OldX, ColumnKind.Coord_X2, null);
        GetReference().SetFieldKind(ProjectionColumn.OldY, ColumnKind.Coord_Y2, null);
        GetReference().SetFieldKind(ProjectionColumn.Distance, ColumnKind.Distance, null);
        GetReference().WriteRecords(ActionMode.Append);
        return true;
    }

    public bool PublishResult() 
    {
        // The header is written when HeaderPending is set, so the recorder exists before it is
        // first used below.
        if ((GetFlags() & ElementFlags.HeaderPending) != 0)
            InitializeColumns();

        GetReference().AddMeasurement(Results.Position, SurveyTable.UpdateMode.None);
        GetReference().SetValue(ProjectionColumn.OldX, Inputs.Origin.GetCoordinateA());
        GetReference().SetValue(ProjectionColumn.OldY, Inputs.Origin.GetCoordinateB());
        GetReference().SetValue(ProjectionColumn.Distance, Results.Distance2);
        GetReference().FlushRecords(null);
        return true;
    }

    /// <summary>
    /// These are the column slots used with SetFieldKind and SetValue; each name matches the
    /// ColumnKind assigned to it.
    /// </summary>
    private enum ProjectionColumn 
    {
        PntId,
        ProjectedX,
        ProjectedY,
        Prec,
        OldX,
        OldY,
        Distance
    }

    public sealed class ProjectionState
    {
        public GDistance Distance2;
        public GDistance Fraction;
        public GPoint Position = new GPoint(GDataObject.CreationOptions.None);
        public GPoint Foot = new GPoint(GDataObject.CreationOptions.None);
    }

    public sealed class ProjectionPoints 
    {
        public GPoint Start = new GPoint(GDataObject.CreationOptions.None);
        public GPoint End = new GPoint(GDataObject.CreationOptions.None);
        public GPoint Reference = new GPoint(GDataObject.CreationOptions.None);
        public GPoint Origin = new GPoint(GDataObject.CreationOptions.None);
    }
}
