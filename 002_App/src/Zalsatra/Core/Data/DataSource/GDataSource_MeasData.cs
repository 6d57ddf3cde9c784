/*
 * Keeps measurement records for one data source in an in-memory list whose positions are their
 * storage indexes, and writes them through to a storage engine. The insert paths first write to
 * the engine and only on success place items in the list, record the change with the owner,
 * renumber, raise notifications and mark the source unchecked. A selection counter is kept in step
 * on some insert and remove paths by testing each item's IsSelected flag. Cursor routines walk the
 * list in order and treat station items as group heads, copying a station's point id into the
 * reference id of the items after it or finding station ids that occur more than once. Column
 * layouts for its views are read from and written back to user settings through two loaders shared
 * by all instances.
 */
using Zalsatra.Core.BaseTypes;
using static Zalsatra.Core.Daemons.Watchdog;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalsatra.Core.Data.DataSource
{
	[Serializable]
	public sealed class GDataSource_MeasData : HiddenFilterDataSource
	{
		/// <summary>
		/// List position equals storage index, so every insert or removal shifts the index of each
		/// later item by one.
		/// </summary>
		[NonSerialized]
		private readonly List<GMeasData> items = new List<GMeasData>();
		/// <summary>
		/// Static, so one loader per mode is shared by every instance; it is built on first use in
		/// CreateContext.
		/// </summary>
		private static PluginLoader dataSourceLoader;
		private static PluginLoader classEditorLoader;
		public GDataSource_MeasData()
		{
		}
		/// <summary>
		/// Returns true for every value of l.
		/// </summary>
		public override bool HasFlag(long l)
		{
			return true;
		}
		public override void Reset()
		{
			// Items, selection count and indexes are cleared before the owner is reset.
			this.items.Clear();
			this.SetSelectionCount(0);
			base.GetIndexes().Clear();
			base.GetOwner().Reset();
		}
		/// <summary>
		/// Each failed check logs and changes nothing; only when all three pass is m written as the
		/// engine id of the item at the cursor's storage index.
		/// </summary>
		public override bool CanSelect(GDataSourceCursor l, GStorageEngineId m)
		{
			if (this != l.GetDataSource())
			{
				Logger.Log(CacheDecoder.LookupString(1405693983), this, null, Logger.LogOptions.None);
				return false;
			}
			if (!l.GetStorageIndex().IsBelow(this.CountItems(DataScope.All)))
			{
				Logger.Log(CacheDecoder.LookupString(1405694071), this, null, Logger.LogOptions.None);
				return false;
			}
			if (!m.IsValid())
			{
				Logger.Log(CacheDecoder.LookupString(1405695918), this, null, Logger.LogOptions.None);
				return false;
			}
			this.items[l.GetStorageIndex().GetValue()].SetStorageEngineId(m);
			return true;
		}
		/// <summary>
		/// An invalid index appends at the end: with 4 items the new one goes to index 4. Unlike
		/// InsertAtCore, there is no engine write, renumbering or notification here.
		/// </summary>
		public StorageIndex InsertMeas(GMeasData l, StorageIndex m)
		{
			if (!m.IsValid())
			{
				m = new StorageIndex(this.items.Count());
			}
			this.items.Insert(m.GetValue(), l);
			// Keeps the selection counter in step with the added item.
			if (l.IsSelected)
			{
				int num = this.GetSelectionCount();
				this.SetSelectionCount(num + 1);
			}
			return m;
		}
		/// <summary>
		/// True sets the bits of m, false clears them, and null leaves the item unchanged.
		/// </summary>
		public override void SetTemporaryAttributes(StorageIndex l, DataObjectTemporaryAttributes m, bool? r)
		{
			GMeasData gMeasData = this.items[l.GetValue()];
			bool? flag = r;
			if ((flag.GetValueOrDefault() == true) & flag.HasValue)
			{
				gMeasData.SetTemporaryAttributes(gMeasData.TemporaryAttributes() | m);
				return;
			}
			flag = r;
			if ((flag.GetValueOrDefault() == false) & flag.HasValue)
			{
				gMeasData.SetTemporaryAttributes(gMeasData.TemporaryAttributes() & ~m);
			}
		}
		protected override void ApplyComparer(IDataComparer l)
		{
		}
		/// <summary>
		/// Returns StorageIndex.Invalid when l is not a GMeasData or the engine write fails; in
		/// both cases the list is unchanged.
		/// </summary>
		public override StorageIndex InsertAtCore(GDataObject l, IScope m, StorageIndex r, GDataSource.SourceKind t = GDataSource.SourceKind.Default, CoordinateContext x = null)
		{
			GMeasData gMeasData = l as GMeasData;
			if (gMeasData == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405695902));
				return StorageIndex.Invalid;
			}
			gMeasData = gMeasData.GetTypedItem();
			this.AssignId(gMeasData);
			List<GDataObject> list = new List<GDataObject>();
			list.Add(gMeasData);
			// The engine write comes first, so the list only gains items the engine accepted.
			if (this.GetEngine().TryWriteObjects(this, list, r, GDataSource.StoreOptions.None))
			{
				if (!r.IsValid())
				{
					// No valid index given: append, so with 7 items r becomes 7.
					r = new StorageIndex(this.items.Count());
				}
				this.items.Insert(r.GetValue(), gMeasData);
				gMeasData.SetStorageLocation(r);
				base.GetOwner().Record(PointChangeKind.MeasInsert, null, gMeasData);
				this.RenumberAll();
				EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
				EventBus.Raise(NotificationKind.DataObjectAdded, gMeasData);
				this.SetStatus(CheckStatus.Unchecked);
				return r;
			}
			return StorageIndex.Invalid;
		}
		/// <summary>
		/// Items go to consecutive indexes from m: with m = 3 and two objects they land at 3 and 4,
		/// and 3 is returned. Unlike InsertAtCore, no DataObjectAdded event is raised.
		/// </summary>
		public override StorageIndex InsertObjectsCore(List<GDataObject> l, StorageIndex m, GDataSource.SourceKind r = GDataSource.SourceKind.Default, KeyBinding2 t = null)
		{
			foreach (GDataObject current in l)
			{
				this.AssignId(current);
			}
			if (this.GetEngine().TryWriteObjects(this, l, m, GDataSource.StoreOptions.None))
			{
				if (!m.IsValid())
				{
					m = new StorageIndex(this.items.Count());
				}
				StorageIndex storageIndex = m;
				foreach (GDataObject current2 in l)
				{
					GMeasData gMeasData = current2 as GMeasData;
					this.items.Insert(storageIndex.GetValue(), gMeasData);
					gMeasData.SetStorageLocation(storageIndex);
					base.GetOwner().Record(PointChangeKind.MeasInsert, gMeasData, gMeasData);
					storageIndex = storageIndex.Next();
				}
				this.RenumberAll();
				EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
				this.SetStatus(CheckStatus.Unchecked);
				return m;
			}
			return StorageIndex.Invalid;
		}
		protected override StorageIndex InsertCore(GDataObject l, IScope m, GDataSource.SourceKind r, CoordinateContext t = null)
		{
			GMeasData gMeasData = l as GMeasData;
			// Clears any engine id before Store, so the stored object does not keep an id from an
			// earlier place.
			gMeasData.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);
			if (this.Store(l, m, GDataSource.StoreOptions.None))
			{
				// Always appends at the current end, whatever index the caller may have had in
				// mind.
				int count = this.items.Count;
				this.items.Insert(count, gMeasData);
				gMeasData.SetStorageLocation(new StorageIndex(count));
				base.GetOwner().Record(PointChangeKind.MeasInsert, gMeasData, gMeasData);
				this.RenumberAll();
				EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
				this.SetStatus(CheckStatus.Unchecked);
				return gMeasData.GetStorageIndex();
			}
			return StorageIndex.Invalid;
		}
		protected override DataObjectAttributes GetAttributes(StorageIndex l)
		{
			if (!this.IsValidIndex(l))
			{
				return DataObjectAttributes.None;
			}
			return this.items[l.GetValue()].GetAttributes();
		}
		/// <summary>
		/// r = true sets the bits of m and r = false clears them; an invalid index logs and returns
		/// false.
		/// </summary>
		protected override bool SetAttributes(StorageIndex l, DataObjectAttributes m, bool r = true)
		{
			if (!this.IsValidIndex(l))
			{
				return false;
			}
			GMeasData gMeasData = this.items[l.GetValue()];
			if (r)
			{
				gMeasData.SetAttributes(gMeasData.GetAttributes() | m);
			}
			else if (!r)
			{
				gMeasData.SetAttributes(gMeasData.GetAttributes() & ~m);
			}
			return true;
		}
		protected override DataObjectTemporaryAttributes GetTemporaryAttributes(StorageIndex l)
		{
			if (!this.IsValidIndex(l))
			{
				return DataObjectTemporaryAttributes.None;
			}
			return this.items[l.GetValue()].TemporaryAttributes();
		}
		protected override bool SetTemporaryAttributes(StorageIndex l, DataObjectTemporaryAttributes m, bool r = true)
		{
			if (!this.IsValidIndex(l))
			{
				return false;
			}
			GMeasData gMeasData = this.items[l.GetValue()];
			if (r)
			{
				gMeasData.SetTemporaryAttributes(gMeasData.TemporaryAttributes() | m);
			}
			else if (!r)
			{
				gMeasData.SetTemporaryAttributes(gMeasData.TemporaryAttributes() & ~m);
			}
			return true;
		}
		/// <summary>
		/// Selected comes from the tracked counter, not from scanning items; a scope other than
		/// All, Selected or Visible logs and counts as 0.
		/// </summary>
		public override int CountItems(DataScope l = DataScope.All)
		{
			if (this.items == null)
			{
				return 0;
			}
			if (l == DataScope.All)
			{
				return this.items.Count();
			}
			if (l == DataScope.Selected)
			{
				return this.GetSelectionCount();
			}
			if (l == DataScope.Visible)
			{
				return this.GetVisibleCount();
			}
			Logger.Log(CacheDecoder.LookupString(1405695992), l, null, Logger.LogOptions.None);
			return 0;
		}
		/// <summary>
		/// Every item counts as visible here, so this equals the All count.
		/// </summary>
		public int GetVisibleCount()
		{
			return this.CountItems(DataScope.All);
		}
		protected override bool RemoveCore(StorageIndex l)
		{
			// Removal is refused unless the contents are polar, orthogonal or levelling data.
			if (!this.IsPolarOrOrthogonalOrLevelling())
			{
				Logger.Log(CacheDecoder.LookupString(1405695959), base.GetContentsType(), null, Logger.LogOptions.None);
				return false;
			}
			// Keeps the selection counter in step before the item leaves the list.
			if (this.items[l.GetValue()].IsSelected)
			{
				int num = this.GetSelectionCount();
				this.SetSelectionCount(num - 1);
			}
			this.items.RemoveAt(l.GetValue());
			return true;
		}
		/// <summary>
		/// Goes through InsertMeas, so the object is inserted at m and the item that was there
		/// moves to m + 1.
		/// </summary>
		public override StorageIndex ReplaceCore(GDataObject l, StorageIndex m)
		{
			GMeasData gMeasData = l as GMeasData;
			if (gMeasData != null)
			{
				return this.InsertMeas(gMeasData, m);
			}
			Logger.Log(CacheDecoder.LookupString(1405695799), l, null, Logger.LogOptions.None);
			return StorageIndex.Invalid;
		}
		public GMeasData GetMeasData(StorageIndex l)
		{
			IPointData pointData = this.CreateCursorObject(l, null);
			if (!(pointData is GMeasData))
			{
				return null;
			}
			return pointData as GMeasData;
		}
		/// <summary>
		/// Returns the typed item, bound to this source and stamped with index l, or null when l is
		/// past the end.
		/// </summary>
		public override IPointData CreateCursorObject(StorageIndex l, GDataSourceCursor m = null)
		{
			if (!l.IsBelow(this.items.Count()))
			{
				return null;
			}
			GMeasData gMeasData = this.items[l.GetValue()].GetTypedItem();
			gMeasData.SetGeometry(this);
			gMeasData.SetStorageLocation(l);
			return gMeasData;
		}
		/// <summary>
		/// Replaces the item at m in place, so no other index moves; returns false when m is past
		/// the end.
		/// </summary>
		public bool SetObjectAt(GDataObject l, StorageIndex m)
		{
			if (!m.IsBelow(this.items.Count()))
			{
				return false;
			}
			GMeasData gMeasData = (l as GMeasData).GetTypedItem();
			gMeasData.SetGeometry(this);
			gMeasData.SetStorageLocation(m);
			this.items[m.GetValue()] = gMeasData;
			return true;
		}
		public bool IsValidIndex(StorageIndex l)
		{
			// Logs and returns false for an invalid index or one at or past the item count.
			if (!l.IsValid() || l.GetValue() >= this.items.Count())
			{
				Logger.Log(CacheDecoder.LookupString(1405695849), l.ToString(), this, null, Logger.LogOptions.None);
				return false;
			}
			return true;
		}
		public override IKeyedItem GetBlob(StorageIndex l)
		{
			// Only sources holding the MeasClass content type are served; otherwise the assert
			// fails and null is returned.
			if (!Logger.Assert(base.HasContents(GDataSource.DataContentsTypes.MeasClass), CacheDecoder.LookupString(1405695818), null))
			{
				return null;
			}
			if (!l.IsBelow(this.items.Count()))
			{
				return null;
			}
			return this.items[l.GetValue()].PntId();
		}
		/// <summary>
		/// The item is written back at its own stored index, so it must already carry a valid
		/// location in this list.
		/// </summary>
		protected override bool UpdateCore(GDataObject l, IPointData m, IScope r, GDataSource.StoreOptions t = GDataSource.StoreOptions.None)
		{
			GMeasData gMeasData = (GMeasData)l;
			// Skipping the transformation flag also skips marking the item changed.
			if ((t & GDataSource.StoreOptions.SkipApplyTransformation) == GDataSource.StoreOptions.None)
			{
				gMeasData.MarkChanged();
			}
			if ((t & GDataSource.StoreOptions.SkipRecomputeBounds) == GDataSource.StoreOptions.None)
			{
				this.StoreChecked(gMeasData, r, t);
			}
			this.items[gMeasData.GetStorageIndex().GetValue()] = gMeasData.GetTypedItem();
			return true;
		}
		/// <summary>
		/// Adds m to the engine id of every item from l to the end: ids 10, 11, 12 with l = 1 and m
		/// = 5 become 10, 16, 17.
		/// </summary>
		public override void SetValueCore(StorageIndex l, long m)
		{
			for (int i = l.GetValue(); i < this.CountItems(DataScope.All); i++)
			{
				GMeasData gMeasData = this.items[i];
				gMeasData.SetStorageEngineId((GStorageEngineId)((long)gMeasData.GetEngineId() + m));
			}
		}
		/// <summary>
		/// Walks all items in order and gives each non-station item the point id of the nearest
		/// station above it, within one transaction.
		/// </summary>
		public void RecalculatePointIds()
		{
			GDataSourceCursor gDataSourceCursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			GPntId gPntId = new GPntId();
			using (IScope scope = gDataSourceCursor.GetDataSource().BeginTransaction(null))
			{
				while (gDataSourceCursor.SkipForward())
				{
					GMeasData gMeasData = gDataSourceCursor.GetMeasData();
					if (gMeasData == null)
					{
						break;
					}
					// Each station becomes the current source of the reference id for the items
					// after it.
					if (gMeasData.MatchesFilter(AttributeFilter.Station))
					{
						gPntId = gMeasData.PntId();
					}
					else if (gPntId.IsNumberAssigned() && (!GPntId.IsAssigned(gMeasData.GetReferenceId()) || !GPntId.AreEqual(gMeasData.GetReferenceId(), gPntId)))
					{
						gMeasData.SetReferenceId(gPntId);
						if (!gDataSourceCursor.Validate(gMeasData, scope, NotifyMode.Deferred, GDataSource.StoreOptions.None))
						{
							// A null item or a failed validation stops the walk, but changes made
							// up to then are still committed below.
							break;
						}
					}
				}
				scope.Commit();
			}
		}
		/// <summary>
		/// Finds station point keys that occur more than once among station items, comparing each
		/// station with every later station.
		/// </summary>
		public bool CollectMatchingPoints(out List<IKeyedItem> l)
		{
			l = new List<IKeyedItem>();
			GDataSourceCursor gDataSourceCursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (gDataSourceCursor.SkipForward())
			{
				if (gDataSourceCursor.GetItem().MatchesFilter(AttributeFilter.Station))
				{
					IKeyedItem pointId = gDataSourceCursor.GetPointKey();
					GDataSourceCursor gDataSourceCursor2 = gDataSourceCursor.Clone();
					while (gDataSourceCursor2.SkipForward())
					{
						if (gDataSourceCursor2.GetItem().MatchesFilter(AttributeFilter.Station))
						{
							IKeyedItem otherPointId = gDataSourceCursor2.GetPointKey();
							if (GPntId.AreEqual(pointId, otherPointId))
							{
								// A key already in the list, compared by reference, is not added
								// again.
								if (Enumerable.FirstOrDefault<IKeyedItem>(l, (IKeyedItem item) => item == pointId) == null)
								{
									// At most nine keys are kept; a tenth entry, a new empty
									// GPntId, marks that more exist, and after that nothing is
									// added.
									if (l.Count() < 9)
									{
										l.Add(pointId);
									}
									else if (l.Count() < 10)
									{
										l.Add(new GPntId());
									}
								}
							}
						}
					}
				}
			}
			// True when at least one repeated station key was found.
			return l.Count() > 0;
		}
		public bool ExportToPath(GPathName l)
		{
			// Every point is written with an unassigned engine id, so the file writer gives out
			// new ids. The writer then becomes this source's engine and l becomes its path. The
			// method returns false when the export cannot start.
			this.SetFrozen(false);
			IDataSourceAccess writer = new DataSourceFileWriter();
			// On failure this returns before the writer is attached or any item is touched.
			if (!writer.TryExport(l, this.GetContentsType(), this))
			{
				return false;
			}
			writer.TryAttach(this, null);
			GDataSourceCursor gDataSourceCursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
			while (gDataSourceCursor.SkipForward())
			{
				GMeasData gMeasData = gDataSourceCursor.GetMeasData();
				gMeasData.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);
				writer.TryWriteObject(gMeasData, null, GDataSource.StoreOptions.None);
			}
			this.SetEngine(writer);
			this.SetPathName(l);
			return true;
		}
		/// <summary>
		/// Layout group names come from user settings on every call, so a shared loader always
		/// shows the current layout for this source's kind.
		/// </summary>
		public override ContentDocument CreateContext(PluginLoader.LoadMode l)
		{
			PluginLoader loader;
			switch (l)
			{
			case PluginLoader.LoadMode.ClassEditor:
				if (GDataSource_MeasData.classEditorLoader == null)
				{
					GDataSource_MeasData.classEditorLoader = new PluginLoader(this.GetContentsType(), PluginLoader.LoadMode.ClassEditor);
				}
				loader = GDataSource_MeasData.classEditorLoader;
				loader.SetGroupName(AppHost.GetUserSettings().GetColumnLayouts().ClassEditorLayout);
				break;
			case PluginLoader.LoadMode.DataSource:
				if (GDataSource_MeasData.dataSourceLoader == null)
				{
					GDataSource_MeasData.dataSourceLoader = new PluginLoader(this.GetContentsType(), PluginLoader.LoadMode.DataSource);
				}
				loader = GDataSource_MeasData.dataSourceLoader;
				// Polar is tested first, then levelling, then orthogonal; for mixed contents the
				// loader keeps whatever group name it last had.
				if (this.IsPolarOnly())
				{
					loader.SetGroupName(AppHost.GetUserSettings().GetColumnLayouts().PolarLayout);
				}
				else if (this.IsLevellingOnly())
				{
					loader.SetGroupName(AppHost.GetUserSettings().GetColumnLayouts().LevellingLayout);
				}
				else if (this.IsOrthogonalOnly())
				{
					loader.SetGroupName(AppHost.GetUserSettings().GetColumnLayouts().OrthogonalLayout);
				}
				break;
			default:
				// Modes other than ClassEditor and DataSource log and return null.
				Logger.Log(CacheDecoder.LookupString(1405695653), this, null, Logger.LogOptions.None);
				return null;
			}
			return new ContentDocument(loader);
		}
		/// <summary>
		/// Stores the view's text in the same settings field CreateContext reads for that mode,
		/// then notifies the change tracker; returns false with no plain view or an unknown mode.
		/// </summary>
		public override bool SetConfig(ContentDocument l)
		{
			if (l.ToPlainView() != null)
			{
				switch (l.GetContentKind())
				{
				case PluginLoader.LoadMode.DataSource:
					// For mixed contents nothing is stored, yet the change is still notified and
					// true returned.
					if (this.IsPolarOnly())
					{
						AppHost.GetUserSettings().GetColumnLayouts().PolarLayout = l.ToPlainView().ToString();
					}
					else if (this.IsLevellingOnly())
					{
						AppHost.GetUserSettings().GetColumnLayouts().LevellingLayout = l.ToPlainView().ToString();
					}
					else if (this.IsOrthogonalOnly())
					{
						AppHost.GetUserSettings().GetColumnLayouts().OrthogonalLayout = l.ToPlainView().ToString();
					}
					break;
				case PluginLoader.LoadMode.ClassEditor:
					AppHost.GetUserSettings().GetColumnLayouts().ClassEditorLayout = l.ToPlainView().ToString();
					break;
				default:
					Logger.Log(CacheDecoder.LookupString(1405695623), this, null, Logger.LogOptions.None);
					return false;
				}
				SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetColumnLayouts(), null);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Finds the station at or before l, makes it refer to its own point id, then gives the
		/// items after it, up to the next station, that station's point id.
		/// </summary>
		public bool SelectPointGroup(CursorIndex l)
		{
			if (!this.IsPolarOrOrthogonalOrLevelling())
			{
				Logger.Log(CacheDecoder.LookupString(1405695713), this, null, Logger.LogOptions.None);
				return false;
			}
			// An empty source returns false before any cursor is built.
			if (this.CountItems(DataScope.All) < 1)
			{
				return false;
			}
			// An out-of-range index is clamped to the last item: with 5 items it becomes 4, then 5
			// after Next below.
			if (!l.IsWithin(this.CountItems(DataScope.All)))
			{
				l = new CursorIndex(this.CountItems(DataScope.All) - 1);
			}
			l = l.Next();
			GDataSourceCursor gDataSourceCursor = new GDataSourceCursor(this, l, null, GDataSourceCursor.eOptions.eOptions_none);
			GPntId gPntId = null;
			IScope scope = gDataSourceCursor.GetDataSource().BeginTransaction(null);
			try
			{
				// Walks backward to the nearest station point; if none is found, no point id is
				// set and the method returns true without the second pass.
				while (gDataSourceCursor.SkipBackward())
				{
					if (gDataSourceCursor.GetItem().IsStationPoint())
					{
						GMeasData gMeasData = gDataSourceCursor.GetMeasData();
						if (gMeasData == null)
						{
							return false;
						}
						gPntId = gMeasData.PntId().GetPointId();
						gMeasData.SetReferenceId(gMeasData.PntId());
						// A station that was an orientation point loses that flag here.
						if (gMeasData.IsOrientationPoint())
						{
							gMeasData.SetOrientation(false);
						}
						if (gDataSourceCursor.Validate(gMeasData, scope, NotifyMode.Deferred, GDataSource.StoreOptions.None))
						{
							break;
						}
						// Failed validation returns false; the finally block only disposes the
						// transaction, so it is never committed.
						return false;
					}
				}
				scope.Commit();
			}
			finally
			{
				if (scope != null)
				{
					scope.Dispose();
				}
			}
			// The second pass runs in its own transaction, so the station update above is already
			// committed even if this pass fails.
			if (gPntId != null)
			{
				IScope scope2 = gDataSourceCursor.GetDataSource().BeginTransaction(null);
				try
				{
					// Stops at the next station point or at the end of the list.
					while (gDataSourceCursor.SkipForward() && !gDataSourceCursor.GetItem().IsStationPoint())
					{
						GMeasData gMeasData2 = gDataSourceCursor.GetMeasData();
						if (gMeasData2 == null)
						{
							return false;
						}
						gMeasData2.SetReferenceId(gPntId);
						if (!gDataSourceCursor.Validate(gMeasData2, scope2, NotifyMode.Deferred, GDataSource.StoreOptions.None))
						{
							return false;
						}
					}
					scope2.Commit();
				}
				finally
				{
					if (scope2 != null)
					{
						scope2.Dispose();
					}
				}
			}
			return true;
		}
	}
}
