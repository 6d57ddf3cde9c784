/// <summary>
/// Texts of the messages the runtime information (ItemUpdater) collects, one method a message.
/// Their texts are not part of the program's sources (like the hidden strings, whose stand-in
/// gives the key), so each message gives its own name.
/// </summary>
public static class ErrorIds
{
    private static string Get(string name)
    {
        return name;
    }

    public static string DifferentWeights()
    {
        return Get(nameof(DifferentWeights));
    }

    public static string FaceConverted()
    {
        return Get(nameof(FaceConverted));
    }

    public static string FormulaFailed()
    {
        return Get(nameof(FormulaFailed));
    }

    public static string GetPointError()
    {
        return Get(nameof(GetPointError));
    }

    public static string GetSampleError()
    {
        return Get(nameof(GetSampleError));
    }

    public static string GetSummaryError()
    {
        return Get(nameof(GetSummaryError));
    }

    public static string HeightExceedsDistance()
    {
        return Get(nameof(HeightExceedsDistance));
    }

    public static string HeightNotAveraged()
    {
        return Get(nameof(HeightNotAveraged));
    }

    public static string HeightNotComputed()
    {
        return Get(nameof(HeightNotComputed));
    }

    public static string HeightSkipped()
    {
        return Get(nameof(HeightSkipped));
    }

    public static string HorizontalNotAveraged()
    {
        return Get(nameof(HorizontalNotAveraged));
    }

    public static string InstrumentHeightMissing()
    {
        return Get(nameof(InstrumentHeightMissing));
    }

    public static string InsufficientData()
    {
        return Get(nameof(InsufficientData));
    }

    public static string InvalidMeasurement()
    {
        return Get(nameof(InvalidMeasurement));
    }

    public static string InvalidPointCode()
    {
        return Get(nameof(InvalidPointCode));
    }

    public static string MissingHeightData()
    {
        return Get(nameof(MissingHeightData));
    }

    public static string MixedDistanceTypes()
    {
        return Get(nameof(MixedDistanceTypes));
    }

    public static string NoTarget()
    {
        return Get(nameof(NoTarget));
    }

    public static string PointLocked()
    {
        return Get(nameof(PointLocked));
    }

    public static string PointLockedForDelete()
    {
        return Get(nameof(PointLockedForDelete));
    }

    public static string SlopeDistanceInReciprocal()
    {
        return Get(nameof(SlopeDistanceInReciprocal));
    }

    public static string SlopeDistanceNotAllowed()
    {
        return Get(nameof(SlopeDistanceNotAllowed));
    }

    public static string UnknownFace()
    {
        return Get(nameof(UnknownFace));
    }

    public static string WeightComputationFailed()
    {
        return Get(nameof(WeightComputationFailed));
    }

    public static string ZeroVariance()
    {
        return Get(nameof(ZeroVariance));
    }

    public static string ZeroZenithAngle()
    {
        return Get(nameof(ZeroZenithAngle));
    }

    public static string lem()
    {
        return Get(nameof(lem));
    }

    public static string lev()
    {
        return Get(nameof(lev));
    }

    public static string lfd()
    {
        return Get(nameof(lfd));
    }

    public static string lfv()
    {
        return Get(nameof(lfv));
    }
}
