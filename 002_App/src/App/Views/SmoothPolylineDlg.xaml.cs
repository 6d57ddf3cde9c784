/*
 * A page that merges points in a coordinate source through PointMergeTask and keeps its choices in
 * the user's merge settings. The constructor shows the stored tolerance. OnActivate runs one of
 * three setup steps, chosen by its argument: the source and distance, or one of two adorner
 * changes. LoadState writes the checkboxes and tolerance into the settings, notifies the change
 * tracker, and then builds the task's options and tolerance from those settings. OnSave resets and
 * runs the merge and then shows its report. RefreshButtons puts errors on the process and renumber
 * buttons based on the source slot and the task's candidates.
 */
using System.Collections.Generic;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for SmoothPolylineDlg.xaml
    /// </summary>
    public sealed partial class PointMergePage : PageBase
    {
        /// <summary>
        /// Kept from activation step 1 so that step 2 can remove the same adorner.
        /// </summary>
        IAdornerHandle renumberAdorner;
        /// <summary>
        /// GetKeywords returns this list.
        /// </summary>
        readonly List<string> _links = new List<string>(new string[] { @"1422013249615", @"1422013318509", @"1422013288858" });
        readonly string _DialogScriptId = @"1422013300163";
        PointMergeTask mergeTask = new PointMergeTask();

        public PointMergePage()
        {
            InitializeComponent();
            BindDataSource(DistanceKeys.HotspotGroup, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);

            // The distance field starts with the tolerance saved in the user settings.
            SetMeasure(DistanceKeys.DistanceGroup, new GDistance(AppHost.GetUserSettings().GetMergeSettings().Tolerance));
        }

        static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(DistanceKeys.DistanceField, ResourceStrings6.PointMergeDistance(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.DistanceControl1, ResourceStrings6.PointMergeOption1(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.DistanceControl2, ResourceStrings6.PointMergeOption2(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.DistanceControl3, ResourceStrings6.PointMergeOption3(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.KeepFirstOption, ResourceStrings6.PointMergeKeepFirst(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.KeepLastOption, ResourceStrings6.PointMergeKeepLast(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.ShowRenumberMapButton, ResourceStrings6.ShowRenumberMap(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(DistanceKeys.ProcessButton, ResourceStrings6.PointMergeProcess(), ToolTipHelper.BindingMode.Default)
        }).WithGroup(DistanceKeys.HotspotGroup, ResourceStrings6.PointMergeSource());

        public override List<string> GetKeywords()
        {
            return _links;
        }

        public override string GetScriptId()
        {
            return _DialogScriptId;
        }

        public override bool OnActivate(int Var)
        {
            // Each value of Var runs one step. Any other value does nothing and still returns
            // true.
            switch (Var)
            {
                case 0:
                    AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
                    GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords));
                    // Step 0 overwrites the stored tolerance shown by the constructor with 0.001.
                    SetMeasure(DistanceKeys.DistanceGroup, ControlIds.Dist, new GDistance(0.001));
                    break;
                case 1:
                    renumberAdorner = AppHelpers.AddAdorner(this, DistanceKeys.ShowRenumberMapButton, AdornerStyle.Default, null);
                    break;
                case 2:
                    AppHelpers.RemoveAdorner(this, DistanceKeys.ShowRenumberMapButton, renumberAdorner);
                    // Step 2 moves the adorner from the renumber button to the hotspot control.
                    AppHelpers.AddAdorner(this, new ControlBinding(DistanceKeys.HotspotGroup, ControlIds.Hotspot), AdornerStyle.Default, null);
                    break;
            }

            return true;
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        internal override void UpdateControls(BuildNode l)
        {
            // Both radio options come from the single KeepFirst flag, so exactly one is on.
            SetOption(DistanceKeys.KeepFirstOption, AppHost.GetUserSettings().GetMergeSettings().KeepFirst);
            SetOption(DistanceKeys.KeepLastOption, !AppHost.GetUserSettings().GetMergeSettings().KeepFirst);
        }

        internal override void HandleEvent(BuildNode l)
        {
            if (l.GetKey() == EventKind.SourceChanged)
            {
                RefreshButtons();
            }
            // Every button click refreshes the button states. The renumber button opens the editor
            // first.
            if (l.GetKey() == EventKind.ButtonClick)
            {
                if (l.GetSource() == DistanceKeys.ShowRenumberMapButton)
                {
                    ShowRenumberMap();
                }
                RefreshButtons();
            }
        }

        public void RefreshButtons()
        {
            // Each error is cleared before it is checked again, so a condition that no longer
            // holds loses its message.
            ClearError(DistanceKeys.ProcessButton);
            if (GetDataSource(DistanceKeys.HotspotGroup) == null)
            {
                SetError(DistanceKeys.ProcessButton, Strings.NoSourceSelected());
            }
            ClearError(DistanceKeys.ShowRenumberMapButton);
            // This depends on the task's candidate list, so its state can change after OnSave,
            // which calls RefreshButtons.
            if (mergeTask.GetCandidates().IsEmpty())
            {
                SetError(DistanceKeys.ShowRenumberMapButton, Strings.NoRenumberCandidates());
            }
        }

        private void ShowRenumberMap()
        {
            ItemTextEditor editor = new ItemTextEditor(mergeTask.GetCandidates());
            // The editor is modal, so buttons are refreshed only after it closes.
            editor.ShowDialog();
            RefreshButtons();
        }

        internal override bool LoadState(BuildNode l)
        {
            mergeTask.SetPrimarySource(GetSources()[0]);
            // Options 2 and 3 are saved to the settings and read back below. Option 1 is read
            // straight from its checkbox and is not saved.
            AppHost.GetUserSettings().GetMergeSettings().SecondOption = IsChecked(DistanceKeys.DistanceControl2);
            AppHost.GetUserSettings().GetMergeSettings().ThirdOption = IsChecked(DistanceKeys.DistanceControl3);
            GDistance tolerance;
            TryReadDistance(DistanceKeys.DistanceGroup, ControlIds.Dist, out tolerance, l, ValueFormatter.ParseOptions.DistanceDefault);
            // An insignificant tolerance is replaced by 0.001. For example, an entry of 0 is saved
            // and used as 0.001.
            if (!tolerance.IsSignificant())
            {
                tolerance = (GDistance)0.001;
            }
            AppHost.GetUserSettings().GetMergeSettings().KeepFirst = IsChecked(DistanceKeys.KeepFirstOption);
            AppHost.GetUserSettings().GetMergeSettings().Tolerance = (double)tolerance;
            // The change tracker is notified after all the merge settings are written.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetMergeSettings(), null);

            // The options are reset and then ORed, so cleared checkboxes drop their bits. KeepLast
            // is added whenever KeepFirst is false.
            mergeTask.SetOptions(PointMergeTask.MergeOptions.None);
            if (IsChecked(DistanceKeys.DistanceControl1))
            {
                mergeTask.SetOptions(mergeTask.GetOptions() | PointMergeTask.MergeOptions.Option1);
            }
            if (AppHost.GetUserSettings().GetMergeSettings().SecondOption)
            {
                mergeTask.SetOptions(mergeTask.GetOptions() | PointMergeTask.MergeOptions.Option2);
            }
            if (AppHost.GetUserSettings().GetMergeSettings().ThirdOption)
            {
                mergeTask.SetOptions(mergeTask.GetOptions() | PointMergeTask.MergeOptions.Option3);
            }
            if (!AppHost.GetUserSettings().GetMergeSettings().KeepFirst)
            {
                mergeTask.SetOptions(mergeTask.GetOptions() | PointMergeTask.MergeOptions.KeepLast);
            }
            // The tolerance is read back from the settings, so the task gets the value after the
            // 0.001 floor.
            mergeTask.SetTolerance((GDistance)AppHost.GetUserSettings().GetMergeSettings().Tolerance);
            return true;
        }

        internal override ResultCode OnSave(BuildNode l)
        {
            // Reset runs before every merge.
            mergeTask.Reset();
            mergeTask.ExecuteMerge();
            Refresh(l);
            RefreshButtons();
            return ResultCode.Done;
        }

        internal override void Refresh(BuildNode l)
        {
            // Refresh shows the report window for the merge task.
            ReportManager.ShowReportManagerForItem(mergeTask);
        }

        internal sealed class DistanceKeys : KeyHolderBase
        {
            public DistanceKeys()
            {
            }

            internal static readonly ControlGroup HotspotGroup = new ControlGroup(0);
            internal static readonly ControlGroup DistanceGroup = new ControlGroup(1);
            internal static readonly ControlGroup OptionsGroup = new ControlGroup(2);
            internal static readonly ControlGroup RenumberGroup = new ControlGroup(10);
            internal static readonly ControlBinding DistanceField = new ControlBinding(DistanceGroup, ControlIds.Dist);
            internal static readonly ControlBinding DistanceControl1 = new ControlBinding(DistanceGroup, ControlIds.Control1);
            internal static readonly ControlBinding DistanceControl2 = new ControlBinding(DistanceGroup, ControlIds.Control2);
            internal static readonly ControlBinding DistanceControl3 = new ControlBinding(DistanceGroup, ControlIds.Control3);
            internal static readonly ControlBinding KeepFirstOption = new ControlBinding(OptionsGroup, ControlIds.Control1);
            internal static readonly ControlBinding KeepLastOption = new ControlBinding(OptionsGroup, ControlIds.Control2);
            internal static readonly ControlBinding ShowRenumberMapButton = new ControlBinding(RenumberGroup, ControlIds.BtnShowRenumberMap);
            internal static readonly ControlBinding ProcessButton = new ControlBinding(RenumberGroup, ControlIds.BtnProcess);
        }
    }
}
