/*
 * Walks the records of a GDataSource one position at a time, either directly by storage location
 * or through an optional DataSourceIndex that maps cursor positions to storage locations and sets
 * the count. Record accesses go through convertFromCursorIndex, so one position can mean different
 * stored records depending on whether an index is attached. Filtered movement skips records that
 * fail the test built from SearchFlags and the record's stored and temporary attributes. The
 * object at the current position is loaded lazily and cached until the position or the record's
 * attributes change. ForEachObject drives a handler over the filtered records inside one
 * transaction scope and can write status changes back.
 */
using System;
using System.Diagnostics;
using System.Linq;

using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Data.DataSource;

namespace Zalsatra.Core.Data.DataSource
{
    //
    // Define an ordered container cursor object
    //
    [Serializable(), DebuggerDisplay("{ToStringDebug()}")]
    public sealed partial class GDataSourceCursor
    {
        /// <summary>
        /// Position in cursor space; IsBeforeStart treats negative values as before the first
        /// record, and IsAfterEnd treats values at or beyond GetCount() as past the end.
        /// </summary>
        private CursorIndex _cursorIndex;
        /// <summary>
        /// Cache filled by GetCurrentObject; SetCursorIndex, SetAttributes and
        /// SetTemporaryAttributes reset it to null so the next GetCurrentObject reloads after a
        /// move or an attribute change.
        /// </summary>
        private IPointData? _currentObject;
        private GDataSource _dataSource;
        /// <summary>
        /// When set, this index defines both the count and the mapping from cursor position to
        /// storage location; when null, the position is used as the storage location itself.
        /// </summary>
        private DataSourceIndex? _datasourceIndex;
        /// <summary>
        /// Filter bits read by isConditionSatisfied on each filtered move; changing them affects
        /// only moves made afterwards.
        /// </summary>
        private SearchFlags _searchFlags;

        #region "Constructors"
        //
        // simple default constructor
        private GDataSourceCursor(eOptions option = 0)
        {
            // Starts unpositioned, so the first MoveNext or MoveNextFiltered call decides where
            // iteration begins.
            SetCursorIndex(CursorIndex.Invalid);
            // The option bit is turned once into the cursor's own SearchFlags, so later filtered
            // moves keep deactivated records without looking at the option again.
            if ((option & eOptions.eOptions_includeDeactivated) != 0)
            {
                AddSearchFlag(GDataSourceCursor.SearchFlags.IncludeDeactivated);
            }
            return;

        }

        public GDataSourceCursor(IFileLocator source, eOptions option = 0, DataSourceIndex? index = null)
            : this(option)
        {
            SetDataSource(source as GDataSource);
            // An external source without a supplied index gets one built from the application's
            // table ordering, so its records are visited in that order rather than in raw storage
            // order.
            if (index == null && GetDataSource().IsExternal())
            {
                index = GetDataSource().CreateIndex(AppHost.GetTableOrdering());
            }
            if ((option & eOptions.eOptions_readOnly) != 0)
            {
                // The read-only option swaps in the read-only view of the index, when there is one.
                SetDataSourceIndex(index?.getReadOnlyIndex());
            }
            else
            {
                SetDataSourceIndex(index);
            }
        }

        /// <summary>
        /// The index supplies its own data source here, so cursor and index refer to the same
        /// source.
        /// </summary>
        public GDataSourceCursor(DataSourceIndex datasource, eOptions option = 0)
            : this(option)
        {
            SetDataSource(datasource.getDataSource());
            SetDataSourceIndex(datasource);
        }

        /// <summary>
        /// Copies position, data source, flags and index; the cached object stays null, so the copy
        /// loads its own object on first access.
        /// </summary>
        public GDataSourceCursor(GDataSourceCursor src)
        {
            this.SetCursorIndex(src.GetCursorIndex());
            this.SetDataSource(src.GetDataSource());
            this.SetSearchFlags(src.GetSearchFlags());
            this.SetDataSourceIndex(src.GetDataSourceIndex());
        }

