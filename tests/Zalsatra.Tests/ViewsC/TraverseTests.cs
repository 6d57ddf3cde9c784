using System;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.ViewsC
{
    public class TraverseTests
    {
        // Points take their active geometry from the converter that the start registers.
        public TraverseTests()
        {
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        private static GPoint Pt(long id, double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetPntId(new GPntId(id));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        private static GMeasData M(double hz, double distance)
        {
            GMeasData m = new GMeasData();
            m.SetHzAngle(new GAngle(hz));
            m.SetDistance(new GDistance(distance));
            return m;
        }

        private static void Station(Traverse t, long id, GMeasData back, GMeasData fore)
        {
            Traverse.TraversePoint s = new Traverse.TraversePoint();
            s.SetPoint(Pt(id, 0, 0));
            if (back != null) s.Backsight = back;
            if (fore != null) s.Foresight = fore;
            t.Layout.Points.InsertEntry(s, -1);
        }

        [Fact]
        public void ConnectedTraverseSpreadsTheMisclosureByLegLength()
        {
            // A(0,0) -> B -> C(100,-100); A->B measured 101 m, so the end misses by 1 m in X.
            Traverse t = new Traverse();
            t.Layout.StartOrientation.SetStation(Pt(1, 0, 0));
            t.Layout.StartOrientation.SetOrientation(new GAngle(0d));
            t.Layout.EndOrientation.SetStation(Pt(3, 100, -100));
            t.Layout.EndOrientation.SetOrientation(new GAngle(Math.PI / 2d));
            Station(t, 1, null, M(0d, 101d));
            Station(t, 2, M(0d, 101d), M(Math.PI / 2d, 100d));
            Station(t, 3, M(0d, 100d), null);

            Assert.True(t.TryProcess(null));
            Assert.Equal(1, t.Results.GetCount());
            GPoint b = t.Results[0].Point();
            Assert.Equal(101d - 101d / 201d, (double)b.GetCoordinateA(), 6);
            Assert.Equal(0d, (double)b.GetCoordinateB(), 6);
            Assert.Equal(0d, (double)t.Statistics.AngularError, 9);
            Assert.Equal(1d, (double)t.Statistics.LinearError, 6);
        }

        [Fact]
        public void WithoutStartOrientationTheTraverseIsTurnedOntoItsEndStations()
        {
            Traverse t = new Traverse();
            t.Layout.StartOrientation.SetStation(Pt(1, 0, 0));
            t.Layout.StartOrientation.SetRequired(false);
            t.Layout.EndOrientation.SetStation(Pt(3, 0, 100));
            t.Layout.EndOrientation.SetRequired(false);
            Station(t, 1, null, M(0d, 50d));
            Station(t, 2, M(0d, 50d), M(Math.PI, 50d));
            Station(t, 3, M(0d, 50d), null);

            Assert.True(t.TryProcess(null));
            GPoint b = t.Results[0].Point();
            Assert.Equal(0d, (double)b.GetCoordinateA(), 6);
            Assert.Equal(50d, (double)b.GetCoordinateB(), 6);
        }

        [Fact]
        public void MissingRequiredStartOrientationIsRefused()
        {
            Traverse t = new Traverse();
            t.Kind = Traverse.TraverseKind.Open;
            t.Layout.StartOrientation.SetStation(Pt(1, 0, 0));
            Station(t, 1, null, M(0d, 50d));
            Station(t, 2, M(0d, 50d), null);

            Assert.False(t.TryProcess(null));
            Assert.Equal(0, t.Results.GetCount());
        }
    }
}
