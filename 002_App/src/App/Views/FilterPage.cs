/*
 * Settings page for a polar export filter: it binds one data source of polar contents, mirrors the
 * polar export settings into ten option controls, and runs a StationCalculator built from them.
 * OnStart puts the default polar source in place, and LoadFilterSettings copies the stored
 * settings into the controls and raises Refresh. OnButtonClick handles that refresh, the two
 * dialog buttons and source selection. ApplyFilter writes the controls back to the settings and
 * builds the calculator's flags, and FinishFilter runs it. The cursor field carries the configured
 * calculator from ApplyFilter to FinishFilter, so ApplyFilter has to run first for FinishFilter to
 * use the chosen source and flags.
 */
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class FilterPage : PageBase
    {
        /// <summary>
        /// Page name and group name come from CacheDecoder lookups; GetFilterName and GroupName
        /// return them unchanged.
        /// </summary>
        private readonly string wname = CacheDecoder.LookupString(1405752414);
        private readonly string wgroup = CacheDecoder.LookupString(1405754278);
        /// <summary>
        /// ApplyFilter replaces this with a fresh calculator on every call; the instance created
        /// here is only what FinishFilter would run if ApplyFilter had not run.
        /// </summary>
        private StationCalculator cursor = new StationCalculator();

        public FilterPage()
        {
            InitializeComponent();
            // Binds the source group to data sources with polar contents; OnStart later fills slot
            // 0 of GetSources() with the default source of that type.
            BindSource(FilterControlIds.SourceGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
        }

        /// <summary>
        /// Pairs each control with its resource label under the default tooltip mode. The source
        /// group is a ControlGroup rather than a ControlBinding, so it is added separately through
        /// And.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(FilterControlIds.OutputEdit, ResourceStrings6.OutputFileLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.DetailButton, ResourceStrings6.DetailButtonLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.SearchOptionControl, ResourceStrings6.NumberLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option2, ResourceStrings6.NameLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option3, ResourceStrings6.CodeLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option4, ResourceStrings6.DateLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option5, ResourceStrings6.EquipmentLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option6, ResourceStrings6.DescriptionLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option7, ResourceStrings6.HeightLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option8, ResourceStrings6.TimeLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.Option9, ResourceStrings6.EquipmentHeightLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.InfoButton, ResourceStrings6.InfoButtonLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.ZoneOption, ResourceStrings6.ZoneLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(FilterControlIds.OkButton, ResourceStrings6.OkButtonLabel(), ToolTipHelper.BindingMode.Default)
        }).And(FilterControlIds.SourceGroup, ResourceStrings6.SourceLabel());

        #region Properties / Свойства

        public override string GetFilterName() => wname;
        public override string GroupName() => wgroup;

        public override bool OnStart(int mode)
        {
            // Ignores mode and puts the default polar source into slot 0, which LoadFilterSettings
            // and ApplyFilter read back as GetSources()[0].
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            return true;
        }

        public override BindingSet GetBindings() => bindings;

        internal override void LoadFilterSettings(BuildNode msg)
        {
            // Makes slot 0 the current source before the option controls are set.
            SetCurrentSource(GetSources()[0]);
            // Each option control mirrors one polar export setting. This pairing must match the
            // one in ApplyFilter, both for writing back and for choosing the calculator flag, e.g.
            // Option8 ↔ Version4_K ↔ ObservationTime and Option9 ↔ Version5_K ↔ EquipmentHeight.
            SetOption(FilterControlIds.SearchOptionControl, AppHost.GetUserSettings().GetPolarExportSettings().Version1);
            SetOption(FilterControlIds.Option2, AppHost.GetUserSettings().GetPolarExportSettings().Version2);
            SetOption(FilterControlIds.Option3, AppHost.GetUserSettings().GetPolarExportSettings().Version3);
            SetOption(FilterControlIds.Option4, AppHost.GetUserSettings().GetPolarExportSettings().Version4);
            SetOption(FilterControlIds.Option5, AppHost.GetUserSettings().GetPolarExportSettings().Version5);
            SetOption(FilterControlIds.Option6, AppHost.GetUserSettings().GetPolarExportSettings().Version6);
            SetOption(FilterControlIds.Option7, AppHost.GetUserSettings().GetPolarExportSettings().HeightFromDescriptions);
            SetOption(FilterControlIds.Option8, AppHost.GetUserSettings().GetPolarExportSettings().Version4_K);
            SetOption(FilterControlIds.Option9, AppHost.GetUserSettings().GetPolarExportSettings().Version5_K);
            SetOption(FilterControlIds.ZoneOption, AppHost.GetUserSettings().GetPolarExportSettings().Version9);
            // Raises Refresh so that OnButtonClick fills the output edit from the stored export
            // target.
            Dispatch((BuildNode)EventKind.Refresh);
        }

        internal override void OnButtonClick(BuildNode msg)
        {
            if (msg.GetKey() == EventKind.Refresh)
            {
                // A null, empty or blank file name shows a looked-up placeholder text instead; any
                // other name is shown as stored.
                if (string.IsNullOrWhiteSpace(AppHost.GetUserSettings().GetPolarExportSettings().GetExportTarget().GetFileName()))
                    SetText(FilterControlIds.OutputEdit, CacheDecoder.LookupString(1405707029));
                else SetText(FilterControlIds.OutputEdit, AppHost.GetUserSettings().GetPolarExportSettings().GetExportTarget().GetFileName());
            }
            if (msg.GetKey() == EventKind.Clicked)
            {
                // Every click refreshes the output edit first, whichever control was clicked.
                Dispatch((BuildNode)EventKind.Refresh);
                if (msg.GetSource() == FilterControlIds.DetailButton)
                {
                    // Opens the connected view on a fixed tab as a modal dialog.
                    ConnectedView view = new ConnectedView();
                    view.SelectPage(ConnectedView.ControlIds.PageGroup600Tab6);
                    view.ShowDialog();
                    // Refreshes again once ShowDialog returns, so the edit shows the export file
                    // name as it stands after the dialog.
                    Dispatch((BuildNode)EventKind.Refresh);
                }
                else if (msg.GetSource() == FilterControlIds.InfoButton)
                {
                    // The info dialog is shown modally, and no refresh follows it.
                    InfoDialog wminfo = new InfoDialog();
                    wminfo.ShowDialog();
                }
            }
            if (msg.GetKey() == EventKind.SelectionChanged)
            {
                // OK is enabled only while a source is bound to the source group; with none bound
                // it is disabled and shows the missing-source hint.
                bool stn = GetBoundSource(FilterControlIds.SourceGroup) != null;
                SetEnabled(FilterControlIds.OkButton, stn, Strings.MissingSourceHint());
            }
        }

        internal override bool ApplyFilter(BuildNode msg)
        {
            // A new calculator on each call means flags set on an earlier instance do not carry
            // over.
            cursor = new StationCalculator();
            cursor.SetPrimarySource(GetSources()[0]);
            // Search flags are reset to None and switched to SkipUnselected only when
            // HasSelection() is true.
            cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.None);
            if (HasSelection()) cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
            // The control states are written back to the settings before any flag is derived, so
            // the flags below follow the values just stored.
            AppHost.GetUserSettings().GetPolarExportSettings().Version1 = IsChecked(FilterControlIds.SearchOptionControl);
            AppHost.GetUserSettings().GetPolarExportSettings().Version2 = IsChecked(FilterControlIds.Option2);
            AppHost.GetUserSettings().GetPolarExportSettings().Version3 = IsChecked(FilterControlIds.Option3);
            AppHost.GetUserSettings().GetPolarExportSettings().Version4 = IsChecked(FilterControlIds.Option4);
            AppHost.GetUserSettings().GetPolarExportSettings().Version5 = IsChecked(FilterControlIds.Option5);
            AppHost.GetUserSettings().GetPolarExportSettings().Version6 = IsChecked(FilterControlIds.Option6);
            AppHost.GetUserSettings().GetPolarExportSettings().HeightFromDescriptions = IsChecked(FilterControlIds.Option7);
            AppHost.GetUserSettings().GetPolarExportSettings().Version4_K = IsChecked(FilterControlIds.Option8);
            AppHost.GetUserSettings().GetPolarExportSettings().Version5_K = IsChecked(FilterControlIds.Option9);
            AppHost.GetUserSettings().GetPolarExportSettings().Version9 = IsChecked(FilterControlIds.ZoneOption);
            // Reports the updated settings object to the change tracker after all ten values are
            // stored.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPolarExportSettings(), null);
            // Each true setting ORs one flag into the calculator's current flags. For example,
            // with only Version1 and Version3 true, the flags end as the starting flags | Number |
            // Code. A false setting adds nothing and never clears a flag.
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version1) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.Number);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version2) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.Name);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version3) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.Code);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version4) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.ObservationDate);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version5) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.EquipmentName);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version6) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.Description);
            if (AppHost.GetUserSettings().GetPolarExportSettings().HeightFromDescriptions) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.HeightFromDescriptions);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version4_K) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.ObservationTime);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version5_K) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.EquipmentHeight);
            if (AppHost.GetUserSettings().GetPolarExportSettings().Version9) cursor.SetFlags(cursor.GetFlags() | StationCalculator.CalcFlags.Zone);
            // Returns true whichever options were chosen.
            return true;
        }

        internal override ResultCode FinishFilter(BuildNode msg)
        {
            // Runs the calculator configured by the last ApplyFilter, then ends the filter with
            // Exit.
            cursor.Run();
            return ResultCode.Exit;
        }

        #endregion

        /// <summary>
        /// A ControlGroup numbers a group and a ControlBinding names a control key inside one
        /// group. The same key can therefore appear in two groups, e.g. Control1 in ColumnsGroup
        /// and again in ZoneGroup.
        /// </summary>
        internal sealed class FilterControlIds : KeyHolderBase
        {
            internal static ControlGroup SourceGroup = new ControlGroup(0);
            internal static ControlGroup EditTypeId = new ControlGroup(1);
            internal static ControlGroup SettingsGroup = new ControlGroup(2);
            internal static ControlGroup ColumnsGroup = new ControlGroup(3);
            internal static ControlGroup ZoneGroup = new ControlGroup(4);
            internal static ControlGroup FooterGroup = new ControlGroup(20);
            internal static ControlBinding OutputEdit = new ControlBinding(EditTypeId, ControlKeys.Edit1);
            internal static ControlBinding DetailButton = new ControlBinding(EditTypeId, ControlKeys.Button1);
            internal static ControlBinding SearchOptionControl = new ControlBinding(ColumnsGroup, ControlKeys.Control1);
            internal static ControlBinding Option2 = new ControlBinding(ColumnsGroup, ControlKeys.Control2);
            internal static ControlBinding Option3 = new ControlBinding(ColumnsGroup, ControlKeys.Control3);
            internal static ControlBinding Option4 = new ControlBinding(ColumnsGroup, ControlKeys.Control4);
            internal static ControlBinding Option5 = new ControlBinding(ColumnsGroup, ControlKeys.Control5);
            internal static ControlBinding Option6 = new ControlBinding(ColumnsGroup, ControlKeys.Control6);
            internal static ControlBinding Option7 = new ControlBinding(ColumnsGroup, ControlKeys.Control7);
            internal static ControlBinding Option8 = new ControlBinding(ColumnsGroup, ControlKeys.Control8);
            internal static ControlBinding Option9 = new ControlBinding(ColumnsGroup, ControlKeys.Control9);
            internal static ControlBinding InfoButton = new ControlBinding(ColumnsGroup, ControlKeys.Button1);
            internal static ControlBinding ZoneOption = new ControlBinding(ZoneGroup, ControlKeys.Control1);
            internal static ControlBinding OkButton = new ControlBinding(FooterGroup, ControlKeys.BtnOk);
        }
    }
}
