using System;
using System.Reflection;

/// <summary>
/// The recording of a page's points after its calculation: the page's recorder hook matches its
/// points with the stored points of the same ids (PointRecorder2.MatchPoint), and the match table
/// is shown in the report manager, as TransformEditorWindow's Match buttons do.
/// </summary>
public abstract partial class PageBase
{
    /// <summary>
    /// True while a page's recorder hook runs, so that a hook that calculates its page again
    /// (PolarPointDlg) does not record a second time.
    /// </summary>
    private bool recording;

    /// <summary>
    /// Recorder hooks: the page's points are matched through the recorder (each page overrides one).
    /// </summary>
    private static readonly string[] recorderHooks = { "ApplyChange", "ApplyChanges", "ApplyCoordinates", "ApplySettings", "ApplyValue", "Commit", "HandleCommand", "OnCellEdited", "OnCommand", "OnDataLoaded", "OnPointUpdated", "OnPointsImported", "OnSelectionChanged", "OnSelectionComplete", "ProcessCommand" };

    /// <summary>
    /// After a successful run and its result hooks (ExecuteInput): a page that overrides a recorder
    /// hook gets a new recorder with its table begun, runs the hook, and the ended table is shown.
    /// </summary>
    internal void RecordPoints()
    {
        if (recording)
        {
            return;
        }
        foreach (string name in recorderHooks)
        {
            MethodInfo hook = GetType().GetMethod(name, HookFlags, null, new Type[] { typeof(PointRecorder2) }, null);
            if (hook == null || hook.DeclaringType == typeof(PageBase))
            {
                continue;
            }
            PointRecorder2 recorder = new PointRecorder2();
            recorder.InitializeColumns();
            recording = true;
            hook.Invoke(this, new object[] { recorder });
            recording = false;
            recorder.EndTable();
            ReportManager.ShowReportManagerForItem(recorder.GetReference().GetSource());
        }
    }
}
