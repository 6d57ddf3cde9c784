using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Core.Data.Index
{
    /// <summary>
    /// An ordering of records by one data type with its sort settings.
    /// </summary>
    public sealed class OrderingKey : OrderingKeyBase
    {
        public OrderingKey(DataType orderedBy, ComparerSettings sortFlags) : base(orderedBy, sortFlags)
        {
        }
    }
}
