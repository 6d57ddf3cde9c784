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
            UseEllipsoid(1); // EllipsoidWGS
        }

        private static void UseEllipsoid(int kindValue)
        {
            Type kind = T.GetNestedType("ProjectionKind", BindingFlags.NonPublic);
            MethodInfo set = T.GetMethod("set_elipsoid_parameters", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.True((bool)set.Invoke(null, new[] { Enum.ToObject(kind, kindValue) }));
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

        [Fact]
        public void Bessel_point_projects_onto_the_conic_grid_and_back()
        {
            // The conformal conic on Bessel (a = 6377397.155, e² = 0.00667437223062): phi0 49°30',
            // alpha = 1.000597498, U0 = 49.459957°, k = 1.003419164, R = 6380703.6105, S0 78°30',
            // rho0 = 0.9999 R cot S0 = 1298039.0046, cone axis at 24°50' E, pole tilt 30°17'17.30311".
            // phi 50°, lambda 15°: U = 49.959272°, dV = alpha (24°50' - 15°) = 9.839209°,
            // S = 78.747255°, D = 34.289356°, rho = 1270506.3301, eps = sin S0 · D:
            // x = rho cos eps = 1058219.6008, y = rho sin eps = 703105.6899. The correction polynomial
            // about (1089000, 654000) takes dx = 0.0400, dy = 0.0162 off; the grid adds 5e6.
            UseEllipsoid(0); // EllipsoidBessel
            GPntGeometry g = Geographic(50, 15, 0);
            Assert.True(Call("gk_to_merkator", g));
            Assert.Equal(6058219.5608, (double)g.GetCoordinateA(), 3);
            Assert.Equal(5703105.6737, (double)g.GetCoordinateB(), 3);

            // And back through the latitude iteration.
            Assert.True(Call("merkator_to_gk", g));
            Assert.Equal(50.0, (double)g.GetCoordinateD() * 180 / Math.PI, 7);
            Assert.Equal(15.0, (double)g.GetCoordinateE() * 180 / Math.PI, 7);
        }

        [Fact]
        public void Height_grid_refuses_a_window_past_its_top_Y_edge()
        {
            // A 10 x 10 height grid (nodes 0..9, step 1) whose height equals y. The 6 x 6 window
            // around y = 8.5 reaches y = 10 and 11, which lie beyond the grid's last row.
            object grid = Activator.CreateInstance(T.GetNestedType("ShiftGrid", BindingFlags.NonPublic));
            Type type = grid.GetType();
            type.GetField("MaxX").SetValue(grid, 9d);
            type.GetField("MaxY").SetValue(grid, 9d);
            type.GetField("StepX").SetValue(grid, 1d);
            type.GetField("StepY").SetValue(grid, 1d);
            Assert.True((bool)type.GetMethod("AllocateHeights").Invoke(grid, null));
            for (int x = 0; x < 10; x++)
                for (int y = 0; y < 10; y++)
                    type.GetMethod("SetHeight").Invoke(grid, new object[] { (double)x, (double)y, (double)y });
            object[] inside = { 4d, 4.5, 0d };
            Assert.True((bool)type.GetMethod("GetHeight").Invoke(grid, inside));
            Assert.Equal(4.5, (double)inside[2], 9);
            Assert.False((bool)type.GetMethod("GetHeight").Invoke(grid, new object[] { 4d, 8.5, 0d }));
        }
    }
}
