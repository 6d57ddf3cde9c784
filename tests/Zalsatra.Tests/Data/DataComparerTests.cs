using System;
using Xunit;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;

namespace Zalsatra.Tests.Data
{
    /// <summary>
    /// DataComparer's order of point ids.
    /// </summary>
    public class DataComparerTests
    {
        [Fact]
        public void DescendingOrderOfIdsGivesOppositeSignsWithANull()
        {
            var comparer = new DataComparer(DataType.NumPrefix, ComparerSettings.SortDescending);
            IKeyedItem id = new GPntId("5");
            Assert.Equal(-Math.Sign(comparer.CompareObjects((IKeyedItem)null, id)), Math.Sign(comparer.CompareObjects(id, (IKeyedItem)null)));
        }
    }
}
