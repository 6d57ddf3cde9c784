/*
 * Builds a calibration from pairs of a stored point and its along-line and perpendicular offsets,
 * then uses it to turn offsets typed in the measure fields into a new coordinate. Points entered
 * in the point group are appended to the tool's calibration list shown in the grid. Every change
 * to that list goes through RefreshResults, which resets validity, prepares the tool when it can
 * calculate, and refreshes spacing, precision and button states. TryValidateEdit copies the
 * measure fields into the tool's origin, CanHandleInput blocks while the transform is invalid, and
 * UpdateCalculatedResult shows the pending point and may store it and advance its id.
 */
using System;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views {
 public sealed partial class OrthogonalDistancePage : ViewBase2 {
  /// <summary>
  /// Set only in UpdateCalculatedResult after a successful store and cleared in OnObjectChanged and
  /// on a confirm in CanHandleInput; while it is true, every UpdateCalculatedResult call moves the
  /// pending point to the next id.
  /// </summary>
  bool _advancePntId;
  readonly string _title = CacheDecoder.LookupString(1405731961);
  readonly string _subtitle = CacheDecoder.LookupString(1405731912);
  /// <summary>
  /// Rows show the calibration pairs from Points() with check, id, X difference, Y difference and
  /// distance error columns; OnColumnSort reorders its entries.
  /// </summary>
  ItemCollectionView _grid = new ItemCollectionView();
  /// <summary>
  /// The page model, registered by SetModel in the constructor; it owns the calibration pairs, the
  /// origin point filled from the measure fields and the pending result point.
  /// </summary>
  readonly OffsetPointTool _tool = new OffsetPointTool();
  /// <summary>
  /// Storing in UpdateCalculatedResult happens only while this is true; InitializeDefaults clears
  /// it just around its own Recalculate call.
  /// </summary>
  bool _autoStore = true;

  /// <summary>
  /// SetModel runs before the grid reads _tool.Calibration, and the point group is a read/write
  /// drop target, the measure group write-only, while the result group accepts no drops.
  /// </summary>
  public OrthogonalDistancePage() {
   InitializeComponent();
   SetModel(_tool);
   RegisterDataSource(PageKeys.SourceObjects, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
   SetDataSource(AppHost.GetMessageHub().GetCurrentDataSource());

   _grid.SetItems(Points());
   _grid.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText157());
   _grid.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
   _grid.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
   _grid.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_X, null, -1, GridColumn.BindingMode.Default));
   _grid.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Y, null, -1, GridColumn.BindingMode.Default));
   _grid.GetColumns().Add(new GridColumn(ColumnKind.DistanceError, null, -1, GridColumn.BindingMode.Default));
   AttachView(PageKeys.PointObjects, _grid);

   this.AttachHotspot(new DragDropInfo(PageKeys.PointObjects, BindingMode.ReadWrite));
   this.AttachHotspot(new DragDropInfo(PageKeys.MeasureObjects, BindingMode.Write));
   DetachHotspot(PageKeys.ResultObjects);
   SetPointList(_tool.Calibration);
   SetNavigationTarget(new ControlBinding(PageKeys.MeasureObjects, ControlName.OrthogonalPerp), ViewBase2.LayoutFlags.ExpandColumn);
   GetPanel().AddNavigationColumns(
    new NavigationColumn(PageKeys.PointObjects, ControlName.OrthogonalPerp),
    new NavigationColumn(PageKeys.AddButtonKey.Key(), PageKeys.AddButtonKey.Scope()));
  }

  /// <summary>
  /// Shared by every page instance; labels the four offset fields of the point and measure groups
  /// and the source group.
  /// </summary>
  static readonly BindingSet _commands = new BindingSet(new CommandDescriptor[] {
    new CommandDescriptor(PageKeys.OrthogonalRadKey, ResourceStrings6.OrthogonalRadText(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(PageKeys.OrthogonalPerpKey, ResourceStrings6.OrthogonalPerpText(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(PageKeys.MeasureRadKey, ResourceStrings6.MeasureRadText(), ToolTipHelper.BindingMode.Default),
    new CommandDescriptor(PageKeys.MeasurePerpKey, ResourceStrings6.MeasurePerpText(), ToolTipHelper.BindingMode.Default)
   }).With(PageKeys.SourceObjects, ResourceStrings6.SourceText());

  public override string GetTitle() {
   return _title;
  }
  public override string GetSubtitle() {
   return _subtitle;
  }
  /// <summary>
  /// Loads sample input: selects the first grid row, sets a measure point id, 5.48 along and -1.77
  /// perpendicular, and runs one calculation with storing turned off.
  /// </summary>
  public override bool InitializeDefaults(int mode) {
   AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Default);
   LoadPath(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405731926))), null);
   _grid.SetCurrentIndex(0);
   SetPrefixAndNum(PageKeys.MeasureObjects, new GPntId(new GNumPrefix(73965100137L), new GNum(1)));
   SetMeasure(PageKeys.MeasureObjects, ControlName.OrthogonalRad, new GDistance(5.48));
   SetMeasure(PageKeys.MeasureObjects, ControlName.OrthogonalPerp, new GDistance(-1.77));
   _autoStore = false;
   Recalculate(null);
   _autoStore = true;
   return true;
  }
  public override BindingSet GetCommandBindings() {
   return _commands;
  }

  /// <summary>
  /// The calibration whose pairs the page lists (TransformEditorWindow keeps its document the same
  /// way).
  /// </summary>
  CalibrationTransform _pointList;
  void SetPointList(CalibrationTransform value) {
   _pointList = value;
  }
  ItemCollection3 Points() {
   return _tool.Calibration.points;
  }
  GDataSource GetDataSource() {
   return GetDataSources()[0];
  }
  /// <summary>
  /// Shows the tool's spacing difference, or a fixed text when that distance is not ready.
  /// </summary>
  void UpdateSpacingInfo() {
   GDistance spacing = _tool.ComputeSpacingDifference();
   if (spacing.IsReady()) {
    SetMeasure(PageKeys.InfoKey, spacing);
   } else {
    SetFieldValue(PageKeys.InfoKey, CacheDecoder.LookupString(1405707029));
   }
  }
  /// <summary>
  /// Marks the calibration invalid first, so it becomes valid again only if Prepare runs, which
  /// happens only when CanCalculate allows it; the button states set at the end follow that result.
  /// </summary>
  public void RefreshResults() {
   _tool.SetReference(new PointRecorder(_tool));
   _tool.Calibration.SetValidity(false);
   if (_tool.Calibration.CanCalculate()) {
    _tool.Prepare();
   }
   UpdateSpacingInfo();
   UpdatePrecision();
   _grid.SetFlagsAndIndex(-1);
   _tool.MarkEndpoints();
   UpdateButtonStates();
  }
  /// <summary>
  /// All three buttons are enabled first and then disabled together with the same message when the
  /// transform is invalid, so no state carries over from an earlier call.
  /// </summary>
  public override void UpdateButtonStates() {
   EnableControl(PageKeys.CalculateButtonKey);
   EnableControl(PageKeys.KeyShowButtonKey);
   EnableControl(PageKeys.KeySaveButtonKey);
   if (!_tool.Calibration.IsTransformValid()) {
    DisableControl(PageKeys.CalculateButtonKey, global::LocalizedStrings.ResourceString252());
    DisableControl(PageKeys.KeyShowButtonKey, global::LocalizedStrings.ResourceString252());
    DisableControl(PageKeys.KeySaveButtonKey, global::LocalizedStrings.ResourceString252());
   }
  }
  /// <summary>
  /// Returns false, leaving the list and fields untouched, if the point, the along offset or the
  /// perpendicular offset cannot be read. For a point entered with 5.48 and -1.77, the new pair's
  /// reference point gets X 5.48 and Y -1.77, and is flagged modified if either offset field was
  /// edited by hand.
  /// </summary>
  bool AddPoint(BuildNode args) {
   GPoint point = new GPoint(GDataObject.CreationOptions.None);
   if (!TryReadPoint(PageKeys.PointObjects, point, args, ValueFormatter.ParseOptions.AnyFormat)) {
    return false;
   }
   TryReadDistance(PageKeys.PointObjects, ControlName.OrthogonalRad, out GDistance rad, args, ValueFormatter.ParseOptions.AnyFormat);
   if (!rad.IsReady()) {
    return false;
   }
   TryReadDistance(PageKeys.PointObjects, ControlName.OrthogonalPerp, out GDistance perp, args, ValueFormatter.ParseOptions.AnyFormat);
   if (!perp.IsReady()) {
    return false;
   }
   PositionErrorInfo info = new PositionErrorInfo();
   info.SetPoint(point);
   info.ReferencePoint = point.GetTypedItem();
   info.ReferencePoint.SetXValue((double)rad);
   info.ReferencePoint.SetYValue((double)perp);
   if (IsFieldModified(PageKeys.PointObjects, ControlName.OrthogonalRad) || IsFieldModified(PageKeys.PointObjects, ControlName.OrthogonalPerp)) {
    info.ReferencePoint.AddTemporaryAttribute(DataObjectTemporaryAttributes.Modified);
   }
   // After inserting, results are refreshed only when the tool has a valid source; the last grid
   // row is then selected, the point id copied to the prefix and number fields, and both offset
   // fields cleared for the next entry.
   Points().InsertEntry(info, -1);
   if (_tool.HasValidSource()) {
    RefreshResults();
   }
   _grid.SetFlagsAndIndex(_grid.GetItems().GetCount() - 1);
   SetDefaultState(false);
   SetPrefixAndNum(PageKeys.PointObjects, point.PntId());
   ClearField(PageKeys.PointObjects, ControlName.OrthogonalRad);
   ClearField(PageKeys.PointObjects, ControlName.OrthogonalPerp);
   return true;
  }
  /// <summary>
  /// Each event kind is tested in its own if, so one call handles only the branch whose key
  /// matches.
  /// </summary>
  internal override void HandleUserAction(BuildNode args) {
   if (args.GetKey() == EventKind.NewEntry) {
    ClearField(PageKeys.PointObjects, ControlName.OrthogonalRad);
    ClearField(PageKeys.PointObjects, ControlName.OrthogonalPerp);
    GDistance rad = new GDistance(0d);
    GDistance perp = new GDistance(0d);
    // With an empty list both offset fields start at 0.
    if (Points().GetCount() <= 0) {
     SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalRad, rad);
     SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalPerp, perp);
    }
    // With exactly one pair whose perpendicular offset is 0, the along offset is suggested as the
    // distance from that pair's point to the entered point plus its along offset: a first pair at
    // 10 and a new point 25 away gives 35, with perpendicular 0.
    if (Points().GetCount() == 1 && (double)Points()[0].ReferencePoint.GetCoordinateB() == 0d) {
     GPoint point = new GPoint(GDataObject.CreationOptions.None);
     if (TryReadPoint(PageKeys.PointObjects, point, null, ValueFormatter.ParseOptions.AnyFormat)) {
      rad = (GDistance)((double)GeometryOps.Distance(Points()[0].Point(), point) + (double)Points()[0].ReferencePoint.GetCoordinateA());
      SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalRad, rad);
      SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalPerp, perp);
      FocusElement(PageKeys.PointObjects, ControlName.OrthogonalRad, true);
     }
    }
   }
   // Logs instead of focusing when the along-offset editor cannot be resolved.
   if (args.GetKey() == EventKind.FocusEntry) {
    ViewBase element = this.ResolveElement(PageKeys.PointObjects, ControlName.OrthogonalRad, null) as ViewBase;
    if (element == null) {
     Logger.Log(CacheDecoder.LookupString(1405733794), ControlName.OrthogonalRad, null, Logger.LogOptions.None);
    } else {
     element.TryFocusEditor(true);
    }
   }
   // Loaded and DataChanged are handled alike: results are rebuilt and the first row selected.
   if (args.GetKey() == EventKind.Loaded) {
    RefreshResults();
    _grid.SetFlagsAndIndex(0);
   }
   if (args.GetKey() == EventKind.DataChanged) {
    RefreshResults();
    _grid.SetFlagsAndIndex(0);
   }
   // The index is bounds-checked against Points() before the selected pair's point and offsets are
   // copied into the point fields.
   if (args.GetKey() == EventKind.RowSelected && args.GetSource() == PageKeys.PointListKey && args.GetIndex() >= 0 && args.GetIndex() < Points().GetCount()) {
    SetPointRecord(PageKeys.PointObjects, Points()[args.GetIndex()].Point());
    GDistance rad = new GDistance((double)Points()[args.GetIndex()].ReferencePoint.GetCoordinateA());
    GDistance perp = new GDistance((double)Points()[args.GetIndex()].ReferencePoint.GetCoordinateB());
    SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalRad, rad);
    SetMeasure(PageKeys.PointObjects, ControlName.OrthogonalPerp, perp);
   }
   if (args.GetKey() == EventKind.ButtonClick) {
    // Matched on the control name only, so the coordinate dialog opens for that button whatever
    // its group.
    if (args.GetSource().Scope() == ControlName.BtnKeyShow) {
     CoordinateDialog dialog = new CoordinateDialog();
     dialog.SetTransform(_tool.Calibration);
     dialog.Show();
    }
    if (args.GetSource() == PageKeys.AddButtonKey) {
     AddPoint(args);
    }
    if (args.GetSource() == PageKeys.RemoveButtonKey) {
     // Removes the grid's current row; only a successful removal resets the state, refreshes
     // results and selects the last remaining row.
     int index = _grid.GetCurrentIndex();
     if (_grid.RemoveItemAt(index)) {
      SetDefaultState(false);
      RefreshResults();
      _grid.SetFlagsAndIndex(_grid.GetItems().GetCount() - 1);
     }
    }
   }
  }
  /// <summary>
  /// Only measurement data arriving in the measure group triggers a recalculation; every call
  /// clears _advancePntId and returns true.
  /// </summary>
  internal override bool OnObjectChanged(IPointData data, ControlGroup group, SessionState state, RowSelectedArgs selection = null) {
   _advancePntId = false;
   if (group == PageKeys.MeasureObjects && data is GMeasData) {
    Recalculate(null);
   }
   return true;
  }
  /// <summary>
  /// Fails at the first offset that cannot be read with the flags from args; the origin's X and Y
  /// are written only after its id and attributes were also read, taking the along offset as X and
  /// the perpendicular as Y.
  /// </summary>
  internal override bool TryValidateEdit(BuildNode args) {
   TryReadDistance(PageKeys.MeasureObjects, ControlName.OrthogonalRad, out GDistance rad, args, args.GetFlags());
   if (!rad.IsReady()) {
    return false;
   }
   TryReadDistance(PageKeys.MeasureObjects, ControlName.OrthogonalPerp, out GDistance perp, args, args.GetFlags());
   if (!perp.IsReady()) {
    return false;
   }
   if (!ReadPntId(PageKeys.MeasureObjects, _tool.Origin.Point, args, ValueFormatter.ParseOptions.AnyFormat) || !ReadPointAttributes(PageKeys.MeasureObjects, _tool.Origin.Point, args, ValueFormatter.ParseOptions.AnyFormat)) {
    return false;
   }
   _tool.Origin.Point.SetXValue((double)rad);
   _tool.Origin.Point.SetYValue((double)perp);
   return true;
  }
  /// <summary>
  /// Clears all three field groups, then rebuilds results from the remaining calibration pairs.
  /// </summary>
  public override void ClearAll(BuildNode args) {
   ClearGroup(PageKeys.PointObjects);
   ClearGroup(PageKeys.MeasureObjects);
   ClearGroup(PageKeys.ResultObjects);
   ClearDerivedData(args);
   RefreshResults();
  }
  internal override void ClearDerivedData(BuildNode args) {
   ClearGroup(PageKeys.ResultObjects);
  }
  /// <summary>
  /// A confirm with an invalid transform shows a warning before refusing; without a confirm an
  /// invalid transform is refused silently. Otherwise the tool decides through TryProcess.
  /// </summary>
  internal override bool CanHandleInput(BuildNode args) {
   if (args.GetModifier() == Modifiers2.Confirm) {
    _advancePntId = false;
    if (!_tool.Calibration.IsTransformValid()) {
     AppHost.ShowErrorMessage(LogLevel3.Warning, global::LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
     return false;
    }
   }
   if (!_tool.Calibration.IsTransformValid()) {
    return false;
   }
   return _tool.TryProcess(args);
  }
  /// <summary>
  /// The pending point is shown and drawn on every call; a journal boundary is set only when
  /// auto-store is on, the pending result has a point and the store call succeeds.
  /// </summary>
  internal override void UpdateCalculatedResult(BuildNode args) {
   SetPointRecord(PageKeys.ResultObjects, _tool.PendingPoint.Point);
   _tool.DrawPendingPoint();
   if (_autoStore && _tool.PendingPoint.HasPoint() && AppHost.GetMessageHub().StoreCoordinate(GetDataSource(), _tool.PendingPoint.Point, null, _tool, null, null)) {
    ChangeJournal.MarkBoundary(null);
    _advancePntId = true;
   }
   if (_advancePntId) {
    _tool.PendingPoint.Point.SetPntId(_tool.PendingPoint.Point.PntId().Next());
    SetPrefixAndNum(PageKeys.MeasureObjects, _tool.PendingPoint.Point.PntId());
   }
   // Focus always returns to the measure point number field for the next entry.
   FocusElement(PageKeys.MeasureObjects, ControlName.Num, true);
  }
  /// <summary>
  /// Takes the worse of the normalized combined precision and the origin point's precision, and
  /// writes it only when it is a precision digit.
  /// </summary>
  void UpdatePrecision() {
   GPntPrec prec = _tool.ComputeCombinedPoint();
   prec = AppHost.GetMeasurementConverter().NormalizePrecision(prec);
   prec = ValidationRules.WorstPrecision(prec, _tool.Origin.Point.GetPrecision());
   if (prec.IsPrecisionDigit()) {
    SetPrecField(PageKeys.MeasureObjects, prec);
   }
  }
  /// <summary>
  /// Across visible rows only, keeps the worst precision of points whose precision is a digit;
  /// returns the default value when no row qualifies.
  /// </summary>
  public GPntPrec CombinePrecision() {
   GPntPrec prec = default(GPntPrec);
   foreach (PointRecord5 row in Points().GetEntries().Where(x => x.AllVisible)) {
    PositionErrorInfo info = row as PositionErrorInfo;
    if (info.Point().GetPrecision().IsPrecisionDigit()) {
     if (!prec.HasValue()) prec = info.Point().GetPrecision();
     else prec = ValidationRules.WorstPrecision(prec, info.Point().GetPrecision());
    }
   }
   return prec;
  }
  /// <summary>
  /// A null binding or column leaves the order unchanged; a descending state adds Reverse, and a
  /// column with no sort state falls back to ordering by point id.
  /// </summary>
  public override void OnColumnSort(ColumnBinding binding) {
   GridColumn column = binding?.Column;
   if (column == null) {
    return;
   }
   CompareOptions options = CompareOptions.Default;
   if (column.GetSortState() == ColumnDataType.Descending) {
    options = options | CompareOptions.Reverse;
   }
   ColumnKind kind = binding.Column.GetKind();
   if (column.GetSortState() == ColumnDataType.None) {
    kind = ColumnKind.PntId;
   }
   // Column kinds without a case here, such as the check box, leave the entries unsorted, though
   // the grid selection is still reset below.
   switch (kind) {
    case ColumnKind.PntId:
     _grid.GetItems().GetEntries().Sort((x, y) => (x as PositionErrorInfo).Point().PntId().CompareWithOptions((y as PositionErrorInfo).Point().PntId(), options));
     break;
    case ColumnKind.CoordDiff_X:
     _grid.GetItems().GetEntries().Sort((x, y) => (x as PositionErrorInfo).DifferencePoint.GetCoordinateA().CompareTo((y as PositionErrorInfo).DifferencePoint.GetCoordinateA(), options));
     break;
    case ColumnKind.CoordDiff_Y:
     _grid.GetItems().GetEntries().Sort((x, y) => (x as PositionErrorInfo).DifferencePoint.GetCoordinateB().CompareTo((y as PositionErrorInfo).DifferencePoint.GetCoordinateB(), options));
     break;
    case ColumnKind.DistanceError:
     _grid.GetItems().GetEntries().Sort((x, y) => (x as PositionErrorInfo).CalculateDistanceError().CompareTo3((y as PositionErrorInfo).CalculateDistanceError(), options));
     break;
   }
   _grid.SetFlagsAndIndex(-1);
  }
  /// <summary>
  /// Applies the cell edit to the tool and then rebuilds all results from the edited list.
  /// </summary>
  public override void OnCellEdited(PointRecorder2 args) {
   _tool.ApplyEdit(args, null);
   RefreshResults();
  }

  /// <summary>
  /// Control groups 0 to 3 separate point, measure, result and source fields, and 20 holds the
  /// calculate button. The offset control names appear in both the point and measure groups, so
  /// bindings must pair each name with its group.
  /// </summary>
  internal sealed class PageKeys : KeyHolderBase {
   internal static readonly ControlGroup PointObjects = new ControlGroup(0);
   internal static readonly ControlGroup MeasureObjects = new ControlGroup(1);
   internal static readonly ControlGroup ResultObjects = new ControlGroup(2);
   internal static readonly ControlGroup SourceObjects = new ControlGroup(3);
   internal static readonly ControlGroup CalcButtonObjects = new ControlGroup(20);
   internal static readonly ControlBinding PointListKey = new ControlBinding(PointObjects, ControlName.PointList);
   internal static readonly ControlBinding AddButtonKey = new ControlBinding(PointObjects, ControlName.BtnAdd);
   internal static readonly ControlBinding RemoveButtonKey = new ControlBinding(PointObjects, ControlName.BtnRemove);
   internal static readonly ControlBinding KeyShowButtonKey = new ControlBinding(PointObjects, ControlName.BtnKeyShow);
   internal static readonly ControlBinding KeySaveButtonKey = new ControlBinding(PointObjects, ControlName.BtnKeySave);
   internal static readonly ControlBinding InfoKey = new ControlBinding(PointObjects, ControlName.Info1);
   internal static readonly ControlBinding CalculateButtonKey = new ControlBinding(CalcButtonObjects, ControlName.BtnCalculate);
   internal static readonly ControlBinding OrthogonalRadKey = new ControlBinding(PointObjects, ControlName.OrthogonalRad);
   internal static readonly ControlBinding OrthogonalPerpKey = new ControlBinding(PointObjects, ControlName.OrthogonalPerp);
   internal static readonly ControlBinding MeasureRadKey = new ControlBinding(MeasureObjects, ControlName.OrthogonalRad);
   internal static readonly ControlBinding MeasurePerpKey = new ControlBinding(MeasureObjects, ControlName.OrthogonalPerp);
  }
 }
}
