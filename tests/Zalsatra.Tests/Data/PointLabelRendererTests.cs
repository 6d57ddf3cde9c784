using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Data
{
    // The fixed-column points export (PointLabelRenderer): its line of a fixed point.
    public class PointLabelRendererTests
    {
        [Fact]
        public void ExportOfAFixedPointWithoutHeightLeavesThePointWithoutHeight()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
            PointLabelRenderer renderer = new PointLabelRenderer();
            renderer.SetRule(GeometryFactory.GetFormatter());
            ViewContext context = new ViewContext();
            Assert.True(renderer.IsValid(context));
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            point.SetPntId(new GPntId(7));
            point.SetXValue(100.5);
            point.SetYValue(200.25);
            point.SetLocked(true);

            context.SetFormat(Format.Data);
            Assert.True(renderer.TryValidate(context, point, out string line));
            Assert.NotNull(line);
            Assert.False(point.HasCoordinateC());
        }
    }
}
