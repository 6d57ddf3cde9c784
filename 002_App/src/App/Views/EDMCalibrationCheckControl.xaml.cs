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
            SetModel(task);
            SetDocument(HostRouter.HostFlags.EDMCalibrationCheck);
            this.AttachHotspot(new DragDropInfo(PageKeys.FirstPointKey, BindingMode.Entity));
            this.AttachHotspot(new DragDropInfo(PageKeys.SecondPointKey, BindingMode.Entity));
            this.AttachHotspot(new DragDropInfo(PageKeys.ResultPointKey, BindingMode.Entity));
            RegisterDataSource(PageKeys.SourceKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            RegisterDataSource(PageKeys.TargetKey, GDataSource.DataContentsTypes.Orthogonal, ExportSourceInfo.BindingMode.Default);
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
            AppHelpers.TestPointById(this, 5001L, PageKeys.FirstPointKey);
            AppHelpers.TestPointById(this, 5002L, PageKeys.SecondPointKey);
            if (step == 0)
            {
                AppHelpers.TestPointById(this, 1L, PageKeys.ResultPointKey);
                UpdateView(null);
            }
            else if (step == 1)
            {
                GetDataSources().SetAt(0, AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Coords, ""));
                GetDataSources().SetAt(1, AppHelpers.CreateSourceFromKey(""));
                SetEnabled(PageKeys.OptionControl, true);
                ClearGroup(PageKeys.ResultPointKey);
            }

            return true;
        }

        public override void AttachTarget()
        {
            AppHost.GetActiveDocument().OpenAccessor(GetDataSources()[1], null);
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        internal override bool ValidateInput(IPointData point, ColumnSlot key, SessionState state, RowSelectedArgs args = null)
        {
            if (key == PageKeys.ResultPointKey && point is GPoint)
            {
                SetEnabled(PageKeys.OptionControl, false);
                UpdateView(null);
            }
            return true;
        }

        internal override void OnMessage(CommandArgs args)
        {
            if (args.GetKey() == CommandId.Initialize)
            {
                ClearField(PageKeys.ResultPointKey, ControlNames.OffsetRad);
                ClearField(PageKeys.ResultPointKey, ControlNames.OffsetPerp);
            }
            if (args.GetKey() == CommandId.ValueChanged)
            {
                ClearError(PageKeys.OptionControl);
                if (GetDataSources()[0] == null)
                {
                    SetEnabled(PageKeys.OptionControl, false);
                    SetError(PageKeys.OptionControl, Strings.SourceMissingMessage());
                }
                if (GetDataSources()[1] == null)
                {
                    SetEnabled(PageKeys.OptionControl, false);
                    SetError(PageKeys.OptionControl, Strings.TargetMissingMessage());
                }
                if (GetDataSources()[0] != null && GetDataSources()[1] != null)
                {
                    SetEnabled(PageKeys.OptionControl, true);
                }
            }
        }

        internal override bool CanCommit(CommandArgs args)
        {
            task.SetInitialized(IsChecked(PageKeys.OptionControl));
            if (!TryReadPoint(PageKeys.FirstPointKey, task.points.startPoint, args, ValueFormatter.ParseOptions.All))
                return false;
            if (!TryReadPoint(PageKeys.SecondPointKey, task.points.endPoint, args, ValueFormatter.ParseOptions.All))
                return false;
            if (!task.GetInitialized() && !TryReadPoint(PageKeys.ResultPointKey, task.points.offsetPoint, args, ValueFormatter.ParseOptions.All))
                return false;

            return true;
        }

        public override void HandleResetCommand(CommandArgs args)
        {
            ClearGroup(PageKeys.FirstPointKey);
            ClearGroup(PageKeys.SecondPointKey);
            ClearGroup(PageKeys.ResultPointKey);
            task = new OrthogonalMeasureTask();
        }

        internal override void ApplyOrthogonalDefaults(CommandArgs args)
        {
            ClearField(PageKeys.ResultPointKey, ControlNames.OrthogonalRad);
            ClearField(PageKeys.ResultPointKey, ControlNames.OrthogonalPerp);
        }

        internal override bool LoadValues(CommandArgs args)
        {
            task.SetSourceDataSource(GetDataSources()[0]);
            task.SetTargetDataSource(GetDataSources()[1]);

            return task.TryProcess(args);
        }

        internal override void UpdateResultView(CommandArgs args)
        {
            SetMeasure(PageKeys.ResultPointKey, ControlNames.OrthogonalRad, task.results.measureData.GetOrthogonalRad());
            SetMeasure(PageKeys.ResultPointKey, ControlNames.OrthogonalPerp, task.results.measureData.GetOrthogonalPerp());
        }

        public override void Commit(CommandArgs2 args)
        {
            task.Record(args, null);
            UpdateView(null);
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
