using System;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class SlopeTaskTests
    {
        private static GPoint Pt(double x, double y, double z)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(x);
            p.SetYValue(y);
            p.SetZValue(z);
            return p;
        }

        [Fact]
        public void Slope_between_two_points_with_heights()
        {
            // (0,0,100) to (30,40,102): horizontal 50, height difference 2, grade 4 %, slope distance
            // sqrt(2504), slope angle atan(2/50), bearing atan(40/30).
            SlopeTask task = new SlopeTask();
            task.Input.StartPoint = Pt(0, 0, 100);
            task.Input.EndPoint = Pt(30, 40, 102);
            Assert.True(task.TryProcess(null));
            Assert.Equal(50d, (double)task.Result.HorizontalDistance, 9);
            Assert.Equal(Math.Atan2(40, 30), (double)task.Result.Azimuth, 12);
            Assert.Equal(2d, (double)task.Result.HeightDifference, 9);
            Assert.Equal(4d, (double)task.Result.GradePercent, 9);
            Assert.Equal(Math.Sqrt(2504), (double)task.Result.SlopeDistance, 9);
            Assert.Equal(Math.Atan(2d / 50d), (double)task.Result.SlopeAngle, 12);
        }

        [Fact]
        public void Coincident_points_give_no_slope()
        {
            SlopeTask task = new SlopeTask();
            task.Input.StartPoint = Pt(5, 5, 1);
            task.Input.EndPoint = Pt(5, 5, 3);
            Assert.False(task.TryProcess(null));
        }
    }
}
