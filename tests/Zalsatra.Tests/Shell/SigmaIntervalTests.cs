using Xunit;

namespace Zalsatra.Tests.Shell
{
    /// <summary>
    /// The check of an adjustment's standard deviation ratio (NetworkAdjustment, LevelingAdjuster):
    /// the state's interval (PointRecord3.GetAttributes) holds the bounds 1 -/+ sqrt(2 / redundancy)
    /// and the report warns when the ratio lies outside them; redundancy 8 gives 0.5 to 1.5.
    /// </summary>
    public class SigmaIntervalTests
    {
        [Fact]
        public void ARatioOutsideTheBoundsIsReportedAndOneInsideIsNot()
        {
            var state = new TaskParameters();
            double spread = System.Math.Sqrt(2d / 8);
            state.GetAttributes().SetLowerBound(1d - spread);
            state.GetAttributes().SetUpperBound(1d + spread);

            state.GetAttributes().SetRatio(1.2);
            Assert.False(state.GetAttributes().IsOutside());
            state.GetAttributes().SetRatio(1.6);
            Assert.True(state.GetAttributes().IsOutside());
            state.GetAttributes().SetRatio(0.4);
            Assert.True(state.GetAttributes().IsOutside());
        }
    }
}
