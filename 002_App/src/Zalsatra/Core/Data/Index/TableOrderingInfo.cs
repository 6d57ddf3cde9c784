using System;
using Zalsatra.Core.BaseTypes;

namespace Zalsatra.Core.Data.Index
{
    /// <summary>
    /// How the records of a table are ordered: a primary and a secondary data type, each with its
    /// sort settings (descending, highlighted first). DataType.Unset as secondary means none.
    /// </summary>
    public sealed class TableOrderingInfo
    {
        /// <summary>
        /// How a column takes part in the ordering.
        /// </summary>
        [Flags]
        public enum OrderingState
        {
            Normal = 0,
            Ascending = 1 << 0,
            Descending = 1 << 1
        }

        private readonly DataType _primaryType;
        private readonly ComparerSettings _primaryFlags;
        private readonly DataType _secondaryType;
        private readonly ComparerSettings _secondaryFlags;

        public TableOrderingInfo(DataType primaryType, ComparerSettings primaryFlags, DataType secondaryType, ComparerSettings secondaryFlags)
        {
            _primaryType = primaryType;
            _primaryFlags = primaryFlags;
            _secondaryType = secondaryType;
            _secondaryFlags = secondaryFlags;
        }

        public TableOrderingInfo(DataType primaryType, DataType secondaryType)
            : this(primaryType, ComparerSettings.None, secondaryType, ComparerSettings.None)
        {
        }

        public DataType GetPrimaryType() { return _primaryType; }
        public ComparerSettings GetPrimaryFlags() { return _primaryFlags; }
        public DataType GetSecondaryType() { return _secondaryType; }
        public ComparerSettings GetSecondaryFlags() { return _secondaryFlags; }

        /// <summary>
        /// The state of a column of the given type: ascending or descending when the records are
        /// ordered by it first, else normal.
        /// </summary>
        public OrderingState FindState(DataType type)
        {
            if (type == DataType.Unset || type != _primaryType)
            {
                return OrderingState.Normal;
            }
            return (_primaryFlags & ComparerSettings.SortDescending) != 0 ? OrderingState.Descending : OrderingState.Ascending;
        }

        /// <summary>
        /// The data type a column of the given type is ordered by: the type itself when records can
        /// be ordered by it, else Unset.
        /// </summary>
        public static DataType FindOrderingDataType(DataType type)
        {
            return DataComparer.IsOrderable(type) ? type : DataType.Unset;
        }

        public static DataType GetSortKey(DataType type)
        {
            return FindOrderingDataType(type);
        }

        public override bool Equals(object obj)
        {
            TableOrderingInfo other = obj as TableOrderingInfo;
            if (other == null)
            {
                return false;
            }
            return _primaryType == other._primaryType && _primaryFlags == other._primaryFlags
                && _secondaryType == other._secondaryType && _secondaryFlags == other._secondaryFlags;
        }

        public override int GetHashCode()
        {
            return ((int)_primaryType * 397) ^ ((int)_primaryFlags * 31) ^ ((int)_secondaryType * 7) ^ (int)_secondaryFlags;
        }
    }
}
