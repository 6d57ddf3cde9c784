/*
 * A page that copies stations from one polar-coordinate source into another through
 * StationCalculator. OnActivate fills slot 0 with the default polar source and slot 1 with a newly
 * created polar source; ReleaseViews removes only slot 1. LoadState builds a fresh calculator over
 * both slots and a fresh options object from the three checkboxes. OnSave passes those options to
 * CopyStations. ValidateInput and HandleEvent keep the OK button's error and enabled state in line
 * with the selected sources.
 */
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for PolarOptionsPage.xaml
    /// </summary>
    public sealed partial class PolarOptionsPage : PageBase
    {
        /// <summary>
        /// The title and script id are looked up once, when the page is built.
        /// </summary>
        readonly string _Title = CacheDecoder.LookupString(1405754115);
        readonly string _DialogScriptId = CacheDecoder.LookupString(1405754221);
        /// <summary>
        /// Both fields are replaced on every LoadState, so OnSave always uses the state from the
        /// most recent load.
        /// </summary>
        StationCalculator.CopyOptions stationOptions = new StationCalculator.CopyOptions();
        StationCalculator calculator = new StationCalculator();

        public PolarOptionsPage()
        {
            InitializeComponent();
            BindDataSource(PolarKeys.SourceGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
            BindDataSource(PolarKeys.TargetGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
        }

        static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(PolarKeys.Option1, ResourceStrings6.PolarOption1(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PolarKeys.Option2, ResourceStrings6.PolarOption2(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PolarKeys.Option3, ResourceStrings6.PolarOption3(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(PolarKeys.OkButton, ResourceStrings6.PolarOk(), ToolTipHelper.BindingMode.Default)
        }).WithGroup(PolarKeys.SourceGroup, ResourceStrings6.PolarSource())
          .WithGroup(PolarKeys.TargetGroup, ResourceStrings6.PolarTarget());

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
            // Slot 0 is an existing source found by type, so it is not removed on release.
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            // Slot 1 is created here, and ReleaseViews removes exactly this slot.
            GetSources().SetSource(1, AppHelpers.CreateSourceOfType(GDataSource.DataContentsTypes.Polar));
            return true;
        }

        public override void ReleaseViews()
        {
            AppHelpers.RemoveSource(GetSources()[1]);
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        public override void ValidateInput()
        {
            // The error is cleared first, so it goes away once both slots are filled. Both checks
            // run, and the target message is set after the source message.
            ClearError(PolarKeys.OkButton);
            if (GetSources()[0] == null)
            {
                SetError(PolarKeys.OkButton, Strings.NoSourceSelected());
            }
            if (GetSources()[1] == null)
            {
                SetError(PolarKeys.OkButton, Strings.NoTargetSelected());
            }
        }

        internal override void HandleEvent(BuildNode l)
        {
            if (l.GetKey() == EventKind.SourceChanged)
            {
                // Only the source group decides whether OK is enabled here; the target slot is
                // checked in ValidateInput.
                bool hasSource = GetDataSource(PolarKeys.SourceGroup) != null;
                SetEnabled(PolarKeys.OkButton, hasSource, Strings.NoSourceSelected());
            }
        }

        internal override bool LoadState(BuildNode l)
        {
            // A new calculator on each load means sources or options from an earlier load cannot
            // carry over.
            calculator = new StationCalculator();
            calculator.SetPrimarySource(GetSources()[0]);
            calculator.SetSecondarySource(GetSources()[1]);
            // Each option starts unset and is set only when its checkbox is checked.
            stationOptions = new StationCalculator.CopyOptions();
            if (IsChecked(PolarKeys.Option1))
            {
                stationOptions.SetSortStations(true);
            }
            if (IsChecked(PolarKeys.Option2))
            {
                stationOptions.SetSortPoints(true);
            }
            if (IsChecked(PolarKeys.Option3))
            {
                stationOptions.SetOrientationFirst(true);
            }
            return true;
        }

        internal override ResultCode OnSave(BuildNode l)
        {
            // The copy uses the calculator and options built by the latest LoadState.
            calculator.CopyStations(stationOptions);
            return ResultCode.Done;
        }

        internal sealed class PolarKeys : KeyHolderBase
        {
            public PolarKeys()
            {
            }

            internal static ControlGroup SourceGroup = new ControlGroup(0);
            internal static ControlGroup TargetGroup = new ControlGroup(1);
            internal static ControlGroup OptionsGroup = new ControlGroup(2);
            internal static ControlGroup ExtraGroup = new ControlGroup(4);
            internal static ControlGroup FooterGroup = new ControlGroup(20);
            internal static ControlBinding Option1 = new ControlBinding(OptionsGroup, ControlIds.Control1);
            internal static ControlBinding Option2 = new ControlBinding(OptionsGroup, ControlIds.Control2);
            internal static ControlBinding Option3 = new ControlBinding(OptionsGroup, ControlIds.Control3);
            internal static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlIds.BtnOk);
        }
    }
}
