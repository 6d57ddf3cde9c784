namespace App.Views {
    public sealed class PointEditorWindow : ViewBase2, System.Windows.Markup.IComponentConnector {
        private bool contentLoaded;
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
            pointList.SetItems(traverse.CurrentLeg.Points);
            pointList.SetAutoNumber(true);
            pointList.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText231());
            pointList.GetColumns().Add(new GridColumn(ColumnKind.PntId, (string)null, -1, GridColumn.BindingMode.Default));
            AttachView(PointEditorKeys.PointListColumn, pointList);
            detailList.SetItems(traverse.DetailPoints);
            detailList.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText248());
            detailList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, (string)null, -1, GridColumn.BindingMode.Default));
            detailList.GetColumns().Add(new GridColumn(ColumnKind.PntId, (string)null, -1, GridColumn.BindingMode.Default));
            detailList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, (string)null, -1, GridColumn.BindingMode.Default));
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
                SelectRow(ControlGroup.GetNone(), row);
            }
            return true;
        }
        internal void UpdateEditValue() {
            traverse.SetText(GetText(PointEditorKeys.ValueEditTarget, ValueFormatter.ParseOptions.Default, (BuildNode)null));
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
            pointList.SetFlagsAndIndex(traverse.CurrentLeg.Points.GetCurrentIndex());
            detailList.SetFlagsAndIndex(traverse.CurrentLeg.Points.GetCurrentIndex());
        }
        private int InsertPoint(Traverse.TargetRow row, int index) {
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
                SetFieldValue(PointEditorKeys.ValueEditTarget, traverse.GetStatusText());
            }
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == PointEditorKeys.PointListTarget) {
                ClearGroup(PointEditorKeys.PointInputColumn);
                ClearGroup(PointEditorKeys.FirstCoordColumn);
                ClearGroup(PointEditorKeys.SecondCoordColumn);
                if (args.GetIndex() >= 0 && args.GetIndex() < pointList.GetItemCount()) {
                    Traverse.TargetRow selectedRow = pointList[args.GetIndex()] as Traverse.TargetRow;
                    if (selectedRow != null) {
                        SetPointRecord(PointEditorKeys.PointInputColumn, selectedRow.Point());
                        SetMeasure(PointEditorKeys.PointInputColumn, ControlId.SignalHeight, selectedRow.SignalHeight);
                        SetMeasureRecord(PointEditorKeys.FirstCoordColumn, selectedRow.FirstMeasure);
                        SetMeasureRecord(PointEditorKeys.SecondCoordColumn, selectedRow.SecondMeasure);
                    }
                }
            }
            if (args.GetKey() == EventKind.Click) {
                if (args.GetSource() == PointEditorKeys.AddButtonTarget) {
                    Traverse.TargetRow newRow = new Traverse.TargetRow();
                    newRow.SetPoint(new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
                    Zalsatra.Core.BaseTypes.GPntId pointId;
                    if (!TryGetFullPointId(PointEditorKeys.PointInputColumn, out pointId, (BuildNode)null, ValueFormatter.ParseOptions.Default)) {
                        return;
                    }
                    newRow.Point().SetPntId(pointId);
                    newRow.SignalHeight = GetFieldValue(PointEditorKeys.PointInputColumn, ControlId.SignalHeight, (BuildNode)null, ValueFormatter.ParseOptions.Default);
                    newRow.Point().SetPntCode(GetPointCode(PointEditorKeys.PointInputColumn, null));
                    if (!ReadMeasurement(newRow.FirstMeasure, PointEditorKeys.FirstCoordColumn, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
                        return;
                    }
                    if (!ReadMeasurement(newRow.SecondMeasure, PointEditorKeys.SecondCoordColumn, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.Default, null)) {
                        return;
                    }
                    int insertAt = GetSelectedIndex(PointEditorKeys.PointListTarget);
                    InsertPoint(newRow, insertAt);
                    pointList.SetFlagsAndIndex(insertAt + 1);
                    RefreshState(false);
                }
                if (args.GetSource() == PointEditorKeys.RemoveButtonTarget) {
                    int removeAt = GetSelectedIndex(PointEditorKeys.PointListTarget);
                    if (pointList.RemoveItemAt(removeAt)) {
                        pointList.SetFlagsAndIndex(removeAt);
                        RefreshState(false);
                    }
                }
                if (args.GetSource() == PointEditorKeys.OkButtonTarget) {
                    bool? result = new PointSearchDialog() { Selection = traverse.CurrentLeg }.ShowDialog();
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
            if (traverse.Open(path)) {
                ShowStations();
                return true;
            }
            return false;
        }
        internal override bool CanOpenPath(Zalsatra.Core.Io.GPathName path, BuildNode args = null) {
            if (!ValidateAndRefresh((BuildNode)EventKind.Validate)) {
                return false;
            }
            return traverse.CanOpen(path);
        }
        internal override bool CommitData(BuildNode args) {
            traverse.CurrentLeg.State = Traverse.LegState.Computed;
            bool result = traverse.TryProcess(args);
            SelectRow(ControlGroup.GetNone(), 3);
            return result;
        }
        internal override void ResetData(BuildNode args) {
            RaiseEvent((BuildNode)EventKind.Refresh);
            SetMeasure(PointEditorKeys.DetailsEditTarget, traverse.Settings.MeasureCount);
            pointList.SetFlagsAndIndex(traverse.CurrentLeg.Points.GetCurrentIndex());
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
            traverse.ApplyCoordinates(recorder);
            RefreshDisplay(null);
        }
        private void ShowStations() {
            SetPointRecord(PointEditorKeys.FirstValueColumn, traverse.CurrentLeg.StartStation.GetRecord());
            SetPointRecord(PointEditorKeys.SecondValueColumn, traverse.CurrentLeg.EndStation.GetRecord());
            pointList.SetFlagsAndIndex(traverse.CurrentLeg.Points.GetCurrentIndex());
        }
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocator = new System.Uri(CacheDecoder.LookupString(1405734758), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            contentLoaded = true;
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
