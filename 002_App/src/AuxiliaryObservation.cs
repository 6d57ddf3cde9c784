using Zalsatra.Core.BaseTypes;

/// <summary>
/// A levelled height difference between the anchor point (from) and the record's point (to), kept
/// in SurveyDataSet.GetCodes like the distances of DistancePair: the first height difference is
/// the measured one, the second the one set beside it (from the coordinates, DeviationCalculator,
/// or the measured one kept when the network is saved, AdjustmentRunner2). The distance is the
/// length of the levelling section that weights it (LevelingAdjuster).
/// </summary>
public sealed class AuxiliaryObservation : AnchorPointConstraint
{
    private GHeight _firstHeightDifference;
    private GHeight _secondHeightDifference;
    private GDistance _distance;

    public GHeight GetFirstHeightDifference()
    {
        return _firstHeightDifference;
    }

    public void SetFirstHeightDifference( GHeight heightDifference )
    {
        _firstHeightDifference = heightDifference;
    }

    public GHeight GetSecondHeightDifference()
    {
        return _secondHeightDifference;
    }

    public void SetSecondHeightDifference( GHeight heightDifference )
    {
        _secondHeightDifference = heightDifference;
    }

    /// <summary>
    /// Length of the levelling section.
    /// </summary>
    public GDistance GetDistance()
    {
        return _distance;
    }

    public void SetDistance( GDistance distance )
    {
        _distance = distance;
    }
}