        /// <summary>
        /// The chained constructor may attach an index for an external source; the input argument
        /// then replaces it, so passing null leaves the cursor without an index even for an
        /// external source.
        /// </summary>
        public GDataSourceCursor(GDataSource source, CursorIndex index, DataSourceIndex? input = null, GDataSourceCursor.eOptions option = 0)
            : this(source, option, null)
        {
            this.SetCursorIndex(index);
            this.SetDataSourceIndex(input);
        }
        #endregion //constructors
        #region "getter/setter"
        public CursorIndex GetCursorIndex()
        {
            return _cursorIndex;
        }

        public void SetCursorIndex(CursorIndex value)
        {
            _cursorIndex = value;
            // The object loaded for the old position does not belong to the new one.
            _currentObject = null;
        }

        /// <summary>
        /// Counts in cursor space: an attached index reports its own length, which may be fewer
        /// than the source holds; without one, every item in the source (DataScope.All) counts. For
        /// example, an index holding 10 of 50 records gives 10.
        /// </summary>
        public int GetCount()
        {
            if (GetDataSourceIndex() != null)
            {
                return GetDataSourceIndex().getLength();
            }
            return GetDataSource().CountItems(DataScope.All);
        }
        /// <summary>
        /// Maps the current position to its storage location, e.g. position 3 with no index gives
        /// storage 3.
        /// </summary>
        public StorageIndex GetStorageIndex()
        {
            return convertFromCursorIndex(GetCursorIndex());
        }
        /// <summary>
        /// Loads at most once per position through LoadCurrentObject; a failed load leaves the
        /// cache null, so the next call tries again.
        /// </summary>
        public IPointData? GetCurrentObject()
        {
            if (_currentObject == null)
            {
                _currentObject = LoadCurrentObject();
            }
            return _currentObject;
        }

        public GDataSource GetDataSource()
        {
            return _dataSource;
        }

        public void SetDataSource(GDataSource value)
        {
            _dataSource = value;
        }

        public DataSourceIndex? GetDataSourceIndex()
        {
            return _datasourceIndex;
        }

        public void SetDataSourceIndex(DataSourceIndex? value) //DataSourceIndex input value, null
        {
            _datasourceIndex = value;
        }

        public SearchFlags GetSearchFlags()
        {
            return _searchFlags;
        }

        public void SetSearchFlags(SearchFlags value)
        {
            _searchFlags = value;
        }

        /// <summary>
        /// Reads the Selected bit from the stored attributes at the current position; with no data
        /// source GetAttributes gives None, so the result is false.
        /// </summary>
        public bool IsSelected()
        {
            return ((GetAttributes() & DataObjectAttributes.Selected) != 0);
        }

        /// <summary>
        /// Uses the same measure as GetCount: the index length first, otherwise every item in the
        /// data source.
        /// </summary>
        public bool IsEmpty()
        {

            // to check the case datasource is DataSourceIndex	
            if (GetDataSourceIndex() != null)
            {
                return GetDataSourceIndex().getLength() == 0;
            }

            return GetDataSource().CountItems(DataScope.All) == 0;

        }
        public GDataSourceCursor Clone()
        {
            return new GDataSourceCursor(this);
        }
        #endregion

        #region "Static functions"
        /// <summary>
        /// Returns null when the object is null, its geometry is null, its storage location is
        /// invalid, or that location cannot be reached through the new cursor. The cursor is built
        /// on the object's geometry as source, so an external source receives its ordering index
        /// and the storage location is resolved through that index.
        /// </summary>
        static public GDataSourceCursor? CursorFromObject(GDataObject? obj)
        {
            if (obj == null)
                return null;

            if (obj.Geometry() == null)
                return null;

            StorageIndex sindex = obj.GetStorageLocation();
            if (!sindex.IsValid())
            {
                return null;
            }

            GDataSourceCursor result = new GDataSourceCursor(obj.Geometry());
            if (result.TrySetCursor(obj.GetStorageLocation()))
                return result;
            return null;
        }
        #endregion

        //# comparison (bigger, smaller)
        static public bool operator > (GDataSourceCursor c1, GDataSourceCursor c2)
        {
            // Compares positions only; unlike ==, the data sources of the two cursors are not
            // checked.
            return c1.GetCursorIndex().GetIndex() > c2.GetCursorIndex().GetIndex();
        }

