using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace Zalsatra.Core.Data.Index
{
    /// <summary>
    /// The indexes a data source has made (one for each ordering asked for), kept up to date with
    /// its records.
    /// </summary>
    public sealed class DataSourceIndexes
    {
        private readonly List<DataSourceIndex> _indexes = new List<DataSourceIndex>();

        /// <summary>
        /// The index of the source with the given ordering, made when there is none yet.
        /// </summary>
        public DataSourceIndex GetOrCreate(GDataSource source, TableOrderingInfo ordering)
        {
            foreach (DataSourceIndex index in _indexes)
            {
                if (index.getDataSource() == source && index.GetOrdering().Equals(ordering))
                {
                    return index;
                }
            }
            DataSourceIndex created = new DataSourceIndex(source, ordering);
            _indexes.Add(created);
            return created;
        }

        public DataSourceIndex GetOrCreate(GDataSource source, DataType type)
        {
            return GetOrCreate(source, new TableOrderingInfo(type, DataType.Unset));
        }

        public int Count()
        {
            return _indexes.Count;
        }

        public void Clear()
        {
            _indexes.Clear();
        }

        public void Rebuild()
        {
            foreach (DataSourceIndex index in _indexes)
            {
                index.Rebuild();
            }
        }

        public void Insert(StorageIndex position, GDataObject item)
        {
            foreach (DataSourceIndex index in _indexes)
            {
                index.Insert(position, item);
            }
        }

        public void Remove(StorageIndex position)
        {
            foreach (DataSourceIndex index in _indexes)
            {
                index.Remove(position);
            }
        }

        public void Update(GDataObject previous, GDataObject item)
        {
            foreach (DataSourceIndex index in _indexes)
            {
                index.Update(previous, item);
            }
        }
    }
}
