/// <summary>
/// Tool step that records the context's station adjustment. It marks the adjustment uncomputed and
/// starts a recorder record. When height corrections apply, it clears Pending, adds selection
/// geometry, and writes a header with precision and code columns, the station measurement and a
/// trailer. The phase becomes Done and true is returned either way.
/// </summary>
internal sealed class PointTool : AdjustmentTool
{
    public PointTool()
    {
    }

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        SetReference(new PointRecorder(this));
        StationAdjustment adjustment = GetContext2().GetAdjustment();
        adjustment.SetIsComputed(false);
        adjustment.SetParent(this);
        GetReference().BeginRecord(Messages.Message193());

        if (ApplyHeightCorrections(adjustment, GetFlags2()))
        {
            adjustment.SetFlags(adjustment.GetFlags2() & ~CalcOptions.Pending);
            adjustment.SetParent(this);
            ViewerCommands.AddSelectionGeometry(adjustment);

            PointRecorder recorder = GetReference();
            recorder.WriteRaw(Messages.Message194(), ActionMode.Normal);
            recorder.WritePointHeader();
            recorder.SetFieldFlag(ColumnKind.Prec, true, null);
            recorder.SetFieldFlag(ColumnKind.Code, true, null);
            recorder.WriteRecords(ActionMode.Commit);
            recorder.AddMeasurement(adjustment.GetStation(), SurveyTable.UpdateMode.None);
            recorder.FlushRecords(null);
            recorder.WriteTrailer(ActionMode.Commit);
        }

        SetPhase(DrawingElement.CalcResult.Done);
        return true;
    }
}
