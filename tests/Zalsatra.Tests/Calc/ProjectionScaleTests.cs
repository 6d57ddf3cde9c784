using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class ProjectionScaleTests
    {
        // On the standard parallel of the conformal conic (78.5 degrees), at rho0 = 1298039.0046 m
        // from the apex, the scale is by definition 0.9999. Y = 600000 gives
        // X = sqrt(rho0^2 - Y^2) = 1151045.289.
        private static LambertConicTransform OnStandardParallel(double height)
        {
            LambertConicTransform t = new LambertConicTransform();
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(1151045.2890581496);
            p.SetYValue(600000d);
            p.SetZValue(height);
            t.Input.SetPoint(p);
            return t;
        }

        [Fact]
        public void Scale_on_the_standard_parallel_is_0_9999()
        {
            LambertConicTransform t = OnStandardParallel(0d);
            Assert.True(t.TryProcess(null));
            // The reduction dialog (AngleDialog) stores the result only when the task is ready.
            Assert.True(t.IsReady());
            Assert.Equal(0.9999, t.Output.GetScaleFactor(), 9);
            Assert.Equal(1.3700834628155487, t.Output.GetLongitude(), 9);
            Assert.Equal(1d, t.Output.GetRatio(), 12);
            Assert.Equal(0.9999, t.Output.GetScaledValue(), 9);
        }

        [Fact]
        public void Height_reduces_by_R_over_R_plus_h()
        {
            // h = 100: ratio 6380703.6105 / 6380803.6105, and the scaled value is scale * ratio.
            LambertConicTransform t = OnStandardParallel(100d);
            Assert.True(t.TryProcess(null));
            double ratio = 6380703.6105 / 6380803.6105;
            Assert.Equal(ratio, t.Output.GetRatio(), 12);
            Assert.Equal(0.9999 * ratio, t.Output.GetScaledValue(), 9);
        }

        [Fact]
        public void Point_outside_the_area_is_refused()
        {
            LambertConicTransform t = new LambertConicTransform();
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(100d);
            p.SetYValue(100d);
            t.Input.SetPoint(p);
            // ForceRender keeps the message box away (the message shows only when rendering is off).
            t.SetFlags(CalcOptions.ForceRender);
            Assert.False(t.TryProcess(null));
            Assert.Equal(-1d, t.Output.GetScaleFactor());
        }
    }
}
