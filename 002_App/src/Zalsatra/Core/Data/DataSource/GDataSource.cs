using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.Index;
using static Zalsatra.Core.Daemons.Watchdog;
using Zalsatra.Core.Io;
using ColumnFlags = FieldDescriptor.ColumnFlags;

namespace Zalsatra.Core.Data.DataSource
{
	/// <summary>
	/// Data Source Abstract Class.
	/// </summary>
	[Serializable]
	public abstract partial class GDataSource : INamedItem, IFileLocator, ProjectModel, IDataViewHost, IWatchdogCheck, IDisposable
	{
		#region Own data classes -----------------------------------------

		#endregion
		#region Class data members ----------------------------------------
		/// <summary>
		/// Shared by all sources. Each unnamed source takes the next value once, so numbers are
		/// never reused during a run.
		/// </summary>
		static int _mUnnamedNoCount = 1; // counter for unnamed data sources
		int UnnamedNo; // serial number of an unnamed data source
		/// <summary>
		/// The next id to hand out starts at 1 and only increases through AssignId.
		/// </summary>
		GUniqueId nextId = new GUniqueId(1L); // Id to be assigned to new objects
		PointImportBatch _mExtraInfo;
		DataContentsTypes _mDataContentsType; // the contents type of the source
		PrecisionInfo _mPrecisionInfo = new PrecisionInfo();
		bool _mModified; // set to true for unsaved changes
		bool mIsLocked;
		bool mIsChanged;
		bool mIsLoaded;
		ViewMode mViewMode; // the current view of a measurement source
		bool mIsActive = true; // false once the source is being removed from its document
		bool mIsFrozen;
		DateTime _mLastSaved;
		[NonSerialized]
		ChangeNotifier _mChangeBuffer;
		DataSourceIndexes _mDataSourceIndexes = new DataSourceIndexes();
		IEntityDescriptor _mChecker;
		int _mOrdinal;
		[NonSerialized]
		ChangeJournal _mJournal;
		bool _isUnnamed;
		[NonSerialized]
		AttributeCatalog _mMetadataSet; // Metadata attributes of this DataSource
		readonly DataSourceGeometries _mGeometries = new DataSourceGeometries();
		/// <summary>
		/// -1 means no geometry has been loaded yet.
		/// </summary>
		int _activeGeometrySourceIndex = -1;
		int _activeGeometryDestinationIndex;
		GPathName _pathName;
		int mSelectedCount;
		static IResolverFactory activeDicts;
		[NonSerialized]
		IDataSourceAccess mSupplySource;
		[NonSerialized]
		List<IDataSourceAccessor> mInputs;
		[NonSerialized]
		DataTypeFilter mAdditionalFields;
		static DataComparer mDescriptionOrdering;
		BaseComparer _objectComparer;
		static ExporterCatalog mUnknownFormat;
		static ExporterCatalog mCoordinatesFormat;
		static ExporterCatalog mCoordinatesShortFormat;
		static ExporterCatalog mPolarFormat;
		static ExporterCatalog mLevellingFormat;
		static ExporterCatalog mWildcardFormat;
		private CheckStatus _checkStatus;
		#endregion
		#region Constructor and initializers ------------------------------

		/// <summary>
		/// Constructor
		/// </summary>
		public GDataSource()
		{
			SetOwner(new ChangeJournal(this));
			// The subscription holds a reference to this source until Dispose unsubscribes it.
			EventBus.Subscribe(NotificationKind.DefaultComparerChanged, this, null, new EventHandler<ChangeArgs>(OnComparerChanged), 0);
		}

		#endregion
		#region Virtual Methods necessary for overriding ------------------

		/// <summary>
		/// Applies the configuration of a document.
		/// </summary>
		public abstract bool SetConfig(ContentDocument document);

		/// <summary>
		/// True if the source is available.
		/// </summary>
		public abstract bool IsAvailable();

		/// <summary>
		/// True if the source is ready.
		/// </summary>
		public abstract bool IsReady();

		/// <summary>
		/// Resets the contents of the data-source.
		/// </summary>
		public abstract void Reset();

		/// <summary>
		/// Stores temporary attributes at a record.
		/// </summary>
		/// <param name="recordIndex">Index of the record.</param>
		/// <param name="tempAttrs">Temporary attributes to set at the record.</param>
		/// <param name="groupWithPrev">Grouping with the previous record, or null if it doesn't matter.</param>
		public abstract void SetTemporaryAttributes(StorageIndex recordIndex, DataObjectTemporaryAttributes tempAttrs, bool? groupWithPrev);

		#endregion
		#region Implementing auxiliary function for getting and setting members

		/// <summary>
		/// Extra information of the source.
		/// </summary>
		public PointImportBatch GetExtraInfo()
		{
			return _mExtraInfo;
		}

		public void SetExtraInfo(PointImportBatch value)
		{
			_mExtraInfo = value;
		}

		/// <summary>
		/// The contents format of the data source.
		/// </summary>
		public DataContentsTypes GetContentsType()
		{
			return _mDataContentsType;
		}

		public void SetContentsType(DataContentsTypes value)
		{
			_mDataContentsType = value;
		}

		/// <summary>
		/// The precisions of this source.
		/// </summary>
		public PrecisionInfo GetPrecision()
		{
			return _mPrecisionInfo;
		}

		public void SetPrecision(PrecisionInfo value)
		{
			_mPrecisionInfo = value;
		}

		/// <summary>
		/// True for unsaved changes.
		/// </summary>
		public virtual bool IsDirty()
		{
			return _mModified;
		}

		public virtual void SetDirty(bool value)
		{
			_mModified = value;
		}

		public virtual bool IsLocked()
		{
			return mIsLocked;
		}

		public virtual void SetLocked(bool value)
		{
			mIsLocked = value;
		}

		public virtual bool IsReadOnly()
		{
			return false;
		}

		public virtual bool IsTemporary()
		{
			return false;
		}

		public virtual bool IsExternal()
		{
			return false;
		}

		public bool IsChanged()
		{
			return mIsChanged;
		}

		public void SetChanged(bool value)
		{
			mIsChanged = value;
		}

		public bool IsLoaded()
		{
			return mIsLoaded;
		}

		public void SetLoaded(bool value)
		{
			mIsLoaded = value;
		}

		public virtual bool IsPending()
		{
			return false;
		}

		public bool IsFrozen()
		{
			return mIsFrozen;
		}

		public void SetFrozen(bool value)
		{
			mIsFrozen = value;
		}

		/// <summary>
		/// the last modification time.
		/// </summary>
		public DateTime GetLastModified()
		{
			return _mLastSaved;
		}

		public void SetLastModified(DateTime value)
		{
			_mLastSaved = value;
		}

		/// <summary>
		/// the DataSource indexes
		/// </summary>
		public DataSourceIndexes GetIndexes()
		{
			return _mDataSourceIndexes;
		}

		public void SetIndexes(DataSourceIndexes value)
		{
			_mDataSourceIndexes = value;
		}

		/// <summary>
		/// the change notifier
		/// </summary>
		protected ChangeNotifier GetChangeNotifier()
		{
			// Created on demand because the field is not serialized and is null after
			// deserialization.
			if (_mChangeBuffer == null)
			{
				_mChangeBuffer = new ChangeNotifier();
			}
			return _mChangeBuffer;
		}

		/// <summary>
		/// True if the source may be modified.
		/// </summary>
		public bool CanModify()
		{
			if (IsFrozen())
			{
				return false;
			}
			if (IsUnnamed())
			{
				return false;
			}
			return true;
		}

		public IEntityDescriptor GetChecker()
		{
			return _mChecker;
		}

		public void SetChecker(IEntityDescriptor value)
		{
			_mChecker = value;
		}

		public bool HasActiveChecker()
		{
			return GetChecker() != null && GetChecker().HasProjectPoint();
		}

		public int GetOrdinal()
		{
			return _mOrdinal;
		}

		public void SetOrdinal(int value)
		{
			_mOrdinal = value;
		}

		/// <summary>
		/// the change journal
		/// </summary>
		public ChangeJournal GetOwner()
		{
			return _mJournal;
		}

		public void SetOwner(ChangeJournal value)
		{
			_mJournal = value;
		}

		/// <summary>
		/// Is this the main data source?
		/// </summary>
		public bool IsMainSource()
		{
			return this == AppHost.GetMessageHub().GetCurrentDataSource();
		}

		/// <summary>
		/// Is this a ListClass data source?
		/// </summary>
		public bool HasListContents()
		{
			// True if any list flag is set, so mixed contents count as well. The Is...Only checks
			// below require an exact match.
			return (GetContentsType() & DataContentsTypes.ListClass) != 0;
		}

		#region predefined formats

		/// <summary>
		/// The predefined formats are created once on first use and shared by all sources.
		/// </summary>
		public static ExporterCatalog GetUnknownFormat()
		{
			if (mUnknownFormat == null)
			{
				mUnknownFormat = new ExporterCatalog(DataContentsTypes.Unknown, ColumnFlags.Number);
			}
			return mUnknownFormat;
		}

		public static ExporterCatalog GetCoordinatesFormat()
		{
			if (mCoordinatesFormat == null)
			{
				mCoordinatesFormat = new ExporterCatalog(DataContentsTypes.Coords, ColumnFlags.Number | ColumnFlags.Coordinates);
			}
			return mCoordinatesFormat;
		}

		public static ExporterCatalog GetCoordinatesShortFormat()
		{
			if (mCoordinatesShortFormat == null)
			{
				mCoordinatesShortFormat = new ExporterCatalog(DataContentsTypes.Coords, ColumnFlags.Coordinates);
			}
			return mCoordinatesShortFormat;
		}

		public static ExporterCatalog GetPolarFormat()
		{
			if (mPolarFormat == null)
			{
				mPolarFormat = new ExporterCatalog(DataContentsTypes.Polar, ColumnFlags.Coordinates | ColumnFlags.Measurement);
			}
			return mPolarFormat;
		}

		public static ExporterCatalog GetLevellingFormat()
		{
			if (mLevellingFormat == null)
			{
				mLevellingFormat = new ExporterCatalog(DataContentsTypes.Levelling, ColumnFlags.Coordinates);
			}
			return mLevellingFormat;
		}

		public static ExporterCatalog GetWildcardFormat()
		{
			if (mWildcardFormat == null)
			{
				mWildcardFormat = new ExporterCatalog(DataContentsTypes.Unknown, ColumnFlags.All);
			}
			return mWildcardFormat;
		}
		#endregion

		/// <summary>
		/// Is this unnamed?
		/// </summary>
		public bool IsUnnamed()
		{
			return _isUnnamed;
		}

