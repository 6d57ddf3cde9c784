/*
 * Keeps GPoint records in an in-memory list as a coordinate data source, keeping a selection
 * count, index entries and storage-engine ids in step with the list slots. Inserts enter through
 * InsertCore, which stamps and activates the point. It then either appends the point through
 * InsertAtCore or, when a point with the same id already exists, hands off to PickPoint. PickPoint
 * uses a static shared PointContext, and sometimes a CoordinatePage dialog, to choose between
 * inserting, propagating or adjusting the existing record. Coordinate mode, precision digits and
 * the per-mode plugin loaders read from and write back to the user settings reached through
 * AppHost.
 */
using System;
using System.Collections.Generic;
using App.Views;
using Zalsatra.Core.BaseTypes;
using static Zalsatra.Core.Daemons.Watchdog;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

#nullable enable

public sealed class CacheableSource : HiddenFilterDataSource
{
	/// <summary>
	/// Tri-state flag: null defers to the CheckActiveGeometries loading setting, as resolved by
	/// ResolveSelectionFlag.
	/// </summary>
	private bool? selectionFlag;
	/// <summary>
	/// A StorageIndex value is a position in this list, so inserting or removing a point shifts the
	/// positions of every later point.
	/// </summary>
	private readonly List<GPoint> points = new List<GPoint>();
	/// <summary>
	/// One context is shared by every instance, and PickPoint overwrites its min/max points,
	/// source, data source and view state on each call, so it only holds the values from the latest
	/// pick.
	/// </summary>
	internal static readonly PointContext sharedEditContext = new PointContext();
	/// <summary>
	/// The loaders are created lazily by CreateContext and reused across instances: the primary one
	/// for DataContainer, the secondary one for Undefined.
	/// </summary>
	private static PluginLoader? secondaryLoader = null;
	private static PluginLoader? primaryLoader = null;

	public override bool IsExternal()
	{
		return true;
	}

	public bool? GetSelectionFlag() => selectionFlag;

	public void SetSelectionFlag(bool? value)
	{
		selectionFlag = value;
	}

	/// <summary>
	/// Example: a null flag returns the setting's value, true returns true and false returns false.
	/// A true result makes InsertCore append without looking for an existing point with the same
	/// id.
	/// </summary>
	public bool ResolveSelectionFlag() => new Func<bool>(() =>
	{
		var active = (bool?)true;
		if (!GetSelectionFlag().HasValue)
			return AppHost.GetUserSettings().GetLoadingSettings().CheckActiveGeometries;
		return GetSelectionFlag() == active;
	})();

	public int GetSelectedIndex() => GetActiveDestinationIndex();
	/// <summary>
	/// Stored as the base class's active destination index; MergePoint reads it as the geometry
	/// slot to write into, and listeners are told the selection changed.
	/// </summary>
	public void SetSelectedIndex(int index)
	{
		SetActiveDestinationIndex(index);
		EventBus.Raise(NotificationKind.GeometrySelectionChanged, this);
	}

	public int GetFocusedIndex() => GetActiveSourceIndex();
	/// <summary>
	/// Stored as the active source index; CreateCursorObject stamps this value onto every point it
	/// returns.
	/// </summary>
	public void SetFocusedIndex(int index)
	{
		SetActiveSourceIndex(index);
		EventBus.Raise(NotificationKind.GeometrySelectionChanged, this);
	}
	/// <summary>
	/// Falls back to the coordinate-settings defaults when no digit count is stored;
	/// OnObjectAttached passes both values to the angle converter.
	/// </summary>
	public int GetX() => GetPrecision().GetPrimaryDigits() ?? AppHost.GetUserSettings().GetCoordinateSettings().DefaultX;
	public void SetX(int value) => GetPrecision().SetPrimaryDigits(value);
	public int GetY() => GetPrecision().GetSecondaryDigits() ?? AppHost.GetUserSettings().GetCoordinateSettings().DefaultY;
	public void SetY(int value) => GetPrecision().SetSecondaryDigits(value);

