using System.Collections.Generic;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;

namespace Zalsatra.Tests.Core
{
    /// <summary>
    /// Points and measurements as a data source holds them: their geometry, attributes, the
    /// orderings a source is sorted and searched by, and the reduction of measured values.
    /// </summary>
    public class PointDataTests
    {
        public PointDataTests()
        {
            QuietReporter.Install();
        }

        private static GPoint Point(long prefix, int number, double x, double y)
        {
            var p = new GPoint();
            p.SetPntId(new GPntId(new GNumPrefix(prefix), new GNum(number)));
            p.SetXValue(x);
            p.SetYValue(y);
            return p;
        }

        [Fact]
        public void PointGeometryIsFixedByXAndYAndCopiesStandAlone()
        {
            var p = new GPoint();
            Assert.False(p.IsFixed());
            p.SetXValue(1000.25);
            Assert.False(p.IsFixed());
            p.SetYValue(2000.5);
            Assert.True(p.IsFixed());
            Assert.False(p.HasCoordinateC());
            p.SetZValue(300.0);
            Assert.True(p.HasCoordinateC());

            GPoint copy = p.GetTypedItem();
            copy.SetXValue(1.0);
            Assert.Equal(1000.25, p.GetXValue());
            Assert.Equal(1.0, copy.GetXValue());
        }

        [Fact]
        public void SwapXYSwapsTheActiveGeometry()
        {
            var p = Point(0, 1, 10.0, 20.0);
            p.SetActiveGeometryIndex(GPoint.SecondaryIndex);
            p.SetXValue(1.0);
            p.SetYValue(2.0);
            p.SwapXY();
            Assert.Equal(2.0, p.GetXValue());
            Assert.Equal(1.0, p.GetYValue());
            Assert.Equal(10.0, (double)p.GetPrimaryGeometry().GetCoordinateA());
        }

        [Fact]
        public void AttributesSetClearAndFilter()
        {
            var p = new GPoint();
            p.SetAttribute(DataObjectAttributes.Station | DataObjectAttributes.Locked, true);
            Assert.True(p.HasAttribute(DataObjectAttributes.Station));
            Assert.True(p.MatchesFilter(AttributeFilter.Station));
            Assert.False(p.MatchesFilter(AttributeFilter.Orientation));
            Assert.False(p.MatchesFilter(AttributeFilter.Unknown));
            p.SetAttribute(DataObjectAttributes.Station, false);
            Assert.False(p.HasAttribute(DataObjectAttributes.Station));
            Assert.True(p.HasAttribute(DataObjectAttributes.Locked));
            // null leaves the attributes as they are
            p.SetAttribute(DataObjectAttributes.Locked, null);
            Assert.True(p.HasAttribute(DataObjectAttributes.Locked));
        }

        [Fact]
        public void ComparerOrdersPointsByIdOrByCoordinate()
        {
            var a = Point(1, 7, 50.0, 10.0);
            var b = Point(2, 5, 20.0, 30.0);
            var byId = new DataComparer(DataType.CompleteNum);
            var byNumber = new DataComparer(DataType.Num);
            var byX = new DataComparer(DataType.X);
            var byXDown = new DataComparer(DataType.X, ComparerSettings.SortDescending);

            Assert.True(byId.Compare((IFullPointRecord)a, b) < 0);      // prefix 1 before 2
            Assert.True(byNumber.Compare((IFullPointRecord)a, b) > 0);  // number 7 after 5
            Assert.True(byX.Compare((IFullPointRecord)a, b) > 0);       // 50 after 20
            Assert.True(byXDown.Compare((IFullPointRecord)a, b) < 0);

            var list = new List<GPoint> { a, b, Point(1, 2, 35.0, 0.0) };
            list.Sort((l, r) => byX.Compare((IFullPointRecord)l, r));
            Assert.Equal(new[] { 20.0, 35.0, 50.0 }, list.ConvertAll(p => p.GetXValue()));
            Assert.True(new DataComparer(DataType.NumPrefix).IsOrderedById());
            Assert.False(byX.IsOrderedById());
        }

        [Fact]
        public void ComparerPutsHighlightedFirstAndTextIdsLast()
        {
            var a = Point(1, 1, 0.0, 0.0);
            var b = Point(1, 2, 0.0, 0.0);
            b.SetAttribute(DataObjectAttributes.Highlighted, true);
            var highlighted = new DataComparer(DataType.Num, ComparerSettings.SortHighlightedFirst);
            Assert.True(highlighted.Compare((IFullPointRecord)b, a) < 0);

            var byId = new DataComparer(DataType.NumPrefix);
            Assert.True(byId.Compare((IKeyedItem)new GPntId("AB"), new GPntId(new GNumPrefix(9L), new GNum(1))) > 0);
            Assert.True(byId.Compare((IKeyedItem)new GPntId("AB"), new GPntId("AC")) < 0);
        }

        [Fact]
        public void MeasurementReducesSlopeDistanceAndHeightDifference()
        {
            var m = new GMeasData();
            // 100 m slope distance at zenith 60 deg, instrument 1.5 m, target 2.0 m.
            m.SetSlopeDistance(new GDistance(100.0));
            m.SetZAngle(GAngle.FromDegrees(60));
            m.SetInstrumentHeight(new GHeight(1.5));
            m.SetTargetHeight(new GHeight(2.0));
            Assert.True(m.IsSlopeDistance());
            Assert.Equal(86.602540378, m.GetHorizontalDistance().GetValue(), 8);
            // 100 * cos 60 + 1.5 - 2.0 = 49.5
            Assert.Equal(49.5, m.GetComputedHeightDifference().GetValue(), 9);

            // A horizontal distance is given back as slope distance through the zenith angle.
            m.SetHorizontalDistance(new GDistance(50.0));
            Assert.False(m.IsSlopeDistance());
            Assert.Equal(57.735026919, m.GetSlopeDistance().GetValue(), 8);

            // Without a zenith angle a slope distance cannot be reduced.
            var flat = new GMeasData();
            flat.SetSlopeDistance(new GDistance(10.0));
            Assert.False(flat.GetHorizontalDistance().IsReady());
        }

        [Fact]
        public void MeasurementCopyKeepsLevellingReadingsAndTheHiddenNamesReachTheSameFields()
        {
            var m = new GMeasData();
            m.SetLevellingBack(new GHeight(1.234));
            m.SetLevellingForward(new GHeight(0.987));
            Assert.False(m.HasLevellingSide());
            m.SetHzAngle(GAngle.FromGon(100));

            var copy = new GMeasData(m);
            Assert.True(copy.HasLevellingBack());
            Assert.Equal(1.234, copy.GetLevellingBack().GetValue(), 9);
            Assert.Equal(0.987, copy.GetLevelingForward().GetValue(), 9);
            Assert.False(copy.HasLevellingSide());
            Assert.True(copy.HasHzAngle());
            Assert.Equal(100.0, copy.GetHzAngle().ToUnit(AngleUnit.Gon), 9);
        }

        [Fact]
        public void PointCodesOrderByTheirTexts()
        {
            Assert.True(new GPntCode("A10").CompareTo(new GPntCode("B")) < 0);
            Assert.Equal(0, new GPntCode("K").CompareTo(new GPntCode("K")));
            Assert.True(new GPntCode("K").CompareTo(null) > 0);
        }
    }
}
