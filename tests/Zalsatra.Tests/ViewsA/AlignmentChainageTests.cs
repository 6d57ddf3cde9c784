using System;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.ViewsA
{
    /// <summary>
    /// The chainage and offset that ChainagePointEditor shows for a point (AlignmentCalculator:
    /// elements chained by TryProcess, FindPointOnAlignment): a 100 m straight along X from (0,0),
    /// then a right-hand arc of radius 50 (centre (100,50)) for a quarter turn, closed by the end
    /// element at (150,50).
    /// </summary>
    public class AlignmentChainageTests
    {
        public AlignmentChainageTests()
        {
            // Points take their active geometry from the converter that the start registers.
            Zalsatra.Tests.Calc.ProgramStart.Register();
        }

        private static GPoint Pt(double x, double y)
        {
            GPoint p = new GPoint(GDataObject.CreationOptions.None);
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        private static AlignmentCalculator StraightThenArc()
        {
            var calc = new AlignmentCalculator();
            AlignmentElement straight = ElementFactory.CreateElement(ElementKind.ELEM_STRAIGHT);
            straight.StartPoint = Pt(0, 0);
            var arc = (ArcElement)ElementFactory.CreateElement(ElementKind.ELEM_ARC);
            arc.StartPoint = Pt(100, 0);
            arc.Parameter = new GDistance(50d);
            AlignmentElement end = ElementFactory.CreateElement(ElementKind.ELEM_END);
            end.StartPoint = Pt(150, 50);
            calc.Project.Elements.Add(straight);
            calc.Project.Elements.Add(arc);
            calc.Project.Elements.Add(end);
            return calc;
        }

        [Fact]
        public void APointGetsTheChainageAndRightHandOffsetOfItsFootOnTheNearestElement()
        {
            AlignmentCalculator calc = StraightThenArc();
            Assert.True(calc.TryProcess(null));
            // Straight: (30,5) has its foot at (30,0), 5 m to the right.
            GPoint foot = calc.FindPointOnAlignment(Pt(30, 5), out GChainage chainage, out GDistance offset);
            Assert.Equal(30d, (double)foot.GetCoordinateA(), 9);
            Assert.Equal(0d, (double)foot.GetCoordinateB(), 9);
            Assert.Equal(30d, chainage.GetValue(), 9);
            Assert.Equal(5d, offset.GetValue(), 9);

            // Arc: 40 m from the centre at the middle of the turn lies 10 m inside (right) of the
            // foot 100 + 50 * pi / 4 along.
            double h = 40d / Math.Sqrt(2d);
            foot = calc.FindPointOnAlignment(Pt(100d + h, 50d - h), out chainage, out offset);
            Assert.Equal(100d + 50d / Math.Sqrt(2d), (double)foot.GetCoordinateA(), 9);
            Assert.Equal(50d - 50d / Math.Sqrt(2d), (double)foot.GetCoordinateB(), 9);
            Assert.Equal(100d + 50d * Math.PI / 4d, chainage.GetValue(), 9);
            Assert.Equal(10d, offset.GetValue(), 9);
        }

        [Fact]
        public void APointBeyondBothEndsAndAnUnchainedAlignmentGiveNoFoot()
        {
            AlignmentCalculator calc = StraightThenArc();
            Assert.Null(calc.FindPointOnAlignment(Pt(10, 1), out _, out _));
            Assert.True(calc.TryProcess(null));
            Assert.Null(calc.FindPointOnAlignment(Pt(-10, 1), out _, out _));
        }

        [Fact]
        public void AnArcShorterThanItsChordIsRefused()
        {
            AlignmentCalculator calc = StraightThenArc();
            ((ArcElement)calc.Project.Elements[1]).Parameter = new GDistance(30d);
            Assert.False(calc.TryProcess(null));
            Assert.Equal(DrawingElement.CalcResult.InvalidInput, calc.GetPhase());
        }
    }
}
