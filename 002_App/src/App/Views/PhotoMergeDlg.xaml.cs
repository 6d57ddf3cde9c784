/*
 * A page that configures a PointLoadLayer from its controls, lists that layer's items in a grid,
 * and selects matching points when a grid row is picked. The constructor builds the grid over
 * gdm's items and fills the layer combo. OnActivate puts a source in slot 0, and ReleaseViews
 * removes that same slot. LoadState must run before OnSave: it points gdm at slot 0, rebuilds the
 * load flags from the three checkboxes and turns the combo index into import settings. OnSave then
 * refreshes gdm from the source. On a row selection, HandleEvent draws the target's corner markers
 * and sets a selection state on every record of gdm's primary source.
 */
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for PhotoMergeDlg.xaml
    /// </summary>
    public sealed partial class PointEditorPage : PageBase
    {
        /// <summary>
        /// Assigned once in the constructor. HandleEvent uses its item count to check row indexes
        /// and reads its items as CustomColumnProvider, and Refresh resets it.
        /// </summary>
        readonly ItemCollectionView gridOptions;
        /// <summary>
        /// This layer is shared across the page: LoadState configures it, OnSave refreshes it, and
        /// HandleEvent walks its primary source.
        /// </summary>
        PointLoadLayer gdm = new PointLoadLayer();

        readonly string _DialogScriptId = @"1394443671477";
        readonly string _Title = @"1421504484170";

        public PointEditorPage()
        {
            InitializeComponent();

            // The first option starts checked, so LoadState adds UseCode unless the user clears
            // it.
            SetChecked(PointEditorKeys.DistanceControl1, true);

            BindDataSource(PointEditorKeys.RootGroup,
                GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);

            ItemCollectionView tmpGridOptions = new ItemCollectionView();
            // The grid's rows are whatever gdm.GetItems returns when the page is built.
            tmpGridOptions.SetItems(gdm.GetItems());
            tmpGridOptions.SetDescriptor((ColumnDescriptor)Strings.PointEditorColumns());

            gridOptions = tmpGridOptions;
            // These three custom columns are appended after the columns defined by the descriptor.
            gridOptions.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
            gridOptions.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
            gridOptions.GetColumns().Add(new GridColumn(ColumnKind.Custom3, null, -1, GridColumn.BindingMode.Default));
            AttachView(PointEditorKeys.PointListGroup, gridOptions);

            // One entry is added per level entry, in order, labelled with its width. LoadState
            // casts the chosen combo index straight to ImportSettings, so combo position i stands
            // for setting i.
            foreach (PointIndex layer in MapTiles.GetLevels().GetEntries())
                AddComboItem(PointEditorKeys.ControlSelector, "Layer:" + layer.GetWidth().ToString());
            SetSelectedIndex(PointEditorKeys.ControlSelector, 0);
        }

        public override string GetTitle()
        {
            return _Title;
        }

        public override string GetScriptId()
        {
            return _DialogScriptId;
        }

        public override bool OnActivate(int Var)
        {
            // Activation replaces the constructor's index 0 with index 3. LoadState uses it only
            // if it is below MapTiles.LevelCount.
            SetSelectedIndex(PointEditorKeys.ControlSelector, 3);
            // Slot 0 is the source that LoadState hands to gdm and that ReleaseViews removes.
            GetSources().SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405751550)));

            gridOptions.SetCurrentIndex(0);
            return true;
        }

        public override void ReleaseViews()
        {
            AppHelpers.RemoveSource(GetSources()[0]);
        }

        /// <summary>
        /// This table is static, so every instance shares it. It pairs each control key with its
        /// resource text and tooltip mode, and labels the root group with the source caption.
        /// </summary>
        static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(PointEditorKeys.PointListField, ResourceStrings6.PointEditorPointList(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.ControlSelector, ResourceStrings6.PointEditorLayer(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.DistanceControl1, ResourceStrings6.PointEditorOption1(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.DistanceControl2, ResourceStrings6.PointEditorOption2(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.DistanceControl3, ResourceStrings6.PointEditorOption3(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.FirstBlockField, ResourceStrings6.PointEditorFirstBlock(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.SecondBlockField, ResourceStrings6.PointEditorSecondBlock(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.ApplyButton, ResourceStrings6.PointEditorApply(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PointEditorKeys.ProcessButton, ResourceStrings6.PointEditorProcess(), ToolTipHelper.BindingMode.Default)
        }).WithGroup(PointEditorKeys.RootGroup, ResourceStrings6.PointEditorSource());
        /// <summary>
        /// Form linkelése a nyelvfájlhoz
        /// </summary>
        /// <returns>Form linkelése a nyelvfájlhoz.</returns>
        public override BindingSet GetBindings()
        {
            return bindings;
        }

        internal override void HandleEvent(BuildNode l)
        {
            // Any source change is passed on as an Update event.
            if (l.GetKey() == EventKind.SourceChanged)
            {
                RaiseEvent(EventKind.Update);
            }

            // Only row selections coming from the point list field change the markers and the
            // point selection.
            if (l.GetKey() == EventKind.RowSelected && l.GetSource() == PointEditorKeys.PointListField)
            {
                // Both markers are cleared first, so a previous row's markers are gone when the
                // new target is disabled or the index is out of range.
                ClearGeometry(PointEditorKeys.FirstBlockGroup, GPntGeometry.CreationFlags.Cartesian);
                ClearGeometry(PointEditorKeys.SecondBlockGroup, GPntGeometry.CreationFlags.Cartesian);
                // If the index is out of range, nothing is drawn, selected or notified beyond the
                // marker clearing above.
                if (l.GetIndex() >= 0 && l.GetIndex() < gridOptions.GetItemCount())
                {
                    CustomColumnProvider provider = gridOptions.GetItems()[l.GetIndex()] as CustomColumnProvider;
                    GDataObject.ElementSelectionStates state;
                    GPntGeometry first, second;
                    // The target's two corners become the first and second block markers; a disabled
                    // target draws neither.
                    if (!provider.GetTarget().IsDisabled())
                    {
                        first = new GPntGeometry(GPntGeometry.CreationFlags.Default);
                        first.SetXValue(provider.GetTarget().GetMinX());
                        first.SetYValue(provider.GetTarget().GetMinY());
                        second = new GPntGeometry(GPntGeometry.CreationFlags.Default);
                        second.SetXValue(provider.GetTarget().GetMaxX());
                        second.SetYValue(provider.GetTarget().GetMaxY());
                        SetPntGeometry(PointEditorKeys.FirstBlockGroup, first);
                        SetPntGeometry(PointEditorKeys.SecondBlockGroup, second);
                    }

                    // A full cursor walks every record of gdm's primary source. Null records are
                    // skipped and keep their current state.
                    GDataSourceCursor cursor = new GDataSourceCursor(gdm.GetPrimarySource(), GDataSourceCursor.CursorTypes.FullCursor, null);
                    while (cursor.SkipForward())
                    {
                        IFullPointRecord point = cursor.GetFullRecord();
                        if (point != null)
                        {
                            // Unresolved points are selected only when the target is disabled.
                            // Resolved points are selected exactly when IsWithinBounds returns
                            // true, whether or not the target is disabled. Example: with an
                            // enabled target, an unresolved point is unselected, and a resolved
                            // point that IsWithinBounds accepts is selected.
                            if (gdm.IsUnresolved(point))
                            {
                                if (provider.GetTarget().IsDisabled())
                                    state = GDataObject.ElementSelectionStates.Selected;
                                else
                                    state = GDataObject.ElementSelectionStates.Unselected;
                            }
                            else if (provider.GetTarget().IsWithinBounds(point))
                            {
                                state = GDataObject.ElementSelectionStates.Selected;
                            }
                            else
                            {
                                state = GDataObject.ElementSelectionStates.Unselected;
                            }
                            // Every non-null record gets an explicit state, so selections left
                            // from an earlier row are overwritten.
                            cursor.Select(state, ObjectFlags.Selection);
                        }
                    }
                    // The notification is raised once, after the whole pass.
                    EventBus.Raise(NotificationKind.DataSourceContentsChanged, gdm.GetPrimarySource());
                }
            }
        }

        internal override bool LoadState(BuildNode l)
        {
            // Binding slot 0 here means OnSave works on whatever source is current when the state
            // is loaded.
            gdm.SetPrimarySource(GetSources()[0]);

            // The flags are reset first and then ORed bit by bit, so a cleared checkbox drops its
            // bit from an earlier load.
            gdm.SetFlags(LoadFlags.None);

            if (IsChecked(PointEditorKeys.DistanceControl1))
            {
                gdm.SetFlags(gdm.GetFlags3() | LoadFlags.UseCode);
            }
            if (IsChecked(PointEditorKeys.DistanceControl2))
            {
                gdm.SetFlags(gdm.GetFlags3() | LoadFlags.Option);
            }
            if (IsChecked(PointEditorKeys.DistanceControl3))
            {
                gdm.SetFlags(gdm.GetFlags3() | LoadFlags.ReplaceFiles);
            }

            // AllLevels is the fallback. A combo index from 0 to LevelCount-1 replaces it, while
            // -1 (nothing selected) keeps AllLevels.
            gdm.SetSettings(ImportSettings.AllLevels);
            int level = GetSelectedIndex(PointEditorKeys.ControlSelector);
            if (level >= 0 && level < MapTiles.LevelCount)
            {
                gdm.SetSettings((ImportSettings)level);
            }
            return true;
        }

        internal override ResultCode OnSave(BuildNode l)
        {
            // ApplyChanges is added only for the Apply event, on top of the flags set in
            // LoadState. The next LoadState resets it.
            if (l.GetKey() == EventKind.Apply)
            {
                gdm.SetFlags(gdm.GetFlags3() | LoadFlags.ApplyChanges);
            }
            gdm.RefreshFromSource();
            // After gdm is refreshed, the grid is reset through Refresh.
            Refresh(l);

            return ResultCode.Done;
        }

        internal override void Refresh(BuildNode l)
        {
            // This resets only the grid view and leaves gdm alone.
            gridOptions.SetFlagsAndIndex(-3);
        }

        /// <summary>
        /// Each binding is a group number plus a control id. FirstBlockField and SecondBlockField
        /// share Block1 and are told apart only by their groups, which are the same groups
        /// HandleEvent draws the markers into.
        /// </summary>
        internal sealed class PointEditorKeys : KeyHolderBase
        {
            public PointEditorKeys()
            {
            }

            internal static readonly ControlGroup RootGroup = new ControlGroup(0);
            internal static readonly ControlGroup PointListGroup = new ControlGroup(1);
            internal static readonly ControlGroup FirstBlockGroup = new ControlGroup(2);
            internal static readonly ControlGroup SecondBlockGroup = new ControlGroup(3);
            internal static readonly ControlGroup ControlGroup = new ControlGroup(4);
            internal static readonly ControlGroup DistanceGroup = new ControlGroup(5);
            internal static readonly ControlGroup ButtonGroup = new ControlGroup(6);
            internal static readonly ControlBinding PointListField = new ControlBinding(PointListGroup, ControlIds.PointList);
            internal static readonly ControlBinding ControlSelector = new ControlBinding(ControlGroup, ControlIds.Control1);
            internal static readonly ControlBinding DistanceControl1 = new ControlBinding(DistanceGroup, ControlIds.Control1);
            internal static readonly ControlBinding DistanceControl2 = new ControlBinding(DistanceGroup, ControlIds.Control2);
            internal static readonly ControlBinding DistanceControl3 = new ControlBinding(DistanceGroup, ControlIds.Control3);
            internal static readonly ControlBinding FirstBlockField = new ControlBinding(FirstBlockGroup, ControlIds.Block1);
            internal static readonly ControlBinding SecondBlockField = new ControlBinding(SecondBlockGroup, ControlIds.Block1);
            internal static readonly ControlBinding ApplyButton = new ControlBinding(ButtonGroup, ControlIds.BtnApply);
            internal static readonly ControlBinding ProcessButton = new ControlBinding(ButtonGroup, ControlIds.BtnProcess);
        }
    }
}