	/// <summary>
	/// True only while an explicit primary or secondary digit count is stored; with both null this
	/// is false, even though GetX and GetY still yield the defaults.
	/// </summary>
	public override bool IsPending() => new Func<bool>(() =>
	{
		if (GetPrecision().GetPrimaryDigits() != null)
			return true;
		if (GetPrecision().GetSecondaryDigits() != null)
			return true;
		return false;
	})();

	/// <summary>
	/// Points, selection count and indexes are cleared together so the count and index entries
	/// never refer to removed points.
	/// </summary>
	public override void Reset()
	{
		points.Clear();
		SetSelectionCount(0);
		GetIndexes().Clear();
		GetOwner().Reset();
	}

	/// <summary>
	/// Goes through the index collection's GetOrCreate keyed by ordering; InsertCore uses the
	/// DataType overload with CompleteNum to find points by id.
	/// </summary>
	public override DataSourceIndex CreateIndex(TableOrderingInfo ordering)
	{
		return GetIndexes().GetOrCreate(this, ordering);
	}

	public override DataSourceIndex CreateIndex(DataType dataType)
	{
		return GetIndexes().GetOrCreate(this, dataType);
	}

	/// <summary>
	/// Rejects, with a log, a cursor from another source, a position outside the full item count,
	/// or an invalid engine id; otherwise it writes the engine id onto the point in that slot.
	/// </summary>
	public override bool CanSelect(
		GDataSourceCursor cursor,
		GStorageEngineId engineId)
	{
		if (this != cursor.GetDataSource())
		{
			Logger.Log(CacheDecoder.LookupString(1405694690), this, null, Logger.LogOptions.None);
			return false;
		}

		var position = cursor.GetCursorIndex();
		if (!position.IsInRange(CountItems(DataScope.All)))
		{
			Logger.Log(CacheDecoder.LookupString(1405694682), this, null, Logger.LogOptions.None);
			return false;
		}

		if (!engineId.IsValid())
		{
			Logger.Log(CacheDecoder.LookupString(1405694513), this, null, Logger.LogOptions.None);
			return false;
		}

		// The slot is read, updated and stored back, the same pattern the attribute setters use.
		var point = points[position.GetValue()];
		point.SetStorageEngineId(engineId);
		points[position.GetValue()] = point;

		return true;
	}

	/// <summary>
	/// Works only for coordinate contents and fills only blank names of geometries 0 and 1 with
	/// localized defaults, so non-blank names are kept.
	/// </summary>
	private bool EnsureGeometryNames()
	{
		if (!IsCoordinates())
			return false;
		if (HasGeometry(0) && string.IsNullOrWhiteSpace(GetGeometryName(0)))
			SetGeometryName(0,
				LocalizedStrings3.GetText40());
		if (HasGeometry(1) && string.IsNullOrWhiteSpace(GetGeometryName(1)))
			SetGeometryName(1,
				LocalizedStrings3.GetText41());
		return true;
	}

	/// <summary>
	/// Enabling marks the source loaded and makes sure a second geometry exists; disabling only
	/// clears the loaded flag and leaves existing geometries in place.
	/// </summary>
	public bool ApplyCoordinateMode(bool enabled)
	{
		GetContentsDescriptor().SetTypeFlag(DataType.X2, enabled);
		GetContentsDescriptor().SetTypeFlag(DataType.Y2, enabled);
		if (enabled)
			GetContentsDescriptor().SetTypeFlag(DataType.Prec, enabled);
		GetContentsDescriptor().SetTypeFlag(DataType.Prec2, enabled);

		if (enabled)
		{
			SetLoaded(true);
			// Example: with one geometry the count 1 is below 2, so geometry id 1 is added; with
			// two already present nothing is added, so enabling again does not duplicate it.
			if (GetGeometries().GetCount() < 2)
			{
				var info = new GeometryInfo();
				info.SetId(1);
				info.SetName(GetGeometryNames()[AttributeCatalog.AttributeKind.SecondaryGeometryName]);
				GetGeometries().AddGeometry(info);
			}

			EnsureGeometryNames();
		}
		else
			SetLoaded(false);

		// The engine stores the source's settings, flags and the contents descriptor, then listeners
		// are notified.
		GetEngine().TryApplyFilter(this, GetContentsDescriptor(), GetGeometryNames());
		EventBus.Raise(NotificationKind.GeometryDefinitionChanged, this);
		return true;
	}

