using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Windows;
using System.Windows.Interop;

namespace App.Views
{
    public sealed partial class CoordinateDistanceWindow : DialogBase
    {
        #region XTOR

        public CoordinateDistanceWindow()
        {
            InitializeComponent();

            #region ОПРЕДЕЛЕНИЕ ФОРМЫ ДИАЛОГА

            BindSource(DistanceBindings.CoordsKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);

            SetModel(jitterTool);

            SetMeasure(DistanceBindings.DistanceValuesKey, BindingScope.Dist, new GDistance(0.1));
            SetMeasure(DistanceBindings.DistanceValuesKey, BindingScope.HeightDifference, new GDistance(0.1));

            #endregion ОПРЕДЕЛЕНИЕ ФОРМЫ ДИАЛОГА
        }

        #endregion XTOR

        public void ValidateCoordinates()
        {
            // Определение доступностей
            EnableControl(DistanceBindings.ProcessButtonBinding);

            if (GetBoundSource(DistanceBindings.CoordsKey) == null)
            {
                DisableControl(DistanceBindings.ProcessButtonBinding, Strings.MissingSourceHint());
            }
        }

        internal override void HandleAction(CommandArgs ofd)
        {
            if (ofd.GetKey() == EventKind.uiButtonClicked)
            {
                ValidateCoordinates();
            }
        }

        internal override Boolean CollectControls(CommandArgs ofd)
        {
            jitterTool.options.SkipUnselected = HasSelection();
            jitterTool.options.MaxOffset = ReadDistance(DistanceBindings.DistanceValuesKey, BindingScope.Dist, ofd, ValueFormatter.ParseOptions.AnyUnit);
            TryReadHeight(DistanceBindings.DistanceValuesKey, BindingScope.HeightDifference, out jitterTool.options.MaxHeightOffset, null, ValueFormatter.ParseOptions.AnyUnit);
            return true;
        }

        internal override ResultCode SaveAndClose(CommandArgs ofd)
        {
            jitterTool.ApplyJitter(GetSources()[0]);
            ReportManager.ShowReportManagerFor(jitterTool.GetReference().GetStatus());

            return ResultCode.Normal;
        }

        internal override void OnFinish(CommandArgs ofd)
        {
        }

        private PointJitterTool jitterTool = new PointJitterTool();

        internal sealed class DistanceBindings : ControlBindingBase
        {
            public DistanceBindings() { }

            internal static readonly ColumnSlot CoordsKey = new ColumnSlot(0), DistanceValuesKey = new ColumnSlot(2), ReservedKey = new ColumnSlot(3), ProcessGroup = new ColumnSlot(10);
            internal static readonly ControlBinding ProcessButtonBinding = new ControlBinding(ProcessGroup, BindingScope.BtnProcess);
        }
    }
}
