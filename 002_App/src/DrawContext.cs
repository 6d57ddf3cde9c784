/// <summary>
/// State of one run of the measurement grouper (MeasurementGrouper.CreateAndStore): the counts of
/// skipped entries (GetSkippedCount/SetSkippedCount) and of check messages (GetMessageCount/SetMessageCount), the station setup in force (GetStationSetup/SetStationSetup)
/// with its tolerances, the statistics the single measurements are classified into (GetStoreSet,
/// written as the station details) and those of the averaged results (GetSummaryStoreSet, the summary).
/// </summary>
public sealed class DrawContext
{
    private int skippedCount;
    private int messageCount;
    private StationSetup setup;
    private readonly StoreSet measurementStores = new StoreSet();
    private readonly StoreSet summaryStores = new StoreSet();

    public DrawContext()
    {
    }

    public int GetSkippedCount()
    {
        return skippedCount;
    }

    public void SetSkippedCount(int value)
    {
        skippedCount = value;
    }

    public int GetMessageCount()
    {
        return messageCount;
    }

    public void SetMessageCount(int value)
    {
        messageCount = value;
    }

    public StationSetup GetStationSetup()
    {
        return setup;
    }

    public void SetStationSetup(StationSetup value)
    {
        setup = value;
    }

    /// <summary>
    /// The tolerances the measurements are checked against: those of the station setup.
    /// </summary>
    public StationSetup GetToleranceSettings()
    {
        return setup;
    }

    public StoreSet GetStoreSet()
    {
        return measurementStores;
    }

    public StoreSet GetSummaryStoreSet()
    {
        return summaryStores;
    }
}
