/// <summary>
/// The notice a job writes into its report when the user cancels it midway (ProjectManager's point
/// export stops at the cancel and reports the points written up to there).
/// </summary>
internal static class UserCancel
{
    internal static void WriteNotice(PointRecorder recorder)
    {
        recorder.WriteMessage(ResourceStrings6.CancelLabel());
    }
}