	/// <summary>
	/// Example: with 3 points, index 3 is rejected and logged. Attribute getters then return None
	/// and setters return false.
	/// </summary>
	public bool IsValidIndex(StorageIndex index)
	{
		if (!index.IsValid() || index.GetValue() >= points.Count)
		{
			Logger.Log(CacheDecoder.LookupString(1405694561), index.ToString(), this, null, Logger.LogOptions.None);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Acts only on GPoint items while AutoConvertPoints is on, converting angles with the current
	/// X and Y digit counts.
	/// </summary>
	public override void OnObjectAttached(GDataObject item)
	{
		var point = item as GPoint;
		if (point != null && AppHost.GetUserSettings().GetCoordinateSettings().AutoConvertPoints)
			AppHost.GetMeasurementConverter().ConvertPointAngles(point, GetX(), GetY());
	}

	/// <summary>
	/// Precision flags are normalized only when the source is loaded and the setting is on, and
	/// this happens before the attach conversion.
	/// </summary>
	public void NotifyPointAdded(GPoint point)
	{
		if (IsLoaded() && AppHost.GetUserSettings().GetCoordinateSettings().NormalizePrecision)
			GeometryValidator.NormalizePrecisionFlags(point);
		OnObjectAttached(point);
	}

	/// <summary>
	/// Null items and items without an assigned number are logged and rejected with Empty before
	/// anything is changed.
	/// </summary>
	protected override StorageIndex InsertCore(GDataObject item, IScope scope,
		GDataSource.SourceKind mode = GDataSource.SourceKind.Default, CoordinateContext? context = null)
	{
		if (item == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405694530) + context?.GetCallerName());
			return StorageIndex.Empty;
		}

		if (!item.PntId().IsNumberAssigned())
		{
			Logger.Log(
				CacheDecoder.LookupString(1405694385) + context?.GetCallerName() + CacheDecoder.LookupString(1405694454));
			return StorageIndex.Empty;
		}

		// From here on the method works on GetTypedItem's result, not on the item that was passed
		// in.
		var point = (item as GPoint).GetTypedItem();

		AssignId(point);

		// Imported points skip NotifyPointAdded, and hidden/deleted flags are cleared so a
		// re-inserted object becomes visible again.
		if ((mode & GDataSource.SourceKind.Imported) == 0)
			NotifyPointAdded(point);
		point.SetAttribute(DataObjectAttributes.Hidden, false);
		point.SetAttribute(DataObjectAttributes.Deleted, false);

		// ForceInsert leaves AppState untouched.
		if ((mode & GDataSource.SourceKind.ForceInsert) == 0)
			AppState.Reset();
		// Appends directly when the flag resolves true or IgnoreActiveness is set; otherwise an id
		// match in the CompleteNum index goes to PickPoint at that storage position, and no match
		// appends.
		var insertDirectly = ResolveSelectionFlag();

		if ((mode & GDataSource.SourceKind.IgnoreActiveness) != 0)
			insertDirectly = true;

		if (insertDirectly)
			return InsertAtCore(point, scope, StorageIndex.Invalid, mode, context);

		DataSourceIndex index = CreateIndex(DataType.CompleteNum);
		var position = index.getCoordCursor(point.PntId(), out var found);
		if (found)
			return PickPoint(point, index.FromCursorToStorageIndex(position), mode, context);

		return InsertAtCore(point, scope, StorageIndex.Invalid, mode, context);
	}

	/// <summary>
	/// Only coordinate contents allow removal; a selected point lowers the selection count before
	/// it leaves the list, and then its index entries are removed.
	/// </summary>
	protected override bool RemoveCore(StorageIndex index)
	{
		if (!IsCoordinates())
		{
			Logger.Log(CacheDecoder.LookupString(1405694414), GetContentsType(), null, Logger.LogOptions.None);
			return false;
		}

		if (points[index.GetValue()].IsSelected)
		{
			var count = GetSelectionCount();
			SetSelectionCount(count - 1);
		}

		points.RemoveAt(index.GetValue());
		GetIndexes().Remove(index);

		return true;
	}

