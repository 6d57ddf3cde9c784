#pragma warning disable 1591

namespace App.Views {
    
    
    public sealed class PointAdjustmentView : ViewBase2, System.Windows.Markup.IComponentConnector {
        
        
        private Zalsatra.Core.Data.DataSource.GDataSource dataSource;

        private bool contentLoaded;
        private readonly string title = CacheDecoder.LookupString(1405746240);
        private readonly string subtitle = CacheDecoder.LookupString(1405746262);

        private readonly DistanceCheck distanceCheck = new DistanceCheck();

        private readonly ItemCollectionView pointList = new ItemCollectionView();

        public PointAdjustmentView() {
            InitializeComponent();

            // Initialize view model.
            this.SetModel(distanceCheck); 
                   
            // Initialize point list grid.
            pointList.kvj(distanceCheck.Rows);
            pointList.kvg(LocalizedStrings4.LocalizedText065());
            pointList.kvq(true);

            pointList.kvh().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            pointList.kvh().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            pointList.kvh().Add(new GridColumn(ColumnKind.DistanceError, null, -1, GridColumn.BindingMode.Default));

            ijg(ElementKeys.pointGroupId, pointList);
            this.AttachHotspot(new DragDropInfo(ElementKeys.pointGroupId, BindingMode.OneWay));
            dyt(new ControlBinding(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist), ViewBase2.LayoutFlags.InitialFocus);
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
        public override string __nc459aa0903cb1a7dedaddd76()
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
            ikh((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130467L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(2.28));
            ikh((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130462L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(4.32));
            ikh((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130452L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(3.48));
            ikh((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130430L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(3.12));
            ikh((BuildNode)EventKind.PointPicked);
            AppHelpers.TestPointById(this, 625141042130425L, ElementKeys.pointGroupId);
            this.SetMeasure(ElementKeys.pointGroupId, new Zalsatra.Core.BaseTypes.GDistance(2.41));
            ikh((BuildNode)EventKind.PointPicked);

            this.ikq(null);
            pointList.SetCurrentIndex(0);

            __nc417bfd3f633f9a5e50ea176(true);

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
            iir(ElementKeys.autoRefreshKey, false);
            ikh((BuildNode)EventKind.StateChanged);
        }

        internal override void HandleInput(BuildNode args) {
            if (args.GetKey() == EventKind.StateChanged) {
                bool enabled = IsChecked(ElementKeys.autoRefreshKey);
                for (dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd id = dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control2; (int)id <= 92; id++)
                    ijl(ElementKeys.pointGroupId, id, enabled);
            }
            if (args.GetKey() == EventKind.CommandExecuted) {
                var point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
                if (ili(ElementKeys.pointGroupId, point, args, ValueFormatter.ParseOptions.Coordinates)) {
                    int index = iiz(ElementKeys.pointListKey) - 1; if (index < 0 || index > distanceCheck.Rows.del()) return;
                    var distance = GeometryOps.Distance((IFullPointRecord)distanceCheck.Rows.xun(index).Point(), (IFullPointRecord)point);
                    if (distance.IsReady())
                        SetMeasure(ElementKeys.pointGroupId, distance);
                }
                FocusElement(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist, true);
            }
            if (args.GetKey() == EventKind.SelectionChanged) {
                if (args.GetSource() == ElementKeys.pointListKey) {
                    if (args.GetIndex() >= 0 && args.GetIndex() < distanceCheck.Rows.del()) {
                        SetPointRecord(ElementKeys.pointGroupId, distanceCheck.Rows.xun(args.GetIndex()).Point());
                        this.SetMeasure(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist, distanceCheck.Rows.xun(args.GetIndex()).MeasuredDistance);
                    } else
                        ClearGroup(ElementKeys.pointGroupId);
                }
            }

            if (args.GetKey() == EventKind.Changed) {
                if (args.GetSource() == ElementKeys.autoRefreshKey)
                    ikh((BuildNode)EventKind.StateChanged);
                if (args.GetSource().Scope() == dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.BtnAdd) {
                    ikh((BuildNode)EventKind.PointPicked);
                    FocusElement(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Prefix, true);
                }
                if (args.GetSource().Scope() == dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.BtnRemove) {
                    int index = pointList.GetCurrentIndex();
                    if (pointList.RemoveItemAt(index)) {
                        __nc417bfd3f633f9a5e50ea176(false);
                        this.ikq(null);
                        pointList.SetFlagsAndIndex(index);
                    }
                }
                if (args.GetSource() == ElementKeys.appendKey) {
                    if (AppHost.GetLogger().FindWindow(typeof(PointListView)) is PointListView transcript) {
                        transcript.ReloadPoints(distanceCheck.Rows);
                        __nc417bfd3f633f9a5e50ea176(true);
                    }
                }
            }

            if (args.GetKey() == EventKind.PointPicked) {
                var co_pos = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
                if (!ili(ElementKeys.pointGroupId, co_pos, args, ValueFormatter.ParseOptions.Coordinates))
                    return;

                var value = ill(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist, args, ValueFormatter.ParseOptions.Distance);

                // Append to the list view.
                var chord = new DistanceCheck.DistanceRow();
                chord.SetPoint(co_pos);
                chord.MeasuredDistance = value;
                int index = iiz(ElementKeys.pointListKey); if (index < 0 || index > distanceCheck.Rows.del()) index = -1;
                distanceCheck.Rows.des(chord, index);
                this.ikq(null);
                if (index < 0) index = 0;
                pointList.SetFlagsAndIndex(index + 1);

                // Reset distance
                ClearGroup(ElementKeys.pointGroupId);

                // Update PntId.
                var pnt_id = co_pos.PntId().annv();
                SetPrefixAndNum(ElementKeys.pointGroupId, pnt_id);

                FocusElement(new ControlBinding(ElementKeys.pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Num), true);

                __nc417bfd3f633f9a5e50ea176(false);
            }
        }

        internal override bool TryUpdateSelection(BuildNode args) {
            distanceCheck.Settings.xuu(IsChecked(ElementKeys.pointIdKey));
            distanceCheck.Settings.xuw(IsChecked(ElementKeys.autoRefreshKey));
            if(distanceCheck.Settings.xuv()) {
                if(IsChecked(ElementKeys.modeOneKey) == true)
                    distanceCheck.Settings.xuy(SelectionState.ModeOne);
                else if (IsChecked(ElementKeys.modeTwoKey) == true)
                    distanceCheck.Settings.xuy(SelectionState.ModeTwo);
                else 
                if (IsChecked(ElementKeys.modeThreeKey) == true)
                    distanceCheck.Settings.xuy(SelectionState.ModeThree);
                else 
                if(IsChecked(ElementKeys.modeFourKey) == true)
                    distanceCheck.Settings.xuy(SelectionState.ModeFour);
                else 
                    distanceCheck.Settings.xuy(SelectionState.Default);
            }
            return true;
        }

        public override void __n59b5bcea6b0f68812d6cb72d(BuildNode args) {
            // Reset internal and display.
            pointList.SetFlagsAndIndex(0);
            ClearGroup(ElementKeys.pointGroupId);
        }

        // _____________________ Input and Output Processing ____________________

        internal override bool HandlePointerEvent(BuildNode args) {
            distanceCheck.Mode = DistanceCheck.CheckMode.Default;

            return distanceCheck.TryProcess(args);
        }


        public override void HandleCommand(PointRecorder2 recorder) {
            distanceCheck.SnapPoints(recorder);
            ikq(null);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405731763), System.UriKind.Relative);
            
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }
        
        /// <summary>
        ///     View element identifiers.
        /// </summary>
        internal sealed class ElementKeys : KeyHolderBase {
            // _________________ Element Group Identifiers __________________

            internal static readonly ControlGroup pointGroupId = new ControlGroup(0);

            internal static readonly ControlGroup appendGroupId = new ControlGroup(20);

            // _______ NameBox Identifiers ______

            internal static readonly ControlBinding pointListKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.PointList);

            internal static readonly ControlBinding pointIdKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control10);

            internal static readonly ControlBinding autoRefreshKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control1);

            internal static readonly ControlBinding selectionKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control2);

            internal static readonly ControlBinding modeOneKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control3);

            internal static readonly ControlBinding modeTwoKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control4);

            internal static readonly ControlBinding modeThreeKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control5);

            internal static readonly ControlBinding modeFourKey = new ControlBinding(pointGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control6);

            internal static readonly ControlBinding appendKey = new ControlBinding(appendGroupId, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.BtnAppend);
        }
    }
}

#pragma warning restore 1591
