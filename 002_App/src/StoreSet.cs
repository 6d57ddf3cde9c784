/// <summary>
/// Groups four RunningStatistics objects created with the instance; the fields are readonly, so
/// each getter returns the same object on every call and changes made through it persist in this
/// set.
/// </summary>
public sealed
class StoreSet
{
    private readonly RunningStatistics firstStore = new RunningStatistics();

    private readonly RunningStatistics secondStore = new RunningStatistics();

    private readonly RunningStatistics thirdStore = new RunningStatistics();

    private readonly RunningStatistics fourthStore = new RunningStatistics();

    public StoreSet()
    {
    }

    public RunningStatistics GetFirstStore()
    {
        return firstStore;
    }

    public RunningStatistics GetSecondStore()
    {
        return secondStore;
    }

    public RunningStatistics GetThirdStore()
    {
        return thirdStore;
    }

    public RunningStatistics GetFourthStore()
    {
        return fourthStore;
    }
}
