/// <summary>
/// The results of one run of the network adjustment (AdjustmentRunner2.GetResults): the adjusted
/// points, and for the planar and the height adjustment whether it succeeded and the state it
/// ended with. The free-station adjustment reads its adjusted station from the points
/// (AdjustmentTool).
/// </summary>
internal sealed class ResultStore
{
    /// <summary>
    /// Whether one adjustment of the run succeeded.
    /// </summary>
    internal sealed class AdjustmentResult
    {
        private bool succeeded;

        public bool IsSucceeded()
        {
            return succeeded;
        }

        public void SetSucceeded(bool value)
        {
            succeeded = value;
        }
    }

    private readonly EntryCollection points = new EntryCollection();
    private readonly AdjustmentResult planarResult = new AdjustmentResult();
    private readonly AdjustmentResult heightResult = new AdjustmentResult();
    private PointRecord3 planarState;
    private PointRecord3 heightState;

    public EntryCollection GetPoints()
    {
        return points;
    }

    public AdjustmentResult GetPlanarResult()
    {
        return planarResult;
    }

    public AdjustmentResult GetHeightResult()
    {
        return heightResult;
    }

    public PointRecord3 GetPlanarState()
    {
        return planarState;
    }

    public void SetPlanarState(PointRecord3 value)
    {
        planarState = value;
    }

    public PointRecord3 GetHeightState()
    {
        return heightState;
    }

    public void SetHeightState(PointRecord3 value)
    {
        heightState = value;
    }
}