        static public bool operator < (GDataSourceCursor c1, GDataSourceCursor c2)
        {
            return c1.GetCursorIndex().GetIndex() < c2.GetCursorIndex().GetIndex();
        }
        // override object.GetHashCode
        public override int GetHashCode()
        {
            return GetDataSource().GetHashCode() + GetCursorIndex().GetHashCode();
        }

        // override object.Equals
        public override bool Equals(object? obj)
        {
            //
            //  Two items are equal when they are pointing to the same datasource 
            //  and have the same index.
            //
            GDataSourceCursor? cursor = obj as GDataSourceCursor;
            if (cursor == null)
            {
                return false;
            }
            return this == cursor;
        }

        // override == and !=
        public static bool operator ==(GDataSourceCursor? lhs, GDataSourceCursor? rhs)
        {
            // The casts to object keep the null tests from calling this operator again; two null
            // cursors are equal, and a null cursor never equals a non-null one.
            if ((object?)lhs == null)
            {
                return (object?)rhs == null;
            }
            if ((object?)rhs == null)
            {
                return (object?)lhs == null;
            }
            // Different data sources make cursors unequal even at the same number; with the same
            // source only the numeric index is compared, so whichever index each cursor has
            // attached does not matter.
            if (lhs.GetDataSource() != rhs.GetDataSource())
            {
                return false;
            }
            return lhs.GetCursorIndex().GetIndex() == rhs.GetCursorIndex().GetIndex();
        }

        public static bool operator !=(GDataSourceCursor? lhs, GDataSourceCursor? rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Uses the cached current object, so repeated calls at one position do not reload the
        /// record.
        /// </summary>
        public GDataObject GetGDataObject()
        {
            return this.GetCurrentObject().GetTypedItem();
        }

        /// <summary>
        /// Tells the data source that its contents changed; ForEachObject calls this after saving
        /// status changes.
        /// </summary>
        public void Flush()
        {
            if (GetDataSource() != null)
            {
                GetDataSource().NotifyContentsChanged();
            }
        }

        public bool IsAvailable()
        {
            return true;
        }

        /// <summary>
        /// Positions at record 0 and accepts it when it passes the filter, otherwise searches
        /// forward with MoveNextFiltered. For example, with StationsOnly set and only record 2 a
        /// station, the cursor ends at 2 and returns true.
        /// </summary>
        public bool MoveFirst()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            SetCursorIndex(new CursorIndex(0));
            _currentObject = null;
            return ((isConditionSatisfied(GetAttributes(), GetTemporaryAttributes()) || MoveNextFiltered()));
        }

        /// <summary>
        /// Positions at the last record (GetCount() - 1) and, when that record fails the filter,
        /// searches backward with MovePreviousFiltered; an empty source returns false without
        /// moving.
        /// </summary>
        public bool MovePrevious()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            if (GetCount() <= 0)
            {
                return false;
            }

