using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    public class CoordinateBoundsTests
    {
        // The area the projection scale accepts (LambertConicTransform): X 930000..1340000,
        // Y 160000..910000, edges included.
        private static CoordinateBounds Area()
        {
            CoordinateBounds b = new CoordinateBounds();
            b.SetMinX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 930000d));
            b.SetMaxX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 1340000d));
            b.SetMinY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 160000d));
            b.SetMaxY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 910000d));
            return b;
        }

        [Fact]
        public void Points_on_the_edges_are_inside_and_beyond_them_outside()
        {
            CoordinateBounds b = Area();
            Assert.True(b.AllBounded());
            Assert.True(b.Contains(new GPntGeometry(1151045.29, 600000d, 0d)));
            Assert.True(b.Contains(new GPntGeometry(930000d, 910000d, 0d)));
            Assert.False(b.Contains(new GPntGeometry(929999.99, 600000d, 0d)));
            Assert.False(b.Contains(new GPntGeometry(1000000d, 910000.01, 0d)));
        }
    }
}
