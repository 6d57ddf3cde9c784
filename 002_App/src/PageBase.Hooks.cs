using App.Views;

/// <summary>
/// The hooks of PageBase whose arguments are point data, sessions, recorders and columns: the
/// page's own code and its views reach them.
/// </summary>
public abstract partial class PageBase
{
    public virtual void ApplyChange(PointRecorder2 l)
    {
    }

    public virtual void ApplyChanges(PointRecorder2 l)
    {
    }

    public virtual void ApplyCoordinates(PointRecorder2 l)
    {
    }

    public virtual void ApplyOptions(ColumnBinding l)
    {
    }

    public virtual void ApplySettings(CommandArgs2 l)
    {
    }

    public virtual void ApplySort(ColumnBinding l)
    {
    }

    public virtual void ApplyValue(PointRecorder2 l)
    {
    }

    public virtual void Commit(CommandArgs2 l)
    {
    }

    internal virtual CommandResult GetCommandResult(BuildNode l)
    {
        return default(CommandResult);
    }

    internal virtual bool HandleClick(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    public virtual void HandleCommand(PointRecorder2 l)
    {
    }

    internal virtual bool HandleMeasurement(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool HandleNotification(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    public virtual void HandleSort(ColumnBinding l)
    {
    }

    public virtual void OnCellEdited(PointRecorder2 l)
    {
    }

    public virtual void OnCellSelectionChanged(ColumnBinding l)
    {
    }

    public virtual void OnColumnSort(ColumnBinding l)
    {
    }

    public virtual void OnCommand(PointRecorder2 l)
    {
    }

    public virtual void OnDataLoaded(CommandArgs2 l)
    {
    }

    internal virtual bool OnDrop(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool OnMeasureCompleted(IPointData l, ControlGroup m, SessionState n)
    {
        return false;
    }

    internal virtual bool OnMeasurementChecked(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool OnMeasurementReceived(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool OnObjectChanged(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool OnPointClicked(IPointData l, ControlGroup m, SessionState n)
    {
        return false;
    }

    internal virtual bool OnPointPlaced(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool OnPointSelected(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    public virtual void OnPointUpdated(PointRecorder2 l)
    {
    }

    public virtual void OnPointsImported(CommandArgs2 l)
    {
    }

    public virtual void OnSelectionChanged(PointRecorder2 l)
    {
    }

    public virtual void OnSelectionComplete(PointRecorder2 l)
    {
    }

    public virtual void OnSort(ColumnBinding l)
    {
    }

    public virtual void OnSortRequested(ColumnBinding l)
    {
    }

    public virtual void ProcessCommand(PointRecorder2 l)
    {
    }

    internal virtual bool ShouldRefresh(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    public virtual void SortColumn(ColumnBinding l)
    {
    }

    internal virtual bool TryHandleCommand(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool Validate(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool ValidateElement(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool ValidateInput(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }

    internal virtual bool ValidateSelection(IPointData l, ControlGroup m, SessionState n, RowSelectedArgs a3)
    {
        return false;
    }
}
