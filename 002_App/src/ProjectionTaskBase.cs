using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// A task that carries points from one coordinate system into another through its calibration:
/// the transformation window fits the calibration onto identical points (Recalculate) and then
/// transforms a whole source into a target source (Run). Tasks of one kind (traverse of right
/// angles, offsets, projections) derive from it.
/// </summary>
public class ProjectionTaskBase : DrawingElement
{
    /// <summary>
    /// Options of the transformation window (Option1..Option7 are its apply check boxes).
    /// </summary>
    [Flags]
    public enum DisplayFlags
    {
        None = 0,
        FindOption = 1 << 0,
        SourceKind = 1 << 1,
        Option1 = 1 << 2,
        Option2 = 1 << 3,
        Option3 = 1 << 4,
        Option4 = 1 << 5,
        Option5 = 1 << 6,
        Option6 = 1 << 7,
        Option7 = 1 << 8,
    }

    /// <summary>
    /// Sent to the view when a run ends: Summary is the number of points transformed.
    /// </summary>
    public sealed class ResultMessage : TaskMessage
    {
        public int Summary;

        public ResultMessage(int summary)
        {
            Summary = summary;
        }
    }

    /// <summary>
    /// Hands the result of a run to the handler of the view that started it; Complete sends it.
    /// </summary>
    public sealed class TaskRunner
    {
        private TaskMessage.Handler handler;
        private int transformed;

        public void SetMessageHandler(TaskMessage.Handler value)
        {
            handler = value;
        }

        internal void SetTransformed(int count)
        {
            transformed = count;
        }

        /// <summary>
        /// Sends the result of the last run to the handler when the run succeeded.
        /// </summary>
        public void Complete(bool success)
        {
            if (success && handler != null)
            {
                handler(new ResultMessage(transformed));
            }
        }
    }

    internal CalibrationTransform Calibration = new CalibrationTransform();
    public TaskRunner Runner = new TaskRunner();
    private DisplayFlags displayFlags;

    public ProjectionTaskBase()
    {
    }

    public DisplayFlags GetFlags()
    {
        return displayFlags;
    }

    public void SetFlags(DisplayFlags value)
    {
        displayFlags = value;
    }

    /// <summary>
    /// Registers the task's report in the list of reports, as the other tools do once they start
    /// writing it.
    /// </summary>
    protected void RegisterReport()
    {
        ItemRegistry.Upsert(GetReference());
    }

    /// <summary>
    /// Fits the calibration onto its pairs and writes its residuals and parameters.
    /// </summary>
    public bool Recalculate()
    {
        if (!Calibration.Calculate(this))
        {
            SetPhase(CalcResult.CalculationError);
            return false;
        }
        Calibration.fitResult.Flags |= ElementFlags.ShowResiduals | ElementFlags.ShowParameters;
        Calibration.WritePointTable(GetReference());
        Calibration.WriteLabels(GetReference());
        Calibration.WriteResultsAndValidate(GetReference());
        SetPhase(CalcResult.Success);
        return true;
    }

    /// <summary>
    /// Transforms every point of source and adds it to target. False when the calibration is not
    /// valid or a point cannot be added.
    /// </summary>
    public bool Run(GDataSource source, GDataSource target)
    {
        Runner.SetTransformed(0);
        if (source == null || target == null || !Calibration.IsTransformValid())
        {
            return false;
        }
        int count = 0;
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (cursor.SkipForward())
        {
            GPoint point = cursor.GetFullRecord() as GPoint;
            if (point == null)
            {
                continue;
            }
            GPoint transformed = Calibration.TransformPoint(point, CalcOptions.None);
            if (transformed == null || !target.AddObject(transformed, null, GDataSource.SourceKind.Default, null))
            {
                Runner.SetTransformed(count);
                return false;
            }
            count++;
        }
        Runner.SetTransformed(count);
        return true;
    }
}
