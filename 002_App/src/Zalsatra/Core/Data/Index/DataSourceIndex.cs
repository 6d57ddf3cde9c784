using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace Zalsatra.Core.Data.Index
{
    /// <summary>
    /// An ordering of the records of a data source: cursor position n of a cursor walking through
    /// the index is the record at storage position getCurrent(n). The index keeps a copy of each
    /// record it ordered, so it can be kept up to date as records are inserted, changed and removed.
    /// Records that compare equal keep their storage order.
    /// </summary>
    public sealed class DataSourceIndex
    {
        private sealed class Entry
        {
            public StorageIndex Position;
            public GDataObject Item;
        }

        private readonly GDataSource _source;
        private readonly TableOrderingInfo _ordering;
        private readonly DataComparer _primary;
        private readonly DataComparer _secondary;
        private readonly bool _readOnly;
        private List<Entry> _entries = new List<Entry>();

        public DataSourceIndex(GDataSource source, TableOrderingInfo ordering)
            : this(source, ordering, false)
        {
            Rebuild();
        }

        private DataSourceIndex(GDataSource source, TableOrderingInfo ordering, bool readOnly)
        {
            _source = source;
            _ordering = ordering;
            _readOnly = readOnly;
            _primary = new DataComparer(ordering.GetPrimaryType(), ordering.GetPrimaryFlags());
            if (ordering.GetSecondaryType() != DataType.Unset)
            {
                _secondary = new DataComparer(ordering.GetSecondaryType(), ordering.GetSecondaryFlags());
            }
        }

        public GDataSource getDataSource()
        {
            return _source;
        }

        public TableOrderingInfo GetOrdering()
        {
            return _ordering;
        }

        public bool IsReadOnly()
        {
            return _readOnly;
        }

        /// <summary>
        /// A view of the same ordering that is not kept up to date.
        /// </summary>
        public DataSourceIndex getReadOnlyIndex()
        {
            DataSourceIndex copy = new DataSourceIndex(_source, _ordering, true);
            copy._entries = new List<Entry>(_entries);
            return copy;
        }

        public int getLength()
        {
            return _entries.Count;
        }

        /// <summary>
        /// Storage position of the record at a cursor position; Invalid outside the index.
        /// </summary>
        public StorageIndex getCurrent(CursorIndex cursor)
        {
            if (!cursor.IsInRange(_entries.Count))
            {
                return StorageIndex.Invalid;
            }
            return _entries[cursor.GetIndex()].Position;
        }

        public StorageIndex FromCursorToStorageIndex(CursorIndex cursor)
        {
            return getCurrent(cursor);
        }

        /// <summary>
        /// Cursor position of the record at a storage position; NotFound when it is not in the index.
        /// </summary>
        public CursorIndex getCursor(StorageIndex position)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (_entries[i].Position == position)
                {
                    return new CursorIndex(i);
                }
            }
            return CursorIndex.NotFound;
        }

        /// <summary>
        /// True when the records are ordered first by a coordinate.
        /// </summary>
        public bool isSortedByCoords()
        {
            switch (_ordering.GetPrimaryType())
            {
                case DataType.X:
                case DataType.Y:
                case DataType.Z:
                case DataType.X2:
                case DataType.Y2:
                case DataType.Z2:
                case DataType.GridCoordinate:
                case DataType.GeographicCoordinate:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Cursor position of the first record with the given point id; found tells whether there
        /// is one (else NotFound).
        /// </summary>
        public CursorIndex getCoordCursor(GPntId id, out bool found)
        {
            for (int i = 0; i < _entries.Count; i++)
            {
                if (GPntId.AreEqual(_entries[i].Item.PntId(), id))
                {
                    found = true;
                    return new CursorIndex(i);
                }
            }
            found = false;
            return CursorIndex.NotFound;
        }

        /// <summary>
        /// Orders all records of the source anew.
        /// </summary>
        public void Rebuild()
        {
            List<Entry> entries = new List<Entry>();
            int count = _source.CountItems(DataScope.All);
            for (int i = 0; i < count; i++)
            {
                GDataObject item = _source.CreateCursorObject(new StorageIndex(i), null) as GDataObject;
                if (item != null)
                {
                    entries.Add(new Entry { Position = new StorageIndex(i), Item = item });
                }
            }
            _entries = new List<Entry>();
            foreach (Entry entry in entries)
            {
                Place(entry);
            }
        }

        /// <summary>
        /// A record was inserted at a storage position: the records from there on move up by one.
        /// </summary>
        public void Insert(StorageIndex position, GDataObject item)
        {
            foreach (Entry entry in _entries)
            {
                if (entry.Position.GetValue() >= position.GetValue())
                {
                    entry.Position = entry.Position.Next();
                }
            }
            Place(new Entry { Position = position, Item = item });
        }

        /// <summary>
        /// The record at a storage position was removed: the records after it move down by one.
        /// </summary>
        public void Remove(StorageIndex position)
        {
            _entries.RemoveAll(e => e.Position == position);
            foreach (Entry entry in _entries)
            {
                if (entry.Position.GetValue() > position.GetValue())
                {
                    entry.Position = entry.Position.Previous();
                }
            }
        }

        /// <summary>
        /// A record was changed: it takes its place by its new values.
        /// </summary>
        public void Update(GDataObject previous, GDataObject item)
        {
            StorageIndex position = item.GetStorageLocation();
            if (!position.IsValid() && previous != null)
            {
                position = previous.GetStorageLocation();
            }
            _entries.RemoveAll(e => e.Position == position);
            Place(new Entry { Position = position, Item = item });
        }

        /// <summary>
        /// Puts an entry after every entry that does not order after it.
        /// </summary>
        private void Place(Entry entry)
        {
            int at = _entries.Count;
            while (at > 0 && Compare(_entries[at - 1], entry) > 0)
            {
                at--;
            }
            _entries.Insert(at, entry);
        }

        private int Compare(Entry left, Entry right)
        {
            int result = Compare(_primary, left.Item, right.Item);
            if (result == 0 && _secondary != null)
            {
                result = Compare(_secondary, left.Item, right.Item);
            }
            if (result == 0)
            {
                result = left.Position.GetValue().CompareTo(right.Position.GetValue());
            }
            return result;
        }

        private static int Compare(DataComparer comparer, GDataObject left, GDataObject right)
        {
            IFullPointRecord leftRecord = left as IFullPointRecord;
            IFullPointRecord rightRecord = right as IFullPointRecord;
            if (leftRecord != null && rightRecord != null)
            {
                return comparer.Compare(leftRecord, rightRecord);
            }
            return comparer.Compare(left.PntId(), right.PntId());
        }
    }
}
