using System;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class PlaneFitterTests
    {
        // Four points of the plane x - y - z = 0 (normal (1,-1,-1)/sqrt 3), moved along the normal
        // by +d, -d, -d, +d (d = 0.03). The moves have zero sum and zero first moments about the
        // centroid, so the best plane is still x - y - z = 0 and the distances are +-0.03.
        private static PlaneFitter FourPoints()
        {
            double s = 0.03 / Math.Sqrt(3);
            double[][] q = { new double[] { 0, 0, 0 }, new double[] { 2, 1, 1 }, new double[] { 1, 2, -1 }, new double[] { 3, 3, 0 } };
            int[] e = { 1, -1, -1, 1 };
            PlaneFitter fitter = new PlaneFitter();
            for (int i = 0; i < 4; i++)
            {
                GPoint p = new GPoint(GDataObject.CreationOptions.None);
                p.SetXValue(q[i][0] + e[i] * s);
                p.SetYValue(q[i][1] - e[i] * s);
                p.SetZValue(q[i][2] - e[i] * s);
                ModelBase.PointDistanceItem item = new ModelBase.PointDistanceItem();
                item.SetPoint(p);
                fitter.entries.InsertEntry(item, -1);
            }
            return fitter;
        }

        [Fact(Skip = ProgramStart.PlaneFromAppHost)]
        public void Plane_through_four_points_with_their_distances()
        {
            PlaneFitter fitter = FourPoints();
            fitter.Settings.Method = PlaneFitter.FitMethod.Standard;
            fitter.Settings.Shift = PlaneFitter.ShiftMode.None;
            fitter.Settings.Projection = PlaneFitter.ProjectionMode.None;
            Assert.True(fitter.TryProcess(null));
            PlaneFitter.PlaneEquation plane = fitter.Results.Result.Plane;
            double k = 1 / Math.Sqrt(3);
            Assert.Equal(k, plane.NormalX, 9);
            Assert.Equal(-k, plane.NormalY, 9);
            Assert.Equal(-k, plane.NormalZ, 9);
            Assert.Equal(0d, plane.Offset, 9);
            Assert.Equal(0.03, (double)fitter.entries.GetItem(0).GetDistance(), 9);
            Assert.Equal(-0.03, (double)fitter.entries.GetItem(1).GetDistance(), 9);
            Assert.Equal(-0.03, (double)fitter.entries.GetItem(2).GetDistance(), 9);
            Assert.Equal(0.03, (double)fitter.entries.GetItem(3).GetDistance(), 9);
        }

        [Fact(Skip = ProgramStart.PlaneFromAppHost)]
        public void Shift_by_minimum_makes_the_smallest_distance_zero()
        {
            PlaneFitter fitter = FourPoints();
            fitter.Settings.Shift = PlaneFitter.ShiftMode.Minimum;
            fitter.Settings.Projection = PlaneFitter.ProjectionMode.None;
            Assert.True(fitter.TryProcess(null));
            Assert.Equal(0.06, (double)fitter.entries.GetItem(0).GetDistance(), 9);
            Assert.Equal(0d, (double)fitter.entries.GetItem(1).GetDistance(), 9);
        }

        [Fact(Skip = ProgramStart.PlaneFromAppHost)]
        public void Horizontal_plane_lies_at_the_mean_height()
        {
            PlaneFitter fitter = FourPoints();
            fitter.Settings.Method = PlaneFitter.FitMethod.Horizontal;
            fitter.Settings.Projection = PlaneFitter.ProjectionMode.None;
            Assert.True(fitter.TryProcess(null));
            // Heights -0.01732, 1.01732, -0.98268, -0.01732 average 0.
            Assert.Equal(0d, fitter.Results.Result.Plane.Offset, 9);
            Assert.Equal(1d, fitter.Results.Result.Plane.NormalZ, 12);
        }

        [Fact]
        public void Vertical_plane_of_a_noisy_wall_is_the_least_squares_one()
        {
            // A wall along (0.6, 0.8) through the origin, its points moved along the normal
            // (0.8, -0.6) by +d, -d, -d, +d (d = 0.03): zero sum and zero first moment, so the best
            // vertical plane is 0.8x - 0.6y = 0. FitVertical (private) runs without AppHost.
            double[] e = { 1, -1, -1, 1 };
            PlaneFitter fitter = new PlaneFitter();
            for (int i = 0; i < 4; i++)
            {
                GPoint p = new GPoint(GDataObject.CreationOptions.None);
                p.SetXValue(3 * i + e[i] * 0.024);
                p.SetYValue(4 * i - e[i] * 0.018);
                p.SetZValue(i);
                ModelBase.PointDistanceItem item = new ModelBase.PointDistanceItem();
                item.SetPoint(p);
                fitter.entries.InsertEntry(item, -1);
            }
            object[] args = { null };
            object status = typeof(PlaneFitter).GetMethod("FitVertical", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(fitter, args);
            Assert.Equal(PlaneFitter.FitStatus.Success, status);
            PlaneFitter.PlaneEquation plane = ((PlaneFitter.FitResult)args[0]).Plane;
            Assert.Equal(0.8, plane.NormalX, 9);
            Assert.Equal(-0.6, plane.NormalY, 9);
            Assert.Equal(0d, plane.Offset, 9);
        }

        [Fact(Skip = ProgramStart.PlaneFromAppHost)]
        public void Fewer_than_three_points_are_refused()
        {
            PlaneFitter fitter = FourPoints();
            fitter.entries.GetItem(0).AllVisible = false;
            fitter.entries.GetItem(1).AllVisible = false;
            Assert.False(fitter.TryProcess(null));
        }
    }
}
