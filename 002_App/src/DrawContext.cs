/// <summary>
/// State of one run of the measurement grouper (MeasurementGrouper.CreateAndStore): the counts of
/// skipped entries (plg/plh) and of check messages (pli/plj), the station setup in force (plk/pll)
/// with its tolerances, the statistics the single measurements are classified into (GetStoreSet,
/// written as the station details) and those of the averaged results (pln, the summary).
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

    public int plg()
    {
        return skippedCount;
    }

    public void plh(int value)
    {
        skippedCount = value;
    }

    public int pli()
    {
        return messageCount;
    }

    public void plj(int value)
    {
        messageCount = value;
    }

    public StationSetup plk()
    {
        return setup;
    }

    public void pll(StationSetup value)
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

    public StoreSet pln()
    {
        return summaryStores;
    }
}
