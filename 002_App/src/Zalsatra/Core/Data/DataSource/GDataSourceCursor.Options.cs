using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.Index;

namespace Zalsatra.Core.Data.DataSource
{
    /// <summary>
    /// The cursor as GDataSource and other callers name it: a search cursor (deactivated records
    /// skipped) or a full cursor (all records), positioned with SetPosition and moved with
    /// SkipForward/SkipBackward; the record under it is read with GetItem/FetchItem, its id with
    /// GetPointKey.
    /// </summary>
    public sealed partial class GDataSourceCursor
    {
        /// <summary>
        /// Options of a new cursor: let deactivated records through, walk the read-only view of the index.
        /// </summary>
        [Flags]
        public enum eOptions
        {
            eOptions_none = 0,
            eOptions_includeDeactivated = 1 << 0,
            eOptions_readOnly = 1 << 1
        }

        /// <summary>
        /// Kind of cursor: SearchCursor skips deactivated records, FullCursor visits all records.
        /// </summary>
        public enum CursorTypes
        {
            SearchCursor = 0,
            FullCursor
        }

        /// <summary>
        /// An unpositioned cursor over the source, optionally through an index.
        /// </summary>
        public GDataSourceCursor(GDataSource source, CursorTypes type, DataSourceIndex index)
            : this(source, type == CursorTypes.FullCursor ? eOptions.eOptions_includeDeactivated : eOptions.eOptions_none, index)
        {
        }

        /// <summary>
        /// Moves the cursor to the record at a storage position; false when it is not reachable.
        /// </summary>
        public bool SetPosition(StorageIndex index)
        {
            _currentObject = null;
            return TrySetCursor(index);
        }

        /// <summary>
        /// Moves the cursor to a cursor position; false when it is out of range.
        /// </summary>
        public bool SetPosition(CursorIndex index)
        {
            _currentObject = null;
            return TrySetCursor(index);
        }

        /// <summary>
        /// Steps to the next record that passes the cursor's filters.
        /// </summary>
        public bool SkipForward()
        {
            return MoveNextFiltered();
        }

        /// <summary>
        /// Steps to the previous record that passes the cursor's filters.
        /// </summary>
        public bool SkipBackward()
        {
            return MovePreviousFiltered();
        }

        /// <summary>
        /// The record under the cursor (loaded once per position).
        /// </summary>
        public IPointData GetItem()
        {
            return GetCurrentObject();
        }

        public IPointData FetchItem()
        {
            return GetCurrentObject();
        }

        // Other names the callers load the record and add search flags under.
        public IPointData Fetch()
        {
            return GetCurrentObject();
        }

        public GDataObject Get()
        {
            return (GDataObject)GetCurrentObject();
        }

        public void AddSearchFlags(SearchFlags flags)
        {
            AddSearchFlag(flags);
        }

        /// <summary>
        /// The id of the record under the cursor, or null when there is none.
        /// </summary>
        public IKeyedItem GetPointKey()
        {
            IPointData item = GetCurrentObject();
            return item == null ? null : item.GetId();
        }

        /// <summary>
        /// The record under the cursor as a point record, or null when it is none.
        /// </summary>
        public IFullPointRecord GetFullRecord()
        {
            return GetCurrentObject() as IFullPointRecord;
        }

        /// <summary>
        /// True while the cursor stands on a record.
        /// </summary>
        public bool HasItem()
        {
            return IsInRange();
        }

        public bool IsAtEnd()
        {
            return IsAfterEnd();
        }

        public bool IsAtStart()
        {
            return IsBeforeStart();
        }

        /// <summary>
        /// Moves to the last record that passes the cursor's filters (MovePrevious starts there).
        /// </summary>
        public bool MoveLast()
        {
            return MovePrevious();
        }

        /// <summary>
        /// Writes a changed record back to the source.
        /// </summary>
        public bool Update(GDataObject item, IScope scope, NotifyMode mode, GDataSource.StoreOptions options)
        {
            return Validate(item, scope, mode, options);
        }

        /// <summary>
        /// Ends the walk: the record loaded at the last position is let go.
        /// </summary>
        public void Close()
        {
            _currentObject = null;
        }

        /// <summary>
        /// Removes the record under the cursor from the source.
        /// </summary>
        public bool Delete(IScope scope, NotifyMode mode, DeleteOptions options)
        {
            _currentObject = null;
            return GetDataSource().DeleteAt(GetStorageIndex(), scope, mode, options);
        }

        // Other names the callers use for the same members.
        public GDataObject CurrentObject() { return GetCurrentObject() as GDataObject; }
        public IPointData Current() { return GetCurrentObject(); }
        public IPointData GetCurrent() { return GetCurrentObject(); }
        public IFullPointRecord GetCurrentRecord() { return GetFullRecord(); }
        public GMeasData ReadMeasData() { return GetMeasData(); }
        public IKeyedItem CurrentPointId() { return GetPointKey(); }
        public bool Next() { return SkipForward(); }
        public GDataSource GetSource() { return GetDataSource(); }
        public void SetAttribute(DataObjectAttributes flag, bool state) { SetAttributes(flag, state); }
        public void SetAttribute(DataObjectTemporaryAttributes flag, bool state) { SetTemporaryAttributes(flag, state); }
        public void SetTemporaryAttribute(DataObjectTemporaryAttributes flag, bool state) { SetTemporaryAttributes(flag, state); }
    }
}
