using System;
using System.Reflection;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// The ellipsoid steps of ProjectionConverter (private statics, reached by reflection):
    /// geographic latitude/longitude/height to geocentric X/Y/Z and back, on WGS84
    /// (a = 6378137, e² = 0.006694380022901).
    /// </summary>
    public class ProjectionConverterTests
    {
        private static readonly Type T = typeof(ProjectionConverter);

        private static void UseWgs84()
        {
            Type kind = T.GetNestedType("ProjectionKind", BindingFlags.NonPublic);
            object wgs = Enum.ToObject(kind, 1); // EllipsoidWGS
            MethodInfo set = T.GetMethod("set_elipsoid_parameters", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)set.Invoke(null, new[] { wgs }));
        }

        private static bool Call(string name, GPntGeometry g)
        {
            MethodInfo m = T.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            return (bool)m.Invoke(null, new object[] { g });
        }

        private static GPntGeometry Geographic(double latDeg, double lonDeg, double h)
        {
            GPntGeometry g = new GPntGeometry();
            g.setLatitude(latDeg * Math.PI / 180.0);
            g.setLongitude(lonDeg * Math.PI / 180.0);
            g.SetH(new GCoordinate(GCoordinate.CoordinateType.TypeZ, h));
            return g;
        }

        [Fact]
        public void Geographic_to_geocentric_and_back_at_45_degrees()
        {
            // lat 45°, lon 30°, h 100 m: N = a / sqrt(1 - e²/2) = 6388838.2901 m;
            // X = (N + h)·cos45·cos30 = 3912409.702, Y = (N + h)·cos45·sin30 = 2258830.795, Z = (N(1-e²) + h)·sin45.
            UseWgs84();
            double e2 = 0.006694380022901;
            double n = 6378137.0 / Math.Sqrt(1 - e2 / 2);
            Assert.Equal(6388838.2901, n, 3);
            GPntGeometry g = Geographic(45, 30, 100);
            Assert.True(Call("geo_to_cgs_cartesian", g));
            double c45 = Math.Sqrt(0.5);
            Assert.Equal(3912409.702, (double)g.GetCoordinateA(), 3);
            Assert.Equal(2258830.795, (double)g.GetCoordinateB(), 3);
            Assert.Equal((n * (1 - e2) + 100) * c45, (double)g.GetCoordinateC(), 4);

            // And back: the latitude iteration converges to the same 45°, 30° and h = 100 m.
            Assert.True(Call("cgs_cartesian_to_geo", g));
            Assert.Equal(45.0, (double)g.GetCoordinateD() * 180 / Math.PI, 9);
            Assert.Equal(30.0, (double)g.GetCoordinateE() * 180 / Math.PI, 9);
            Assert.Equal(100.0, (double)g.GetCoordinateF(), 6);
        }
    }
}
