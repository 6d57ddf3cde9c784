/*
 * A page that works on coordinate data held in two data-source slots and routes its command
 * controls to one shared SelectionEditor. Activation fills slot 0, and RebuildControls then sets
 * each control's enabled state from which slots hold a source. A File event raised by a control
 * runs the matching editor operation on slot 0 and then re-checks the type flags of each item. A
 * Coords event only refreshes the control states. The static binding set gives each command its
 * caption, and ControlKeys defines the ids that both the bindings and the dispatch use.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// CoordinatesPage.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CoordinatesPage : PageBase
    {
        /// <summary>
        /// 表示名
        /// </summary>
        private readonly String _nameText = CacheDecoder.LookupString(1405750573);

        /// <summary>
        /// 表示名(詳細)
        /// </summary>
        private readonly String _memoText = CacheDecoder.LookupString(1405750590);

        /// <summary>
        /// One editor serves every command in OnDataChanged, so any state it keeps carries over
        /// from one command to the next on this page.
        /// </summary>
        private readonly SelectionEditor _mDataListUtility = new SelectionEditor();

        /// <summary>
        /// Both slot groups are bound to the same coordinate content type with the default mode
        /// before the page is used.
        /// </summary>
        public CoordinatesPage()
        {
            this.InitializeComponent();
            this.BindSource(ControlKeys.FirstSlot, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            this.BindSource(ControlKeys.SecondSlot, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
        }

        /// <summary>
        /// Shared by all instances and returned as it is by GetBindings. Each CommandDescriptor
        /// pairs a control key with its caption, and the two Add calls attach captions to the slot
        /// groups. Key16 sits after Key7, the same place it holds in the dispatch chain.
        /// </summary>
        static readonly BindingSet _parameters = new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(ControlKeys.Key1, ResourceStrings6.Key1Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key2, ResourceStrings6.Key2Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key3, ResourceStrings6.Key3Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key4, ResourceStrings6.Key4Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key5, ResourceStrings6.Key5Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key6, ResourceStrings6.Key6Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key7, ResourceStrings6.Key7Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key16, ResourceStrings6.Key16Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key8, ResourceStrings6.Key8Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key9, ResourceStrings6.Key9Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key10, ResourceStrings6.Key10Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key11, ResourceStrings6.Key11Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key12, ResourceStrings6.Key12Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key13, ResourceStrings6.Key13Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key14, ResourceStrings6.Key14Caption(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(ControlKeys.Key15, ResourceStrings6.Key15Caption(), ToolTipHelper.BindingMode.Default)
            })
            .Add(ControlKeys.FirstSlot, ResourceStrings6.FirstSlotCaption())
            .Add(ControlKeys.SecondSlot, ResourceStrings6.SecondSlotCaption())
            ;

        public override String GetDisplayName()
        {
            return _nameText;
        }

        public override String Memo()
        {
            return _memoText;
        }

        public override bool TryActivate(int mode)
        {
            // The source must be in slot 0 before RebuildControls runs, because that method reads
            // slot 0 to decide whether to disable every control. The method returns true whatever
            // the lookup yields.
            GetDataSources().SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772)));
            RebuildControls();
            return true;
        }

        public override void ReleaseSource()
        {
            // Only slot 0 is removed here; slot 1 is left as it is.
            AppHelpers.RemoveSource(GetDataSources()[0]);
        }

        public override BindingSet GetBindings()
        {
            return _parameters;
        }

        /// <summary>
        /// Items that are not an OrderedTableView are skipped. For a table, both flags are set to
        /// whether its data source is loaded, so an unloaded table has both flags cleared, and its
        /// status is then refreshed. The result is always true.
        /// </summary>
        private static bool OnQueryResult(IDataSourceAccessor arg)
        {
            var dataList = arg as OrderedTableView;
            bool isLoaded = dataList != null && dataList.GetDataSource().IsLoaded();
            if (dataList != null)
            {
                dataList.GetSelectionModel().SetTypeFlag(DataType.X2, isLoaded);
                dataList.GetSelectionModel().SetTypeFlag(DataType.Y2, isLoaded);
                dataList.RefreshStatus();
            }

            return true;
        }

        public void SubscribeChanges(GDataSource data)
        {
            // Hands OnQueryResult to ForEachItem, so each item of the data has its two flags
            // brought in line with its loaded state.
            data.ForEachItem(item => OnQueryResult(item));
        }

        internal override void OnDataChanged(BuildNode dataSourceSwitch)
        {
            // The two event checks are separate ifs rather than else-if, so each event kind is
            // tested on its own.
            if (dataSourceSwitch.GetKey() == EventKind.Coords)
            {
                RebuildControls();
            }

            if (dataSourceSwitch.GetKey() == EventKind.File)
            {
                GDataSource data = GetDataSources()[0];
                // With no source in slot 0, no command runs and SubscribeChanges is skipped as
                // well.
                if (data == null)
                {
                    return;
                }

                // Chooses the operation by the control that raised the event. At most one branch
                // runs, and a control that matches no branch goes straight to SubscribeChanges.
                if (dataSourceSwitch.GetSource() == ControlKeys.Key1)
                {
                     _mDataListUtility.TryApplyFlag(data, true);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key2)
                {
                     // This command also reads slot 1, which is why RebuildControls disables Key2
                     // when that slot is empty.
                     _mDataListUtility.CopyPointAttributes(data, GetDataSources()[1]);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key3)
                {
                     _mDataListUtility.SwapGeometryNames(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key4)
                {
                     _mDataListUtility.RebuildCoordinates(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key5)
                {
                     _mDataListUtility.CommitPoints(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key6)
                {
                     _mDataListUtility.ApplyAndRefresh(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key7)
                {
                     _mDataListUtility.RemoveZeroPoints(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key16)
                {
                     _mDataListUtility.DetachMarkedPoints(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key8)
                {
                     _mDataListUtility.ResetPointBinding(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key9)
                {
                     _mDataListUtility.RelinkPoints(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key10)
                {
                     _mDataListUtility.UnlinkFirstEnds(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key11)
                {
                     _mDataListUtility.UnlinkSecondEnds(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key12)
                {
                     _mDataListUtility.FilterByMs(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key13)
                {
                     _mDataListUtility.CheckPointState(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key14)
                {
                     _mDataListUtility.ReleaseUnreferenced(data);
                }
                else if (dataSourceSwitch.GetSource() == ControlKeys.Key15)
                {
                     _mDataListUtility.ValidatePoints(data);
                }

                // Runs after any command, so the item flags reflect the data as the command left
                // it.
                this.SubscribeChanges(data);
            }
        }

        public void RebuildControls()
        {
            // For example, with slot 0 empty, each control is first enabled and then at once
            // disabled with the no-data text. With slot 0 filled, each control stays enabled.
            var hasSource = GetDataSources()[0] != null;

            // Steps through every id from FirstControl to LastControl inclusive, so an id outside
            // that range is never touched here.
            for (ControlId id = ControlKeys.FirstControl; id <= ControlKeys.LastControl; id++)
            {
                // Enabling first clears any earlier disable, so the controls come back once a
                // source appears.
                EnableControl(new ControlBinding(ControlKeys.ControlSlot, id));
                if (!hasSource)
                {
                    DisableControl(new ControlBinding(ControlKeys.ControlSlot, id), Strings.NoDataText());
                }
            }

            // Checked after the loop so that this disable overrides the enable the loop just gave
            // Key2.
            if (GetDataSources()[1] == null)
            {
                DisableControl(ControlKeys.Key2, Strings.NoSecondDataText());
            }
        }

        /// <summary>
        /// Control keys shared by the binding set, the dispatch in OnDataChanged and
        /// RebuildControls. Every command key belongs to ControlSlot.
        /// </summary>
        private sealed class ControlKeys : KeyHolderBase
        {
            internal static readonly ControlGroup FirstSlot = new ControlGroup(0);
            internal static readonly ControlGroup SecondSlot = new ControlGroup(1);
            internal static readonly ControlGroup ControlSlot = new ControlGroup(10);
            internal static readonly ControlBinding Key1 = new ControlBinding(ControlSlot, ControlId.Control1);
            internal static readonly ControlBinding Key2 = new ControlBinding(ControlSlot, ControlId.Control2);
            internal static readonly ControlBinding Key3 = new ControlBinding(ControlSlot, ControlId.Control3);
            internal static readonly ControlBinding Key4 = new ControlBinding(ControlSlot, ControlId.Control4);
            internal static readonly ControlBinding Key5 = new ControlBinding(ControlSlot, ControlId.Control5);
            internal static readonly ControlBinding Key6 = new ControlBinding(ControlSlot, ControlId.Control6);
            internal static readonly ControlBinding Key7 = new ControlBinding(ControlSlot, ControlId.Control7);
            internal static readonly ControlBinding Key16 = new ControlBinding(ControlSlot, ControlId.Control16);
            internal static readonly ControlBinding Key8 = new ControlBinding(ControlSlot, ControlId.Control8);
            internal static readonly ControlBinding Key9 = new ControlBinding(ControlSlot, ControlId.Control9);
            internal static readonly ControlBinding Key10 = new ControlBinding(ControlSlot, ControlId.Control10);
            internal static readonly ControlBinding Key11 = new ControlBinding(ControlSlot, ControlId.Control11);
            internal static readonly ControlBinding Key12 = new ControlBinding(ControlSlot, ControlId.Control12);
            internal static readonly ControlBinding Key13 = new ControlBinding(ControlSlot, ControlId.Control13);
            internal static readonly ControlBinding Key14 = new ControlBinding(ControlSlot, ControlId.Control14);
            internal static readonly ControlBinding Key15 = new ControlBinding(ControlSlot, ControlId.Control15);
            /// <summary>
            /// Bounds for the loop in RebuildControls. A new command id must fall between them to
            /// be enabled or disabled there.
            /// </summary>
            internal static readonly ControlId FirstControl = ControlId.Control1;
            internal static readonly ControlId LastControl = ControlId.Control16;
        }
    }
}
