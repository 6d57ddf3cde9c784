using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.ViewsB
{
    /// <summary>
    /// The entry list of the fitting tools (circle, line, plane) as their pages read it.
    /// </summary>
    public class ModelBaseTests
    {
        [Fact]
        public void GridDistanceColumnShowsTheDeviationFromTheFittedFigure()
        {
            var item = new ModelBase.PointDistanceItem();
            item.SetDeviation(new GDistance(0.25));

            Assert.Equal(0.25, (double)(GDistance)item.ReadValue(ColumnKind.Distance), 9);
        }

        [Fact]
        public void ComputedPointIsKeptApartFromTheEnteredPoint()
        {
            var entered = new GPoint();
            var projected = new GPoint();
            var item = new ModelBase.PointDistanceItem();
            item.SetPoint(entered);
            item.SetPoint2(projected);

            Assert.Same(entered, item.Point());
            Assert.Same(projected, item.GetPoint());
        }

        [Fact]
        public void EntryListReadsItsEntriesInOrder()
        {
            var list = new ModelBase.EntryList();
            var first = new ModelBase.PointDistanceItem();
            var second = new ModelBase.PointDistanceItem();
            list.GetEntries().Add(first);
            list.GetEntries().Add(second);

            Assert.Equal(2, list.Count());
            Assert.Same(first, list.GetAt(0));
            Assert.Same(second, list.GetEntry(1));
            Assert.Equal(new[] { first, second }, list.GetItems());
        }
    }
}