	#region attributes
	/// <summary>
	/// Setters OR in the flags when mode is true and clear them when it is false; example:
	/// Hidden|Deleted cleared with Deleted leaves Hidden.
	/// </summary>
	protected override DataObjectAttributes GetAttributes(StorageIndex index)
	{
		return !IsValidIndex(index) ? DataObjectAttributes.None : points[index.GetValue()].GetAttributes();
	}
	protected override bool SetAttributes(StorageIndex index, DataObjectAttributes attributes, bool mode = true)
	{
		if (!IsValidIndex(index))
			return false;

		var point = points[index.GetValue()];

		if (mode)
			point.SetAttributes(point.GetAttributes() | attributes);
		else if (!mode)
			point.SetAttributes(point.GetAttributes() & ~(attributes));

		points[index.GetValue()] = point;

		return true;
	}
	/// <summary>
	/// Temporary attributes follow the same combine rules and the same index check as the
	/// persistent ones.
	/// </summary>
	protected override DataObjectTemporaryAttributes GetTemporaryAttributes(StorageIndex index)
	{
		return !IsValidIndex(index) ? DataObjectTemporaryAttributes.None : points[index.GetValue()].TemporaryAttributes();
	}
	protected override bool SetTemporaryAttributes(StorageIndex index, DataObjectTemporaryAttributes attributes, bool mode = true)
	{
		if (!IsValidIndex(index))
			return false;

		var point = points[index.GetValue()];

		if (mode)
			point.SetTemporaryAttributes(point.TemporaryAttributes() | attributes);
		else if (!mode)
			point.SetTemporaryAttributes(point.TemporaryAttributes() & ~(attributes));

		points[index.GetValue()] = point;

		return true;
	}
	#endregion

	private int ComparePoints(GPoint first, GPoint second)
	{
		return GetObjectComparer().Compare(first, second);
	}

	/// <summary>
	/// The `as` cast gives null for any IDataComparer that is not a BaseComparer, and ComparePoints
	/// reads that stored comparer.
	/// </summary>
	protected override void ApplyComparer(IDataComparer comparer)
	{
		SetObjectComparer(comparer as Zalsatra.Core.Data.BaseComparer);
	}

	/// <summary>
	/// Non-GPoint items are logged and return Empty; an invalid index means the end of the list,
	/// and the index entry is added before the point goes into the list.
	/// </summary>
	public override StorageIndex ReplaceCore(GDataObject item, StorageIndex index)
	{
		if (item is GPoint point)
		{
			if (!index.IsValid())
				index = (StorageIndex)points.Count;

			GetIndexes().Insert(index, item);

			var result = AppendPoint(point, index);
			if (result != index)
			{
				Logger.Log(CacheDecoder.LookupString(1405694254));
			}

			return result;
		}

		Logger.Log(CacheDecoder.LookupString(1405694216), item, null, Logger.LogOptions.None);
		return StorageIndex.Empty;
	}
	/// <summary>
	/// Stamps the time unless the point is Imported or DontSetDateTime is set, then clears the
	/// engine id; if Store fails the method returns Empty and nothing is appended.
	/// </summary>
	public override StorageIndex InsertAtCore(
		GDataObject item,
		IScope scope,
		StorageIndex index,
		GDataSource.SourceKind mode = GDataSource.SourceKind.Default,
		CoordinateContext? context = null)
	{
		var point = (item as GPoint);

		if ((mode & GDataSource.SourceKind.Imported) == 0 &&
			(mode & GDataSource.SourceKind.DontSetDateTime) == 0)
			point.SetModifiedAt(DateTime.Now);

		point.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);

		if (!Store(point, scope, GDataSource.StoreOptions.None))
		{
			return StorageIndex.Empty;
		}

		// Always appends at the end, then records that position on the point and in the indexes,
		// and adds history unless NoHistory is set.
		var storageIndex = AppendPoint(point);

		point.SetStorageLocation(storageIndex);

		GetIndexes().Insert(storageIndex, item);

		if ((mode & GDataSource.SourceKind.NoHistory) == 0)
			GetOwner().Record(PointChangeKind.PntInsert, point, point);