            SetCursorIndex(new CursorIndex(GetCount() - 1));
            _currentObject = null;
            return ((isConditionSatisfied(GetAttributes(), GetTemporaryAttributes())) || MovePreviousFiltered());
        }
        /// <summary>
        /// Steps backward one position at a time, testing each record against the filter; it stops
        /// with false as soon as the position leaves 0 to GetCount()-1, and an invalid starting
        /// position returns false without moving.
        /// </summary>
        public bool MovePreviousFiltered()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            if (!GetCursorIndex().IsValid())
                return false;
            while (true)
            {
                this.SetCursorIndex(GetCursorIndex().Previous());
                this._currentObject = null;
                // The range check must come before GetAttributes so attributes are not read for a
                // position outside the source.
                if (!GetCursorIndex().IsInRange(GetCount()))
                    return false;
                DataObjectAttributes attr = GetAttributes();
                DataObjectTemporaryAttributes temporaryAttributes = GetTemporaryAttributes();
                if (isConditionSatisfied(attr, temporaryAttributes))
                    return true;
                if (!GetCursorIndex().IsValid())
                    break;
            }
            return false;
        }
        /// <summary>
        /// Unfiltered step: unlike MoveNextFiltered it accepts the next position whatever its
        /// attributes, and reports false once past the last record while leaving the cursor there.
        /// </summary>
        public bool MoveNext()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            // An unpositioned cursor (Invalid, as a new cursor starts) steps onto the first record,
            // so 'while (cursor.MoveNext())' visits every record; other special positions do not move.
            if (!GetCursorIndex().IsValid() && GetCursorIndex() != CursorIndex.Invalid)
                return false;
            this.SetCursorIndex(GetCursorIndex().Next());
            this._currentObject = null;
            if (!GetCursorIndex().IsInRange(GetCount()))
                return false;
            return true;
        }
        /// <summary>
        /// Steps forward until a record passes isConditionSatisfied; running past the end returns
        /// false and leaves the cursor beyond the last record, so IsAfterEnd then holds. For
        /// example, with 4 records, SkipUnselected set and only record 1 selected, starting at 1 it
        /// tests 2 and 3, then 4 fails the range check and false is returned.
        /// </summary>
        public bool MoveNextFiltered()
        {
            while (true)
            {
                this.SetCursorIndex(GetCursorIndex().Next());
                this._currentObject = null;
                if (!GetCursorIndex().IsInRange(GetCount()))
                    return false;
                DataObjectAttributes attr = GetAttributes();
                DataObjectTemporaryAttributes temporaryAttributes = GetTemporaryAttributes();
                if (isConditionSatisfied(attr, temporaryAttributes))
                    return true;
                if (!GetCursorIndex().IsInRange(GetCount()))
                    break;
            }
            return false;
        }

        public bool TrySetCursor(CursorIndex index)
        {
            // Invalid is accepted so that the cursor can be unpositioned. Any other index
            // must be valid and below GetCount().
            if ((index == CursorIndex.Invalid || isValidCursorIndex(index)))
            {
                this.SetCursorIndex(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves a storage location to a cursor position: through the attached index when there
        /// is one, which may answer NotFound, otherwise by taking the storage value as the position
        /// if it is below GetCount(). StorageIndex.Invalid is converted by value and accepted
        /// without further checks.
        /// </summary>
        public bool TrySetCursor(StorageIndex index)  //seek StorageIndex
        {
            if (index == StorageIndex.Invalid)
            {
                this.SetCursorIndex((CursorIndex)index.GetValue());
                return true;
            }
            CursorIndex iresult = CursorIndex.NotFound;
            if (GetDataSourceIndex() != null)
            {
                iresult = GetDataSourceIndex().getCursor(index);
            }

            else if (isValidStorageIndex(index))
            {
                iresult = (CursorIndex)index.GetValue();
            }

            if (iresult != CursorIndex.NotFound)
            {
                this.SetCursorIndex(iresult);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Needs an index sorted by coordinates; asks it for the cursor position of a fixed point
        /// id and accepts any non-negative result. The found flag is not consulted, so the position
        /// is taken whether or not the index reports an exact match.
        /// </summary>
        public bool TrySeekPoint()
        {
            if (GetDataSourceIndex() == null || !GetDataSourceIndex().isSortedByCoords())
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            bool found;
            CursorIndex iresult = GetDataSourceIndex().getCoordCursor(new PointId("C10000000"), out found);
            if (iresult >= (CursorIndex)0)
            {
                this.SetCursorIndex(iresult);
                return true;
            }
            return false;
        }
        //
        // Add a SearchFlag to this cursor.
        // Applies to all subsequently initialized iterations
        public void AddSearchFlag(SearchFlags flag)
        {
            // OR keeps the flags already set; flags are only removed by replacing them through
            // SetSearchFlags.
            this.SetSearchFlags(GetSearchFlags() | flag);
        }
        public bool HasSearchFlag(SearchFlags flag)
        {
            return (GetSearchFlags() & flag) != 0;
        }


        //
        // Internal utility function to test if the object meets the iterator filter requirements
        //
        private bool isConditionSatisfied(DataObjectAttributes dataAttributes, DataObjectTemporaryAttributes tmpAttributes)
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }

            // Rules run in order and the first failing one rejects the record: deactivated records
            // are dropped unless IncludeDeactivated is set, SkipUnselected requires Selected,
            // SkipUsed rejects the temporary Used bit, and StationsOnly requires Station. For
            // example, with SkipUnselected and StationsOnly set, a station that is not selected is
            // rejected at the second test.
            if (!(HasSearchFlag(SearchFlags.IncludeDeactivated)) && ((dataAttributes & DataObjectAttributes.Deactivated) != 0))
                return false;

           
            if ((HasSearchFlag(SearchFlags.SkipUnselected) && (dataAttributes & DataObjectAttributes.Selected) == 0))
                return false;
            if ((HasSearchFlag(SearchFlags.SkipUsed) && (tmpAttributes & DataObjectTemporaryAttributes.Used) != 0))
                return false;
            if ((HasSearchFlag(SearchFlags.StationsOnly) && (dataAttributes & DataObjectAttributes.Station) == 0))
                return false;
            return true;
        }

        /// <summary>
        /// Starts from the current position, or from the first filtered record when the cursor is
        /// out of range; a record already under the cursor is checked even if it fails the filter,
        /// later ones are reached through MoveNextFiltered. A zero attributesRequired accepts any
        /// record, and no match leaves the cursor past the end.
        /// </summary>
        public bool FindByPoint(PointId id, DataObjectAttributes attributesRequired)
        {
            if (!IsInRange())
                MoveFirst();
            do
            {
                // Loads through LoadCurrentObject, not the cache, so each tested record is fetched
                // afresh.
                IPointData o = LoadCurrentObject();
                if ((attributesRequired == 0) || o.HasAttribute(attributesRequired))
                {
                    if (o.GetId().Equals(id))
                        return true;
                }
            } while (MoveNextFiltered());
            return false;
        }

        /// <summary>
        /// True only for 0 &lt;= position &lt; GetCount(); with 5 records, positions 0 to 4.
        /// </summary>
        public bool IsInRange()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            if (GetCursorIndex().GetIndex() < 0)
                return false;
            if (GetCursorIndex().GetIndex() >= GetCount())
                return false;
            return true;
        }
        private bool isValidCursorIndex(CursorIndex index)
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            return (index.IsValid() && index.GetIndex() < GetCount());
        }
        /// <summary>
        /// Used by TrySetCursor only when no index is attached, so storage values and positions
        /// coincide and the bound is the source's item count; an out-of-range value is logged
        /// before IsValid is tested.
        /// </summary>
        private bool isValidStorageIndex(StorageIndex index)
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            if (index.GetValue() >= GetCount())
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            return index.IsValid();
        }
        public bool IsBeforeStart()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            return (GetCursorIndex().GetIndex() < 0);
        }
        /// <summary>
        /// Also true for negative positions, so a cursor before the start counts as after the end;
        /// IsBeforeStart is the narrower test.
        /// </summary>
        public bool IsAfterEnd()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            return ((GetCursorIndex().GetIndex() < 0) || (GetCursorIndex().GetIndex() >= GetCount()));
        }
        // try to move index to the valid cursor position.
        public bool ClampToRange()
        {
            // Pulls a negative position up to 0 and a position at or past the end down to the last
            // record, e.g. 7 with 5 records becomes 4. With no records the second step sets -1 and
            // the result is false.
            if (!(GetDataSource() != null))
            {
                return false;
            }
            if (GetCursorIndex() < (CursorIndex)0)
            {
                SetCursorIndex((CursorIndex)0);
            }
            int length = GetCount();
            if (GetCursorIndex() >= (CursorIndex)length)
            {
                SetCursorIndex((CursorIndex)(length - 1));
            }
            return (GetCursorIndex() >= (CursorIndex)0);
        }
        public DataObjectAttributes GetAttributes()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return DataObjectAttributes.None;
            }
            // Reads the stored flags for the storage location behind the current position.
            return GetDataSource().GetAttributes2(convertFromCursorIndex(GetCursorIndex()));
        }
        public void SetAttributes(DataObjectAttributes flag, bool state)
        {
            // Writes through to the storage location behind the position; the cache is cleared so
            // the next GetCurrentObject reloads the record with its new flags.
            GetDataSource().SetAttributes2(convertFromCursorIndex(GetCursorIndex()), flag, state);
            _currentObject = null;
        }
        public DataObjectTemporaryAttributes GetTemporaryAttributes()
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return DataObjectTemporaryAttributes.None;
            }
            return GetDataSource().GetTemporaryAttributes2(convertFromCursorIndex(GetCursorIndex()));
        }
        public void SetTemporaryAttributes(DataObjectTemporaryAttributes flag, bool state)
        {
            // Temporary flags such as Used, which SkipUsed tests, are written through the data
            // source's SetAttributes taking temporary attributes, again at the converted storage
            // location.
            GetDataSource().SetAttributes(convertFromCursorIndex(GetCursorIndex()), flag, state);
            _currentObject = null;
        }
        public void Select(GDataObject.ElementSelectionStates field, ObjectFlags flags)
        {
            // Toggles the selection state of the record at the storage location behind the current
            // position.
            GetDataSource().ToggleSelection(convertFromCursorIndex(GetCursorIndex()), field, flags);
        }
        public IKeyedItem? GetRawValue()
        {
            // Reads the raw stored item at the storage location behind the current position.
            return GetDataSource().GetBlob(convertFromCursorIndex(GetCursorIndex()));
        }
        public bool Validate(GDataObject obj, IScope scope, NotifyMode method, GDataSource.StoreOptions policy)
        {
            // Hands the object to the data source's Update with the given scope, notify mode and
            // store policy and returns its result; the cursor position plays no part.
            return GetDataSource().Update(obj, scope, method, policy);
        }

        public bool TryReadData(IScope scope, NotifyMode baseMethod, DeleteOptions mode)
        {
            if (GetDataSource() == null)
            {
                Logger.Log("E_ASSERT");
                return false;
            }
            if (!Logger.Assert(GetCursorIndex().IsValid(), "E_ASSERT", null)) return false;
            // Deletes the record at the storage location behind the current position through
            // DeleteAt; an invalid position is rejected through Logger.Assert before anything is
            // deleted.
            return GetDataSource().DeleteAt(convertFromCursorIndex(GetCursorIndex()), scope, baseMethod, mode);
        }

        public IPointData? LoadCurrentObject()
        {
            // Neither reads nor fills the cache, so each call asks the data source for a cursor
            // object at the current storage location; a null result is logged and returned.
            IPointData? db = GetDataSource().CreateCursorObject(convertFromCursorIndex(GetCursorIndex()), this);
            if (db == null)
            {
                Logger.Log("E_ASSERT", this, null, Logger.LogOptions.None);
                return null;
            }
            return db;
        }
        public GDataObject? GetCurrentGDataObject()
        {
            // Same lookup as LoadCurrentObject without logging a failure; returns the typed item
            // of the result.
            IPointData? db = GetDataSource().CreateCursorObject(convertFromCursorIndex(GetCursorIndex()), this);
            if (db == null)
            {
                return null;
            }
            return db.GetTypedItem();
        }

        public IFullPointRecord? GetCoordsObject()
        {
            // Only sources holding Coords contents are accepted; the loaded object is returned
            // only if it implements IFullPointRecord, otherwise null.
            if (!GetDataSource().HasContents(GDataSource.DataContentsTypes.Coords))
            {
                Logger.Log("E_ASSERT", GetDataSource(), null, Logger.LogOptions.None);
                return null;
            }
            return LoadCurrentObject() as IFullPointRecord;
        }

        public GMeasData GetMeasData()
        {
            // Logs and returns null when the source lacks MeasClass contents; otherwise returns
            // the typed item cast to GMeasData, which is null if it is another type.
            if (!GetDataSource().HasContents(GDataSource.DataContentsTypes.MeasClass))
            {
                Logger.Log("E_ASSERT", GetDataSource(), null, Logger.LogOptions.None);
                return null;
            }
            return LoadCurrentObject().GetTypedItem() as GMeasData;
        }

        public string GetText()
        {
            // Requires TextClass contents and a TextEditorDataSource; each failure is logged and
            // yields an empty string. GetLineText receives the cursor position itself, not the
            // converted storage location.
            if (!GetDataSource().HasContents(GDataSource.DataContentsTypes.TextClass))
            {
                Logger.Log("E_ASSERT", GetDataSource(), null, Logger.LogOptions.None);
                return string.Empty;
            }
            TextEditorDataSource dslm = GetDataSource() as TextEditorDataSource;
            if (dslm == null)
            {
                 Logger.Log("GetMessageText Failure@: cast\n", GetDataSource(), null, Logger.LogOptions.None);
                 return string.Empty;
            }
            string msg = dslm.GetLineText(GetCursorIndex());
            if (msg == null)
            {
                Logger.Log("GetMessageText Failure@: no string value  for storage index\n", GetDataSource(), null, Logger.LogOptions.None);
                return string.Empty;
            }

            return msg;
        }

        private StorageIndex convertFromCursorIndex(CursorIndex c)
        {
            // Turns a cursor position into a storage location: the index's getCurrent mapping when
            // one is attached, otherwise the same number. For example, position 2 becomes storage
            // 2 without an index, but whatever location the index lists at 2 with one.
            if (GetDataSourceIndex() != null)
            {
                return GetDataSourceIndex().getCurrent(c);
            }
            return (StorageIndex)c.GetIndex();
        }


        public bool ForEachObject(DataObjectHandler fn, DataObjectContext arg)
        {
            // Visits the filtered records after the current position, so the record under the
            // cursor is not itself passed to fn, all inside one transaction scope that is also
            // handed to arg as its early-out scope. The scope is committed even when the loop
            // stops early and is then cleared from arg. Returns false when the handler asks to
            // interrupt or a status write fails.
            bool state = true;
            if (arg != null)
            {
                arg.setNewCursor(this);
            }
            Logger.WriteLog("Zalsatra Line Drawing BEGIN: " + GetDataSource().ToString(), null);
            using (IScope earlyOut = GetDataSource().BeginTransaction(null))
            {
                arg.setEarlyOut(earlyOut);
                while (this.MoveNextFiltered())
                {
                    GDataObject o = this.LoadCurrentObject().GetTypedItem();
                    DataObjectResult result = fn(o, arg);
                    if ((result & DataObjectResult.Interrupt) != 0)
                    {
                        state = false;
                        break;
                    }
                    // update this object
                    if (((result & DataObjectResult.Updated) == 0) && ((result & DataObjectResult.EntryStatusChange) != 0))
                    {
                        //check, if modification is allowed
                        if ((arg.getOptions() & ModifierOptions.SaveNewStatus) == ModifierOptions.SaveNewStatus)
                        {
                            if (!Validate(o, earlyOut, NotifyMode.Deferred, arg.getChangeRefPolicy()))
                            {
                                state = false;
                                break;
                            }
                        }
                    }
                }
                earlyOut.Commit();
                arg.setEarlyOut(null);
            }

            // Changes saved with deferred notification are followed by one Flush after the loop,
            // so listeners learn of them once.
            if ((arg.getOptions() & ModifierOptions.SaveNewStatus) == ModifierOptions.SaveNewStatus)
            {
                Flush();
            }

            Logger.WriteLog("Zalsatra Line Drawing END: ", null);
            
            return state;
        }

        public string ToStringDebug2()
        {
            // Formats as the data source's text followed by the cursor position in parentheses.
            return GetDataSource().ToString() + " (" + GetCursorIndex().ToString() + ")";
        }
        //
        //
        //  search filter flags for iterations
        //

        [Flags()]
        public enum SearchFlags : int
        {
            None = 0,
            SkipUnselected = (1 << 0),
            /// <summary>
            /// The only flag that tests a temporary attribute; the others test stored attributes.
            /// </summary>
            SkipUsed = (1 << 1),
            IncludeDeactivated = (1 << 3),
            StationsOnly = (1 << 4)
        }
    }
}
