/*
 * Manages a point list for a plane fit. Points are loaded from a data source, typed in, or dropped
 * onto the normal control group, and they are stored in fitter.entries. Two grid views show them:
 * one with ids and distances, the other with coordinates. HandleMessage is the single event entry
 * point: it dispatches clicks, selection changes and point input, and most changes end in
 * Recalculate. ApplyOptions turns the checked buttons into fitter.Settings, and ValidateInput
 * requires at least three enabled points before it calls fitter.TryProcess and shows the residual.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Collections.Generic;

namespace App.Views
{
    /// <summary>
    /// PointListWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class PointListWindow : ViewBase2
    {
        /// <summary>
        /// Window that displays this view. It stays null until OnActivated creates it, and
        /// RefreshView and OnDeactivated both expect it to be set.
        /// </summary>
        private ViewWindow host;

        /// <summary>
        /// Module name and description are looked up once per instance from the string cache, then
        /// returned unchanged by GetModuleName and GetModuleDescription.
        /// </summary>
        readonly String keyCmdName = CacheDecoder.LookupString(1405804233);
        readonly String keyCmdMsg = CacheDecoder.LookupString(1405771353);

        /// <summary>
        /// Both views are filled from fitter.entries in the constructor. This one shows the enable
        /// check box, point id and distance under the normal group; resultListView shows id and X,
        /// Y, Z under the result group.
        /// </summary>
        private ItemCollectionView pointListView = new ItemCollectionView();
        private ItemCollectionView resultListView = new ItemCollectionView();
        /// <summary>
        /// Holds the entries list, the fit settings and the results; the constructor also registers
        /// it as this view's model.
        /// </summary>
        private readonly PlaneFitter fitter = new PlaneFitter();

        /// <summary>
        /// Static table pairing each control binding with its tooltip text. It is built once for
        /// the type and returned by GetCommandBindings.
        /// </summary>
        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ControlStates.NormalPointList, ResourceStrings6.NormalPointListTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.ResultPointList, ResourceStrings6.ResultPointListTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.NormalAddButton, ResourceStrings6.AddButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.NormalRemoveButton, ResourceStrings6.RemoveButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.NormalFirstButton, ResourceStrings6.FirstButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.NormalEditBox, ResourceStrings6.EditBoxTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.EditingFirstButton, ResourceStrings6.EditingFirstTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.EditingSecondButton, ResourceStrings6.EditingSecondTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.EditingThirdButton, ResourceStrings6.EditingThirdTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.EditingFourthButton, ResourceStrings6.EditingFourthTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.EditingFifthButton, ResourceStrings6.EditingFifthTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.AddingFirstButton, ResourceStrings6.AddingFirstTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.AddingSecondButton, ResourceStrings6.AddingSecondTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.AddingThirdButton, ResourceStrings6.AddingThirdTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.RemovingFirstButton, ResourceStrings6.RemovingFirstTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.RemovingSecondButton, ResourceStrings6.RemovingSecondTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.RemovingThirdButton, ResourceStrings6.RemovingThirdTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.InfoBlock, ResourceStrings6.InfoBlockTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.InfoButton, ResourceStrings6.InfoButtonTip(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ControlStates.ResultEditBox, ResourceStrings6.ResultEditTip(), ToolTipHelper.BindingMode.Default)
        });

        public PointListWindow()
        {
            InitializeComponent();
            // Registers the fitter as the model; the same object owns the entries that both views
            // below are given.
            SetModel(fitter);

            pointListView.SetItems(GetEntries());
            pointListView.SetDescriptor(ColumnLayouts.PointListColumns());
            // Columns are appended after the layout descriptor is set, in this order: check box,
            // id, distance.
            pointListView.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            pointListView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            pointListView.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            AttachView(ControlStates.NormalState, pointListView);

            resultListView.SetItems(GetEntries());
            resultListView.SetDescriptor(ColumnLayouts.ResultListColumns());
            resultListView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            resultListView.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
            resultListView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
            resultListView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
            AttachView(ControlStates.ResultState, resultListView);

            // Only the normal group accepts dropped points, which reach OnDrop; the result group
            // is explicitly excluded.
            AttachHotspot(new DragDropInfo(ControlStates.NormalState, BindingMode.Drop));
            DetachHotspot(ControlStates.ResultState);

            // Initial choices. Per ApplyOptions they give Horizontal projection, Standard method
            // and no shift; NormalFirstButton sets AllVisible on newly added points.
            SetChecked(ControlStates.EditingSecondButton, true);
            SetChecked(ControlStates.AddingFirstButton, true);
            SetChecked(ControlStates.RemovingFirstButton, true);
            SetChecked(ControlStates.NormalFirstButton, true);
        }

        #region 命令信息
        /// <summary>
        /// 命令名称
        /// </summary>
        /// <returns>命令名称</returns>
        public override String GetModuleName() => keyCmdName;

        /// <summary>
        /// 命令的描述
        /// </summary>
        /// <returns></returns>
        public override String GetModuleDescription() => keyCmdMsg;

        public override BindingSet GetCommandBindings() => commandBindings;
        #endregion

        /// <summary>
        /// 命令开始执行时的响应函数，从数据源读入点
        /// </summary>
        public override bool LoadPointsFromSource(int index)
        {
            // Moves the views to the foreground layer and writes a default text into the title
            // edit box, which ApplyOptions later copies into fitter.Settings.Title.
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Foreground);
            SetFieldValue(ControlStates.NormalEditBox, CacheDecoder.LookupString(1405804249));

            // Reads point ids 1 through 20 from a source opened by key. Each point becomes a
            // visible entry, appended with UpsertEntry(item, -1).
            GDataSource ds = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731364));
            GPoint p;
            for (int i = 1; i <= 20; i++)
            {
                p = ds.FindPoint(new GPntId(i), DrawFlags.None);
                var item = new ModelBase.PointDistanceItem();
                item.SetPoint(p);
                item.AllVisible = true;
                fitter.entries.UpsertEntry(item, -1);
            }
            // One recompute runs after all twenty points rather than one per point; then the first
            // row of each view is selected.
            Recalculate(null);
            pointListView.SetCurrentIndex(0);
            resultListView.SetCurrentIndex(0);

            // The source is released only after its points have been read and the fit has run.
            AppHelpers.RemoveSource(ds);
            AppHelpers.InitializeCoordsSource();
            return true;
        }

        public ViewWindow GetHost()
        {
            return host;
        }

        public void SetHost(ViewWindow value)
        {
            host = value;
        }

        private ModelBase.EntryList GetEntries()
        {
            return fitter.entries;
        }

        public void RefreshView()
        {
            // Needs the host to exist already; OnActivated calls this only after creating it.
            GetHost().UpdateTitle(this, null);
        }

        internal override void OnActivated(BuildNode args)
        {
            // The first activation creates and registers the host window. Later activations reuse
            // it and only refresh the title and focus.
            if (GetHost() == null)
            {
                SetHost(new ViewWindow(this));
                ElementRegistry.Register(GetHost());
            }
            RefreshView();
            FocusGroup(ControlStates.EditingState);
        }

        internal override void OnDeactivated(BuildNode args)
        {
            // Base handling runs before the host window is asked to close.
            base.OnDeactivated(args);
            GetHost().RequestClose();
        }

        public override void OnRestart(BuildNode args)
        {
            // A restart returns focus to the normal group and refits with the current points and
            // options.
            FocusGroup(ControlStates.NormalState);
            Recalculate(null);
        }

        internal override void OnRefresh(BuildNode args)
        {
            FocusGroup(ControlStates.EditingState);
            // Resets the result box to a fixed cached text, replacing any residual that
            // ValidateInput showed.
            SetFieldValue(ControlStates.ResultEditBox, CacheDecoder.LookupString(1405709008));
        }

        /// <summary>
        /// 所有控件的事件均使用相同的响应函数
        /// </summary>
        /// <param name="args">当前事件</param>
        internal override void HandleMessage(BuildNode args)
        {
            // Each event kind is tested in its own if rather than else-if, so one pass checks all
            // of them in sequence. A return inside the first branch leaves the whole handler.
            int index;
            GPoint point;
            GDistance distance;
            if (args.GetKey() == EventKind.PointEntered)
            {
                point = new GPoint(GDataObject.CreationOptions.None);
                // Compares a typed point with the point in the selected row. The row number is
                // treated as one-based, so row 1 maps to entry 0, while row 0 gives -1 and returns
                // early.
                if (TryReadPoint(ControlStates.NormalState, point, args, ValueFormatter.ParseOptions.Point))
                {
                    index = GetSelectedRow(ControlStates.NormalPointList) - 1;
                    if (index < 0 || index >= fitter.entries.GetCount())
                    {
                        return;
                    }
                    distance = GeometryOps.Distance(fitter.entries.GetEntry(index).Point(), point);
                    // The distance is shown only when it is ready; otherwise the measure display
                    // is left as it was.
                    if (distance.IsReady())
                    {
                        SetMeasure(ControlStates.NormalState, distance);
                    }
                }
            }
            if (args.GetKey() == EventKind.Refresh)
            {
                Recalculate(null);
            }
            // The index is checked against the entry count before use, so a selection of -1 or
            // past the end is ignored.
            if (args.GetKey() == EventKind.SelectionChanged && args.GetSource() == ControlStates.NormalPointList && args.GetIndex() >= 0 && args.GetIndex() < GetEntries().GetCount())
            {
                // Copies the selected point into the normal group's fields and mirrors its
                // AllVisible flag onto NormalFirstButton, so editing starts from that entry's
                // state.
                SetPointRecord(ControlStates.NormalState, fitter.entries.GetEntry(args.GetIndex()).Point());
                SetChecked(ControlStates.NormalFirstButton, fitter.entries.GetEntry(args.GetIndex()).AllVisible);
            }
            if (args.GetKey() == EventKind.Click)
            {
                // Add and remove match only the control id via Scope(), while the other buttons
                // compare whole bindings, group included.
                if (args.GetSource().Scope() == ControlIds.BtnAdd)
                {
                    // The add is deferred: it posts an AddPoint event that the last branch below
                    // handles. Focus then moves to the prefix field of the normal group.
                    PostEvent((BuildNode)EventKind.AddPoint);
                    FocusElement(ControlStates.NormalState, ControlIds.Prefix, true);
                }
                else if (args.GetSource().Scope() == ControlIds.BtnRemove)
                {
                    RemoveSelectedPoint(args);
                }
                else if (args.GetSource() == ControlStates.EditingFirstButton || args.GetSource() == ControlStates.EditingSecondButton || args.GetSource() == ControlStates.EditingThirdButton || args.GetSource() == ControlStates.EditingFourthButton || args.GetSource() == ControlStates.EditingFifthButton || args.GetSource() == ControlStates.AddingFirstButton || args.GetSource() == ControlStates.AddingThirdButton || args.GetSource() == ControlStates.AddingSecondButton || args.GetSource() == ControlStates.RemovingFirstButton || args.GetSource() == ControlStates.RemovingSecondButton || args.GetSource() == ControlStates.RemovingThirdButton)
                {
                    // Conflicting options are settled first, so UpdateButtonStates may re-check
                    // EditingSecondButton before Recalculate runs with these args.
                    UpdateButtonStates();
                    Recalculate(args);
                }
                else if (args.GetSource() == ControlStates.InfoButton)
                {
                    GDistance limit;
                    // Reads a limit from InfoEditBox. If it does not parse, nothing is rejected
                    // and no recompute happens; otherwise the limit goes to RejectOutliers as a
                    // double and the fit is rerun.
                    if (TryReadDistance(ControlStates.InfoEditBox, out limit, args, ValueFormatter.ParseOptions.Distance))
                    {
                        fitter.RejectOutliers((double)limit);
                        Recalculate(null);
                    }
                }
                else if (args.GetSource() == ControlStates.ShowInfoButton && fitter.IsReady())
                {
                    // The plane viewer opens only once the fitter is ready, and ShowDialog blocks
                    // until the viewer is closed.
                    ChannelPanel panel = new ChannelPanel();
                    panel.SetSourceModel(fitter.Results.Result.Plane);
                    panel.ShowDialog();
                }
            }
            if (args.GetKey() == EventKind.AddPoint)
            {
                // AddPointFromInput returns -1 on failure. The recompute runs either way, and the
                // returned value is passed on to the list view's flags and index.
                int added = AddPointFromInput(args);
                Recalculate(null);
                pointListView.SetFlagsAndIndex(added);
            }
        }

        public override void UpdateButtonStates()
        {
            // Both buttons are enabled first and then disabled as needed, so each call rebuilds
            // their state from scratch instead of from the previous call.
            EnableControl(ControlStates.EditingThirdButton);
            EnableControl(ControlStates.ShowInfoButton);
            if (!fitter.IsReady())
            {
                DisableControl(ControlStates.ShowInfoButton, global::LocalizedStrings.ResourceString001());
            }
            // Robust fitting and the EditingThirdButton projection (VerticalX in ApplyOptions) are
            // treated as incompatible. A checked third button is replaced by the second with a
            // warning, and the third is disabled with the same message.
            if (IsChecked(ControlStates.AddingSecondButton))
            {
                if (IsChecked(ControlStates.EditingThirdButton))
                {
                    SetChecked(ControlStates.EditingSecondButton, true);
                    AppHost.ShowErrorMessage(LogLevel3.Warning, Strings.IncompatibleOptionsMessage(), null, null, MessageOptions.None);
                }
                DisableControl(ControlStates.EditingThirdButton, Strings.IncompatibleOptionsMessage());
            }
        }

        internal override bool ApplyOptions(BuildNode args)
        {
            // Each option group is an if-chain, so the first checked button wins. The first button
            // of each group has no test of its own and falls to the else value: EditingFirstButton
            // gives Default, AddingFirstButton Standard, RemovingFirstButton None.
            if (IsChecked(ControlStates.EditingSecondButton))
            {
                fitter.Settings.Projection = PlaneFitter.ProjectionMode.Horizontal;
            }
            else if (IsChecked(ControlStates.EditingThirdButton))
            {
                fitter.Settings.Projection = PlaneFitter.ProjectionMode.VerticalX;
            }
            else if (IsChecked(ControlStates.EditingFourthButton))
            {
                fitter.Settings.Projection = PlaneFitter.ProjectionMode.VerticalY;
            }
            else if (IsChecked(ControlStates.EditingFifthButton))
            {
                fitter.Settings.Projection = PlaneFitter.ProjectionMode.Inclined;
            }
            else
            {
                fitter.Settings.Projection = PlaneFitter.ProjectionMode.Default;
            }

            if (IsChecked(ControlStates.AddingSecondButton))
            {
                fitter.Settings.Method = PlaneFitter.FitMethod.Robust;
            }
            else if (IsChecked(ControlStates.AddingThirdButton))
            {
                fitter.Settings.Method = PlaneFitter.FitMethod.Weighted;
            }
            else
            {
                fitter.Settings.Method = PlaneFitter.FitMethod.Standard;
            }

            if (IsChecked(ControlStates.RemovingSecondButton))
            {
                fitter.Settings.Shift = PlaneFitter.ShiftMode.ToCentroid;
            }
            else if (IsChecked(ControlStates.RemovingThirdButton))
            {
                fitter.Settings.Shift = PlaneFitter.ShiftMode.ToOrigin;
            }
            else
            {
                fitter.Settings.Shift = PlaneFitter.ShiftMode.None;
            }

            // The title comes from NormalEditBox, which LoadPointsFromSource and OnDrop fill in;
            // the method always reports success.
            fitter.Settings.Title = GetText(ControlStates.NormalEditBox, ValueFormatter.ParseOptions.Point, null);
            return true;
        }

        /// <summary>
        /// 从输入添加一个点
        /// </summary>
        /// <returns>添加的记录索引，失败时为 -1</returns>
        public int AddPointFromInput(BuildNode args)
        {
            // args may be null, as OnDrop passes it. The point is read from the normal group's
            // fields, since this method receives no dropped data.
            GPoint point = new GPoint(GDataObject.CreationOptions.None);
            if (!TryReadPoint(ControlStates.NormalState, point, args, ValueFormatter.ParseOptions.Point))
            {
                return -1;
            }
            // A point without a Z coordinate is refused and the Z field is marked as missing.
            if (!point.HasCoordinateC())
            {
                SetError(new ControlBinding(ControlStates.NormalState, ControlIds.Z), string.Empty);
                return -1;
            }
            ModelBase.PointDistanceItem item = new ModelBase.PointDistanceItem();
            item.SetPoint(point);
            // New entries take their visibility from NormalFirstButton, which the constructor
            // checks.
            item.AllVisible = IsChecked(ControlStates.NormalFirstButton);
            return fitter.entries.UpsertEntry(item, -1);
        }

        /// <summary>
        /// 删除当前选中的点
        /// </summary>
        public bool RemoveSelectedPoint(BuildNode args)
        {
            // The recompute runs only when the view reports the row as removed; the method returns
            // true in both cases.
            int index = pointListView.GetCurrentIndex();
            if (pointListView.RemoveItemAt(index))
            {
                Recalculate(null);
            }
            return true;
        }

        internal override bool OnDrop(IPointData data, ControlGroup group, SessionState session, RowSelectedArgs args = null)
        {
            // Only points dropped on the normal group are handled; other data or groups skip
            // everything and still return true.
            if (group == ControlStates.NormalState && data is GPoint)
            {
                // When the active layer model is a data source, its formatted name becomes the
                // title text before the point is added.
                if (session.GetLayers().GetSettings().GetModel() != null)
                {
                    GDataSource source = session.GetLayers().GetSettings().GetModel() as GDataSource;
                    if (source != null)
                    {
                        string sourceName = fitter.GetReference().GetTranslator().Format(source);
                        SetFieldValue(ControlStates.NormalEditBox, sourceName);
                    }
                }
                // Adds through the same path as typed input, with null args. The add happens even
                // when the session cannot edit; only the recompute is skipped.
                AddPointFromInput(null);
                if (session.CanEdit())
                {
                    Recalculate(null);
                }
            }
            return true;
        }

        private bool IsListNotFull()
        {
            // True while at most three points are enabled: 3 gives true, 4 gives false.
            return fitter.entries.CountEnabled() <= 3;
        }

        internal override bool ValidateInput(BuildNode args)
        {
            bool valid = true;
            // Fitter state is reset before any check, so a failed validation still leaves it
            // cleared.
            fitter.ResetState();
            // With a dirty host, more than three enabled points is reported as an error and fails
            // validation.
            if (GetHost().IsDirty() && !IsListNotFull())
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, global::LocalizedStrings.ResourceString034(), null, null, MessageOptions.None);
                valid = false;
            }
            // Fewer than three enabled points always fail. The message is shown only when Shift is
            // the modifier, so with 2 points and no Shift the call fails silently.
            if (fitter.entries.CountEnabled() < 3)
            {
                if (args.GetModifier() == Modifiers2.Shift)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, global::LocalizedStrings.ResourceString037(), null, null, MessageOptions.None);
                }
                valid = false;
            }
            // Selection is cleared and both views are reset with -1 whatever the outcome;
            // TryProcess runs only when both checks passed.
            pointListView.GetSelection().Clear();

            bool ret = valid;
            if (valid)
            {
                ret = fitter.TryProcess(args);
            }
            pointListView.SetFlagsAndIndex(-1);
            resultListView.SetFlagsAndIndex(-1);
            if (ret)
            {
                // On success the fit residual is formatted with a cached format string and shown
                // in the result box.
                string deviation = fitter.Results.Result.Residual.ToString(CacheDecoder.LookupString(1405707371));
                SetFieldValue(ControlStates.ResultEditBox, deviation);
            }
            return ret;
        }

        public override void OnSort(ColumnBinding binding)
        {
            // Only the normal point list sorts. A null binding stops at the null-conditional and
            // nothing happens.
            if (binding?.GetSource() == ControlStates.NormalPointList)
            {
                SortComparer comparer = new SortComparer();
                GridColumn column = binding.Column;
                if (column == null)
                {
                    return;
                }
                comparer.sortFlags = CompareOptions.None;
                // A Descending column type adds the Descending flag, which SortComparer passes
                // into each comparison.
                if (column.GetDataType() == ColumnDataType.Descending)
                {
                    comparer.sortFlags = comparer.sortFlags | CompareOptions.Descending;
                }
                ColumnKind kind = binding.Column.GetKind();
                // An unsorted column falls back to point-id order. Kinds other than id and
                // distance leave the order unchanged but still refresh both views.
                if (column.GetDataType() == ColumnDataType.Unsorted)
                {
                    kind = ColumnKind.PntId;
                }
                switch (kind)
                {
                    case ColumnKind.PntId:
                        // Sorts the view's entries in place using the comparer's id comparison.
                        pointListView.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.ComparePointIds));
                        break;
                    case ColumnKind.Distance:
                        pointListView.GetItems().GetEntries().Sort(new Comparison<PointRecord5>(comparer.CompareDistances));
                        break;
                }
                // Both views were filled from GetEntries() in the constructor, and both are reset
                // after a sort.
                pointListView.SetFlagsAndIndex(-1);
                resultListView.SetFlagsAndIndex(-1);
            }
        }

        internal override object GetPointList(ControlGroup group)
        {
            // Returns every entry's point in current list order, enabled or not, whatever group is
            // asked for.
            List<GPoint> points = new List<GPoint>();
            for (int i = 0; i < fitter.entries.GetCount(); i++)
            {
                points.Add(fitter.entries.GetEntry(i).GetPoint());
            }
            return points;
        }

        #region 控件定义
        /// <summary>
        /// Each control binding pairs a group number with a control id. The same id, such as
        /// Button1, appears in several groups and is told apart by its group; ShowInfoButton sits
        /// in group 20, apart from groups 0 to 5.
        /// </summary>
        internal sealed class ControlStates : KeyHolderBase
        {
            internal static readonly ControlGroup NormalState = new ControlGroup(0);
            internal static readonly ControlGroup EditingState = new ControlGroup(1);
            internal static readonly ControlGroup AddingState = new ControlGroup(2);
            internal static readonly ControlGroup RemovingState = new ControlGroup(3);
            internal static readonly ControlGroup InfoState = new ControlGroup(4);
            internal static readonly ControlGroup ResultState = new ControlGroup(5);
            internal static readonly ControlGroup HiddenState = new ControlGroup(20);

            internal static readonly ControlBinding NormalPointList = new ControlBinding(NormalState, ControlIds.PointList);
            internal static readonly ControlBinding ResultPointList = new ControlBinding(ResultState, ControlIds.PointList);
            internal static readonly ControlBinding NormalAddButton = new ControlBinding(NormalState, ControlIds.BtnAdd);
            internal static readonly ControlBinding NormalRemoveButton = new ControlBinding(NormalState, ControlIds.BtnRemove);
            internal static readonly ControlBinding NormalFirstButton = new ControlBinding(NormalState, ControlIds.Button1);
            internal static readonly ControlBinding NormalEditBox = new ControlBinding(NormalState, ControlIds.Edit1);
            internal static readonly ControlBinding EditingFirstButton = new ControlBinding(EditingState, ControlIds.Button1);
            internal static readonly ControlBinding EditingSecondButton = new ControlBinding(EditingState, ControlIds.Button2);
            internal static readonly ControlBinding EditingThirdButton = new ControlBinding(EditingState, ControlIds.Button3);
            internal static readonly ControlBinding EditingFourthButton = new ControlBinding(EditingState, ControlIds.Button4);
            internal static readonly ControlBinding EditingFifthButton = new ControlBinding(EditingState, ControlIds.Button5);
            internal static readonly ControlBinding AddingFirstButton = new ControlBinding(AddingState, ControlIds.Button1);
            internal static readonly ControlBinding AddingSecondButton = new ControlBinding(AddingState, ControlIds.Button2);
            internal static readonly ControlBinding AddingThirdButton = new ControlBinding(AddingState, ControlIds.Button3);
            internal static readonly ControlBinding RemovingFirstButton = new ControlBinding(RemovingState, ControlIds.Button1);
            internal static readonly ControlBinding RemovingSecondButton = new ControlBinding(RemovingState, ControlIds.Button2);
            internal static readonly ControlBinding RemovingThirdButton = new ControlBinding(RemovingState, ControlIds.Button3);
            internal static readonly ControlBinding InfoBlock = new ControlBinding(InfoState, ControlIds.Block1);
            internal static readonly ControlBinding InfoEditBox = new ControlBinding(InfoState, ControlIds.Edit);
            internal static readonly ControlBinding InfoButton = new ControlBinding(InfoState, ControlIds.Button1);
            internal static readonly ControlBinding ResultEditBox = new ControlBinding(ResultState, ControlIds.Edit1);
            internal static readonly ControlBinding ShowInfoButton = new ControlBinding(HiddenState, ControlIds.BtnShowInfo);
        }

        /// <summary>
        /// Carries sortFlags from OnSort into each comparison. Each record must be a
        /// PointDistanceItem: for any other type the as cast yields null and the member access then
        /// throws.
        /// </summary>
        private sealed class SortComparer
        {
            public CompareOptions sortFlags;

            internal int ComparePointIds(PointRecord5 x, PointRecord5 y)
            {
                return (x as ModelBase.PointDistanceItem).Point().PntId().CompareWithOptions((y as ModelBase.PointDistanceItem).Point().PntId(), sortFlags);
            }

            internal int CompareDistances(PointRecord5 x, PointRecord5 y)
            {
                return (x as ModelBase.PointDistanceItem).GetDistance().CompareTo3((y as ModelBase.PointDistanceItem).GetDistance(), sortFlags);
            }
        }
        #endregion
    }
}
