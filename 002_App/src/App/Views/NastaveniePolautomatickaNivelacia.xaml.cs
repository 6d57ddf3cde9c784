/*
 * Page that collects two coordinate inputs, two checkboxes, two option boxes and a distance, saves
 * them to the user settings and runs them through one btr object held as renumberMap. The
 * constructor registers the coordinate inputs and restores the earlier values from settings, and
 * Configure fills source slots 0 and 1. While the user edits, OnInputChanged keeps ProcessButton
 * and ShowMapButton enabled or disabled through UpdateButtons. ShowMapButton also opens an editor
 * on the map. ApplyParameters writes the dialog values to the settings and onto renumberMap, and
 * Execute runs the map and shows its report.
 */
#pragma warning disable CS1591

namespace App.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using Zalsatra.Core.Data.DataSource;
    using Zalsatra.Core.BaseTypes;


    /// <summary>
    /// NastaveniePolautomatickaNivelacia
    /// </summary>
    public sealed partial class RenumberMapNode : PageBase
    {
        /// <summary>
        /// The title and description are resolved once per instance from the cached table, and
        /// GetTitle and GetDescription return them unchanged.
        /// </summary>
        private readonly string title = CacheDecoder.LookupString(1405750279);
        private readonly string description = CacheDecoder.LookupString(1405750382);
        /// <summary>
        /// This one object is shared by every step: ApplyParameters loads it, UpdateButtons and
        /// ShowRenumberMap read its abin() result, Execute runs it and ReleaseMap reports on it.
        /// </summary>
        private readonly btr renumberMap = new btr();

        public RenumberMapNode()
        {
            InitializeComponent();
            // Both coordinate groups use binding mode None, and UpdateButtons later reads
            // StartCoords through imk to decide whether processing is allowed.
            iml(PropertyKeys.StartCoords, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
            iml(PropertyKeys.EndCoords, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.None);
            // The values are read from the same sof() object that ApplyParameters writes to, so
            // the page reopens with the values last applied.
            SetChecked(PropertyKeys.DistanceControl2, new bool?(AppHost.GetUserSettings().sof().apdz));
            SetChecked(PropertyKeys.DistanceControl4, new bool?(AppHost.GetUserSettings().sof().apdy));
            SetMeasure(PropertyKeys.Distance, new GDistance(AppHost.GetUserSettings().sof().aped));
            // The option boxes are only ever set to checked here; when a setting is false the
            // control keeps the state the XAML gives it.
            if (AppHost.GetUserSettings().sof().apeb) {
                SetChecked(PropertyKeys.OptionsControl1, new bool?(true));
            }
            if (AppHost.GetUserSettings().sof().apec) {
                SetChecked(PropertyKeys.OptionsControl2, new bool?(true));
            }
        }

        /// <summary>
        /// This static table is shared by all instances. It pairs each control key with a resource
        /// string and the default tooltip mode, and it adds captions for the two coordinate groups;
        /// GetPorts returns it as is.
        /// </summary>
        private static readonly BindingSet Ports = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(PropertyKeys.DistanceControl2, ResourceStrings6.uwm(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.OptionsControl1, ResourceStrings6.uwm(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.OptionsControl2, ResourceStrings6.uwl(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.DistanceControl4, ResourceStrings6.uwc(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.DistanceValue, ResourceStrings6.uwn(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.ShowMapButton, ResourceStrings6.uje(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PropertyKeys.ProcessButton, ResourceStrings6.uwb(), ToolTipHelper.BindingMode.Default)
        }).AddGroup(PropertyKeys.StartCoords, ResourceStrings6.uwd()).AddGroup(PropertyKeys.EndCoords, ResourceStrings6.uwe());

        [global::System.Runtime.CompilerServices.SpecialName]
        public override string GetTitle() {
            return title;
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override string GetDescription() {
            return description;
        }

        /// <summary>
        /// Source slot 0 gets the default coordinates source and slot 1 gets a source made from a
        /// cached key; ApplyParameters and Refresh read these same two indexes.
        /// </summary>
        public override bool Configure(int mode) {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.OK);
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords));
            GetSources().SetSource(1, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772)));
            return true;
        }

        public override void Refresh() {
            // This passes source slot 1, the one Configure built from a key, to the active
            // document.
            AppHost.GetActiveDocument().__n77c0fec07f0f45e8b67874e5(GetSources()[1]);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetPorts() {
            return Ports;
        }

        /// <summary>
        /// Data changes only re-check the button states; clicks do the same, after first opening
        /// the map editor when the click came from ShowMapButton. Any other event kind does
        /// nothing.
        /// </summary>
        internal override void OnInputChanged(BuildNode args) {
            if ( args.xsf() == EventKind.DataChanged ) {
                UpdateButtons();
            }
            if ( args.xsf() == EventKind.Click ) {
                if ( args.GetSource() == PropertyKeys.ShowMapButton ) {
                    ShowRenumberMap();
                }
                UpdateButtons();
            }
        }

        /// <summary>
        /// Each button is first enabled and then disabled with a reason string if its condition
        /// fails, so no state carries over from an earlier call. For example, with no start
        /// coordinates ProcessButton ends up disabled with the ahhj() text.
        /// </summary>
        private void UpdateButtons() {
            EnableControl(PropertyKeys.ProcessButton);
            if ( imk(PropertyKeys.StartCoords) == null ) {
                DisableControl(PropertyKeys.ProcessButton, Strings.ahhj());
            }
            EnableControl(PropertyKeys.ShowMapButton);
            if ( renumberMap.abin().iap() ) {
                DisableControl(PropertyKeys.ShowMapButton, Strings.ahhs());
            }
        }

        /// <summary>
        /// ShowDialog blocks until the editor closes, and the buttons are then re-checked against
        /// renumberMap.abin().
        /// </summary>
        private void ShowRenumberMap() {
            var editor = new ItemTextEditor(renumberMap.abin());
            editor.ShowDialog();
            UpdateButtons();
        }

        /// <summary>
        /// The two sources are copied into renumberMap, the dialog values are saved to the settings
        /// object and the change tracker is told, and then the map's flags and distance are
        /// rebuilt.
        /// </summary>
        internal override bool ApplyParameters(BuildNode args) {
            renumberMap.dbt(GetSources()[0]);
            renumberMap.dbv(GetSources()[1]);
            AppHost.GetUserSettings().sof().apdz = IsChecked(PropertyKeys.DistanceControl2);
            AppHost.GetUserSettings().sof().apdy = IsChecked(PropertyKeys.DistanceControl4);
            GDistance m = ill(PropertyKeys.Distance, args, ValueFormatter.ParseOptions.Default);
            // A distance that is not significant, such as 0, is replaced by 0.001, so 0.001 is
            // what gets saved and later passed to abis.
            if ( !m.IsSignificant() ) {
                m = (GDistance)0.001;
            }
            AppHost.GetUserSettings().sof().aped = (double)m;
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().sof(), null);
            // The flags are reset to None first, so that boxes unchecked since the last apply
            // leave no bit behind; each checked box then ORs in its bit, so with both checked the
            // result is Body_X__E | Body_Y__E.
            renumberMap.abiq(btr.bts.None);
            // The condition stores the checkbox state in the setting and then tests that stored
            // value.
            if ( AppHost.GetUserSettings().sof().apdz = IsChecked(PropertyKeys.DistanceControl2) ) {
                renumberMap.abiq(renumberMap.abip() | btr.bts.Body_X__E);
            }
            if ( AppHost.GetUserSettings().sof().apdy = IsChecked(PropertyKeys.DistanceControl4) ) {
                renumberMap.abiq(renumberMap.abip() | btr.bts.Body_Y__E);
            }
            AppHost.GetUserSettings().sof().apeb = IsChecked(PropertyKeys.OptionsControl1);
            AppHost.GetUserSettings().sof().apec = IsChecked(PropertyKeys.OptionsControl2);
            // This reads back the distance stored above, which is either the parsed value or the
            // 0.001 substitute.
            renumberMap.abis((GDistance)AppHost.GetUserSettings().sof().aped);
            return true;
        }

        /// <summary>
        /// Two steps run on renumberMap in order, its report is shown through ReleaseMap, and the
        /// buttons are re-checked; the result is always Done.
        /// </summary>
        internal override ResultCode Execute(BuildNode args) {
            renumberMap.ttn();
            renumberMap.abiu();
            ReleaseMap(args);
            UpdateButtons();
            return ResultCode.Done;
        }

        internal override void ReleaseMap(BuildNode args) {
            ReportManager.ShowReportManagerForItem(renumberMap);
        }

        /// <summary>
        /// The groups are numbered 0 to 4 and 10, and each binding pairs a group with a scope
        /// inside it. Both distance checkboxes and the distance value therefore share group 2, and
        /// the two buttons share group 10.
        /// </summary>
        internal sealed class PropertyKeys : KeyHolderBase
        {
            internal static readonly ControlGroup StartCoords = new ControlGroup(0);
            internal static readonly ControlGroup EndCoords = new ControlGroup(1);
            internal static readonly ControlGroup Distance = new ControlGroup(2);
            internal static readonly ControlGroup Extra = new ControlGroup(3);
            internal static readonly ControlGroup Options = new ControlGroup(4);
            internal static readonly ControlGroup MapKey = new ControlGroup(10);
            internal static readonly ControlBinding DistanceControl2 = new ControlBinding(Distance, BindingScope.Control2);
            internal static readonly ControlBinding DistanceControl4 = new ControlBinding(Distance, BindingScope.Control4);
            internal static readonly ControlBinding OptionsControl1 = new ControlBinding(Options, BindingScope.Control1);
            internal static readonly ControlBinding OptionsControl2 = new ControlBinding(Options, BindingScope.Control2);
            internal static readonly ControlBinding DistanceValue = new ControlBinding(Distance, BindingScope.Dist);
            internal static readonly ControlBinding ShowMapButton = new ControlBinding(MapKey, BindingScope.BtnShowRenumberMap);
            internal static readonly ControlBinding ProcessButton = new ControlBinding(MapKey, BindingScope.BtnProcess);
        }
    }
}
