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
    }
}
