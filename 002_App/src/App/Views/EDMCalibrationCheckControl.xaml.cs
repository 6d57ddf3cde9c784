using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// EDMCalibrationCheckControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public sealed partial class EDMCalibrationCheckControl : EditorWindowBase
    {
        readonly string mainDescription = "Description1";
        readonly string subDescription = "Description2";
        private readonly int pageCount = 2;
        private OrthogonalMeasureTask task = new OrthogonalMeasureTask();
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(PageKeys.OptionControl, Catalog.OptionText(), ToolTipHelper.BindingMode.None) }).Add(PageKeys.SourceKey, Catalog.SourceText()).Add(PageKeys.TargetKey, Catalog.TargetText());

        public EDMCalibrationCheckControl()
        {
            InitializeComponent();
            SetChildContainer(task);
            SetHelpKey(HostRouter.HostFlags.EDMCalibrationCheck);
            this.AddChildControl(new ColumnLink(PageKeys.FirstPointKey, BindingMode.Entity));
            this.AddChildControl(new ColumnLink(PageKeys.SecondPointKey, BindingMode.Entity));
            this.AddChildControl(new ColumnLink(PageKeys.ResultPointKey, BindingMode.Entity));
            AddParameterControl(PageKeys.SourceKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            AddParameterControl(PageKeys.TargetKey, GDataSource.DataContentsTypes.Orthogonal, ExportSourceInfo.BindingMode.Default);
        }

        public override string GetTitle()
        {
            return mainDescription;
        }

        public override string GetSubDescription()
        {
            return subDescription;
        }

        public override int GetVersion()
        {
            return pageCount;
        }

        public override bool OnStepChanged(int step)
        {
            ComponentHost.TestPointById(this, 5001L, PageKeys.FirstPointKey);
            ComponentHost.TestPointById(this, 5002L, PageKeys.SecondPointKey);
            if (step == 0)
            {
                ComponentHost.TestPointById(this, 1L, PageKeys.ResultPointKey);
                RefreshPage(null);
            }
            else if (step == 1)
            {
                GetDataSources().SetAt(0, ComponentHost.FindDataSource(GDataSource.DataContentsTypes.Coords, ""));
                GetDataSources().SetAt(1, ComponentHost.CreateSourceFromKey(""));
                SetControlEnabledState(PageKeys.OptionControl, true);
                ClearSelectableObject(PageKeys.ResultPointKey);
            }

            return true;
        }

        public override void AttachTarget()
        {
            AppHost.GetActiveDocument().AttachDataSource(GetDataSources()[1]);
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        internal override bool ValidateInput(IPointData point, ColumnSlot key, SessionState state, RowSelectedArgs args = null)
        {
            if (key == PageKeys.ResultPointKey && point is GPoint)
            {
                SetControlEnabledState(PageKeys.OptionControl, false);
                RefreshPage(null);
            }
            return true;
        }

        internal override void OnMessage(CommandArgs args)
        {
            if (args.GetKey() == CommandId.Initialize)
            {
                ResetField(PageKeys.ResultPointKey, ControlNames.OffsetRad);
                ResetField(PageKeys.ResultPointKey, ControlNames.OffsetPerp);
            }
            if (args.GetKey() == CommandId.ValueChanged)
            {
                ClearControlMessage(PageKeys.OptionControl);
                if (GetDataSources()[0] == null)
                {
                    SetControlEnabledState(PageKeys.OptionControl, false);
                    ShowControlMessage(PageKeys.OptionControl, Strings.SourceMissingMessage());
                }
                if (GetDataSources()[1] == null)
                {
                    SetControlEnabledState(PageKeys.OptionControl, false);
                    ShowControlMessage(PageKeys.OptionControl, Strings.TargetMissingMessage());
                }
                if (GetDataSources()[0] != null && GetDataSources()[1] != null)
                {
                    SetControlEnabledState(PageKeys.OptionControl, true);
                }
            }
        }

        internal override bool CanCommit(CommandArgs args)
        {
            task.SetInitialized(IsControlChecked(PageKeys.OptionControl));
            if (!ReadValue(PageKeys.FirstPointKey, task.points.FirstPoint, args, ValueFormatter.ParseOptions.All))
                return false;
            if (!ReadValue(PageKeys.SecondPointKey, task.points.SecondPoint, args, ValueFormatter.ParseOptions.All))
                return false;
            if (!task.GetInitialized() && !ReadValue(PageKeys.ResultPointKey, task.points.ResultPoint, args, ValueFormatter.ParseOptions.All))
                return false;

            return true;
        }

        public override void HandleResetCommand(CommandArgs args)
        {
            ClearSelectableObject(PageKeys.FirstPointKey);
            ClearSelectableObject(PageKeys.SecondPointKey);
            ClearSelectableObject(PageKeys.ResultPointKey);
            task = new OrthogonalMeasureTask();
        }

        internal override void ApplyOrthogonalDefaults(CommandArgs args)
        {
            ResetField(PageKeys.ResultPointKey, ControlNames.OrthogonalRad);
            ResetField(PageKeys.ResultPointKey, ControlNames.OrthogonalPerp);
        }

        internal override bool LoadValues(CommandArgs args)
        {
            task.SetSourceDataSource(GetDataSources()[0]);
            task.SetTargetDataSource(GetDataSources()[1]);

            return task.Execute(args);
        }

        internal override void UpdateResultView(CommandArgs args)
        {
            SetFieldValue(PageKeys.ResultPointKey, ControlNames.OrthogonalRad, task.results.Orthogonal.GetRadial());
            SetFieldValue(PageKeys.ResultPointKey, ControlNames.OrthogonalPerp, task.results.Orthogonal.GetPerpendicular());
        }

        public override void Commit(CommandArgs2 args)
        {
            task.Record(args, null);
            RefreshPage(null);
        }

        internal sealed class PageKeys : ControlBindingBase
        {
            internal static readonly ColumnSlot FirstPointKey = new ColumnSlot(0);
            internal static readonly ColumnSlot SecondPointKey = new ColumnSlot(1);
            internal static readonly ColumnSlot OptionGroupKey = new ColumnSlot(3);
            internal static readonly ColumnSlot SourceKey = new ColumnSlot(4);
            internal static readonly ColumnSlot TargetKey = new ColumnSlot(5);
            internal static readonly ColumnSlot ResultPointKey = new ColumnSlot(2);
            internal static readonly ControlBinding OptionControl = new ControlBinding(OptionGroupKey, ControlNames.Control1);
        }
    }

}
