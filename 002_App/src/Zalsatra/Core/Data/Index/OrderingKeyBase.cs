using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Core.Data.Index
{
    /// <summary>
    /// What records are ordered by: a data type and the sort settings (see DataComparer).
    /// </summary>
    public abstract class OrderingKeyBase
    {
        private readonly DataType _orderedBy;
        private readonly ComparerSettings _sortFlags;

        protected OrderingKeyBase(DataType orderedBy, ComparerSettings sortFlags)
        {
            _orderedBy = orderedBy;
            _sortFlags = sortFlags;
        }

        public DataType GetOrderedBy()
        {
            return _orderedBy;
        }

        public DataType GetDataType()
        {
            return _orderedBy;
        }

        public ComparerSettings GetSortFlags()
        {
            return _sortFlags;
        }
    }
}
