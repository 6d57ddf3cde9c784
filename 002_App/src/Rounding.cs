/// <summary>
/// Shares one DecimalRounder in AwayFromZero mode as an assignable static default.
/// </summary>
internal static class Rounding
{
    public static IScaleConverter DefaultRounder = new DecimalRounder(DecimalRounder.RoundingMode.AwayFromZero);
}
