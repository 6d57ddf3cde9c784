/// <summary>
/// Progress job that builds an update checker from server address and download URL, tries its XML
/// download, returns null.
/// </summary>
public sealed class AdjustmentRunner : ProgressWorker
{
    public AdjustmentRunner()
    {
    }

    public override object RunJob()
    {
        UpdateChecker checker = new UpdateChecker(UpdateChecker.GetServerAddress(), UpdateChecker.BuildDownloadUrl());
        checker.TryDownloadXml();
        return null;
    }
}