		// With AddAsPending nothing is announced; AddAsProposal schedules the point on the change
		// notifier; otherwise events fire at once and, unless ForceInsert is set, items are
		// refreshed. Each path then resets the status to unchecked.
		if ((mode & GDataSource.SourceKind.AddAsPending) == 0)
		{
			if ((mode & GDataSource.SourceKind.AddAsProposal) != 0)
			{
				GetChangeNotifier().Schedule(this, point);
			}
			else
			{
				EventBus.Raise(NotificationKind.DataSourceContentsChanged, this);
				EventBus.Raise(NotificationKind.DataObjectAdded, point);

				if ((mode & GDataSource.SourceKind.ForceInsert) == 0)
					RefreshItems(point);
			}
		}

		SetStatus(CheckStatus.Unchecked);

		if (AppHost.GetUserSettings().GetCoordinateSettings().AutoDragPoints)
			PointDragTracker.Register(point, DragDropHelper.ModeFlags.Track);

		return storageIndex;
	}

	/// <summary>
	/// Updates the indexes from the previous data, invalidates the engine copy and stores the typed
	/// copy in the point's storage slot; the change spreads through StoreChecked unless
	/// DontPropagateChange is set, and the method returns true.
	/// </summary>
	protected override bool UpdateCore(GDataObject item, IPointData previous, IScope scope, GDataSource.StoreOptions mode = GDataSource.StoreOptions.None)
	{
		GPoint point = (GPoint)item;

		if ((mode & GDataSource.StoreOptions.DontSetDateTime) == 0)
			point.MarkChanged();

		var copy = point.GetTypedItem();

		GetIndexes().Update((GDataObject)previous, item);
		GetEngine().Invalidate(copy);
		points[point.GetStorageLocation().GetValue()] = copy;

		if ((mode & GDataSource.StoreOptions.DontPropagateChange) == 0)
			StoreChecked(point, scope, mode);
		return true;
	}
	public override bool HasFlag(long id)
	{
		return true;
	}

	/// <summary>
	/// Inserts at the given position, or at the end when the index is invalid, shifting later
	/// points; a selected point raises the selection count.
	/// </summary>
	private StorageIndex AppendPoint(GPoint point, StorageIndex index)
	{
		if (!index.IsValid())
			index = (StorageIndex)points.Count;

		#region Composizione
		points.Insert(index.GetValue(), point);

		if (point.IsSelected)
		{
			var count = GetSelectionCount();
			SetSelectionCount(count + 1);
		}
		#endregion

		return index;
	}

	/// <summary>
	/// Example: with 4 points the new point lands at index 4.
	/// </summary>
	public StorageIndex AppendPoint(GPoint point)
	{
		StorageIndex index = (StorageIndex)points.Count;

		#region Composizione
		points.Insert(index.GetValue(), point);

		if (point.IsSelected)
		{
			var count = GetSelectionCount();
			SetSelectionCount(count + 1);
		}
		#endregion

		return index;
	}

	/// <summary>
	/// Settles a collision between the incoming point and the existing point stored at index.
	/// </summary>
	public StorageIndex PickPoint(GPoint point, StorageIndex index, GDataSource.SourceKind mode, CoordinateContext? context)
	{
		point.MarkChanged();

		PointContext editContext;
		ElementHost? host = null;
		if (context != null)
			host = context.GetHost();
		if (host == null)
			host = new ElementHost();
		// A search cursor positioned on the existing point; if no object is found there, the
		// method returns Empty.
		GDataSourceCursor cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);

		cursor.TrySetCursor(index);
		string coordsMessage;
		GPoint existing = cursor.GetCoordsObject().GetTypedItem();

		if (existing == null)
			return StorageIndex.Empty;

		// The shared context holds the incoming point as its max point and the existing point as
		// its min point.
		editContext = sharedEditContext;
		editContext.SetMaxPoint(point);

		bool withinBounds = false;
		// The bounds test runs only for Double row contexts; in every other case withinBounds
		// stays false and the dialog is shown.
		if (context != null && context.GetRowType() == RowType.Double)
			withinBounds = editContext.IsWithinBounds(point);

		editContext.SetMinPoint(existing);
		editContext.SetSource(mode);
		editContext.SetDataSource(this);
		editContext.SetViewState(context?.GetRecorder());
		if (editContext.GetViewState() == null)
			editContext.SetViewState(new PointRecorder());

		if (!withinBounds)
		{
			var page = new CoordinatePage();
			page.SetPointContext(sharedEditContext);
			page.SetCoordinateContext(context);
			page.SetDataSource(this);
			var result = page.ShowDialog();
			// Any result other than true cancels: the context is switched to Drop, its binding is
			// re-enabled and Empty is returned.
			if (result != true)
			{
				if (context != null)
				{
					context.SetParseMode(ParseMode.Drop);
					context.GetBinding().SetEnabled(true);
				}

				return StorageIndex.Empty;
			}

			// For Insert scope: adjustments are reported, the date falls back to the observed
			// time, and optional geometry propagation copies the max point's id while coordinate
			// propagation redirects the insert to the filter.
			if (editContext.GetScope() == PointContext.ItemScope.Insert)
			{
				GeometryValidator.ReportAdjustments(host, editContext);

				if ((editContext.GetSource() & GDataSource.SourceKind.DontSetDateTime) != 0 ||
					!GDataObject.IsValidDate(point.GetModifiedAt()))
					point.SetModifiedAt(point.GetObserved());
				var target = this;
				if ((editContext.GetSource() & GDataSource.SourceKind.PropagateGeometry) != 0)
				{
					var geometryMessage = ResourceStrings8.GetGeometryPropagationFormat();
					geometryMessage =
						string.Format(geometryMessage, editContext.GetViewState().GetTranslator().Format(editContext.GetMinPoint().PntId(), ValueFormatter.FormatOptions.FirstRow).Trim(),
							editContext.GetViewState().GetTranslator().Format(editContext.GetMaxPoint().PntId(), ValueFormatter.FormatOptions.FirstRow).Trim());
					editContext.GetViewState().WriteRaw(geometryMessage, ActionMode.Normal);
					editContext.GetViewState().WriteBlankLines(1);
					point.SetPntId(editContext.GetMaxPoint().PntId().GetTypedItem());
				}

				if ((editContext.GetSource() & GDataSource.SourceKind.PropagateCoords) != 0)
				{
					coordsMessage = ResourceStrings8.GetCoordinatesPropagationFormat();
					coordsMessage =
						string.Format(coordsMessage, editContext.GetViewState().GetTranslator().Format(editContext.GetMinPoint().PntId(), ValueFormatter.FormatOptions.FirstRow).Trim(),
							editContext.GetFilter().GetPath());
					editContext.GetViewState().WriteRaw(coordsMessage, ActionMode.Normal);
					editContext.GetViewState().WriteBlankLines(1);

					target = editContext.GetFilter();
				}

				ItemRegistry.Assign(host, editContext.GetViewState());

				// Re-enters InsertCore with the same mode, so the target's selection flag and id
				// lookup decide again.
				return target.InsertCore(point, null, mode, context);
			}
		}

		// Reached when the point is within bounds or the scope is not Insert; a successful
		// adjustment upserts the view state and, if the rules require it, must pass cursor
		// validation before the cursor's storage index is returned.
		if (GeometryValidator.ApplyAdjustment(editContext.GetViewState(), editContext.GetMinPoint(), editContext.GetMaxPoint(), out var adjusted, editContext.GetRules()))
		{
			ItemRegistry.Upsert(editContext.GetViewState());
			if (editContext.GetRules().RequiresValidation())
			{
				if (cursor.Validate(adjusted, null, NotifyMode.Immediate, GDataSource.StoreOptions.None))
					return cursor.GetStorageIndex();
				else
					return StorageIndex.Empty;
			}

			return cursor.GetStorageIndex();
		}

		return StorageIndex.Empty;
	}

	/// <summary>
	/// No range check is made here, so callers must pass an index inside the list.
	/// </summary>
	public GPoint GetPointAt(StorageIndex index)
	{
		return points[index.GetValue()];
	}

	/// <summary>
	/// A null mode leaves the attributes as they are.
	/// </summary>
	public override void SetTemporaryAttributes(
		StorageIndex index, DataObjectTemporaryAttributes attributes, bool? mode)
	{
		var point = GetPointAt(index);

		if (mode == true)
		{
			point.SetTemporaryAttributes(point.TemporaryAttributes() | attributes);
		}
		else if (mode == false)
			point.SetTemporaryAttributes(point.TemporaryAttributes() & ~(attributes));
	}

	/// <summary>
	/// Selected reads the maintained selection count; any unknown scope is logged and counts as 0.
	/// </summary>
	public override int CountItems(DataScope scope = DataScope.All)
	{
		if (points == null)
			return 0;

		if (scope == DataScope.All)
			return points.Count;
		if (scope == DataScope.Selected)
			return GetSelectionCount();
		if (scope == DataScope.Visible)
			return CountVisible();
		Logger.Log(CacheDecoder.LookupString(1405694306), scope, null, Logger.LogOptions.None);
		return 0;
	}

	/// <summary>
	/// Returns the full item count.
	/// </summary>
	public int CountVisible() => CountItems(DataScope.All);

	/// <summary>
	/// Only Coords contents are served; the stored point is stamped with this source, its index and
	/// the active source index before being returned.
	/// </summary>
	public override IPointData CreateCursorObject(
		StorageIndex index,
		GDataSourceCursor? cursor = null)
	{
		if (!Logger.Assert(GetContentsType() == GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405694297), null))
			return null;

		// Example: with 5 points, index 5 is logged silently and null is returned.
		if (!index.IsBelow(points.Count))
		{
			Logger.Log(string.Format(CacheDecoder.LookupString(1405694133), index, points.Count), Logger.LogOptions.Silent, null, Logger.LogOptions.None);
			return null;
		}

		var point = points[index.GetValue()];
		point.SetGeometry(this);
		point.SetStorageLocation(index);
		point.SetActiveGeometryIndex(GetActiveSourceIndex());
		return point;
	}

	/// <summary>
	/// Returns the stored point's id as the keyed item, or null for a wrong contents type or an
	/// out-of-range index.
	/// </summary>
	public override IKeyedItem GetBlob(StorageIndex index)
	{
		if (!Logger.Assert(GetContentsType() == GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405694183), null))
			return null;

		if (!index.IsBelow(points.Count))
			return null;

		return points[index.GetValue()].PntId();
	}
	/// <summary>
	/// Null when CreateCursorObject returns null or an object that is not a GPoint.
	/// </summary>
	public GPoint? FindPoint(StorageIndex index)
	{
		var data = (CreateCursorObject(index, null));

		if (!(data is GPoint))
			return null;
		return data as GPoint;
	}

	/// <summary>
	/// Writes the incoming point's geometry 0 into the selected geometry slot, either on the
	/// existing point with that id or on a new object.
	/// </summary>
	public bool MergePoint(GPoint point, IScope scope, GDataSource.SourceKind mode, CoordinateContext context)
	{
		var copy = point.GetTypedItem();
		var geometryIndex = GetSelectedIndex();
		var cursor = GetCursorFor(copy.PntId());

		if (cursor != null)
		{
			if (!(cursor.GetCurrentObject() is GPoint current))
				return false;

			// When the existing point already has data in that slot, the copy is added as a
			// separate object; otherwise the slot is filled on the existing point and updated.
			if (current.HasItem(geometryIndex))
			{
				// Example: with selected index 1, geometry 0 moves to slot 1 and slot 0 is reset;
				// with index 0 the copy is left as it is.
				if (geometryIndex != 0)
				{
					copy.SetGeometryAt(geometryIndex, copy.GetGeometryAt(0).GetTypedItem());
					copy.GetGeometryAt(0).Reset();
				}

				return AddObject(copy, scope, mode, context);
			}

			current.SetGeometryAt(geometryIndex, copy.GetGeometryAt(0).GetTypedItem());
			return Update(current, scope, NotifyMode.Immediate, GDataSource.StoreOptions.None);
		}


		if (geometryIndex != 0)
		{
			copy.SetGeometryAt(geometryIndex, copy.GetGeometryAt(0).GetTypedItem());
			copy.GetGeometryAt(0).Reset();
		}

		return AddObject(copy, scope, mode, context);
	}

	/// <summary>
	/// Walks the filtered records, widening X bounds from coordinate A and Y bounds from B, and
	/// puts the cursor back at its start on both exits; a null record aborts with false.
	/// </summary>
	private bool ComputeBounds(GDataSourceCursor? cursor, CoordinateBounds bounds)
	{
		if (!IsCoordinates())
			return false;

		if (cursor == null)
			cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
		bounds.InitializeBounds();

		var start = cursor.GetCursorIndex();
		while (cursor.MoveNextFiltered())
		{
			var record = cursor.GetCoordsObject();
			if (record == null)
			{
				cursor.TrySetCursor(start);
				return false;
			}

			#region Common
			if (record.HasCoordinateA())
			{
				// Example: A values 3, 1 and 5 give min 1 and max 5, with the first value seeding
				// both bounds.
				if (bounds.GetMinX().HasValue())
				{
					if ((double)record.GetCoordinateA() < (double)bounds.GetMinX())
						bounds.SetMinX(record.GetCoordinateA());
				}
				else
					bounds.SetMinX(record.GetCoordinateA());
				if (bounds.GetMaxX().HasValue())
				{
					if ((double)record.GetCoordinateA() > (double)bounds.GetMaxX())
						bounds.SetMaxX(record.GetCoordinateA());
				}
				else
					bounds.SetMaxX(record.GetCoordinateA());
			}

			if (record.HasCoordinateB())
			{
				if (bounds.GetMinY().HasValue())
				{
					if ((double)record.GetCoordinateB() < (double)bounds.GetMinY())
						bounds.SetMinY(record.GetCoordinateB());
				}
				else
					bounds.SetMinY(record.GetCoordinateB());
				if (bounds.GetMaxY().HasValue())
				{
					if ((double)record.GetCoordinateB() > (double)bounds.GetMaxY())
						bounds.SetMaxY(record.GetCoordinateB());
				}
				else
					bounds.SetMaxY(record.GetCoordinateB());
			}
			#endregion
		}

		cursor.TrySetCursor(start);
		return bounds.AllBounded();
	}

	/// <summary>
	/// Each loader is built once per mode and shared by all instances, but its group name is
	/// reloaded from settings on every call; other modes are logged and return null.
	/// </summary>
	public override ContentDocument CreateContext(PluginLoader.LoadMode mode)
	{
		PluginLoader loader;

		switch (mode)
		{
			case PluginLoader.LoadMode.DataContainer:
			{
				if (primaryLoader == null)
					primaryLoader = new PluginLoader(GetContentsType(), mode);

				loader = primaryLoader;
				loader.SetGroupName(AppHost.GetUserSettings().GetContentSettings().PrimaryConfiguration);
				break;
			}
			case PluginLoader.LoadMode.Undefined:
			{
				if (secondaryLoader == null)
					secondaryLoader = new PluginLoader(GetContentsType(), mode);

				loader = secondaryLoader;
				loader.SetGroupName(AppHost.GetUserSettings().GetContentSettings().SecondaryConfiguration);
				break;
			}
			default:
			{
				Logger.Log(CacheDecoder.LookupString(1405694147), this, null, Logger.LogOptions.None);
				return null;
			}
		}

		return new ContentDocument(loader);
	}

	/// <summary>
	/// Writes the plain view's string to the setting that matches the document's kind, then
	/// notifies the change tracker; a null plain view returns false and changes nothing, and an
	/// unknown kind is logged.
	/// </summary>
	public override bool SetConfig(ContentDocument document)
	{
		if (document.ToPlainView() is not null)
		{
			switch (document.GetContentKind())
			{
				case PluginLoader.LoadMode.DataContainer:
					AppHost.GetUserSettings().GetContentSettings().PrimaryConfiguration = document.ToPlainView().ToString();
					break;
				case PluginLoader.LoadMode.Undefined:
					AppHost.GetUserSettings().GetContentSettings().SecondaryConfiguration = document.ToPlainView().ToString();
					break;
				default:
					Logger.Log(CacheDecoder.LookupString(1405694013), this, null, Logger.LogOptions.None);
					return false;
			}

			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetContentSettings(), null);
			return true;
		}

		return false;
	}
}
