/*
 * Projects an observed point onto the line through a base point and a target point, then measures
 * how far the observed point lies from its projection. ProcessCore rejects a base and target too
 * close together to define a line. It gives the projected point the worst precision of the three
 * inputs and then calls WriteOutput. WriteOutput writes the protocol header, the line points and
 * the column layout only when the NewProtocol flag is set. On every call it appends one row for
 * the projection. The phase is set to BadInput on either failure and to Done on success.
 */
using Zalsatra.Core.BaseTypes;

internal sealed class PointProjection : DrawingElement
{
    /// <summary>
    /// Positions of the output columns; SetFieldKind and SetValue both address the row by these
    /// values, so their order must match the layout written in WriteOutput.
    /// </summary>
    private enum ProjectionColumn : int
    {
        PntId = 0,
        ProjectedX = 1,
        ProjectedY = 2,
        Prec = 3,
        OldX = 4,
        OldY = 5,
        Distance = 6
    }

    public sealed class ProjectionInput
    {
        public Zalsatra.Core.BaseTypes.GPoint BasePoint = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
        public Zalsatra.Core.BaseTypes.GPoint TargetPoint = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
        public Zalsatra.Core.BaseTypes.GPoint ObservedPoint = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
    }


    public sealed class ProjectionResult
    {
        public Zalsatra.Core.BaseTypes.GPoint ProjectedPoint = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
        public Zalsatra.Core.BaseTypes.GDistance Distance3;
    }

    /// <summary>
    /// Value handed out by GetIndex; it is fixed for every instance.
    /// </summary>
    private readonly int index = 2;
    private readonly string text = Messages.Message186();
    public ProjectionInput Input = new ProjectionInput();
    public ProjectionResult Result = new ProjectionResult();

    public PointProjection()
    {
    }


    [System.Runtime.CompilerServices.SpecialName]
    public override int GetIndex()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        return text;
    }

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        Zalsatra.Core.BaseTypes.GDistance distance = GeometryOps.Distance(Input.BasePoint, Input.TargetPoint);
        // A distance that is not significant means base and target coincide, so no line exists to
        // project onto; the user is warned and nothing is written.
        if (!(distance.IsSignificant()))
        {
            SetPhase(CalcResult.BadInput);
            AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString060(), null, null, MessageOptions.None);
            return false;
        }
        Result.ProjectedPoint = Input.ObservedPoint.GetTypedItem();
        // The distance variable is reused as the out argument, so after this call it no longer
        // holds the base-to-target length.
        if (!(GeometryOps.ProjectPointOnLine(this, Input.BasePoint, Input.TargetPoint, Input.ObservedPoint, out Result.ProjectedPoint, out distance, CalcOptions.None)))
        {
            SetPhase(CalcResult.BadInput);
            return false;
        }
        // The result can be no better than its weakest input, so the worst of the base and target
        // precisions is taken first and then compared with the observed point's.
        Zalsatra.Core.BaseTypes.GPntPrec precision = ValidationRules.WorstPrecision(Input.BasePoint.GetPrecision(), Input.TargetPoint.GetPrecision());
        precision = ValidationRules.WorstPrecision(precision, Input.ObservedPoint.GetPrecision());
        Result.ProjectedPoint.SetPrecision(precision);
        // Measured against the final projected point, this is the offset of the observed point
        // from the line.
        Result.Distance3 = GeometryOps.Distance(Input.ObservedPoint, Result.ProjectedPoint);
        WriteOutput();
        SetPhase(CalcResult.Done);
        return true;
    }
    public bool WriteOutput()
    {
        // Without NewProtocol only the data row below is appended, so repeated calls add rows
        // under a table that an earlier call already started.
        if ((GetFlags() & ElementFlags.NewProtocol) != 0)
        {
            SetMessage(Messages.Message186());
            GetReference().WriteRaw(Messages.Message188(), ActionMode.None);
            GetReference().GetTranslator().SetCompactOutput(false);
            // The table of the two line points is written only when the reference reports a
            // license; the column layout below is written either way.
            if (GetReference().IsLicensed())
            {
                GetReference().WritePointHeader();
                GetReference().WriteRecords(ActionMode.Table);
                GetReference().WritePointData(Input.BasePoint);
                GetReference().WritePointData(Input.TargetPoint);
                GetReference().WriteTrailer(ActionMode.Table);
            }

            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message187(), null);
            GetReference().SetFieldKind(ProjectionColumn.PntId, ColumnKind.PntId, null);
            GetReference().SetFieldKind(ProjectionColumn.ProjectedX, ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(ProjectionColumn.ProjectedY, ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(ProjectionColumn.Prec, ColumnKind.Prec, null);
            GetReference().SetFieldKind(ProjectionColumn.OldX, ColumnKind.Coord_X2, null);
            GetReference().SetFieldKind(ProjectionColumn.OldY, ColumnKind.Coord_Y2, null);
            GetReference().SetFieldKind(ProjectionColumn.Distance, ColumnKind.Distance, null);
            GetReference().WriteRecords(ActionMode.Table);
        }
        // The row is started from the projected point, and the three SetValue calls add the
        // observed coordinates and the offset distance before FlushRecords emits it.
        GetReference().AddMeasurement(Result.ProjectedPoint, SurveyTable.UpdateMode.None);
        GetReference().SetValue(ProjectionColumn.OldX, Input.ObservedPoint.GetCoordinateA());
        GetReference().SetValue(ProjectionColumn.OldY, Input.ObservedPoint.GetCoordinateB());
        GetReference().SetValue(ProjectionColumn.Distance, Result.Distance3);
        GetReference().FlushRecords(null);
        return true;
    }
}
