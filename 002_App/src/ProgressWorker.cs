/*
 * Runs a job on a BackgroundWorker thread and forwards its progress to an optional
 * ProgressController sink. StartWork wires DoWork to RunJob, progress reports to the sink and
 * completion to OnJobCompleted, so subclasses override those two methods. Progress is counted in
 * steps: SetTotalSteps fixes the total and SetCompletedSteps turns the count into a percentage.
 */
using System;
using System.ComponentModel;
using System.Threading;

/// <summary>
/// Base class for background jobs that report progress
/// </summary>
public class ProgressWorker : BackgroundWorker
{
    /// <summary>
    /// Static, so one parent window is shared by every worker.
    /// </summary>
    private static System.Windows.Window activeWindow = null;

    private DocumentHandle m_progressReport = new DocumentHandle();
    private string m_dialogTitle;
    /// <summary>
    /// Starts signaled, so a worker is not paused until Pause is called. Pause and Resume only take
    /// effect in job code that waits on GetPauseEvent().
    /// </summary>
    private readonly ManualResetEvent m_pauseEvent = new ManualResetEvent(true);

    public ProgressWorker()
    {
    }

    public static System.Windows.Window GetParentWindow()
    {
        return activeWindow;
    }

    public static void SetParentWindow(System.Windows.Window value)
    {
        activeWindow = value;
    }

    protected DocumentHandle GetContext()
    {
        return m_progressReport;
    }

    protected void SetContext(DocumentHandle value)
    {
        m_progressReport = value;
    }

    public string GetLabel()
    {
        return m_dialogTitle;
    }

    public void SetLabel(string value)
    {
        m_dialogTitle = value;
    }

    private IStorageSession progressIndicator = null;
    private string progressTitle = null;

    public string GetStatusText()
    {
        return progressTitle;
    }

    public void SetStatusText(string value)
    {
        progressTitle = value;
    }

    private long maxCount = 0;
    private long currentCount = 0;

    public long GetCompletedSteps()
    {
        return currentCount;
    }

    /// <summary>
    /// Reports the completed share as a whole percent, truncated: 25 of 200 steps is 12.5 and is
    /// reported as 12. ReportProgress requires WorkerReportsProgress, which StartWork sets, so call
    /// this only after StartWork.
    /// </summary>
    public void SetCompletedSteps(long value)
    {
        currentCount = value;
        ReportProgress((int)(System.Convert.ToDouble(currentCount) / System.Convert.ToDouble(maxCount) * 100));
    }

    protected ManualResetEvent GetPauseEvent()
    {
        return m_pauseEvent;
    }


    public virtual Object RunJob()
    {
        Logger.LogObject(this);
        return null;
    }

    public virtual void OnJobCompleted(Object retval)
    {

    }

    public void Resume()
    {
        GetPauseEvent().Set();
    }

    public void Pause()
    {
        GetPauseEvent().Reset();
    }

    public void SetTotalSteps(long maxCount)
    {
        this.maxCount = maxCount;
    }
    public bool IsSinkActive()
    {
        if (progressIndicator == null)
        {
            return false;
        }
        return progressIndicator.IsOpen();
    }

    /// <summary>
    /// Each call attaches the handlers again, so a worker is started only once.
    /// </summary>
    public void StartWork()
    {
        this.WorkerReportsProgress = true;
        this.WorkerSupportsCancellation = true;

        this.DoWork += new DoWorkEventHandler(HandleDoWork);
        this.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
        this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.HandleRunCompleted);

        this.RunWorkerAsync();
    }

    public void HandleDoWork(object sender, DoWorkEventArgs e)
    {
        e.Result = RunJob();
    }

    /// <summary>
    /// Only advances the counter. Nothing is reported until SetCompletedSteps is called.
    /// </summary>
    public void IncrementCompleted()
    {
        currentCount++;
    }

    /// <summary>
    /// Raised through ReportProgress. The percentage is ignored while no sink exists.
    /// </summary>
    private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        if (progressIndicator != null)
        {
            progressIndicator.SetPosition(e.ProgressPercentage);
        }
    }

    public void HandleRunCompleted(Object sender, RunWorkerCompletedEventArgs e)
    {
        OnJobCompleted(e.Result);
    }


    public void ReportPercent(int value)
    {
        if (progressIndicator != null)
        {
            progressIndicator.SetPosition(value);
        }
    }


    /// <summary>
    /// Creates the sink on the UI thread with a 0 to 100 range, matching the percentages from
    /// SetCompletedSteps. The sink is titled with the current status text, so set that text first.
    /// </summary>
    public void EnsureSink()
    {
        if (progressIndicator == null)
        {
            AppHost.RunOnUiThread(
                delegate()
                {
                    progressIndicator = new ProgressController();
                    progressIndicator.SetFileName(GetStatusText());
                    progressIndicator.SetRange(0L, 100L);
                    progressIndicator.SetStatusKind(StatusTypes.StatusKind.BackgroundProgress);
                }
            );
        }
    }


    /// <summary>
    /// Flushes and drops the sink. IsSinkActive then returns false, and a later EnsureSink creates
    /// a new sink.
    /// </summary>
    public void ReleaseSink()
    {
        if (progressIndicator != null)
        {
            progressIndicator.Flush();
            progressIndicator = null;
        }
    }
}
