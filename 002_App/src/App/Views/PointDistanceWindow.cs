/*
 * Sets up a window that groups coordinate points from a chosen source by one of five search modes
 * and shows the groups and each group's points, with coordinate differences and distances, in two
 * grids. The constructor builds both grids and restores tolerances, the distance limit, the search
 * mode, the separator and the three check options from the user's distance-check settings.
 * SaveSettings reads the same controls back, stores them in those settings and passes them to the
 * TopologyCheckTool held in m_Arg. HandleMessage routes control events: a new primary source or a
 * click in the mode group clears results and raises Refresh, and Processed recomputes all groups.
 * Save commits groups into a secondary coordinate source, and selecting a group fills the point
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class PointDistanceWindow : PageBase
    {
        #region Constructor

        /// <summary>
        /// One static slot per source kind holds the last source CreateSourceAt made for it.
        /// Because the slots are static, every instance of the window shares them. ReleaseSources
        /// removes all five and does not check which of them were ever created.
        /// </summary>
        private static CacheableSource _dsCalcBasePntOrgildCrd = null;
        private static CacheableSource _dsCalcDesignPnt = null;
        private static CacheableSource _dsCalcYokiDesignPnt1 = null;
        private static CacheableSource _dsCalcYokiDesignPnt2 = null;
        private static CacheableSource _dsCalcNoticePnt = null;

        /// <summary>
        /// The source names in tag order. CreateSourceAt indexes this list with its tag to build
        /// the selection prompt, so entry n must stay the name for tag n.
        /// </summary>
        private readonly List<string> _items = new List<string>()
        {
            "基準点座標",
            "測量・計画図ファイル",
            "測点ファイル",
            "記事点ファイル",
            "Excel座標ファイル",
        };

        private readonly string _title = "図における標準点検";

        /// <summary>
        /// The check tool is handed to the base through SetModel. Its group list is the group
        /// grid's item list, so anything that clears or recomputes the tool's groups changes what
        /// that grid shows.
        /// </summary>
        private readonly TopologyCheckTool m_Arg = new TopologyCheckTool();

        /// <summary>
        /// Grid of point groups, bound to m_Arg.GetGroups() in the constructor.
        /// </summary>
        private readonly ItemCollectionView groupList;
        /// <summary>
        /// Grid of the points of the selected group. It starts on an empty PointList and is
        /// re-pointed at a group's points when a row of the group grid is selected.
        /// </summary>
        private readonly ItemCollectionView pointList;

        public PointDistanceWindow()
        {
            this.InitializeComponent();
            // Each edit of the distance limit field resyncs the preset combo.
            this.DistanceLimitField.AddChangedHandler(new EventHandler<EventArgs>((sender, args) => this.RefreshDistanceSelection()));

            // The model must be set before the registrations and grid attachments below, which go
            // through the base class.
            base.SetModel(this.m_Arg);

            this.RegisterSource(BindingKeys.PrimaryCoordsSlot, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
            this.RegisterSource(BindingKeys.SecondaryCoordsSlot, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);

            // Both grids share the coordinate, difference and distance columns. The group grid
            // also has a complete point id and a Custom1 column, while the point grid has a plain
            // point id.
            groupList = new ItemCollectionView();
            groupList.SetItems(m_Arg.GetGroups());
            groupList.SetDescriptor((ColumnDescriptor)LocalizedStrings5.GroupGridColumns());
            groupList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.CompletePntId, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_X, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Y, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Z, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
            groupList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
            this.AttachView(BindingKeys.PrimaryGridSlot, groupList);

            pointList = new ItemCollectionView();
            pointList.SetItems(new TopologyCheckTool.PointList());
            pointList.SetDescriptor((ColumnDescriptor)LocalizedStrings5.PointGridColumns());
            pointList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_X, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Y, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Z, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
            pointList.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
            this.AttachView(BindingKeys.SecondaryGridSlot, pointList);

            // Both tolerances share DistanceSlot and are told apart by their control names, Dist
            // and Dist2. The distance limit uses the same Dist name in DistanceGroupSlot.
            this.SetMeasure(BindingKeys.DistanceSlot, NmPoint.Dist, new GDistance(AppHost.GetUserSettings().GetDistanceCheckSettings().HorizontalTolerance));
            this.SetMeasure(BindingKeys.DistanceSlot, NmPoint.Dist2, new GDistance(AppHost.GetUserSettings().GetDistanceCheckSettings().VerticalTolerance));
            // A stored limit of 0 means none was given, so the field stays empty. SaveSettings
            // writes 0 back when the field is empty, so an empty limit reopens empty.
            if (AppHost.GetUserSettings().GetDistanceCheckSettings().DistanceLimit > 0)
            {
                this.SetMeasure(BindingKeys.DistanceGroupSlot, NmPoint.Dist, new GDistance(AppHost.GetUserSettings().GetDistanceCheckSettings().DistanceLimit));
            }

            // The stored button flags are tested in the order 2, 3, 4, 5, and the first true one
            // wins. SaveSettings clears all four and sets at most one, and the Mode1 choice leaves
            // them all false, which lands in the final else.
            if (AppHost.GetUserSettings().GetDistanceCheckSettings().Button2IsChecked)
            {
                this.SetChecked(BindingKeys.Mode2Binding, true);
            }
            else if (AppHost.GetUserSettings().GetDistanceCheckSettings().Button3IsChecked)
            {
                this.SetChecked(BindingKeys.Mode3Binding, true);
            }
            else if (AppHost.GetUserSettings().GetDistanceCheckSettings().Button4IsChecked)
            {
                this.SetChecked(BindingKeys.Mode4Binding, true);
            }
            else if (AppHost.GetUserSettings().GetDistanceCheckSettings().Button5IsChecked)
            {
                this.SetChecked(BindingKeys.Mode5Binding, true);
            }
            else
            {
                this.SetChecked(BindingKeys.Mode1Binding, true);
            }

            this.SetFieldValue(BindingKeys.SeparatorBinding, AppHost.GetUserSettings().GetDistanceCheckSettings().NameSeparator);

            // The tolerance labels come as one string split on '|', and at least seven parts are
            // needed because ary[0] through ary[6] are read. The first preset uses a fixed 0.060.
            // The other six take the precision tolerance for digits 0 to 5 in order.
            var ary = LocalizedStrings5.ToleranceChoices().Split('|');
            // This replaces the empty list from the field initializer. Until this line runs,
            // RefreshDistanceSelection searches that empty list and selects nothing.
            _listSpacing = new List<DistanceItem>()
            {
                new DistanceItem(ary[0], 0.060),
                new DistanceItem(ary[1], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit0)),
                new DistanceItem(ary[2], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit1)),
                new DistanceItem(ary[3], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit2)),
                new DistanceItem(ary[4], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit3)),
                new DistanceItem(ary[5], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit4)),
                new DistanceItem(ary[6], ValidationRules.GetPrecisionTolerance(GPntPrec.Digit5)),
            };
            foreach (var item in _listSpacing)
            {
                this.AddComboItem(BindingKeys.SelectionBinding, item);
            }

            // The three check options are restored directly from settings. SaveSettings writes
            // each one back on every accept.
            this.SetChecked(BindingKeys.Check1Binding, AppHost.GetUserSettings().GetDistanceCheckSettings().Check1IsChecked);
            this.SetChecked(BindingKeys.Check2Binding, AppHost.GetUserSettings().GetDistanceCheckSettings().Check2IsChecked);
            this.SetChecked(BindingKeys.Check3Binding, AppHost.GetUserSettings().GetDistanceCheckSettings().Check3IsChecked);

            // Called once here, after the combo is filled, so a restored distance limit that
            // equals a preset selects it when the window opens.
            this.RefreshDistanceSelection();
        }

        #endregion

        #region static --> Catalog

        /// <summary>
        /// Static table that pairs each control binding with its label resource and adds captions
        /// for the two coordinate source groups. GetBindings returns this same instance for every
        /// window.
        /// </summary>
        private static readonly BindingSet _Appr2ChiMap = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(BindingKeys.PointListBinding, ResourceStrings6.PointListLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.SecondPointListBinding, ResourceStrings6.SecondPointListLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.DistBinding, ResourceStrings6.DistLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Dist2Binding, ResourceStrings6.Dist2Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.SelectionBinding, ResourceStrings6.SelectionLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.DistanceGroupBinding, ResourceStrings6.DistanceGroupLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Mode1Binding, ResourceStrings6.Mode1Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Mode2Binding, ResourceStrings6.Mode2Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Mode5Binding, ResourceStrings6.Mode5Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Mode3Binding, ResourceStrings6.Mode3Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Mode4Binding, ResourceStrings6.Mode4Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.SeparatorBinding, ResourceStrings6.SeparatorLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Check1Binding, ResourceStrings6.Check1Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Check2Binding, ResourceStrings6.Check2Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.Check3Binding, ResourceStrings6.Check3Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.ProcessButtonBinding, ResourceStrings6.ProcessButtonLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(BindingKeys.SaveButtonBinding, ResourceStrings6.SaveButtonLabel(), ToolTipHelper.BindingMode.Default) })
            .AddGroup(BindingKeys.PrimaryCoordsSlot, ResourceStrings6.PrimaryCoordsLabel()).AddGroup(BindingKeys.SecondaryCoordsSlot, ResourceStrings6.SecondaryCoordsLabel());

        #endregion

        #region Item 関連

        /// <summary>
        /// Returns the field itself, so any change a caller makes to the list also changes the
        /// prompts CreateSourceAt builds from it.
        /// </summary>
        public override List<string> SourceNames()
        {
            return _items;
        }

        public override string GetTitle()
        {
            return _title;
        }

        #endregion

        #region ButtonClick

        /// <summary>
        /// Creates the source for one list entry and puts it in source slot 0. The tag is also the
        /// index into _items. Each tag also checks a mode button: tag 0 checks Mode1, tag 1 Mode2,
        /// tag 2 Mode5, tag 3 Mode3 and tag 4 Mode4, so the search mode follows the kind of file
        /// chosen. Any other tag creates nothing but still resets the group grid index, and the
        /// method returns true in every case.
        /// </summary>
        public override bool CreateSourceAt(int tag)
        {
            // The layer priority is raised before any branch runs, so it applies even when the tag
            // matches no branch.
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);

            if (tag == 0)
            {
                SetChecked(BindingKeys.Mode1Binding, true);
                _dsCalcBasePntOrgildCrd = AppHelpers.CreateSourceFromKey("BasePntOrgildCrd") as CacheableSource;
                CalcWorkflow.ConfigureColumn(_dsCalcBasePntOrgildCrd, _items[tag] + "を選択してください。", IValidatable.WindowFlags.None);
                // Only the base-point source is marked unnamed.
                _dsCalcBasePntOrgildCrd.SetUnnamed(true);
                GetSources().SetAt(0, _dsCalcBasePntOrgildCrd);
            }
            else if (tag == 1)
            {
                SetChecked(BindingKeys.Mode2Binding, true);
                _dsCalcDesignPnt = AppHelpers.CreateSourceFromKey("CalcDesignPnt") as CacheableSource;
                CalcWorkflow.ConfigureColumn(_dsCalcDesignPnt, _items[tag] + "を選択してください。", IValidatable.WindowFlags.None);
                GetSources().SetAt(0, _dsCalcDesignPnt);
            }
            else if (tag == 2)
            {
                SetChecked(BindingKeys.Mode5Binding, true);
                _dsCalcYokiDesignPnt1 = AppHelpers.CreateSourceFromKey("CalcYokiDesignPnt1") as CacheableSource;
                CalcWorkflow.ConfigureColumn(_dsCalcYokiDesignPnt1, _items[tag] + "を選択してください。", IValidatable.WindowFlags.None);
                GetSources().SetAt(0, _dsCalcYokiDesignPnt1);
            }
            else if (tag == 3)
            {
                SetChecked(BindingKeys.Mode3Binding, true);
                _dsCalcYokiDesignPnt2 = AppHelpers.CreateSourceFromKey("CalcYokiDesignPnt2") as CacheableSource;
                CalcWorkflow.ConfigureColumn(_dsCalcYokiDesignPnt2, _items[tag] + "を選択してください。", IValidatable.WindowFlags.None);
                GetSources().SetAt(0, _dsCalcYokiDesignPnt2);
            }
            else if (tag == 4)
            {
                SetChecked(BindingKeys.Mode4Binding, true);
                _dsCalcNoticePnt = AppHelpers.CreateSourceFromKey("CalcStdNoticePnt") as CacheableSource;
                // Only the notice-point source has all its elements selected before it is
                // configured.
                _dsCalcNoticePnt.SelectAll(GDataObject.ElementSelectionStates.Selected);
                CalcWorkflow.ConfigureColumn(_dsCalcNoticePnt, _items[tag] + "を選択してください。", IValidatable.WindowFlags.None);
                GetSources().SetAt(0, _dsCalcNoticePnt);
                // Seeds the mode group's start point id with 5000. SaveSettings reads it back as
                // the start point only when Mode4 is checked, and tag 4 checks Mode4.
                SetPrefixAndNum(BindingKeys.ButtonGroupSlot, new GPntId(5000));
            }

            groupList.SetCurrentIndex(0);

            return true;
        }

        #endregion

        /// <summary>
        /// Each static source slot is passed to RemoveSource whether or not it was created, and the
        /// shared coordinate source is reinitialized afterwards.
        /// </summary>
        public override void ReleaseSources()
        {
            AppHelpers.RemoveSource(_dsCalcBasePntOrgildCrd);
            AppHelpers.RemoveSource(_dsCalcDesignPnt);
            AppHelpers.RemoveSource(_dsCalcYokiDesignPnt1);
            AppHelpers.RemoveSource(_dsCalcYokiDesignPnt2);
            AppHelpers.RemoveSource(_dsCalcNoticePnt);
            AppHelpers.InitializeCoordsSource();
        }

        public override BindingSet GetBindings()
        {
            return _Appr2ChiMap;
        }

        #region utility

        /// <summary>
        /// Preset distances for the selection combo, filled in the constructor. Each entry is one
        /// DistanceItem holding a label and a distance.
        /// </summary>
        List<DistanceItem> _listSpacing = new List<DistanceItem>();

        /// <summary>
        /// Keeps the preset combo in step with the typed distance limit. The field is read as
        /// optional and silent, so an empty or unparsable value selects nothing and the combo keeps
        /// its current item. A match needs exact equality of the two doubles: 0.06 typed matches
        /// the 0.060 preset, while 0.0600001 matches nothing.
        /// </summary>
        public void RefreshDistanceSelection()
        {
            var dis = this.ReadDistance(BindingKeys.DistanceGroupSlot, NmPoint.Dist, null, ValueFormatter.ParseOptions.Optional | ValueFormatter.ParseOptions.Silent);
            if (dis.IsReady())
            {
                var item = this._listSpacing.Where(l => (double)l.GetDistance() == (double)dis).FirstOrDefault();
                if (item != null)
                {
                    // Notifications for the combo are turned off around the selection. The
                    // selection made here is meant not to reach the SelectionChanged branch of
                    // HandleMessage, which would write the preset back into the field and fire the
                    // field's changed handler again.
                    this.EnableNotifications(BindingKeys.SelectionBinding, false);
                    this.SelectItem(BindingKeys.SelectionBinding, item);
                    this.EnableNotifications(BindingKeys.SelectionBinding, true);
                }
            }
        }

        /// <summary>
        /// Both buttons are enabled first and then disabled together, with a prompt, if no source
        /// is bound to the primary coordinate slot. Without the first step, a button disabled
        /// earlier would stay disabled after a source was chosen.
        /// </summary>
        public void UpdateButtonStates()
        {
            this.EnableControl(BindingKeys.ProcessButtonBinding);
            this.EnableControl(BindingKeys.SaveButtonBinding);
            if (this.GetBoundSource(BindingKeys.PrimaryCoordsSlot) == null)
            {
                this.DisableControl(BindingKeys.ProcessButtonBinding, Strings.SelectSourceFirst());
                this.DisableControl(BindingKeys.SaveButtonBinding, Strings.SelectSourceFirst());
            }
            // Check2 and Check3 are enabled only while Check1 is checked.
            this.EnableWhenChecked(BindingKeys.Check1Binding, new ControlBinding[] { BindingKeys.Check2Binding, BindingKeys.Check3Binding });
        }

        /// <summary>
        /// Clears results and, if a primary source is set, raises Refresh to run the check again.
        /// </summary>
        /// <summary>
        /// The results are the tool's point groups and the points of the chosen group: both lists
        /// are emptied and both grids lose their selection.
        /// </summary>
        private void ClearResults()
        {
            m_Arg.GetGroups().ClearEntries();
            pointList.GetItems().ClearEntries();
            groupList.SetFlagsAndIndex(-1);
            pointList.SetFlagsAndIndex(-1);
        }

        /// <summary>
        /// Clears results, then raises Refresh only when source slot 0 holds a source, so with no
        /// primary source the grids are left empty.
        /// </summary>
        internal void ResetProcessing(BuildNode e)
        {
            ClearResults();

            if (GetSources()[0] != null)
            {
                RaiseEvent(EventKind.Refresh);
            }
        }

        #endregion

        #region OnCmdProcessed

        /// <summary>
        /// Every branch keys off the event kind. Within Clicked and SelectionChanged, each test is
        /// a separate if, so one event can match more than one of them.
        /// </summary>
        internal override void HandleMessage(BuildNode e)
        {
            if (e.GetKey() == EventKind.Executed)
            {
                // After each executed command, Check1's availability is updated from source slot 0
                // and the DateObserved item, and the button states are refreshed. Results are
                // reset only when the command targeted the primary coordinate slot.
                UpdateItemAvailability(GetSources()[0], BindingKeys.Check1Binding, ItemKind.DateObserved);

                UpdateButtonStates();

                if (e.GetTarget() == BindingKeys.PrimaryCoordsSlot)
                {
                    ResetProcessing(e);
                }
            }
            else if (e.GetKey() == EventKind.UpdateState)
            {
                EnableWhenChecked(BindingKeys.Check1Binding, new ControlBinding[] { BindingKeys.Check2Binding, BindingKeys.Check3Binding });
            }
            else if (e.GetKey() == EventKind.Clicked)
            {
                if (e.GetSource() == BindingKeys.Check1Binding)
                {
                    // The Check1 click is answered with a posted UpdateState event rather than a
                    // direct call. The UpdateState branch above then applies the Check1 gating of
                    // Check2 and Check3.
                    PostEvent((BuildNode)EventKind.UpdateState);
                }
                // This tests the source's group key, not one binding, so a click on any control in
                // ButtonGroupSlot resets results. That covers the five mode buttons and the
                // separator field.
                if (e.GetSource().Key() == BindingKeys.ButtonGroupSlot)
                {
                    ResetProcessing(e);
                }
                if (e.GetSource() == BindingKeys.SaveButtonBinding)
                {
                    // With no secondary source set, the first data source on the message hub that
                    // reports coordinates is bound as the secondary source. If none exists,
                    // nothing is committed.
                    if (GetSources()[1] == null)
                    {
                        GDataSource ds = AppHost.GetMessageHub().GetDataSources().Find(source => source.IsCoordinates());
                        if (ds != null)
                        {
                            m_Arg.SetSecondarySource(ds);
                            SetSource(BindingKeys.SecondaryCoordsSlot, ds);
                        }
                    }
                    // This also runs right after the automatic pick above, so that source is set
                    // on the tool a second time before the groups are committed.
                    if (GetSources()[1] != null)
                    {
                        m_Arg.SetSecondarySource(GetSources()[1]);
                        m_Arg.CommitGroups();
                    }
                }
            }
            else if (e.GetKey() == EventKind.SelectionChanged)
            {
                if (e.GetSource() == BindingKeys.SelectionBinding)
                {
                    // A preset pick writes its distance into the limit field. That write fires the
                    // field's changed handler, which finds the same preset and reselects it with
                    // notifications off.
                    var dist = GetSelectedItem(BindingKeys.SelectionBinding) as DistanceItem;
                    if (dist != null)
                    {
                        SetMeasure(BindingKeys.DistanceGroupSlot, NmPoint.Dist, dist.GetDistance());
                    }
                }
                if (e.GetSource() == BindingKeys.PointListBinding)
                {
                    int idx = e.GetIndex();
                    // The index is checked against the group count, so an index of -1 from a
                    // cleared selection leaves the point grid as it is.
                    if (idx >= 0 && idx < groupList.GetItems().GetCount())
                    {
                        var sel = groupList.GetItems()[idx] as TopologyCheckTool.PointGroup;
                        pointList.SetItems(sel.GetPoints());
                        pointList.SetFlagsAndIndex(-3);
                    }
                }
            }
            else if (e.GetKey() == EventKind.Processed)
            {
                // After processing, every group is recomputed and both grids have their index
                // reset.
                m_Arg.ComputeAllGroups();
                groupList.SetFlagsAndIndex(-1);
                pointList.SetFlagsAndIndex(-1);
            }
        }

        /// <summary>
        /// Turns a stored setting into a tool distance. Only positive values become a GDistance, so
        /// 0.02 gives GDistance(0.02), while 0, negative values and NaN give the default GDistance.
        /// A DistanceLimit stored as 0 for an empty field therefore reaches the tool as the default
        /// value.
        /// </summary>
        private static GDistance ChkSpacing(double val)
        {
            if (val > 0)
            {
                return new GDistance(val);
            }
            return default(GDistance);
        }

        #endregion OnCmdProcessed

        #region OnCmdAccepted

        /// <summary>
        /// Copies the control state into m_Arg and the user settings. It returns false if either
        /// tolerance cannot be read, and by then the sources, the search options and the three
        /// check settings have already been written.
        /// </summary>
        internal override bool SaveSettings(BuildNode e)
        {
            m_Arg.SetPrimarySource(GetSources()[0]);
            m_Arg.SetSecondarySource(GetSources()[1]);
            // The options are reset to None first and then each flag is ORed in. Without the
            // reset, flags from an earlier accept would remain.
            m_Arg.SetSearchOptions(TopologyCheckTool.SearchOptions.None);

            if (IsSelectedOnly())
            {
                m_Arg.SetSearchOptions(m_Arg.GetSearchOptions() | TopologyCheckTool.SearchOptions.SelectedOnly);
            }

            if (IsChecked(BindingKeys.Check1Binding))
            {
                m_Arg.SetSearchOptions(m_Arg.GetSearchOptions() | TopologyCheckTool.SearchOptions.CheckTime);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check1IsChecked = true;
            }
            else
            {
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check1IsChecked = false;
            }

            if (IsChecked(BindingKeys.Check2Binding))
            {
                m_Arg.SetSearchOptions(m_Arg.GetSearchOptions() | TopologyCheckTool.SearchOptions.RepeatSiderealDay);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check2IsChecked = true;
            }
            else
            {
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check2IsChecked = false;
            }

            if (IsChecked(BindingKeys.Check3Binding))
            {
                m_Arg.SetSearchOptions(m_Arg.GetSearchOptions() | TopologyCheckTool.SearchOptions.RepeatGlonassCycle);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check3IsChecked = true;
            }
            else
            {
                AppHost.GetUserSettings().GetDistanceCheckSettings().Check3IsChecked = false;
            }

            // Both tolerances are required, and the failing read is given the event e. The
            // distance limit below is optional and becomes 0 when empty.
            var dis = ReadDistance(BindingKeys.DistanceSlot, NmPoint.Dist, e, ValueFormatter.ParseOptions.Required);
            if (dis.IsReady() == false) return false;
            AppHost.GetUserSettings().GetDistanceCheckSettings().HorizontalTolerance = (double)dis;

            var dis2 = ReadDistance(BindingKeys.DistanceSlot, NmPoint.Dist2, e, ValueFormatter.ParseOptions.Required);
            if (dis2.IsReady() == false) return false;
            AppHost.GetUserSettings().GetDistanceCheckSettings().VerticalTolerance = (double)dis2;

            var limit = ReadDistance(BindingKeys.DistanceGroupSlot, NmPoint.Dist, e, ValueFormatter.ParseOptions.Optional);
            if (limit.IsReady())
                AppHost.GetUserSettings().GetDistanceCheckSettings().DistanceLimit = (double)limit;
            else
                AppHost.GetUserSettings().GetDistanceCheckSettings().DistanceLimit = 0;

            // The tolerances go to the tool through ChkSpacing only after all three values are
            // stored in settings, so the tool and the settings get the same numbers.
            m_Arg.SetHorizontalTolerance(ChkSpacing(AppHost.GetUserSettings().GetDistanceCheckSettings().HorizontalTolerance));
            m_Arg.SetVerticalTolerance(ChkSpacing(AppHost.GetUserSettings().GetDistanceCheckSettings().VerticalTolerance));
            m_Arg.SetDistanceLimit(ChkSpacing(AppHost.GetUserSettings().GetDistanceCheckSettings().DistanceLimit));

            // All four remembered button flags are cleared first so that at most one is set below.
            // The Mode1 choice sets none, and the constructor restores Mode1 when all four are
            // false.
            AppHost.GetUserSettings().GetDistanceCheckSettings().Button2IsChecked = false;
            AppHost.GetUserSettings().GetDistanceCheckSettings().Button5IsChecked = false;
            AppHost.GetUserSettings().GetDistanceCheckSettings().Button4IsChecked = false;
            AppHost.GetUserSettings().GetDistanceCheckSettings().Button3IsChecked = false;

            // The start point is cleared on every accept and set again only in the Mode4 branch.
            m_Arg.SetStartPoint(null);

            if (IsChecked(BindingKeys.Mode2Binding))
            {
                m_Arg.SetSearchMode(TopologyCheckTool.SearchMode.NamePrefix);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Button2IsChecked = true;
            }
            else if (IsChecked(BindingKeys.Mode3Binding))
            {
                // The Mode3 button maps to SearchMode.Code; the button numbers and the search
                // modes differ, so match them by this table and not by name.
                m_Arg.SetSearchMode(TopologyCheckTool.SearchMode.Code);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Button3IsChecked = true;
            }
            else if (IsChecked(BindingKeys.Mode5Binding))
            {
                // The Mode5 button maps to SearchMode.ConsecutiveNumbers and the Mode4 button to
                // SearchMode.SelectedPoints; the remembered Button flags follow the button, not the
                // search mode.
                m_Arg.SetSearchMode(TopologyCheckTool.SearchMode.ConsecutiveNumbers);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Button5IsChecked = true;
            }
            else if (IsChecked(BindingKeys.Mode4Binding))
            {
                m_Arg.SetSearchMode(TopologyCheckTool.SearchMode.SelectedPoints);
                AppHost.GetUserSettings().GetDistanceCheckSettings().Button4IsChecked = true;

                // The start point is read as optional from the mode group's point-id control, the
                // one CreateSourceAt seeds for tag 4.
                m_Arg.SetStartPoint(GetFullPointId(BindingKeys.ButtonGroupSlot, e, ValueFormatter.ParseOptions.Optional));
            }
            else
            {
                m_Arg.SetSearchMode(TopologyCheckTool.SearchMode.PointId);
            }

            // The separator is read as plain text and stored in settings from the tool's getter,
            // so settings keep the value the tool holds.
            m_Arg.SetNameSeparator(GetText(BindingKeys.SeparatorBinding, ValueFormatter.ParseOptions.AsText, null));

            AppHost.GetUserSettings().GetDistanceCheckSettings().NameSeparator = m_Arg.GetNameSeparator();

            // Reports the changed distance-check settings to the change tracker after all fields
            // have been written.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetDistanceCheckSettings(), null);

            return true;
        }

        #endregion

        #region

        /// <summary>
        /// Clears the point grid, runs the tool, then resets both grid views, and always reports
        /// Done.
        /// </summary>
        internal override ResultCode CancelEdit(BuildNode e)
        {
            pointList.GetItems().ClearEntries();

            m_Arg.Execute();

            ResetViews(e);

            return ResultCode.Done;
        }

        internal override void ResetViews(BuildNode e)
        {
            groupList.SetFlagsAndIndex(0);
            pointList.SetFlagsAndIndex(-3);
        }

        #endregion


        /// <summary>
        /// One preset for the distance combo: a display label and its distance.
        /// RefreshDistanceSelection compares the distance as a double, and ToString returns the
        /// label for the combo.
        /// </summary>
        private sealed class DistanceItem
        {
            private readonly string _what;
            private readonly GDistance _needle;

            public DistanceItem(string what, double needle)
            {
                this._what = what;
                this._needle = (GDistance)needle;
            }

            public string GetLabel()
            {
                return this._what;
            }

            public GDistance GetDistance()
            {
                return this._needle;
            }

            public override string ToString()
            {
                return this.GetLabel();
            }
        }


        /// <summary>
        /// Keys for control groups and the controls in them. A binding is a group plus a control
        /// name, so the mode buttons and the check boxes both use Button1 to Button3 and differ
        /// only by group.
        /// </summary>
        private sealed class BindingKeys : KeyHolderBase
        {
            public BindingKeys()
            {
            }

            internal static readonly ControlGroup PrimaryCoordsSlot = new ControlGroup(0);

            internal static readonly ControlGroup SecondaryCoordsSlot = new ControlGroup(1);

            internal static readonly ControlGroup DistanceSlot = new ControlGroup(2);

            internal static readonly ControlGroup DistanceGroupSlot = new ControlGroup(3);

            internal static readonly ControlGroup ButtonGroupSlot = new ControlGroup(4);

            internal static readonly ControlGroup CheckGroupSlot = new ControlGroup(5);

            internal static readonly ControlGroup PrimaryGridSlot = new ControlGroup(10);

            internal static readonly ControlGroup SecondaryGridSlot = new ControlGroup(11);

            internal static readonly ControlGroup ActionSlot = new ControlGroup(20);

            internal static readonly ControlBinding PointListBinding = new ControlBinding(PrimaryGridSlot, NmPoint.PointList);

            internal static readonly ControlBinding SecondPointListBinding = new ControlBinding(SecondaryGridSlot, NmPoint.PointList);

            internal static readonly ControlBinding DistBinding = new ControlBinding(DistanceSlot, NmPoint.Dist);

            internal static readonly ControlBinding Dist2Binding = new ControlBinding(DistanceSlot, NmPoint.Dist2);

            internal static readonly ControlBinding SelectionBinding = new ControlBinding(DistanceGroupSlot, NmPoint.Control1);

            internal static readonly ControlBinding DistanceGroupBinding = new ControlBinding(DistanceGroupSlot, NmPoint.Dist);

            internal static readonly ControlBinding Mode1Binding = new ControlBinding(ButtonGroupSlot, NmPoint.Button1);

            internal static readonly ControlBinding Mode2Binding = new ControlBinding(ButtonGroupSlot, NmPoint.Button2);

            internal static readonly ControlBinding Mode3Binding = new ControlBinding(ButtonGroupSlot, NmPoint.Button3);

            internal static readonly ControlBinding Mode4Binding = new ControlBinding(ButtonGroupSlot, NmPoint.Button4);

            internal static readonly ControlBinding Mode5Binding = new ControlBinding(ButtonGroupSlot, NmPoint.Button5);

            /// <summary>
            /// The separator edit sits in ButtonGroupSlot with the mode buttons, so HandleMessage's
            /// group-key test also treats its clicks as mode-group clicks.
            /// </summary>
            internal static readonly ControlBinding SeparatorBinding = new ControlBinding(ButtonGroupSlot, NmPoint.Edit1);

            internal static readonly ControlBinding Check1Binding = new ControlBinding(CheckGroupSlot, NmPoint.Button1);

            internal static readonly ControlBinding Check2Binding = new ControlBinding(CheckGroupSlot, NmPoint.Button2);

            internal static readonly ControlBinding Check3Binding = new ControlBinding(CheckGroupSlot, NmPoint.Button3);

            internal static readonly ControlBinding ProcessButtonBinding = new ControlBinding(ActionSlot, NmPoint.BtnProcess);

            internal static readonly ControlBinding SaveButtonBinding = new ControlBinding(ActionSlot, NmPoint.BtnSave);
        }
    }
}
