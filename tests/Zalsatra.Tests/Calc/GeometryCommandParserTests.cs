using System.Reflection;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// The geometry command's buffer point: along/across metres from a base point towards a
    /// second one (positive across turns left).
    /// </summary>
    [Collection("Calc")]
    public class GeometryCommandParserTests
    {
        private static GPoint Pt(double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        private static bool Buffer(GPoint from, GPoint to, double along, double across, GPoint result)
        {
            MethodInfo m = typeof(GeometryCommandParser).GetMethod("CalculateBufferPoint", BindingFlags.NonPublic | BindingFlags.Static);
            return (bool)m.Invoke(null, new object[] { from, to, along, across, result });
        }

        [Fact]
        public void Buffer_point_is_turned_into_the_base_direction()
        {
            // Base (10,20) -> (10,30): direction (0,1). along 3, across 2:
            // x = 10 + 0*3 - 1*2 = 8, y = 20 + 0*2 + 1*3 = 23.
            GPoint result = Pt(0, 0);
            Assert.True(Buffer(Pt(10, 20), Pt(10, 30), 3, 2, result));
            Assert.Equal(8d, result.GetXValue(), 9);
            Assert.Equal(23d, result.GetYValue(), 9);
        }

        [Fact]
        public void Coincident_base_points_give_no_direction()
        {
            GPoint result = Pt(1, 1);
            Assert.False(Buffer(Pt(5, 5), Pt(5, 5), 3, 2, result));
            Assert.Equal(1d, result.GetXValue(), 9);
        }
    }
}
