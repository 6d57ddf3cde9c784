using System.Reflection;

/// <summary>
/// The recording of a page's points after its calculation: the page's recorder hook matches its
/// points with the stored points of the same ids (PointRecorder2.MatchPoint), and the match table
/// is shown in the report manager, as TransformEditorWindow's Match buttons do.
/// </summary>
public abstract partial class PageBase
{
    /// <summary>
    /// Recorder hooks: the page's points are matched through the recorder (each page overrides one).
    /// PolarPointDlg's OnSelectionComplete is not one: it runs after a selection view closes, which
    /// this version does not show, and calculates the page again, which would store its point twice.
    /// </summary>
    private static readonly string[] recorderHooks = { "ApplyChange", "ApplyChanges", "ApplyCoordinates", "ApplySettings", "ApplyValue", "Commit", "HandleCommand", "OnCellEdited", "OnCommand", "OnDataLoaded", "OnPointUpdated", "OnPointsImported", "OnSelectionChanged", "ProcessCommand" };

    /// <summary>
    /// After a successful calculation that the user asked for (Calculate, OK, Process) and its result
    /// hooks (ExecuteInput): a page that overrides a recorder hook gets a new recorder with its table
    /// begun, runs the hook, and the ended table is shown.
    /// </summary>
    internal void RecordPoints()
    {
        foreach (string name in recorderHooks)
        {
            MethodInfo hook = GetOverriddenHook(name, typeof(PointRecorder2));
            if (hook == null)
            {
                continue;
            }
            PointRecorder2 recorder = new PointRecorder2();
            recorder.InitializeColumns();
            hook.Invoke(this, new object[] { recorder });
            recorder.EndTable();
            ReportManager.ShowReportManagerForItem(recorder.GetReference().GetSource());
        }
    }
}
