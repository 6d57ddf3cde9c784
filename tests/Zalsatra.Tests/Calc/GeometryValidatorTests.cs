using Xunit;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Tests.Calc
{
    [Collection("Calc")]
    public class GeometryValidatorTests
    {
        [Fact]
        public void Merge_writes_the_primary_extended_info_into_the_result()
        {
            // The first point is the primary (no priority set); its extended info 2.5 at index 0
            // goes into the result.
            GPoint first = new GPoint(GDataObject.CreationOptions.None);
            first.SetExtendedInfoAt(0, 2.5);
            GPoint second = new GPoint(GDataObject.CreationOptions.None);
            GPoint result = new GPoint(GDataObject.CreationOptions.None);
            GeometryValidator.MergePoints(first, second, result, new PointGroupState());
            Assert.True(result.HasIndex(0));
            Assert.Equal(2.5, result.GetExtendedInfo(0).GetValue());
        }
    }
}
