using System;
using System.Collections.Generic;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class GeometryOpsTests
    {
        private static GPoint Pt(double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        [Fact]
        public void Polygon_area_of_a_4_by_3_rectangle_is_12_whatever_the_order()
        {
            IFullPointRecord[] ring = { Pt(0, 0), Pt(4, 0), Pt(4, 3), Pt(0, 3) };
            Assert.Equal(12d, (double)GeometryOps.PolygonArea(ring), 9);
            Array.Reverse(ring);
            Assert.Equal(12d, (double)GeometryOps.PolygonArea(ring), 9);
            Assert.Equal(0d, (double)GeometryOps.PolygonArea(new IFullPointRecord[] { Pt(0, 0), Pt(1, 1) }), 9);
        }

        [Fact]
        public void Bearing_runs_from_plus_X_towards_plus_Y_in_each_quadrant()
        {
            GPoint o = Pt(0, 0);
            Assert.Equal(Math.PI / 4, (double)GeometryOps.Bearing((IFullPointRecord)o, (IFullPointRecord)Pt(1, 1), CalcOptions.None), 12);
            Assert.Equal(3 * Math.PI / 4, (double)GeometryOps.Bearing((IFullPointRecord)o, (IFullPointRecord)Pt(-1, 1), CalcOptions.None), 12);
            Assert.Equal(5 * Math.PI / 4, (double)GeometryOps.Bearing((IFullPointRecord)o, (IFullPointRecord)Pt(-1, -1), CalcOptions.None), 12);
            Assert.Equal(7 * Math.PI / 4, (double)GeometryOps.Bearing((IFullPointRecord)o, (IFullPointRecord)Pt(1, -1), CalcOptions.None), 12);
            Assert.Equal(3 * Math.PI / 2, (double)GeometryOps.Bearing((IFullPointRecord)o, (IFullPointRecord)Pt(0, -2), CalcOptions.None), 12);
        }

        [Fact(Skip = ProgramStart.CheckBackFromAppHost)]
        public void Line_meets_circle_in_two_points()
        {
            // Circle centre (10,20), radius 5; the line y = 23 cuts it at x = 10 +- 4.
            var result = GeometryOps.CircleLineIntersections(null, (IFullPointRecord)Pt(0, 23), (IFullPointRecord)Pt(20, 23), (IFullPointRecord)Pt(10, 20), (GDistance)5d, out List<GPoint> points, CalcOptions.None);
            Assert.True(GeometryOps.IsSolved(result));
            Assert.Equal(2, points.Count);
            Assert.Equal(14d, points[0].GetXValue(), 9);
            Assert.Equal(23d, points[0].GetYValue(), 9);
            Assert.Equal(6d, points[1].GetXValue(), 9);
            Assert.Equal(23d, points[1].GetYValue(), 9);
        }

        [Fact]
        public void Line_that_misses_the_circle_has_no_solution()
        {
            var result = GeometryOps.CircleLineIntersections(null, (IFullPointRecord)Pt(0, 26), (IFullPointRecord)Pt(20, 26), (IFullPointRecord)Pt(10, 20), (GDistance)5d, out List<GPoint> points, CalcOptions.None);
            Assert.True(GeometryOps.IsNotSolved(result));
            Assert.Empty(points);
        }

        [Fact(Skip = ProgramStart.CheckBackFromAppHost)]
        public void Two_circles_meet_where_the_3_4_5_triangle_says()
        {
            // Centres 5 apart, radii 3 (around (5,0)) and 4 (around (0,0)): the point lies 3.2 along
            // the line of centres and 2.4 off it.
            GPoint p = Pt(0, 0);
            Assert.True(GeometryOps.TryCircleCircleIntersection(null, null, Pt(5, 0), Pt(0, 0), (GDistance)3d, (GDistance)4d, p, CalcOptions.SkipAngleCheck | CalcOptions.ForceRender));
            Assert.Equal(3.2, p.GetXValue(), 9);
            Assert.Equal(2.4, p.GetYValue(), 9);
        }

        [Fact(Skip = ProgramStart.CheckBackFromAppHost)]
        public void Intersection_of_two_bearings()
        {
            // From (0,0) at 45 degrees and from (10,0) at 135 degrees the rays meet at (5,5).
            GPoint p = Pt(0, 0);
            Assert.True(GeometryOps.TryAngleAngleIntersection(null, null, Pt(0, 0), Pt(10, 0), (GAngle)(Math.PI / 4), (GAngle)(3 * Math.PI / 4), p, CalcOptions.ForceRender));
            Assert.Equal(5d, p.GetXValue(), 9);
            Assert.Equal(5d, p.GetYValue(), 9);
        }

        [Fact(Skip = ProgramStart.CheckBackFromAppHost)]
        public void Foot_of_a_point_on_a_slanted_line()
        {
            // Line through (0,0) and (2,2); the point (0,4) drops onto (2,2) at distance sqrt(8).
            Assert.True(GeometryOps.ProjectPointOnLine(null, (IFullPointRecord)Pt(0, 0), (IFullPointRecord)Pt(2, 2), (IFullPointRecord)Pt(0, 4), out GPoint foot, out GDistance offset, CalcOptions.None));
            Assert.Equal(2d, foot.GetXValue(), 9);
            Assert.Equal(2d, foot.GetYValue(), 9);
            Assert.Equal(Math.Sqrt(8), (double)offset, 9);
        }
    }
}
