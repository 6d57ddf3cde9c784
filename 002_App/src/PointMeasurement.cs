/*
 * Computes one point from a station setup, a measured direction and a start and end point, then
 * records and draws the result. MeasureInput holds the two points, the station adjustment session
 * and the raw measurement. MeasureResult receives the computed point and its measurement data.
 * BeginMeasurement must run before ShowResult, since it creates the recorder that ShowResult
 * writes into.
 */
using Zalsatra.Core.BaseTypes;

internal sealed class PointMeasurement : DrawingElement
{
    public MeasureInput Input = new MeasureInput();
    public MeasureResult Result = new MeasureResult();

    public PointMeasurement()
    {
        // The session is set to use station orientation from the start; ProcessCore adds that
        // orientation to the horizontal angle.
        Input.Session.SetFlags(CalcOptions.UseStationOrientation);
    }

    public override void ClearInput()
    {
        Input.Session.Reset2();
    }

    /// <summary>
    /// Every exit sets a phase: NotComputed without a computed session, MissingInput when either
    /// point is not fixed, Failed when no point is located, and Success otherwise.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        if (!Input.Session.GetIsComputed())
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
            SetPhase(CalcResult.NotComputed);
            return false;
        }
        if (!Input.Session.GetIsComputed())
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
            SetPhase(CalcResult.MissingInput);
            return false;
        }
        if (!Input.StartPoint.IsFixed() || !Input.EndPoint.IsFixed())
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
            SetPhase(CalcResult.MissingInput);
            return false;
        }

        // The new measurement keeps the point id and zenith angle but shifts the horizontal angle
        // by the session orientation. For example, a reading of 50 with an orientation of 10
        // becomes 60, in the same angle unit.
        GMeasData measurement = new GMeasData();
        measurement.SetPntId(Input.Measurement.PntId());
        measurement.SetHzAngle(Input.Measurement.GetHzAngle() + Input.Session.GetOrientation());
        measurement.SetZenithAngle(Input.Measurement.GetZenithAngle());

        if (GeometryOps.TryLocateArcPoint(this, binding, Input.StartPoint, Input.EndPoint, Input.Session.GetStation(), Input.Session.GetInstrumentHeight(), measurement, ref Result.Point, GetFlags2()))
        {
            // After a successful locate, the input measurement's data is copied onto the point.
            // Precision starts as the session's combined value and is then passed through
            // WorstPrecision with each reference point's precision in turn.
            Result.Point.CopyFrom(Input.Measurement);
            Result.Point.SetPrecision(Input.Session.GetCombinedPrecision());
            Result.Point.SetPrecision(ValidationRules.WorstPrecision(Result.Point.GetPrecision(), Input.StartPoint.GetPrecision()));
            Result.Point.SetPrecision(ValidationRules.WorstPrecision(Result.Point.GetPrecision(), Input.EndPoint.GetPrecision()));
            // Result data starts from the input measurement's typed item and takes the distance
            // read from the local measurement after the locate call.
            Result.Data = Input.Measurement.GetTypedItem();
            Result.Data.SetDistance(measurement.GetDistance());
            ShowResult();
            SetPhase(CalcResult.Success);
            return true;
        }

        SetPhase(CalcResult.Failed);
        return false;
    }

    /// <summary>
    /// Replaces any earlier recorder with a new one bound to this element. It writes a header, then
    /// the start and end points only if they are fixed, then the session report only if it is
    /// computed, and finally the result table's column layout.
    /// </summary>
    public bool BeginMeasurement()
    {
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(Messages.Message107());
        Input.Session.SetParent(this);
        GetReference().AppendText(Messages.Message109(), ActionMode.Append);
        GetReference().WritePointHeader();
        GetReference().WriteRecords(ActionMode.Append);
        if (Input.StartPoint.IsFixed())
        {
            GetReference().WritePointData(Input.StartPoint);
        }
        if (Input.EndPoint.IsFixed())
        {
            GetReference().WritePointData(Input.EndPoint);
        }
        GetReference().WriteTrailer(ActionMode.Append);
        if (Input.Session.GetIsComputed())
        {
            Input.Session.WriteReport();
        }

        // Each ResultColumn slot is tied to its column kind, giving nine columns from point id to
        // code in enum order.
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message108(), null);
        GetReference().SetFieldKind(ResultColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ResultColumn.HzAngle, ColumnKind.HzAngle, null);
        GetReference().SetFieldKind(ResultColumn.ZAngle, ColumnKind.ZAngle, null);
        GetReference().SetFieldKind(ResultColumn.Distance, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ResultColumn.Dh, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(ResultColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ResultColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ResultColumn.Z, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ResultColumn.Code, ColumnKind.Code, null);
        GetReference().WriteRecords(ActionMode.Append);
        return true;
    }

    /// <summary>
    /// Needs the recorder from BeginMeasurement. It writes the raw measurement, sets the current
    /// distance from Result.Data, adds the computed point with no update mode and flushes.
    /// </summary>
    public bool ShowResult()
    {
        GetReference().AddMeasurement(Input.Measurement);
        GetReference().SetCurrentDistance(Result.Data.GetDistance());
        GetReference().AddMeasurement(Result.Point, SurveyTable.UpdateMode.None);
        GetReference().FlushRecords(null);
        return true;
    }

    /// <summary>
    /// The start-to-end segment is added only when both points are fixed, and the session geometry
    /// only when it is computed; both go into one selection.
    /// </summary>
    public void SaveData()
    {
        ViewerCommands.BeginSelection();
        if (Input.StartPoint.IsFixed() && Input.EndPoint.IsFixed())
        {
            ViewerCommands.AddSegment(Input.StartPoint, Input.EndPoint, ViewerCommands.LabelAlignment.None, ViewerCommands.LabelPlacement.None);
        }
        if (Input.Session.GetIsComputed())
        {
            ViewerCommands.AddSelectionGeometry(Input.Session);
        }
        ViewerCommands.EndSelection();
    }

    public void DrawResult()
    {
        // Nothing is drawn until the result point is fully populated; once it is, the point and
        // its sight line from the station are added.
        if (Result.Point.IsFullyPopulated())
        {
            ViewerCommands.BeginSelection();
            ViewerCommands.AddPoint(Result.Point, ViewerCommands.LabelAlignment.Auto, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddLine(Input.Session.GetStation(), Result.Point, ViewerCommands.LabelAlignment.Auto, ViewerCommands.LabelPlacement.Center);
            ViewerCommands.EndSelection();
        }
    }

    public void ApplyOptions(PointRecorder2 recorder)
    {
        Input.Session.TransformPoints(recorder, null);
    }

    public sealed class MeasureResult
    {
        public GPoint Point = new GPoint(GDataObject.CreationOptions.None);
        public GMeasData Data = new GMeasData();
    }

    public sealed class MeasureInput
    {
        public GPoint StartPoint = new GPoint(GDataObject.CreationOptions.None);
        public GPoint EndPoint = new GPoint(GDataObject.CreationOptions.None);
        public StationAdjustment Session = new StationAdjustment();
        public GMeasData Measurement = new GMeasData();
    }

    private enum ResultColumn
    {
        PntId = 0,
        HzAngle = 1,
        ZAngle = 2,
        Distance = 3,
        Dh = 4,
        X = 5,
        Y = 6,
        Z = 7,
        Code = 8,
    }
}
