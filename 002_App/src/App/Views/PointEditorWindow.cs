namespace App.Views {
    public sealed partial class PointEditorWindow : ViewBase2 {
        private readonly string displayName = CacheDecoder.LookupString(1405734706);
        private readonly string description = CacheDecoder.LookupString(1405734687);
        private readonly int typeCode = 4;
        private readonly Traverse traverse = new Traverse();
        private readonly ItemCollectionView pointList = new ItemCollectionView();
        private readonly ItemCollectionView detailList = new ItemCollectionView();
        public PointEditorWindow() {
            InitializeComponent();
            SetModel(traverse);
            SetDropMode(DragDropHelper.DropMode.Points);
            SetDragMode(DragDropHelper.DropMode.Points);
            AttachHotspot(new DragDropInfo(PointEditorKeys.FirstValueColumn, BindingMode.Station));
            AttachHotspot(new DragDropInfo(PointEditorKeys.SecondValueColumn, BindingMode.Station));
            AttachHotspot(new DragDropInfo(PointEditorKeys.PointInputColumn, BindingMode.Target));
            AttachHotspot(new DragDropInfo(PointEditorKeys.FirstCoordColumn, BindingMode.Target));
            AttachHotspot(new DragDropInfo(PointEditorKeys.SecondCoordColumn, BindingMode.Target));
            DetachHotspot(PointEditorKeys.DetailsColumn);
            traverse.Layout.StartOrientation.SetRequired(false);
            traverse.Layout.EndOrientation.SetRequired(false);
            pointList.SetItems(traverse.Layout.Points);
            pointList.SetEditable(true);
            pointList.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText231());
            pointList.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            AttachView(PointEditorKeys.PointListColumn, pointList);
            detailList.SetItems(traverse.Results);
            detailList.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText248());
            detailList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            detailList.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            detailList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
            AttachView(PointEditorKeys.DetailsColumn, detailList);
        }
        public override string GetDisplayName() {
            return displayName;
        }
        public override string GetDescription() {
            return description;
        }
        public override int GetTypeCode() {
            return typeCode;
        }
        public override bool HandleRowChanged(int row) {
            if (row < 0) {
                AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
                LoadPath(AppHelpers.GetSecondaryKey().Combine(CacheDecoder.LookupString(1405734886)).Combine(new PathSegment(CacheDecoder.LookupString(1405734901))), null);
                pointList.SetCurrentIndex(1);
            }
            else {
                SelectTab(ControlGroup.GetNone(), row);
            }
            return true;
        }
        internal void UpdateEditValue() {
            traverse.SetFilter(GetText(PointEditorKeys.ValueEditTarget, ValueFormatter.ParseOptions.Default, null));
        }
        internal override bool ValidateAndRefresh(BuildNode args) {
            UpdateEditValue();
            return true;
        }
        public override void RefreshView(BuildNode args) {
            ClearGroup(PointEditorKeys.FirstValueColumn);
            ClearGroup(PointEditorKeys.SecondValueColumn);
            ClearGroup(PointEditorKeys.PointInputColumn);
            ClearGroup(PointEditorKeys.FirstCoordColumn);
            ClearGroup(PointEditorKeys.SecondCoordColumn);
            pointList.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
            detailList.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
        }
        private int InsertPoint(Traverse.TraversePoint row, int index) {
            pointList.InsertItem(row, index);
            return index;
        }
        internal override void ClearRows(BuildNode args) {
            ClearGroup(PointEditorKeys.DetailsColumn);
            foreach (PointRecord5 record in detailList.GetItems().GetEntries()) {
                record.Point().ResetAllFlags();
            }
            detailList.SetFlagsAndIndex(-1);
        }
        internal override void HandleCommand(BuildNode args) {
            if (args.GetKey() == EventKind.Refresh) {
                SetFieldValue(PointEditorKeys.ValueEditTarget, traverse.GetFilter());
            }
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == PointEditorKeys.PointListTarget) {
                ClearGroup(PointEditorKeys.PointInputColumn);
                ClearGroup(PointEditorKeys.FirstCoordColumn);
                ClearGroup(PointEditorKeys.SecondCoordColumn);
                if (args.GetIndex() >= 0 && args.GetIndex() < pointList.GetItemCount()) {
                    Traverse.TraversePoint selectedRow = pointList[args.GetIndex()] as Traverse.TraversePoint;
                    if (selectedRow != null) {
                        SetPointRecord(PointEditorKeys.PointInputColumn, selectedRow.Point());
                        SetMeasure(PointEditorKeys.PointInputColumn, ControlId.SignalHeight, selectedRow.SignalHeight);
                        SetMeasureRecord(PointEditorKeys.FirstCoordColumn, selectedRow.Backsight);
                        SetMeasureRecord(PointEditorKeys.SecondCoordColumn, selectedRow.Foresight);
                    }
                }
            }
            if (args.GetKey() == EventKind.Click) {
                if (args.GetSource() == PointEditorKeys.AddButtonTarget) {
                    Traverse.TraversePoint newRow = new Traverse.TraversePoint();
                    newRow.SetPoint(new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
                    Zalsatra.Core.BaseTypes.GPntId pointId;
                    if (!TryGetFullPointId(PointEditorKeys.PointInputColumn, out pointId, null, ValueFormatter.ParseOptions.Default)) {
                        return;
                    }
                    newRow.Point().SetPntId(pointId);
                    newRow.SignalHeight = ReadDistance(PointEditorKeys.PointInputColumn, ControlId.SignalHeight, null, ValueFormatter.ParseOptions.Default);
                    newRow.Point().SetPntCode(new Zalsatra.Core.BaseTypes.GPntCode(GetText(PointEditorKeys.PointInputColumn, ControlId.Code, ValueFormatter.ParseOptions.Default, null)));
                    if (!ReadMeasurement(newRow.Backsight, PointEditorKeys.FirstCoordColumn, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
                        return;
                    }
                    if (!ReadMeasurement(newRow.Foresight, PointEditorKeys.SecondCoordColumn, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
                        return;
                    }
                    int insertAt = GetSelectedIndex(PointEditorKeys.PointListTarget);
                    InsertPoint(newRow, insertAt);
                    pointList.SetFlagsAndIndex(insertAt + 1);
                    SetDefaultState(false);
                }
                if (args.GetSource() == PointEditorKeys.RemoveButtonTarget) {
                    int removeAt = GetSelectedIndex(PointEditorKeys.PointListTarget);
                    if (pointList.RemoveItemAt(removeAt)) {
                        pointList.SetFlagsAndIndex(removeAt);
                        SetDefaultState(false);
                    }
                }
                if (args.GetSource() == PointEditorKeys.OkButtonTarget) {
                    bool? result = new PointSearchDialog() { Selection = traverse.Layout }.ShowDialog();
                    if (result == true) {
                        ShowStations();
                        UpdateEditValue();
                        RaiseEvent((BuildNode)EventKind.Recalculate);
                        RaiseEvent((BuildNode)EventKind.Refresh);
                        PostEvent(new BuildNode(EventKind.DataChanged));
                    }
                }
            }
        }
        internal override bool OpenPath(Zalsatra.Core.Io.GPathName path, BuildNode args = null) {
            if (traverse.Load(path)) {
                ShowStations();
                return true;
            }
            return false;
        }
        internal override bool CanOpenPath(Zalsatra.Core.Io.GPathName path, BuildNode args = null) {
            if (!ValidateAndRefresh((BuildNode)EventKind.Validate)) {
                return false;
            }
            return traverse.Save(path);
        }
        // The stations are read before CommitData runs the traverse, as Codec15 reads its own.
        internal override bool CollectInput(BuildNode args) {
            return TryReadPoint(PointEditorKeys.FirstValueColumn, traverse.Layout.StartOrientation.GetStation(), args, ValueFormatter.ParseOptions.Required)
                && TryReadPoint(PointEditorKeys.SecondValueColumn, traverse.Layout.EndOrientation.GetStation(), args, ValueFormatter.ParseOptions.Required);
        }
        internal override bool CommitData(BuildNode args) {
            traverse.Layout.State = Traverse.LegState.Computed;
            bool result = traverse.TryProcess(args);
            SelectTab(ControlGroup.GetNone(), 3);
            return result;
        }
        internal override void ResetData(BuildNode args) {
            RaiseEvent((BuildNode)EventKind.Refresh);
            SetMeasure(PointEditorKeys.DetailsEditTarget, traverse.Statistics.StationCount);
            pointList.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
            detailList.SetFlagsAndIndex(-1);
        }
        internal override object GetSelectedPoints(ControlGroup group) {
            if (traverse.GetPhase() != DrawingElement.CalcResult.Success) {
                return null;
            }
            System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint> points = new System.Collections.Generic.List<Zalsatra.Core.BaseTypes.GPoint>();
            foreach (PointRecord5 record in detailList.GetItems().GetEntries()) {
                if (record.AllVisible) {
                    points.Add(record.Point());
                }
            }
            return points;
        }
        public override void ApplyCoordinates(PointRecorder2 recorder) {
            traverse.Record(recorder);
            RefreshDisplay(null);
        }
        private void ShowStations() {
            SetPointRecord(PointEditorKeys.FirstValueColumn, traverse.Layout.StartOrientation.GetStation());
            SetPointRecord(PointEditorKeys.SecondValueColumn, traverse.Layout.EndOrientation.GetStation());
            pointList.SetFlagsAndIndex(traverse.Layout.Points.GetSelectedIndex());
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        internal sealed class PointEditorKeys : KeyHolderBase {
            public PointEditorKeys() {
            }
            internal static readonly ControlGroup FirstValueColumn = new ControlGroup(0);
            internal static readonly ControlGroup SecondValueColumn = new ControlGroup(2);
            internal static readonly ControlGroup PointListColumn = new ControlGroup(4);
            internal static readonly ControlGroup PointInputColumn = new ControlGroup(5);
            internal static readonly ControlGroup FirstCoordColumn = new ControlGroup(6);
            internal static readonly ControlGroup SecondCoordColumn = new ControlGroup(7);
            internal static readonly ControlGroup DetailsColumn = new ControlGroup(8);
            internal static readonly ControlGroup ValueColumn = new ControlGroup(9);
            internal static readonly ControlBinding PointListTarget = new ControlBinding(PointListColumn, ControlId.PointList);
            internal static readonly ControlBinding AddButtonTarget = new ControlBinding(PointInputColumn, ControlId.BtnAdd);
            internal static readonly ControlBinding RemoveButtonTarget = new ControlBinding(PointInputColumn, ControlId.BtnRemove);
            internal static readonly ControlBinding DetailsEditTarget = new ControlBinding(DetailsColumn, ControlId.Edit5);
            internal static readonly ControlBinding ValueEditTarget = new ControlBinding(ValueColumn, ControlId.Edit1);
            internal static readonly ControlBinding OkButtonTarget = new ControlBinding(ValueColumn, ControlId.Button1);
        }
    }
}
