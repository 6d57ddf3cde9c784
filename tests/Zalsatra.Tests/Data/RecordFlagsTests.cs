using System.Collections.Generic;
using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Data
{
    // The packed flag word written for a point (DataObjectFlags) and the sortable code records of
    // the code lists (SortableCode).
    public class RecordFlagsTests
    {
        [Fact]
        public void PointAttributesGiveTheirBits()
        {
            var point = new GPoint();
            point.SetAttributes(DataObjectAttributes.Station | DataObjectAttributes.Locked | DataObjectAttributes.Face);

            uint flags = new DataObjectFlags(point).Flags;

            Assert.Equal(8u | 256u | 65536u, flags);
        }

        [Fact]
        public void AuxiliaryPointSetsBothItsBits()
        {
            var point = new GPoint();
            point.AddAttribute(DataObjectAttributes.Auxiliary);

            Assert.Equal(2097152u | 8192u, new DataObjectFlags(point).Flags);
        }

        [Fact]
        public void CodesSortByTheirText()
        {
            var list = new List<SortableCode>();
            foreach (string text in new[] { "B20", "A10", "C30" })
            {
                var item = new SortableCode();
                item.SetCode(new GPntCode(text));
                list.Add(item);
            }

            list.Sort();

            Assert.Equal(new[] { "A10", "B20", "C30" }, list.ConvertAll(c => c.GetCode().GetText()).ToArray());
        }
    }
}