		public void SetUnnamed(bool value)
		{
			_isUnnamed = value;
			// A number is assigned only on the first switch to unnamed. Toggling back and forth
			// keeps the same number.
			if (value && UnnamedNo <= 0)
			{
				UnnamedNo = _mUnnamedNoCount++;
			}
		}

		/// <summary>
		/// get the metadata attributes
		/// </summary>
		public AttributeCatalog GetGeometryNames()
		{
			// Created on demand because the field is not serialized. A deserialized source starts
			// with an empty catalog.
			if (_mMetadataSet == null)
			{
				_mMetadataSet = new AttributeCatalog();
			}
			return _mMetadataSet;
		}

		/// <summary>
		/// Set the metadata attributes
		/// </summary>
		/// <param name="value">the new metadata attribute-set.</param>
		public void SetGeometryNames(AttributeCatalog value)
		{
			_mMetadataSet = value;
		}

		/// <summary>
		/// To access the geometries directly.
		/// </summary>
		public DataSourceGeometries GetGeometries()
		{
			return _mGeometries;
		}

		/// <summary>
		/// Has this source a given geometry?
		/// </summary>
		/// <param name="index">The index of the geometry to look for.</param>
		public bool HasGeometry(int index)
		{
			return GetGeometries()[index] != null;
		}

		/// <summary>
		/// Index of the last geometry loaded.
		/// </summary>
		public int GetActiveSourceIndex()
		{
			return _activeGeometrySourceIndex;
		}

		public void SetActiveSourceIndex(int value)
		{
			_activeGeometrySourceIndex = value;
		}

		/// <summary>
		/// Index of the currently visible geometry.
		/// </summary>
		public int GetActiveDestinationIndex()
		{
			return _activeGeometryDestinationIndex;
		}

		public void SetActiveDestinationIndex(int value)
		{
			_activeGeometryDestinationIndex = value;
		}

		/// <summary>
		/// get the metadata value of a given kind
		/// </summary>
		/// <param name="kind">metadata kind.</param>
		/// <returns>the value of the given kind.</returns>
		public string this[AttributeCatalog.AttributeKind kind]
		{
			get
			{
				// Returns null when no attribute of that kind exists.
				return GetGeometryNames().GetItems().FirstOrDefault(l => l.GetKind() == kind)?.GetLabel();
			}
		}

		/// <summary>
		/// Is this source a Coordinate-source?
		/// </summary>
		public bool IsCoordinates()
		{
			return GetContentsType() == DataContentsTypes.Coords;
		}

		/// <summary>
		/// Is this a ListClass data source?
		/// </summary>
		public bool IsListContents()
		{
			return (GetContentsType() & DataContentsTypes.ListClass) != 0;
		}

		public bool IsCoordinatesOnly()
		{
			return GetContentsType() == DataContentsTypes.Coords;
		}

		/// <summary>
		/// Is this a MeasClass data source?
		/// </summary>
		public bool IsMeasContents()
		{
			return (GetContentsType() & DataContentsTypes.MeasClass) != 0;
		}

		/// <summary>
		/// Is this clearly polar?
		/// </summary>
		public bool IsPolar()
		{
			return GetContentsType() == DataContentsTypes.Polar;
		}

		public bool IsPolarOnly()
		{
			return IsPolar();
		}

		/// <summary>
		/// Is this clearly orthogonal?
		/// </summary>
		public bool IsOrthogonal()
		{
			return GetContentsType() == DataContentsTypes.Orthogonal;
		}

		public bool IsOrthogonalOnly()
		{
			return IsOrthogonal();
		}

		/// <summary>
		/// Is this clearly with Levelling?
		/// </summary>
		public bool IsLevelling()
		{
			return GetContentsType() == DataContentsTypes.Levelling;
		}

		public bool IsLevellingOnly()
		{
			return IsLevelling();
		}

		/// <summary>
		/// Is this any measurement class?
		/// </summary>
		public bool IsPolarOrOrthogonalOrLevelling()
		{
			// Each part needs an exact contents type, so a source combining measurement kinds
			// returns false here.
			return IsPolarOnly() || IsOrthogonalOnly() || IsLevellingOnly();
		}

		/// <summary>
		/// Is this a report?
		/// </summary>
		public bool IsReport()
		{
			return GetContentsType() == DataContentsTypes.Report;
		}

		private bool HasPointContents()
		{
			return IsCoordinates() || IsPolarOrOrthogonalOrLevelling();
		}

		/// <summary>
		/// The identifying name of this source.
		/// </summary>
		public GPathName GetPath()
		{
			if (_pathName == null)
			{
				_pathName = new GPathName(string.Empty);
			}
			return _pathName;
		}

		/// <summary>
		/// Set the identifying name.
		/// </summary>
		/// <param name="value">The name.</param>
		public void SetPathName(GPathName value)
		{
			_pathName = value;
			// broadcast that we've changed
			EventBus.Raise(NotificationKind.DataSourceChanged, this);
		}

		public string GetPathString()
		{
			return GetPath().GetPrettyName();
		}

		/// <summary>
		/// Number of selected points in this source
		/// </summary>
		public int GetSelectionCount()
		{
			return mSelectedCount;
		}

		public void SetSelectionCount(int value)
		{
			mSelectedCount = value;
		}

		/// <summary>
		/// are there points in this DataSource currently selected?
		/// </summary>
		public bool HasSelection()
		{
			return CountItems(DataScope.Selected) > 0;
		}

		/// <summary>
		/// True if all elements are selected.
		/// </summary>
		public bool IsAllSelected()
		{
			return HasSelection() && CountItems(DataScope.Selected) == CountItems(DataScope.All);
		}

		public static IResolverFactory GetDefaultSettings()
		{
			if (activeDicts == null)
			{
				activeDicts = AppHost.GetSession();
			}
			return activeDicts;
		}

		public static void SetDefaultSettings(IResolverFactory value)
		{
			activeDicts = value;
		}

		/// <summary>
		/// The engine accessing the data
		/// </summary>
		public IDataSourceAccess GetEngine()
		{
			return mSupplySource;
		}

		public void SetEngine(IDataSourceAccess value)
		{
			mSupplySource = value;
		}

		/// <summary>
		/// The attached items
		/// </summary>
		public List<IDataSourceAccessor> GetItems()
		{
			// Created on demand because the list is not serialized. Attached items do not survive
			// serialization.
			if (mInputs == null)
			{
				mInputs = new List<IDataSourceAccessor>();
			}
			return mInputs;
		}

		/// <summary>
		/// Additional fields
		/// </summary>
		public DataTypeFilter GetContentsDescriptor()
		{
			if (mAdditionalFields == null)
			{
				// The default descriptor is built from the contents type at first access. Changing
				// the contents type later does not rebuild it.
				mAdditionalFields = new DataTypeFilter(GetContentsType());
			}
			return mAdditionalFields;
		}

		public void SetContentsDescriptor(DataTypeFilter value)
		{
			mAdditionalFields = value;
		}

		/// <summary>
		/// Default ordering
		/// </summary>
		public static DataComparer GetDefaultComparer()
		{
			if (mDescriptionOrdering == null)
			{
				mDescriptionOrdering = new DataComparer(new OrderingKey(DataType.NumPrefix, ComparerSettings.None));
			}
			return mDescriptionOrdering;
		}

		public static void SetDefaultComparer(DataComparer value)
		{
			mDescriptionOrdering = value;
		}

		/// <summary>
		/// Ordering of the objects
		/// </summary>
		public BaseComparer GetObjectComparer()
		{
			// Without a comparer of its own, the source follows the shared default. A later change
			// to the default then applies to it as well.
			if (_objectComparer == null)
			{
				return GetDefaultComparer();
			}
			return _objectComparer;
		}

