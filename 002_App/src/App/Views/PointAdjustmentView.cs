#pragma warning disable 1591

namespace App.Views {
    
    
    public sealed partial class PointAdjustmentView : ViewBase2 {
        
        
        private Zalsatra.Core.Data.DataSource.GDataSource dataSource;
        private readonly string title = CacheDecoder.LookupString(1405746240);
        private readonly string subtitle = CacheDecoder.LookupString(1405746262);

        private readonly DistanceCheck distanceCheck = new DistanceCheck();

        private readonly ItemCollectionView pointList = new ItemCollectionView();

        public PointAdjustmentView() {
            InitializeComponent();

            // Initialize view model.
            this.SetModel(distanceCheck); 
                   
            // Initialize point list grid.
            pointList.SetItems(distanceCheck.Rows);
            pointList.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText065());
            pointList.SetAutoColumns(true);

            pointList.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.DistanceError, null, -1, GridColumn.BindingMode.Default));

            AttachView(ElementKeys.pointGroupId, pointList);
            this.AttachHotspot(new DragDropInfo(ElementKeys.pointGroupId, BindingMode.OneWay));
            SetNavigationTarget(new ControlBinding(ElementKeys.pointGroupId, BindingScope.Dist), ViewBase2.LayoutFlags.InitialFocus);
        }

        // ____________________________ Configuration __________________________
        
        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(ElementKeys.pointIdKey, ResourceStrings6.uwq(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.autoRefreshKey, ResourceStrings6.uwr(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.selectionKey, ResourceStrings6.uwv(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.modeTwoKey, ResourceStrings6.uww(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.modeFourKey, ResourceStrings6.uwx(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.appendKey, ResourceStrings6.uwy(), ToolTipHelper.BindingMode.Default)
        });

        [System.Runtime.CompilerServices.SpecialName]
        public override string Title()
        {
            return title;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDescriptionText()
        {
            return subtitle;
        }

        // _______________________ External Notifications _____________________

        public override bool Activate(int mode) {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
            dataSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772));

            // Load data.
            AppHost.GetMessageHub().SetCurrentDataSource(dataSource);
            AppHelpers.TestPointById(this, 625141042130469L, ElementKeys.pointGroupId);
            RaiseEvent((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130467L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(2.28));
            RaiseEvent((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130462L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(4.32));
            RaiseEvent((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130452L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(3.48));
            RaiseEvent((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130430L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(3.12));
            RaiseEvent((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130425L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(2.41));
            RaiseEvent((BuildNode)EventKind.PointPicked);

            this.UpdateView(null);
            pointList.SetCurrentIndex(0);

            SetDefaultState(true);

            return true;
        }

        public override void Deactivate() {
            AppHelpers.RemoveSource(dataSource);
            AppHost.GetMessageHub().SetCurrentDataSource(AppHost.GetMessageHub().GetDataSources()[0]);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetColumnDefinitions()
        {
            return commandBindings;
        }

        // ______________________________ Processing ___________________________

        internal override void HandleInitialized(BuildNode args) {
            SetCheckedNoNotify(ElementKeys.autoRefreshKey, false);
            RaiseEvent((BuildNode)EventKind.StateChanged);
        }

        internal override void HandleInput(BuildNode args) {
            if (args.GetKey() == EventKind.StateChanged) {
                bool enabled = IsChecked(ElementKeys.autoRefreshKey);
                for (BindingScope id = BindingScope.Control2; (int)id <= 92; id++)
                    SetEnabled(ElementKeys.pointGroupId, id, enabled);
            }
            if (args.GetKey() == EventKind.CommandExecuted) {
                var point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
                if (TryReadPoint(ElementKeys.pointGroupId, point, args, ValueFormatter.ParseOptions.Coordinates)) {
                    int index = GetSelectedRow(ElementKeys.pointListKey) - 1; if (index < 0 || index > distanceCheck.Rows.GetSize()) return;
                    var distance = GeometryOps.Distance(distanceCheck.Rows.GetRow(index).Point(), point);
                    if (distance.IsReady())
                        SetMeasure(ElementKeys.pointGroupId, distance);
                }
                FocusElement(ElementKeys.pointGroupId, BindingScope.Dist, true);
            }
            if (args.GetKey() == EventKind.SelectionChanged) {
                if (args.GetSource() == ElementKeys.pointListKey) {
                    if (args.GetIndex() >= 0 && args.GetIndex() < distanceCheck.Rows.GetSize()) {
                        SetPointRecord(ElementKeys.pointGroupId, distanceCheck.Rows.GetRow(args.GetIndex()).Point());
                        this.SetMeasure(ElementKeys.pointGroupId, BindingScope.Dist, distanceCheck.Rows.GetRow(args.GetIndex()).MeasuredDistance);
                    } else
                        ClearGroup(ElementKeys.pointGroupId);
                }
            }

            if (args.GetKey() == EventKind.Changed) {
                if (args.GetSource() == ElementKeys.autoRefreshKey)
                    RaiseEvent((BuildNode)EventKind.StateChanged);
                if (args.GetSource().Scope() == BindingScope.BtnAdd) {
                    RaiseEvent((BuildNode)EventKind.PointPicked);
                    FocusElement(ElementKeys.pointGroupId, BindingScope.Prefix, true);
                }
                if (args.GetSource().Scope() == BindingScope.BtnRemove) {
                    int index = pointList.GetCurrentIndex();
                    if (pointList.RemoveItemAt(index)) {
                        SetDefaultState(false);
                        this.UpdateView(null);
                        pointList.SetFlagsAndIndex(index);
                    }
                }
                if (args.GetSource() == ElementKeys.appendKey) {
                    if (AppHost.GetLogger().FindWindow(typeof(PointListView)) is PointListView transcript) {
                        transcript.ReloadPoints(distanceCheck.Rows);
                        SetDefaultState(true);
                    }
                }
            }

            if (args.GetKey() == EventKind.PointPicked) {
                var co_pos = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
                if (!TryReadPoint(ElementKeys.pointGroupId, co_pos, args, ValueFormatter.ParseOptions.Coordinates))
                    return;

                var value = ReadDistance(ElementKeys.pointGroupId, BindingScope.Dist, args, ValueFormatter.ParseOptions.Distance);

                // Append to the list view.
                var chord = new DistanceCheck.DistanceRow();
                chord.SetPoint(co_pos);
                chord.MeasuredDistance = value;
                int index = GetSelectedRow(ElementKeys.pointListKey); if (index < 0 || index > distanceCheck.Rows.GetSize()) index = -1;
                distanceCheck.Rows.InsertEntry(chord, index);
                this.UpdateView(null);
                if (index < 0) index = 0;
                pointList.SetFlagsAndIndex(index + 1);

                // Reset distance
                ClearGroup(ElementKeys.pointGroupId);

                // Update PntId.
                var pnt_id = co_pos.PntId().GetNextId();
                SetPrefixAndNum(ElementKeys.pointGroupId, pnt_id);

                FocusElement(new ControlBinding(ElementKeys.pointGroupId, BindingScope.Num), true);

                SetDefaultState(false);
            }
        }

        internal override bool TryUpdateSelection(BuildNode args) {
            distanceCheck.Settings.SetUseDefaultPrecision(IsChecked(ElementKeys.pointIdKey));
            distanceCheck.Settings.SetUseCustomPrecision(IsChecked(ElementKeys.autoRefreshKey));
            if(distanceCheck.Settings.UseCustomPrecision()) {
                if(IsChecked(ElementKeys.modeOneKey) == true)
                    distanceCheck.Settings.SetCustomPrecision(SelectionState.ModeOne);
                else if (IsChecked(ElementKeys.modeTwoKey) == true)
                    distanceCheck.Settings.SetCustomPrecision(SelectionState.ModeTwo);
                else 
                if (IsChecked(ElementKeys.modeThreeKey) == true)
                    distanceCheck.Settings.SetCustomPrecision(SelectionState.ModeThree);
                else 
                if(IsChecked(ElementKeys.modeFourKey) == true)
                    distanceCheck.Settings.SetCustomPrecision(SelectionState.ModeFour);
                else 
                    distanceCheck.Settings.SetCustomPrecision(SelectionState.Default);
            }
            return true;
        }

        public override void RestartInput(BuildNode args) {
            // Reset internal and display.
            pointList.SetFlagsAndIndex(0);
            ClearGroup(ElementKeys.pointGroupId);
        }

        // _____________________ Input and Output Processing ____________________

        internal override bool HandlePointerEvent(BuildNode args) {
            distanceCheck.Mode = DistanceCheck.CheckMode.Distances;

            return distanceCheck.TryProcess(args);
        }


        public override void HandleCommand(PointRecorder2 recorder) {
            distanceCheck.SnapPoints(recorder);
            UpdateView(null);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        /// <summary>
        ///     View element identifiers.
        /// </summary>
        internal sealed class ElementKeys : KeyHolderBase {
            // _________________ Element Group Identifiers __________________

            internal static readonly ControlGroup pointGroupId = new ControlGroup(0);

            internal static readonly ControlGroup appendGroupId = new ControlGroup(20);

            // _______ NameBox Identifiers ______

            internal static readonly ControlBinding pointListKey = new ControlBinding(pointGroupId, BindingScope.PointList);

            internal static readonly ControlBinding pointIdKey = new ControlBinding(pointGroupId, BindingScope.Control10);

            internal static readonly ControlBinding autoRefreshKey = new ControlBinding(pointGroupId, BindingScope.Control1);

            internal static readonly ControlBinding selectionKey = new ControlBinding(pointGroupId, BindingScope.Control2);

            internal static readonly ControlBinding modeOneKey = new ControlBinding(pointGroupId, BindingScope.Control3);

            internal static readonly ControlBinding modeTwoKey = new ControlBinding(pointGroupId, BindingScope.Control4);

            internal static readonly ControlBinding modeThreeKey = new ControlBinding(pointGroupId, BindingScope.Control5);

            internal static readonly ControlBinding modeFourKey = new ControlBinding(pointGroupId, BindingScope.Control6);

            internal static readonly ControlBinding appendKey = new ControlBinding(appendGroupId, BindingScope.BtnAppend);
        }
    }
}

#pragma warning restore 1591