		public void SetObjectComparer(BaseComparer value)
		{
			// Null is ignored and logged, and the current comparer is kept.
			if (value == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405692394));
				return;
			}
			_objectComparer = value;
		}

		public bool HasSortedComparer()
		{
			return GetObjectComparer().IsOrderedById();
		}

		/// <summary>
		/// Gets the first attached item.
		/// </summary>
		public IDataSourceAccessor FirstItem
		{
			get
			{
				if (GetItems().Count > 0)
				{
					return GetItems()[0];
				}
				return null;
			}
		}

		/// <summary>
		/// User's visible name of the source.
		/// </summary>
		public string GetName()
		{
			if (IsUnnamed())
			{
				return LocalizedStrings3.GetText57() + CacheDecoder.LookupString(1405707080) + UnnamedNo.ToString();
			}
			return GetPath().GetPrettyName();
		}

		public string GetDisplayName()
		{
			return GetName();
		}

		public void Dispose()
		{
			if (mSupplySource != null)
			{
				mSupplySource.Dispose();
			}
			// Disposing also detaches the source from the event bus. Without this, subscriptions
			// made in the constructor keep it reachable.
			EventBus.Unsubscribe(this);
		}

		#endregion
		#region Nonvirtual methods, which have common functionality

		/// <summary>
		/// Get the name for a geometry.
		/// </summary>
		/// <param name="index">The geometry index.</param>
		/// <returns>The geometry name.</returns>
		public string GetGeometryName(int index)
		{
			var name = string.Empty;

			// An out-of-range index yields an empty string instead of throwing.
			if (index >= 0 && index < GetGeometries().GetCount())
			{
				name = GetGeometries()[index].GetName();
			}
			return name;
		}

		/// <summary>
		/// Set the name of a given geometry.
		/// </summary>
		/// <param name="index">The geometry index.</param>
		/// <param name="newName">The geometry's new name.</param>
		public void SetGeometryName(int index, string newName)
		{
			GeometryInfo geom = GetGeometries()[index];
			if (geom != null)
			{
				geom.SetName(newName);
			}

			// put the name in the metadata attributes, if appropriate.
			if (index == 0)
			{
				GetGeometryNames()[AttributeCatalog.AttributeKind.PrimaryGeometryName] = newName;
			}
			if (index == 1)
			{
				GetGeometryNames()[AttributeCatalog.AttributeKind.SecondaryGeometryName] = newName;
			}
		}

		/// <summary>
		/// Does this data source have anything of a given type in its contents class?
		/// </summary>
		/// <param name="test">The type to look for.</param>
		public bool HasContents(DataContentsTypes test)
		{
			return (GetContentsType() & test) != 0;
		}

		public override int GetHashCode()
		{
			return GetPath().GetHashCode();
		}

		public string GetName2()
		{
			string name;
			if (!GPathCommonBase.IsSet(GetPath()))
			{
				name = CacheDecoder.LookupString(1405709008);
			}
			else
			{
				name = GetPath().GetPrettyName();
			}
			return string.Format(CacheDecoder.LookupString(1405692352), name, GetType());
		}

		public override string ToString()
		{
			if (!GPathCommonBase.IsSet(GetPath()))
			{
				return CacheDecoder.LookupString(1405709008);
			}
			return GetPath().GetPrettyName();
		}

		public IScope BeginTransaction(IFileLocator locator)
		{
			return GetEngine().GetObjectRef(locator);
		}

		public virtual ContentDocument CreateContext(PluginLoader.LoadMode mode)
		{
			Logger.LogObject(this);
			return null;
		}

		public void ForEachItem(Action<IDataSourceAccessor> action)
		{
			foreach (IDataSourceAccessor item in GetItems())
			{
				action(item);
			}
		}

		/// <summary>
		/// Assigns a new unique id to an object.
		/// </summary>
		public void AssignId(GDataObject item)
		{
			// The object takes the current id and the counter advances. Ids in one source start at
			// 1 and are not reused.
			item.SetUniqueId(nextId);
			nextId = nextId.Next();
		}

		public virtual void RefreshItems(StorageIndex index)
		{
			foreach (IDataSourceAccessor item in GetItems())
			{
				item.SetStorageIndex(index);
			}
		}

		public virtual void RefreshItems(GDataObject item)
		{
			RefreshItems(item.GetStorageIndex());
		}

		public bool IsWritable(GDataObject item)
		{
			if (!HasActiveChecker())
			{
				return false;
			}
			if (item == null)
			{
				return false;
			}
			return item.GetDbId().IsValid();
		}

		public virtual void OnComparerChanged(object sender, ChangeArgs args)
		{
			// A sender that is not a DataComparer becomes null here, so the current comparer is
			// kept.
			ApplyComparer(sender as DataComparer);
			OnChanged();
		}

		/// <summary>
		/// Takes a new ordering for the source; sources that keep their own order override it.
		/// </summary>
		protected virtual void ApplyComparer(IDataComparer comparer)
		{
			SetObjectComparer(comparer as BaseComparer);
		}

		public bool HasContentsFlag(DataContentsTypes test)
		{
			return (GetContentsType() & test) != 0;
		}

		public void SetContentsDescriptorIfIdle(DataTypeFilter filter)
		{
			if (!IsFrozen())
			{
				SetContentsDescriptor(new DataTypeFilter(filter));
				GetEngine().TryApplyFilter(this, filter, GetGeometryNames());
			}
		}

		/// <summary>
		/// Compares two data sources.
		/// </summary>
		/// <param name="source">The other source</param>
		public int CompareTo(GDataSource source)
		{
			// Named sources compare by path only. The result is 0 for the same path and 1
			// otherwise, so it gives no ordering between named sources.
			if (GPathCommonBase.IsSet(GetPath()))
			{
				if (GetPath() == source.GetPath())
					return 0;

				return 1;
			}

			// Between unnamed sources, the higher number compares as smaller, so newer unnamed
			// sources sort first.
			if (UnnamedNo > source.UnnamedNo)
			{
				return -1;
			}
			if (UnnamedNo < source.UnnamedNo)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Equal tests.
		/// </summary>
		/// <param name="source">The object to test.</param>
		public bool IsSameOrder(GDataSource source)
		{
			return CompareTo(source) == 0;
		}

		public virtual int GetKind()
		{
			Logger.LogObject(this);
			return 0;
		}

		/// <summary>
		/// Tests whether the DataSource is modifiable
		/// </summary>
		/// <returns>True if ok</returns>
		public bool CheckNotBusy()
		{
			if (IsFrozen())
			{
				AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString138(), null, null, MessageOptions.None);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checks whether adding the given number of elements exceeds the allowed count.
		/// </summary>
		/// <param name="adding">The number of elements to add.</param>
		/// <returns>True if the limit is exceeded.</returns>
		public bool CheckLimit(int adding)
		{
			if (!DeviceSettings.GetIsEnabled())
			{
				return false;
			}
			if (!IsListContents())
			{
				return false;
			}
			// The limit applies only when the device setting is enabled and the source holds list
			// contents. For example, with 99 records, adding 2 is refused because 99 + 2 > 100.
			if (CountItems(DataScope.All) + adding > 100)
			{
				AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString107(), null, null, MessageOptions.None);
				return true;
			}
			return false;
		}

		public StorageIndex InsertObject(GDataObject item, IScope scope, StorageIndex index, SourceKind kind)
		{
			if (!CheckNotBusy())
			{
				return StorageIndex.Invalid;
			}

			if (CheckLimit(1))
			{
				return StorageIndex.Invalid;
			}

			// The index is limited to the record count before the station lookup and the insert,
			// so both work on a position that exists. An index equal to the count means appending.
			ClampIndex(ref index);

			AttachStation(item, index);

			StorageIndex storageIndex = InsertAtCore(item, scope, index, kind, null);

			// inform views that the Source contents has changed
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);

			return storageIndex;
		}

		public StorageIndex InsertObjects(List<GDataObject> items, StorageIndex index, SourceKind kind)
		{
			if (!CheckNotBusy())
			{
				return StorageIndex.Invalid;
			}

			if (CheckLimit(items.Count))
			{
				return StorageIndex.Invalid;
			}

			ClampIndex(ref index);

			StorageIndex storageIndex = InsertObjectsCore(items, index, kind, null);

			// inform views that the Source contents has changed
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);

			return storageIndex;
		}

		public virtual bool ValidateStorageSize(GDataObject objectToValidate, StorageIndex index)
		{
			Logger.LogObject(this);
			return false;
		}

		public bool AddObject(GDataObject item, IScope scope, SourceKind kind, CoordinateContext context)
		{
			item.SetGeometry(this);
			return AddObjectInternal(item, scope, kind, context).IsValid();
		}

		public StorageIndex AddObjectInternal(GDataObject item, IScope scope, SourceKind kind, CoordinateContext context)
		{
			if (CheckLimit(1))
			{
				if (context != null)
				{
					context.GetBinding().SetEnabled(true);
				}
				return StorageIndex.Invalid;
			}
			return InsertCore(item, scope, kind, context);
		}

		protected virtual StorageIndex InsertCore(GDataObject item, IScope scope, SourceKind kind, CoordinateContext context)
		{
			Logger.LogObject(this);
			return StorageIndex.Invalid;
		}

		public virtual StorageIndex InsertAtCore(GDataObject item, IScope scope, StorageIndex index, SourceKind kind, CoordinateContext context)
		{
			Logger.LogObject(this);
			return StorageIndex.Invalid;
		}

		public virtual StorageIndex InsertObjectsCore(List<GDataObject> items, StorageIndex index, SourceKind kind, KeyBinding2 binding)
		{
			Logger.LogObject(this);
			return StorageIndex.Invalid;
		}

		protected virtual bool RemoveCore(StorageIndex index)
		{
			Logger.LogObject(this);
			return false;
		}

		public virtual StorageIndex ReplaceCore(GDataObject item, StorageIndex index)
		{
			Logger.LogObject(this);
			return StorageIndex.Invalid;
		}

		protected virtual bool UpdateCore(GDataObject item, IPointData previous, IScope scope, StoreOptions options)
		{
			Logger.LogObject(this);
			return false;
		}

		/// <summary>
		/// Imports the contents of a file into this source.
		/// </summary>
		public bool Execute(FileHandle file, AccessorOptions options)
		{
			// The source is emptied before the engine check, so a failed or skipped import leaves
			// it reset rather than holding the old contents.
			Reset();
			Stopwatch stopWatch;
			DocumentState state;
			// do we have a known engine?
			if (GetEngine() != null)
			{
				stopWatch = new Stopwatch();
				stopWatch.Start();
				state = new DocumentState();
				state.SetPendingEdit(options);
				try
				{
					using (var execution = new ExecutionScope())
					{
						using (var transaction = new TransactionScope(state.GetProgress()))
						{
							if (GetEngine().TryImport(this, state, options, file, Conversion.ImportMode.Normal))
							{
								stopWatch.Stop();
								// Checked again after import with 0 added. A file loaded past the
								// limit is rejected here even though the import itself succeeded.
								if (CheckLimit(0))
								{
									return false;
								}
								OnChanged();
								return true;
							}
						}
					}
				}
				catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
				{
					Logger.Log(LocalizedStrings.ResourceString129(), ex, Logger.LogOptions.None);
				}
			}
			return false;
		}

		public virtual IPointData CreateCursorObject(StorageIndex index, GDataSourceCursor cursor = null)
		{
			Logger.LogObject(this);
			return null;
		}

		public virtual IKeyedItem GetBlob(StorageIndex index)
		{
			Logger.LogObject(this);
			return null;
		}

		/// <summary>
		/// Updates a record in the source.
		/// </summary>
		public bool Update(GDataObject item, IScope scope, NotifyMode mode, StoreOptions options)
		{
			if (item == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405692368), this, null, Logger.LogOptions.None);
				return false;
			}
			OnObjectAttached(item);
			StorageIndex index = item.GetStorageIndex();
			if (!index.IsBelow(CountItems(DataScope.All)))
			{
				Logger.Log(CacheDecoder.LookupString(1405692171), this, null, Logger.LogOptions.None);
				return false;
			}
			GDataObject previous = null;
			// Only records already known to the engine can be updated. The previous state is read
			// through a cursor so the journal can store both the before and after versions.
			if (item.GetEngineId().IsValid())
			{
				var cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
				if (cursor.SetPosition(item.GetStorageIndex()))
				{
					previous = (GDataObject)cursor.GetItem();
					if (previous.IsLocked() && (options & StoreOptions.IgnoreLock) == 0)
					{
						ItemUpdater.ReportLocked(ErrorIds.PointLocked(), item.PntId());
						// A locked record is reported and true is returned without updating.
						// Callers therefore cannot tell this case from a successful update by the
						// result.
						return true;
					}
					// The journal entry is written before UpdateCore changes the storage, while
					// the previous version is still readable.
					if ((options & StoreOptions.NoJournal) == 0)
					{
						GetOwner().Record(PointChangeKind.PntModify, previous, item);
					}
				}
			}
			else
			{
				Logger.Log(CacheDecoder.LookupString(1405692281));
				return false;
			}
			bool updated = UpdateCore(item, previous, scope, options);
			if (updated)
			{
				NotifyByMode(mode);
				return updated;
			}
			Logger.Log(CacheDecoder.LookupString(1405692075), item, null, Logger.LogOptions.None);
			return updated;
		}

		/// <summary>
		/// Marks a record as deleted and removes it from the storage.
		/// </summary>
		public bool Delete(GDataObject item, StorageIndex index, ReportContext report, IScope scope)
		{
			if (item == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405692049));
				return false;
			}
			if (!CheckNotBusy())
			{
				return false;
			}
			if (!item.GetEngineId().IsValid())
			{
				Logger.Log(CacheDecoder.LookupString(1405692109));
				return false;
			}
			// The Deleted attribute is stored through the engine first. If storing fails, the
			// record stays in place, so storage and engine stay consistent.
			item.AddAttribute(DataObjectAttributes.Deleted);
			if (!Store(item, scope, StoreOptions.None))
			{
				return false;
			}
			// The return value of RemoveCore is not checked. The source is marked changed and
			// unchecked either way.
			RemoveCore(index);
			SetChanged(true);
			SetStatus(CheckStatus.Unchecked);
			return true;
		}

		/// <summary>
		/// Restores a deleted record.
		/// </summary>
		public bool Restore(GDataObject item, StorageIndex index, IScope scope)
		{
			if (item == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405691938));
				return false;
			}
			if (!CheckNotBusy())
			{
				return false;
			}
			// The typed item is fetched first, so the engine id check and the store work on the
			// concrete record type.
			item = item.GetTypedItem();
			if (!item.GetEngineId().IsValid())
			{
				Logger.Log(CacheDecoder.LookupString(1405691928));
				return false;
			}
			item.SetAttribute(DataObjectAttributes.Deleted, false);
			if (!Store(item, scope, StoreOptions.None))
			{
				return false;
			}
			// The re-inserted record may land at a different position, so the item is given the
			// index that ReplaceCore returns.
			StorageIndex newIndex = ReplaceCore(item, index);
			item.SetStorageLocation(newIndex);
			SetChanged(true);
			SetStatus(CheckStatus.Unchecked);
			return true;
		}

		/// <summary>
		/// Deletes the record at the given index.
		/// </summary>
		public bool DeleteAt(StorageIndex index, IScope scope, NotifyMode mode, DeleteOptions options)
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			var cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			if (!cursor.SetPosition(index))
			{
				return false;
			}
			// Locked records are refused unless IgnoreLock is passed. The lock is tested on the
			// stored record, not on a copy.
			if ((options & DeleteOptions.IgnoreLock) == 0 && cursor.GetItem().HasAttribute(DataObjectAttributes.Locked))
			{
				ItemUpdater.ReportLocked(ErrorIds.PointLockedForDelete(), cursor.GetItem().GetId());
				return false;
			}
			GDataObject item = cursor.FetchItem().GetTypedItem();
			if (item == null)
			{
				return false;
			}
			// The journal entry is written before the delete and uses the same item as before and
			// after. Its result is passed through to Delete.
			ReportContext report = GetOwner().Record(PointChangeKind.PntDelete, item, item);
			if (!Delete(item, index, report, scope))
			{
				return false;
			}
			if (ShouldNotify(mode))
			{
				NotifyContentsChanged();
			}
			return true;
		}

		/// <summary>
		/// Deletes all records having the given attributes.
		/// </summary>
		public bool ClearAttributes(DataObjectAttributes attributes)
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			using (IScope scope = BeginTransaction(null))
			{
				var cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
				while (cursor.SkipForward())
				{
					// A successful delete shifts later records down by one. The cursor steps back,
					// so the next SkipForward lands on the record that moved into the freed slot
					// instead of skipping it.
					if (cursor.FetchItem().HasAttribute(attributes) && cursor.Delete(scope, NotifyMode.Deferred, DeleteOptions.None))
					{
						cursor.SetPosition(cursor.GetCursorIndex().Previous());
					}
				}
				// Notifications are deferred per record, and views get one contents-changed
				// publish after the scope ends.
				scope.Commit();
			}
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
			return true;
		}

		/// <summary>
		/// Deletes all records having the given temporary attributes.
		/// </summary>
		public bool ClearAttributes(DataObjectTemporaryAttributes attributes)
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			using (IScope scope = BeginTransaction(null))
			{
				var cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.FullCursor, null);
				while (cursor.SkipForward())
				{
					cursor.FetchItem();
					// Same step-back after deletion as in the other overload, so that no record is
					// skipped.
					if (cursor.GetItem().HasTemporaryAttribute(attributes) && cursor.Delete(scope, NotifyMode.Deferred, DeleteOptions.None))
					{
						cursor.SetPosition(cursor.GetCursorIndex().Previous());
					}
				}
				scope.Commit();
			}
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
			return true;
		}

		public bool ClearSelection()
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			return ClearAttributes(DataObjectAttributes.Selected);
		}

		/// <summary>
		/// Limits an index to the size of the storage.
		/// </summary>
		/// <param name="index">The expected index at the storage.</param>
		public void ClampIndex(ref StorageIndex index)
		{
			// Only indexes beyond the count are pulled back. An index equal to the count is kept
			// and means appending at the end.
			if (index.GetValue() > CountItems(DataScope.All))
				index = new StorageIndex(CountItems(DataScope.All));
		}

		/// <summary>
		/// Sets the station of a measurement record.
		/// </summary>
		/// <param name="objectToChange">The object to change.</param>
		/// <param name="mapDataIndex">The data-location index.</param>
		public void AttachStation(GDataObject objectToChange, StorageIndex mapDataIndex)
		{
			// Only measurement records carry a station. All other objects are left unchanged.
			GMeasData measDataSetToChange = objectToChange as GMeasData;
			if (measDataSetToChange == null)
				return;
			// A hidden measurement is its own station, so its station id is its own point id.
			if (objectToChange.IsStationPoint())
			{
				measDataSetToChange.SetStationId(measDataSetToChange.PntId());
				return;
			}
			if (!GPntId.IsSet(measDataSetToChange.GetStationId()))
			{
				GDataSourceCursor cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.FullCursor, null);
				// Walks backward from the record just before the insertion point and takes the
				// nearest record flagged Station. If none is found, the station id stays unset.
				cursor.SetPosition(mapDataIndex.Previous());
				while (cursor.HasItem())
				{
					if ((cursor.GetAttributes() & DataObjectAttributes.Station) != 0)
					{
						measDataSetToChange.SetStationId(cursor.GetPointKey().GetPointId());
						return;
					}
					cursor.SkipBackward();
				}
			}
		}

		/// <summary>
		/// the number of elements with given attributes
		/// </summary>
		/// <param name="attr"> attribute combination to be counted</param>
		/// <returns>the count of the searched records.</returns>
		public int CountItems(DataObjectAttributes attr)
		{
			int result = 0;
			GDataSourceCursor crsiter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (crsiter.SkipForward())
			{
				if ((crsiter.GetAttributes() & attr) != 0)
					result++;
			}
			return(result);
		}

		/// <summary>
		/// Finds the station of a measurement.
		/// </summary>
		/// <param name="cur">a cursor pointing to measurements in a source.</param>
		/// <param name="data">The record.</param>
		/// <returns>True on success.</returns>
		public bool FindNearestMeas(GDataSourceCursor cur, GMeasData data)
		{
			if (!IsPolarOrOrthogonalOrLevelling())
			{
				Logger.Log(CacheDecoder.LookupString(1405691981), this, null, Logger.LogOptions.None);
				return false;
			}

			if (cur == null) return false;
			if (data == null) return false;
			GDataSourceCursor src = cur.Clone();
			src.SkipForward();
			while (src.SkipBackward())
			{
				if (src.GetItem().IsStationPoint())
				{
					data.SetStationId(src.GetItem().GetId().GetPointId());
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Asks about unsaved changes before closing.
		/// </summary>
		/// <returns>True if the source may be closed.</returns>
		public bool CanClose()
		{
			// A locked source closes without a prompt. Answering No below sets the lock, so later
			// close requests skip the question.
			if (IsLocked())
				return true;

			if (IsUnnamed() || IsDirty())
			{
				MessageOptions requestFlags = MessageOptions.YesNoCancel;
				// During shutdown with the device setting enabled, Cancel is not offered, so the
				// source cannot block the shutdown.
				if (DeviceSettings.GetIsEnabled() && AppHost.IsShutdownState())
				{
					requestFlags = MessageOptions.YesNo;
				}
				DialogResult btnPressed = AppHost.ShowErrorForDataSource(LogLevel3.Question, MessageResources2.SaveChangesPrompt(), this, null, requestFlags);
				if (btnPressed == DialogResult.Cancel) return false;
				if (btnPressed == DialogResult.No)
				{
					SetLocked(true);
					return true;
				}
				// On Yes, the source may close only if saving succeeds.
				return AppHost.GetMessageHub().TrySaveDataSource(this, null);
			}

			return true;
		}

		/// <summary>
		/// Discards changes against the database.
		/// </summary>
		/// <returns>True if ok.</returns>
		public bool DiscardChanges()
		{
			if (!HasActiveChecker())
				return true;

			if (HasAttribute(DataObjectAttributes.ChangedAgainstDb) && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.DiscardChangesPrompt(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
			{
				return false;
			}

			// Every record loses its database id before the checker is dropped, so no record still
			// points into the database afterwards.
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (crsIter.SkipForward())
			{
				(crsIter.FetchItem() as GDataObject).ClearDbId();
			}
			SetChecker(null);
			// broadcast a final update
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
			return true;
		}

		/// <summary>
		/// get the temporary attributes at a record.
		/// </summary>
		/// <param name="recordIndex">The position of the requested data.</param>
		/// <returns>The attributes of the record.</returns>
		public DataObjectTemporaryAttributes GetTemporaryAttributes2(StorageIndex recordIndex)
		{
			return GetTemporaryAttributes(recordIndex);
		}

		/// <summary>
		/// get the data attributes at a record.
		/// </summary>
		/// <param name="recordIndex">The position of the requested data.</param>
		/// <returns>The attributes of the record.</returns>
		public DataObjectAttributes GetAttributes2(StorageIndex recordIndex)
		{
			return GetAttributes(recordIndex);
		}

		/// <summary>
		/// Set an attribute of a record.
		/// </summary>
		/// <param name="dataSet">The dataset to be changed.</param>
		/// <param name="attribs">The attribute to set.</param>
		/// <param name="isApplyNow"></param>
		public void SetAttributes(GDataObject dataSet, DataObjectAttributes attribs, bool isApplyNow)
		{
			if (dataSet == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405693884));
				return;
			}
			if (CheckNotBusy())
			{
				StorageIndex recordIndex = dataSet.GetStorageIndex();
				SetAttributes(recordIndex, attribs, isApplyNow);
			}
		}

		/// <summary>
		/// Set a temporary attribute of a record.
		/// </summary>
		/// <param name="dataSet">The dataset to be changed.</param>
		/// <param name="attribs">The attribute to set.</param>
		/// <param name="isApplyNow"></param>
		public void SetAttributes(GDataObject dataSet, DataObjectTemporaryAttributes attribs, bool isApplyNow)
		{
			if (dataSet == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405693827));
				return;
			}
			StorageIndex recordIndex = dataSet.GetStorageIndex();
			SetTemporaryAttributes(recordIndex, attribs, isApplyNow);
		}

		/// <summary>
		/// Set an attribute of a record.
		/// </summary>
		/// <param name="recordIndex">The index of the to be changed row.</param>
		/// <param name="attribs">The attribute to set.</param>
		/// <param name="isApplyNow"></param>
		public void SetAttributes2(StorageIndex recordIndex, DataObjectAttributes attribs, bool isApplyNow)
		{
			if (CheckNotBusy())
			{
				SetAttributes(recordIndex, attribs, isApplyNow);
			}
		}

		/// <summary>
		/// Set a temporary attribute of a record.
		/// </summary>
		/// <param name="recordIndex">The index of the to be changed row.</param>
		/// <param name="attribs">The attribute to set.</param>
		/// <param name="isApplyNow"></param>
		public void SetAttributes(StorageIndex recordIndex, DataObjectTemporaryAttributes attribs, bool isApplyNow)
		{
			SetTemporaryAttributes(recordIndex, attribs, isApplyNow);
		}

		/// <summary>
		/// Check a temporary attribute of a record.
		/// </summary>
		/// <param name="recordIndex">The index of the to be examined row.</param>
		/// <param name="attribs">The attribute to check.</param>
		/// <returns>True if set.</returns>
		public bool HasTemporaryAttribute(StorageIndex recordIndex, DataObjectTemporaryAttributes attribs)
		{
			return (GetTemporaryAttributes(recordIndex) & attribs) != 0;
		}

		/// <summary>
		/// Set temporary attributes at the position of a cursor.
		/// </summary>
		/// <param name="cur">The cursor.</param>
		/// <param name="attrib">The attribute to set.</param>
		/// <param name="flags"></param>
		public void SetTemporaryAttributes(GDataSourceCursor cur, DataObjectTemporaryAttributes attrib, bool? flags)
		{
			SetTemporaryAttributes(cur.GetStorageIndex(), attrib, flags);
		}

		/// <summary>
		/// get data attributes of a record.
		/// </summary>
		/// <param name="recordIndex">The record's index.</param>
		/// <returns>The attributes of the record.</returns>
		protected virtual DataObjectAttributes GetAttributes(StorageIndex recordIndex)
		{
			Logger.LogObject(this);
			return DataObjectAttributes.None;
		}

		/// <summary>
		/// get temporary attributes of a record.
		/// </summary>
		/// <param name="recordIndex">The record's index.</param>
		/// <returns>The attributes of the record.</returns>
		protected virtual DataObjectTemporaryAttributes GetTemporaryAttributes(StorageIndex recordIndex)
		{
			return DataObjectTemporaryAttributes.None;
		}

		/// <summary>
		/// Set a data attribute of a record.
		/// </summary>
		/// <param name="recordIndex">The index of the to be changed row.</param>
		/// <param name="attrib">The attribute to set.</param>
		/// <param name="isApplyNow">True if we should apply a value instantly</param>
		protected virtual bool SetAttributes(StorageIndex recordIndex, DataObjectAttributes attrib, bool isApplyNow)
		{
			Logger.LogObject(this);
			return false;
		}

		/// <summary>
		/// Set a temporary attribute of a record.
		/// </summary>
		/// <param name="recordIndex">The index of the to be changed row.</param>
		/// <param name="attrib">The attribute to set.</param>
		/// <param name="isApplyNow"></param>
		protected virtual bool SetTemporaryAttributes(StorageIndex recordIndex, DataObjectTemporaryAttributes attrib, bool isApplyNow)
		{
			Logger.LogObject(this);
			return false;
		}

		/// <summary>
		/// Select, unselect or toggle the given record.
		/// </summary>
		/// <param name="index">The record to select.</param>
		/// <param name="requestFlags">The requested selection state.</param>
		/// <param name="flags">Notification options.</param>
		/// <returns>The select state of the item.</returns>
		public GDataObject.ElementSelectionStates ToggleSelection(StorageIndex index,
			GDataObject.ElementSelectionStates requestFlags, ObjectFlags flags)
		{
			// The selection state is captured before any change. The counter update below compares
			// this old state with the new one, so the count only moves on a real transition.
			bool isSelected = false;
			if ((GetAttributes2(index) & DataObjectAttributes.Selected) != 0)
				isSelected = true;

			if (requestFlags == GDataObject.ElementSelectionStates.Selected)
			{
				if (!isSelected)
				{
					SetAttributes(index, DataObjectAttributes.Selected, true);
				}
			}
			else if (requestFlags == GDataObject.ElementSelectionStates.Unselected)
			{
				if (isSelected)
				{
					SetAttributes(index, DataObjectAttributes.Selected, false);
				}
			}
			else if (requestFlags == GDataObject.ElementSelectionStates.Toggle)
			{
				// For Toggle, the request is rewritten to the state actually applied. The counter
				// logic and the return value then both see Selected or Unselected, never Toggle.
				if (isSelected)
				{
					requestFlags = GDataObject.ElementSelectionStates.Unselected;
					SetAttributes(index, DataObjectAttributes.Selected, false);
				}
				else
				{
					requestFlags = GDataObject.ElementSelectionStates.Selected;
					SetAttributes(index, DataObjectAttributes.Selected, true);
				}
			}
			int count;
			if (!isSelected && requestFlags == GDataObject.ElementSelectionStates.Selected)
			{
				count = GetSelectionCount();
				SetSelectionCount(count + 1);
			}
			else if (isSelected && requestFlags == GDataObject.ElementSelectionStates.Unselected)
			{
				count = GetSelectionCount();
				SetSelectionCount(count - 1);
			}

			// With Quiet, no selection event is published. Bulk callers such as SelectAll pass
			// Quiet and publish once at the end.
			if (!((flags & ObjectFlags.Quiet) == ObjectFlags.Quiet))
			{
				StorageIndexArgs anEvent = new StorageIndexArgs(index);
				EventBus.Raise(NotificationKind.DataSourceSelectionChanged, anEvent, this);
			}

			return requestFlags;
		}

		public bool IsValidIndex(CursorIndex index)
		{
			return index.GetValue() >= 0 && index.GetValue() < CountItems(DataScope.All);
		}

		public CursorIndex ClampCursor(CursorIndex index)
		{
			// Unlike IsValidIndex, this accepts the count itself, which is the position after the
			// last record. Anything outside 0..count becomes the default index.
			if (index.GetValue() >= 0 && index.GetValue() <= CountItems(DataScope.All))
			{
				return index;
			}
			return default(CursorIndex);
		}

		/// <summary>
		/// Selects the elements in the given range.
		/// </summary>
		/// <param name="dataIndex">The first row.</param>
		/// <param name="endElementIndex">The last row.</param>
		/// <param name="selectionFlags">The index translating cursor positions to storage positions.</param>
		/// <param name="requestFlags">The requested selection state.</param>
		public void SelectRange(CursorIndex dataIndex, CursorIndex endElementIndex,
			DataSourceIndex selectionFlags, GDataObject.ElementSelectionStates requestFlags)
		{
			if (CountItems(DataScope.All) <= 0)
				return;
			// Both ends are limited to the last valid row, and the loop runs from the smaller to
			// the larger, so the range may be given in either order. For example, 9 to 3 in a
			// 6-record source selects rows 3 through 5.
			dataIndex = dataIndex.Limit(CountItems(DataScope.All) - 1);
			endElementIndex = endElementIndex.Limit(CountItems(DataScope.All) - 1);
			for (int selectionIndex = Math.Min(dataIndex.GetValue(), endElementIndex.GetValue());
				selectionIndex <= Math.Max(dataIndex.GetValue(), endElementIndex.GetValue());
				selectionIndex++)
			{
				StorageIndex selectedIndex;
				if (selectionFlags != null)
				{
					// Without an index, cursor rows are taken to equal storage rows. With one,
					// each row is translated through it.
					selectedIndex = selectionFlags.FromCursorToStorageIndex(new CursorIndex(selectionIndex));
				}
				else
				{
					selectedIndex = new StorageIndex(selectionIndex);
				}
				ToggleSelection(selectedIndex, requestFlags, ObjectFlags.None);
			}
		}

		/// <summary>
		/// Set the selection state for all elements.
		/// </summary>
		/// <param name="flags">the requested selection state.</param>
		public void SelectAll(GDataObject.ElementSelectionStates flags)
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.FullCursor, null);
			int count = 0;
			// Every record is visited quietly, and the count is set directly from the number
			// visited. That count is only correct for Selected. A single contents-changed publish
			// follows.
			while (crsIter.SkipForward())
			{
				crsIter.Select(flags, ObjectFlags.Quiet);
				count++;
			}
			if (flags == GDataObject.ElementSelectionStates.Selected)
			{
				SetSelectionCount(count);
			}
			else if (flags == GDataObject.ElementSelectionStates.Unselected)
			{
				SetSelectionCount(0);
			}
			// notify all our views that the data has changed.
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
		}

		/// <summary>
		/// Count selected elements in the buffer
		/// </summary>
		public void RecountSelected()
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.FullCursor, null);
			int count = 0;
			while (crsIter.SkipForward())
			{
				if (crsIter.IsSelected())
					count++;
			}
			SetSelectionCount(count);
		}

		/// <summary>
		/// Resets the temporary attributes of all elements.
		/// </summary>
		public void ResetTemporaryAttributes()
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.FullCursor, null);
			while (crsIter.SkipForward())
			{
				SetAttributes(crsIter.GetStorageIndex(), DataObjectTemporaryAttributes.All, false);
			}
		}

		/// <summary>
		/// Test if a row is hidden at a given position.
		/// </summary>
		/// <param name="elementIndex">The index of the element to test.</param>
		/// <returns>True, if it's hidden.</returns>
		public bool IsHidden(int elementIndex)
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			crsIter.SetPosition(new CursorIndex(elementIndex));
			if ((crsIter.GetAttributes() & DataObjectAttributes.Hidden) != 0)
				return true;
			return false;
		}

		/// <summary>
		/// Makes the given view of the source current (the polar, coordinate or height view).
		/// </summary>
		public void ApplyVisibility(ViewMode mode)
		{
			mViewMode = mode;
		}

		public ViewMode GetViewMode()
		{
			return mViewMode;
		}

		/// <summary>
		/// A source is active from its creation; AppHelpers.RemoveSource deactivates it before the
		/// document closes it.
		/// </summary>
		public bool IsActive()
		{
			return mIsActive;
		}

		public void SetActive(bool value)
		{
			mIsActive = value;
		}

		/// <summary>
		/// Shows or hides the records.
		/// </summary>
		/// <param name="action">The visibility action.</param>
		/// <returns>True on success.</returns>
		public bool ApplyVisibility(VisibilityAction action)
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);

			using (IScope scope = BeginTransaction(null))
			{
				while (crsIter.SkipForward())
				{
					// Stations are always shown. Selected records are hidden only for
					// HideSelected, and every other record is hidden unless ShowAll is given.
					GDataObject p = crsIter.FetchItem().GetTypedItem();
					if (action == VisibilityAction.ShowAll || crsIter.GetItem().MatchesFilter(AttributeFilter.Station))
					{
						p.SetAttribute(DataObjectAttributes.Hidden, false);
					}
					else if (crsIter.GetItem().MatchesFilter(AttributeFilter.Selected))
					{
						if (action == VisibilityAction.HideSelected)
						{
							p.SetAttribute(DataObjectAttributes.Hidden, true);
						}
						else
						{
							p.SetAttribute(DataObjectAttributes.Hidden, false);
						}
					}
					else
					{
						p.SetAttribute(DataObjectAttributes.Hidden, true);
					}
					// The first failed update stops the pass. Records already changed keep their
					// new visibility, and true is still returned.
					if (!crsIter.Update(p, scope, NotifyMode.Deferred, StoreOptions.Quiet))
					{
						break;
					}
				}
				scope.Commit();
			}
			crsIter.Close();
			return true;
		}

		/// <summary>
		/// Does any record have the given attributes?
		/// </summary>
		/// <param name="attributes">The attributes to look for.</param>
		public bool HasAttribute(DataObjectAttributes attributes)
		{
			GDataSourceCursor crsIter = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			// When looking for Selected, the cursor skips unselected records, so only selected
			// ones are examined.
			if ((attributes & DataObjectAttributes.Selected) != 0)
			{
				crsIter.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
			}
			while (crsIter.SkipForward())
			{
				if (crsIter.GetItem().HasAttribute(attributes))
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool HasFlag(long flag)
		{
			Logger.LogObject(this);
			return false;
		}

		/// <summary>
		/// Returns the number of specified elements.
		/// </summary>
		/// <param name="type">the scope to count.</param>
		/// <returns>Always 0.</returns>
		public virtual int CountItems(DataScope type)
		{
			Logger.LogObject(this);
			return 0;
		}

		protected virtual void OnMergeType(BaseComparer data) { }

		public virtual void SetValueCore(StorageIndex ordinal, long operation)
		{
			Logger.LogObject(this);
		}

		public void OnChanged()
		{
		}

		/// <summary>
		/// Add an item.
		/// </summary>
		/// <param name="input">The item to add.</param>
		public void AddItem(IDataSourceAccessor input)
		{
			GetItems().Add(input);
		}

		/// <summary>
		/// Remove an item.
		/// </summary>
		/// <param name="input">The item to remove.</param>
		public void RemoveItem(IDataSourceAccessor input)
		{
			GetItems().Remove(input);
		}

		public bool HasItems()
		{
			return GetItems().Count > 0;
		}

		public void Renumber()
		{
			if (GetItems().Count == 1)
			{
				// A single attached item gets 0, and two or more are numbered 1, 2, 3, and so on.
				GetItems()[0].SetCount(0);
			}
			else if (GetItems().Count > 1)
			{
				for (int i = 0; i < GetItems().Count; i++)
				{
					GetItems()[i].SetCount(i + 1);
				}
			}
			EventBus.Raise(NotificationKind.DataSourceChanged, this);
		}

		public virtual void OnObjectAttached(GDataObject data)
		{
		}

		/// <summary>
		/// Notify all views that the contents changed.
		/// </summary>
		public void NotifyContentsChanged()
		{
			EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
		}

		protected void NotifyByMode(NotifyMode mode)
		{
			// Deferred mode publishes nothing. Callers using it publish once after the batch.
			if (mode == NotifyMode.Immediate || mode == NotifyMode.Final)
			{
				NotifyContentsChanged();
			}
		}

		public bool Save()
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			return GetEngine().TryRemoveSelection(this, null);
		}

		/// <summary>
		/// Converts the source into the format of a view context.
		/// </summary>
		public bool LoadFrom(ViewContext context, IDataSourceAccessor accessor)
		{
			// The target engine type comes from the view's format. Without a plain view or an
			// accessor type, the current engine's type is used.
			Type accessorType = null;
			ContentDocument document = context.GetLayout();
			if (document.ToPlainView() != null)
			{
				accessorType = document.ToPlainView().GetFormat().GetAccessorType();
			}
			if (accessorType == null)
			{
				accessorType = GetEngine().GetType();
			}
			document.SetHandler(new ProgressDialog(MessageResources2.ConvertingTitle(), GetPath().GetPrettyName()));
			using (var transaction = new TransactionScope(document.GetHandler()))
			{
				document.GetHandler().SetStatusKind(StatusTypes.StatusKind.Generic);
				IDataSourceAccess engine = Activator.CreateInstance(accessorType) as IDataSourceAccess;
				// Conversion runs before anything is swapped. On failure, the source keeps its
				// engine, path and contents.
				if (!engine.TryTransform(this, context, Conversion.TransferMode.Convert))
				{
					return false;
				}
				GetEngine().IsOpen();
				// Order matters: the new engine and path are set before Execute, so the reload
				// reads the converted file through the new engine. The source is then named and
				// clean.
				SetEngine(engine);
				SetPathName(document.GetPath());
				Execute(new FileHandle(document.GetPath()), null);
				SetUnnamed(false);
				SetDirty(false);
				EventBus.Raise(NotificationKind.DataSourceChanged, this);
				EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
				EventBus.Raise(NotificationKind.DataSourceSaved, this);
				if (document.GetOptions().IsShowRequested())
				{
					document.GetOptions().ShowResult(context.GetOwnerWindow());
				}
			}
			return true;
		}

		/// <summary>
		/// Exports a document.
		/// </summary>
		public bool ReadDocument(ContentDocument document)
		{
			// A negative format index means no export format was chosen, so nothing is exported.
			if (document.GetFormatIndex() < 0)
			{
				Logger.Log(CacheDecoder.LookupString(1405693922));
				return false;
			}
			ExportService exporter = new ExportService(document);
			bool result;
			try
			{
				result = exporter.RunExport(document);
			}
			catch (Exception ex)
			{
				result = false;
				AppHost.ShowErrorForPath(LogLevel3.Error, LocalizedStrings.ResourceString123(), document.GetPath(), ex, MessageOptions.None);
			}
			// A follow-up action runs only after a successful export.
			if (result && document.ToPlainView().GetMode() != Marker.ExportFormat.Ignore)
			{
				PluginRegistry.ProcessFile(document.GetPath(), document.ToPlainView().GetMode());
			}
			return result;
		}

		public bool AllowsEmpty()
		{
			return true;
		}

		protected bool Store(GDataObject item, IScope scope, StoreOptions options)
		{
			return GetEngine().TryWriteObject(item, scope, options);
		}

		protected bool StoreChecked(GDataObject item, IScope scope, StoreOptions options)
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			if (item == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405693889), this, null, Logger.LogOptions.None);
				return false;
			}
			bool result = true;
			// With SkipStore, nothing is written, and true is returned unless a precondition
			// fails.
			if ((options & StoreOptions.SkipStore) == 0)
			{
				result = Store(item, scope, options);
			}
			if (AppState.DisabledFeatures.IsFeatureOne())
			{
				SetStatus(CheckStatus.Unchecked);
			}
			return result;
		}

		public bool ShouldNotify(NotifyMode mode)
		{
			if (mode == NotifyMode.Final || mode == NotifyMode.Immediate)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Assigns the preceding station to the measurements following the given position.
		/// </summary>
		public bool RenumberFrom(CursorIndex index)
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			// For an empty source, nothing is renumbered and false is returned. An index past the
			// end is clamped to the last record.
			GDataSourceCursor cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			if (CountItems(DataScope.All) < 1)
			{
				return false;
			}
			if (index.GetValue() >= CountItems(DataScope.All))
			{
				index = new CursorIndex(CountItems(DataScope.All) - 1);
			}
			cursor.SetPosition(index);
			GPntId stationId = new GPntId();
			bool found = false;
			// Walks backward to the nearest station. If none precedes the index, no measurements
			// are changed and true is still returned.
			while (cursor.SkipBackward())
			{
				if (cursor.GetItem().MatchesFilter(AttributeFilter.Station))
				{
					found = true;
					stationId = cursor.GetItem().GetId().GetPointId();
					break;
				}
			}
			if (found)
			{
				// Every record up to the next station gets that station id. Each record is assumed
				// to be a measurement here, and changes are not journaled.
				while (cursor.SkipForward())
				{
					if (cursor.GetItem().MatchesFilter(AttributeFilter.Station))
					{
						break;
					}
					GMeasData meas = cursor.GetItem() as GMeasData;
					meas.SetStationId(stationId);
					if (!cursor.Update(meas, null, NotifyMode.Deferred, StoreOptions.NoJournal))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Simple test to see if the source has any measurements.
		/// </summary>
		/// <returns>True if ok.</returns>
		public bool HasMeasurements()
		{
			if (!IsPolarOnly())
				return false;

			GDataSourceCursor cur = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (cur.SkipForward())
			{
				GMeasData mds = cur.GetMeasData();
				if (mds != null && mds.IsMeasurement())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Search in the data source for a specific point.
		/// </summary>
		/// <param name="locationRequest">The point to look for.</param>
		private CursorIndex GetCursorIndexFor(GPntId locationRequest)
		{
			DataRequest request = new DataRequest();
			request.SetFlags(DrawFlags.StopAtFirst);
			request.SetKey(locationRequest);
			if (FindMatches(request))
			{
				return request.GetResults()[0].GetCursorIndex();
			}
			return CursorIndex.Invalid;
		}

		/// <summary>
		/// Returns a cursor at the given point.
		/// </summary>
		/// <param name="locationRequest">the point to look for.</param>
		/// <returns>The cursor pointing to the requested position, or null.</returns>
		protected GDataSourceCursor GetCursorFor(GPntId locationRequest)
		{
			CursorIndex index = GetCursorIndexFor(locationRequest);
			if (index.IsValid())
			{
				GDataSourceCursor gDataSourceCursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
				gDataSourceCursor.SetPosition(index);
				return gDataSourceCursor;
			}

			return null;
		}

		/// <summary>
		/// Binary search in a source ordered by id.
		/// </summary>
		/// <param name="searchParams">params for the search</param>
		/// <returns>True if found.</returns>
		public bool BinarySearch(DataRequest searchParams)
		{
			searchParams.Reset();
			// The halving above is only valid when records are ordered by id. Any other ordering
			// is refused rather than searched.
			if (!GetObjectComparer().IsOrderedById())
			{
				Logger.Log(CacheDecoder.LookupString(1405693755));
				return false;
			}

			int total = CountItems(DataScope.All);
			GDataSourceCursor cur = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			int firstElem = 0;
			int steps;
			while (total > 0)
			{
				// Classic halving over the sorted range [firstElem, firstElem + total). For
				// example, with total 7 and firstElem 0, the probe is at 3. If that key is lower
				// than the target, firstElem becomes 4 and total becomes 3. If it is higher, total
				// becomes 3 and firstElem stays 0.
				steps = total >> 1;
				int midIndex = firstElem + steps;
				cur.SetPosition(new CursorIndex(midIndex));
				IKeyedItem pnt = cur.GetPointKey();
				int result = GetObjectComparer().Compare(pnt, searchParams.GetKey());
				if (result < 0)
				{
					// search higher
					if (total > 0)
					{
						firstElem += steps + 1;
					}

					// Drops the probed element and the lower half. With total 7 and steps 3, this
					// leaves 7 - 3 - 1 = 3 elements.
					total = total - steps - 1;
				}
				else if (result > 0)
				{
					// search lower
					total = steps;
				}
				else
				{
					// got it
					if (!searchParams.AddResult(cur))
						return false;
					return searchParams.IsFound();
				}
			}
			// if we get here, we couldn't find anything.
			steps = total >> 1;
			searchParams.SetMatchIndex(StorageIndex.End);
			searchParams.SetAnchor(new StorageIndex(firstElem + steps));
			return false;
		}

		/// <summary>
		/// Search according to the ordering of the source.
		/// </summary>
		/// <param name="searchParams">params for the search</param>
		/// <returns>True if found</returns>
		public bool Search(DataRequest searchParams)
		{
			searchParams.Reset();
			// A source kept in file order has no key order to search by, so the anchor is reported
			// as undefined and nothing is found.
			if (GetObjectComparer().IsFilePosition())
			{
				searchParams.SetAnchor(StorageIndex.Undefined);
				return false;
			}
			if (GetObjectComparer().IsOrderedById())
			{
				return BinarySearch(searchParams);
			}
			GDataSourceCursor cur = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (cur.SkipForward())
			{
				int result;
				if (searchParams.GetRecord() != null)
				{
					IFullPointRecord record = cur.GetFullRecord();
					result = GetObjectComparer().Compare(record, searchParams.GetRecord());
				}
				else
				{
					IKeyedItem pnt = cur.GetPointKey();
					result = GetObjectComparer().Compare(pnt, searchParams.GetKey());
				}
				if (result == 0)
				{
					IFullPointRecord found = cur.GetFullRecord();
					// With SkipUsed set, a matching record already carrying the Used temporary
					// attribute is passed over, and the scan continues to a later equal record.
					if ((searchParams.GetFlags() & DrawFlags.SkipUsed) == 0 || !((GDataObject)found).HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
					{
						searchParams.AddResult(cur);
						searchParams.SetAnchor(cur.GetStorageIndex());
						return true;
					}
				}
				else if (result > 0)
				{
					searchParams.SetAnchor(cur.GetStorageIndex());
					return false;
				}
			}
			searchParams.SetAnchor(StorageIndex.End);
			return searchParams.IsFound();
		}

		/// <summary>
		/// Search for points with the given number.
		/// </summary>
		/// <param name="searchParams">params for the search</param>
		/// <returns>True if found</returns>
		public bool FindMatches(DataRequest searchParams)
		{
			// The mode is chosen in priority order. An explicit complete-search flag wins, then an
			// explicit incomplete-search flag, then the user setting for complete numbers. When
			// none of these applies, the plain number mode is used.
			DataType searchMode = DataType.Unset;
			// select the sort priority
			if (searchMode == DataType.Unset)
			{
				if ((searchParams.GetFlags() & DrawFlags.CompleteSearch) != 0)
				{
					searchMode = DataType.CompleteNum;
				}
				else if ((searchParams.GetFlags() & DrawFlags.IncompleteSearch) != 0)
				{
					searchMode = DataType.Num;
				}
				else if (AppHost.GetUserSettings().GetSearchOptions().PreferCompleteNumbers)
				{
					searchMode = DataType.CompleteNum;
				}
				else
				{
					searchMode = DataType.Num;
				}
			}

			GPntId.IdComparer stationComparer;
			if (searchMode == DataType.CompleteNum)
			{
				stationComparer = GPntId.EqualsComplete;
			}
			else if (searchMode == DataType.Num)
			{
				stationComparer = GPntId.EqualsNumber;
			}
			else
			{
				Logger.Log(CacheDecoder.LookupString(1405693816));
				return false;
			}

			CursorRange range = CursorRange.CreateNumberRange(this, searchParams.GetKey(), searchMode);
			GDataSourceCursor iterator = range.CloneStartAndMoveFirst();
			while (iterator.SkipForward())
			{
				// The range only narrows the scan to candidates for the number. Each candidate is
				// still tested with the chosen comparer below.
				if (!range.IsWithinRange(iterator)) break;
				IKeyedItem pnt = iterator.GetPointKey();

				if (stationComparer(pnt, searchParams.GetKey()) && searchParams.AddResult(iterator)
					&& searchParams.GetResultCount() > 1 && (searchParams.GetFlags() & DrawFlags.StopAtFirst) != 0)
				{
					return true;
				}
			}
			return searchParams.IsFound();
		}

		/// <summary>
		/// Search for measured data with the given station verifying extended criteria.
		/// </summary>
		/// <param name="searchParams">The search request criteria.</param>
		/// <returns>True if ok.</returns>
		public bool FindStationMatches(DataRequest searchParams)
		{
			// Results from any previous use of the request are cleared first, so FindStation and
			// similar callers can reuse a request.
			searchParams.Reset();
			GPntId.IdComparer comparer = GPntId.EqualsComplete;
			// A caller-supplied start cursor lets repeated searches continue after the previous
			// hit instead of restarting at the top.
			GDataSourceCursor cur = searchParams.GetStartCursor() ?? new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (cur.SkipForward())
			{
				if (cur.GetPointKey().Matches(searchParams.GetKey(), comparer))
				{
					GMeasData mds = cur.GetMeasData();
					if (searchParams.GetRequiredAttributes() == DataObjectAttributes.None || mds.HasAttribute(searchParams.GetRequiredAttributes()))
					{
						if ((searchParams.GetFlags() & DrawFlags.SkipUsed) == 0 || !mds.HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
						{
							if (searchParams.AddResult(cur))
								return searchParams.IsFound();
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Search according to the contents type of the source.
		/// </summary>
		/// <param name="searchParams">The search request criteria.</param>
		/// <returns>True if ok.</returns>
		public bool FindMatchesAuto(DataRequest searchParams)
		{
			if (IsCoordinates())
				return FindMatches(searchParams);
			return IsPolarOrOrthogonalOrLevelling() && FindStationMatches(searchParams);
		}

		/// <summary>
		/// Search for a station.
		/// </summary>
		/// <param name="dataToFind">The station to search for.</param>
		/// <returns>A cursor at the station, or null.</returns>
		public GDataSourceCursor FindStation(IKeyedItem dataToFind)
		{
			DataRequest searchData = new DataRequest();
			searchData.SetKey(dataToFind);
			searchData.SetRequiredAttributes(DataObjectAttributes.Station);
			if (FindStationMatches(searchData))
			{
				return searchData.GetResults()[0];
			}
			return null;
		}

		/// <summary>
		/// Search for a point.
		/// </summary>
		/// <param name="dataToFind">The point to search for.</param>
		/// <param name="queryFlags">Search flags.</param>
		/// <returns>The point, or null.</returns>
		public GPoint FindPoint(IKeyedItem dataToFind, DrawFlags queryFlags)
		{
			DataRequest searchData = new DataRequest();
			searchData.SetKey(dataToFind);
			searchData.SetFlags(queryFlags | DrawFlags.StopAtFirst);
			if (FindMatches(searchData))
			{
				return searchData.GetResults()[0].GetFullRecord().GetTypedItem();
			}
			return null;
		}

		/// <summary>
		/// Search a source for a point whose number matches the given text.
		/// </summary>
		/// <param name="sourceTable">The datasource to search.</param>
		/// <param name="nameOfSource">The text to look for.</param>
		/// <param name="sourceIndex">The index to start at.</param>
		/// <param name="direction">The search direction.</param>
		/// <returns>the index of the found element.</returns>
		public StorageIndex FindByName(GDataSource sourceTable,
			string nameOfSource,
			StorageIndex sourceIndex,
			SearchDirection direction)
		{
			if (sourceTable == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405693614), null, Logger.LogOptions.Silent);
				return StorageIndex.Invalid;
			}
			if (nameOfSource == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405693580), null, Logger.LogOptions.Silent);
				return StorageIndex.Invalid;
			}

			GDataSourceCursor cur = new GDataSourceCursor(sourceTable, GDataSourceCursor.CursorTypes.SearchCursor, null);
			ColumnDescriptor pattern, candidate, mask;
			int width;
			IKeyedItem id;
			string text;

			int count = sourceTable.CountItems(DataScope.All);
			if (count <= 0)
				return StorageIndex.Invalid;

			// An index past the end restarts the search at the first record instead of failing.
			if (!sourceIndex.IsBelow(count))
				sourceIndex = new StorageIndex(0);

			if (!cur.SetPosition(sourceIndex))
				return StorageIndex.Invalid;

			if (direction == SearchDirection.Forward)
			{
				if (cur.IsAtEnd())
					cur.MoveFirst();
			}
			else if (cur.IsAtStart())
			{
				cur.MoveLast();
			}
			int padding, length, difference;
			CursorIndex startIndex = cur.GetCursorIndex();
			if (string.IsNullOrWhiteSpace(nameOfSource))
				return StorageIndex.Invalid;
			if (!HasPointContents())
				return StorageIndex.Invalid;

			// The search text is left-padded with '0' to the display width of point numbers. For
			// example, with width 6, "12" becomes "000012", so it lines up with numbers formatted
			// at full width.
			width = GeometryFactory.GetDisplayFormatter().GetWidth(DataType.Num);
			padding = width - nameOfSource.Length;
			pattern = new ColumnDescriptor();
			if (padding > 0)
				pattern.Append('0', padding);
			pattern.Append(nameOfSource);
			candidate = new ColumnDescriptor();
			mask = new ColumnDescriptor();
			do
			{
				id = cur.GetItem().GetId();
				// Ids with a suffix are matched by a case-insensitive prefix test on their number
				// part rather than by the padded wildcard comparison.
				if (id.HasSuffix())
				{
					if (id.GetNumber().GNumAlpha.GetText().StartsWith(nameOfSource, StringComparison.InvariantCultureIgnoreCase))
						return cur.GetStorageIndex();
				}
				else
				{
					text = GeometryFactory.GetFormatter().Format(id, ValueFormatter.FormatOptions.Plain);
					length = text.Length;
					if (length < width)
					{
						candidate = new ColumnDescriptor();
						candidate.Append('0', width - length);
						candidate.Append(text);
					}
					else
					{
						candidate = (ColumnDescriptor)text;
					}
					// When the formatted candidate is longer than the pattern, the mask is
					// prefixed with one '?' per extra character. For example, an 8-character
					// candidate and the 6-character pattern "000012" give "??000012", so only the
					// trailing characters must match.
					difference = candidate.GetLength() - pattern.GetLength();
					if (difference > 0)
					{
						mask = new ColumnDescriptor();
						mask.Append('?', difference);
						mask.Append((string)pattern);
					}
					else
					{
						mask = new ColumnDescriptor((string)pattern);
					}
				}
				if (StringExtensions.MatchesWildcard(candidate.ToString(), (string)mask))
					return cur.GetStorageIndex();

				// The walk wraps around at either end and stops once it returns to the start
				// position. Every record is therefore tested at most once, starting from
				// sourceIndex.
				if (direction == SearchDirection.Forward)
				{
					cur.SkipForward();
					if (cur.IsAtEnd())
						cur.MoveFirst();
				}
				else
				{
					cur.SkipBackward();
					if (cur.IsAtStart())
						cur.MoveLast();
				}
			} while (cur.GetCursorIndex() != startIndex);
			return StorageIndex.Invalid;
		}

		public AttributeCatalog GetGeometryNamesFromEngine()
		{
			return GetEngine().GetColumnMap();
		}

		public void SetGeometryNameInternal(AttributeCatalog.AttributeKind kind, string value)
		{
			// An attribute of the given kind is added if missing, so at most one entry per kind is
			// created here. The engine is updated with the same value.
			TableEntry entry = GetGeometryNames().GetItems().Where(l => l.GetKind() == kind).FirstOrDefault();
			if (entry == null)
			{
				entry = new TableEntry();
				entry.SetKind(kind);
				GetGeometryNames().GetItems().Add(entry);
			}
			entry.SetLabel(value);
			GetEngine().TrySetColumnValue(kind, value);
		}

		public PrecisionInfo GetPrecisionFromEngine()
		{
			return GetEngine().GetPrecisionInfo();
		}

		public bool Refresh()
		{
			if (!CheckNotBusy())
			{
				return false;
			}
			EventBus.Raise(NotificationKind.MetadataChanged, this);
			EventBus.Raise(NotificationKind.GeometryDefinitionChanged, this);
			return GetEngine().TryApplyFilter(this, null, GetGeometryNames());
		}

		public string GetGeometryLabel(int index)
		{
			return GPntGeometry.FormatGeometryName(GetGeometryName(index), index);
		}

		public static int ParseIndex(string name)
		{
			int index = 0;
			if (name.StartsWith(CacheDecoder.LookupString(1405708524), StringComparison.Ordinal))
			{
				// When the name starts with the looked-up prefix, only the single character after
				// it is parsed, and the result is one less. For example, a digit 3 gives 2. Any
				// other name, or a non-digit, gives -1.
				int.TryParse(name.Substring(1, 1), out index);
			}
			return index - 1;
		}

		/// <summary>
		/// Composes the name of the source.
		/// </summary>
		/// <param name="identFlags">The formatting flags</param>
		/// <returns>The name, optionally with the contents type</returns>
		public string FormatName(IdentFlags identFlags)
		{
			string result = CacheDecoder.LookupString(1405709008);
			string sourceName;

			if (IsUnnamed())
			{
				sourceName = string.Format(CacheDecoder.LookupString(1405693585), LocalizedStrings3.GetText57(), UnnamedNo);
			}
			else
			{
				if ((identFlags & IdentFlags.FileNameOnly) != 0)
				{
					if ((identFlags & IdentFlags.WithExtension) != 0)
						sourceName = GetPath().GetFileName();
					else
						sourceName = GetPath().GetBaseName().GetPrettyName();
				}
				else
				{
					sourceName = GetPath().GetPrettyName();
				}

				if ((identFlags & IdentFlags.UpperCase) != 0)
					sourceName = sourceName.ToUpper();

				if ((identFlags & IdentFlags.LowerCase) != 0)
					sourceName = sourceName.ToLower();
			}

			if ((identFlags & IdentFlags.Type) != 0)
			{
				string contentsTypeDescription;
				switch (GetContentsType())
				{
					case DataContentsTypes.Coords:
						contentsTypeDescription = LocalizedStrings3.GetText47();
						break;
					case DataContentsTypes.Polar:
						contentsTypeDescription = LocalizedStrings3.GetText53();
						break;
					case DataContentsTypes.Orthogonal:
						contentsTypeDescription = LocalizedStrings3.GetText52();
						break;
					case DataContentsTypes.Levelling:
						contentsTypeDescription = LocalizedStrings3.GetText51();
						break;
					case DataContentsTypes.Report:
						contentsTypeDescription = LocalizedStrings3.GetText55();
						break;
					case DataContentsTypes.Text:
						contentsTypeDescription = LocalizedStrings3.GetText56();
						break;
					case DataContentsTypes.Project:
						contentsTypeDescription = LocalizedStrings3.GetText54();
						break;
					// Contents types without a description, including combined flags, return the
					// bare name even when Type is requested.
					default:
						return sourceName;
				}
				result = string.Format(CacheDecoder.LookupString(1405698077), sourceName, contentsTypeDescription);
			}
			else
				result = sourceName;

			return result;
		}

		/// <summary>
		/// Creates a key describing this data source
		/// </summary>
		public DataKey CreateDescriptor()
		{
			DataKey key = new DataKey();
			key.SetFilePath(GetPath());
			key.SetContentsType(GetContentsType());

			// A frozen source is described as read-only.
			if (IsFrozen())
				key.SetSettings(FileAccessHelper.AccessSettings.ReadOnly);

			return key;
		}

		/// <summary>
		/// Creates a cursor pair spanning the whole source.
		/// </summary>
		public CursorRange CreateCursorPair()
		{
			CursorRange pair = new CursorRange();
			pair.SetStartCursor(new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null));
			pair.SetEndCursor(new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null));
			// The start cursor stays at its initial position, and only the end cursor is moved to
			// the last record.
			pair.GetEndCursor().MoveLast();
			return (pair);
		}

		public virtual DataSourceIndex CreateIndex(TableOrderingInfo info)
		{
			Logger.LogObject(this);
			return null;
		}

		public virtual DataSourceIndex CreateIndex(DataType type)
		{
			Logger.LogObject(this);
			return null;
		}

		private DisplayFormat GetDisplayFormat(ItemKind kind)
		{
			return GetEngine().GetSourceInfo().GetFormat(kind);
		}

		public bool HasDefinition(ItemKind kind)
		{
			DisplayFormat format = GetDisplayFormat(kind);
			// A kind without a display format counts as defined. Otherwise it needs at least one
			// digit.
			if (format == null)
			{
				return true;
			}
			return format.Digits() > 0;
		}

		public CheckStatus GetStatus()
		{
			return _checkStatus;
		}

		public void SetStatus(CheckStatus value)
		{
			_checkStatus = value;
		}

		/// <summary>
		/// Compares the contents with a freshly loaded copy.
		/// </summary>
		public bool IsSameAs()
		{
			// Sources without point contents are treated as equal without loading anything.
			if (!HasPointContents())
			{
				return true;
			}
			// A fresh instance of the same concrete type is loaded in Verify mode and compared
			// record by record. The using block disposes it, which also unsubscribes it from the
			// event bus.
			using (GDataSource copy = Activator.CreateInstance(GetType()) as GDataSource)
			{
				DocumentState state = new DocumentState();
				if (!GetEngine().TryImport(copy, state, null, null, Conversion.ImportMode.Verify))
				{
					return false;
				}
				copy.OnChanged();
				return DataSourceUtils.AreSourcesEqual(this, copy);
			}
		}

		public bool IsEnabled()
		{
			return IsSameAs();
		}
		#endregion

		/// <summary>
		/// Delays the notification about changed contents.
		/// </summary>
		protected sealed class ChangeNotifier
		{
			private System.Threading.Timer _timer;
			private GDataSource _source;
			private GDataObject _item;

			public System.Threading.Timer GetTimer()
			{
				return _timer;
			}

			public void SetTimer(System.Threading.Timer value)
			{
				_timer = value;
			}

			/// <summary>
			/// Debounces notifications. The timer is created only once, and every call moves its
			/// due time to 100 ms from now, so a burst of calls inside that window produces a
			/// single publish. That publish carries the source and item from the last call.
			/// </summary>
			public void Schedule(GDataSource source, GDataObject item)
			{
				if (source == null)
				{
					Logger.Log(CacheDecoder.LookupString(1405692349));
				}
				_source = source;
				_item = item;
				if (GetTimer() == null)
				{
					SetTimer(new System.Threading.Timer(state =>
					{
						// Stops the timer from firing again until the next Schedule call rearms
						// it. A due time of -1 disables it.
						GetTimer().Change(-1, -1);
						if (_source != null && System.Windows.Application.Current != null)
						{
							// Timer callbacks run on a thread-pool thread, so the publish is
							// marshalled to the WPF dispatcher thread where views listen. When no
							// application is running, nothing is published.
							System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => EventBus.Raise(NotificationKind.DataSourceContentsChanged, _source)));
							if (_item != null)
							{
								// The item-level notifications follow the contents-changed
								// publish, so views see the new contents before they are told
								// about the added item.
								System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => EventBus.Raise(NotificationKind.DataObjectAdded, _item)));
								System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => _source.RefreshItems(_item)));
							}
						}
					}));
				}
				GetTimer().Change(100, 0);
			}
		}
	}
}
