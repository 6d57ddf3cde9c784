using System.Windows.Controls;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace App.Views{
  public sealed partial class Codec30
        : EditorWindowBase {
        private readonly string displayName = ResourceLookup.LookupString(1405732960);
        private readonly string displayText = ResourceLookup.LookupString(1405732979);
        private readonly AdjustmentTool chartHost = new AdjustmentTool();
        public Codec30() {
            this.InitializeComponent();
            SetModel(this.chartHost);
      chartHost.GetContext2().GetAdjustment().SetOptions(StationAdjustment.FeatureFlag.ShowStation);
            this.AttachHotspot(new ColumnLink(SignalKeys.PrimaryChannel, BindingMode.ReadOnly));
            this.AttachHotspot(new ColumnLink(SignalKeys.SecondaryChannel, BindingMode.Editable));
            this.DetachHotspot(SignalKeys.SecondaryChannel);
      StationAdjustment adjustment = chartHost.GetContext2().GetAdjustment();
      adjustment.SetOptions(adjustment.GetOptions() | StationAdjustment.FeatureFlag.Orientation);
            OrientationHelper.AddOrientation(this, this.chartHost, SignalKeys.SecondaryChannel, SignalKeys.PrimaryChannel, chartHost.GetContext2().GetAdjustment());
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDisplayName() {
            return this.displayName;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDisplayText() {
            return this.displayText;
        }
        public override bool LoadStationData(int l) {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
            var DataSource = AppHelpers.FindDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ResourceLookup.LookupString(1405731035));
            var StationData = new DataRequest();
            StationData.SetPointId(new Zalsatra.Core.BaseTypes.GPntId(5001));
            StationData.SetAttributes(Zalsatra.Core.BaseTypes.DataObjectAttributes.Station);
            DataSource.FindStationMatches(StationData);
            var PartialData = new KeyBinding2();
            StationAdjustment.FromCursor(StationData.GetResults()[0], PartialData, this.chartHost.GetContext2().GetAdjustment(), CalcOptions.None);
       this.SetPointRecord(SignalKeys.SecondaryChannel, this.chartHost.GetContext2().GetAdjustment().GetStation());
       this.SetMeasure(SignalKeys.SecondaryChannel, FieldId.SignalHeight, this.chartHost.GetContext2().GetAdjustment().GetInstrumentHeight());
       this.UpdateView(null);
            return true;
        }
        internal override bool ShouldRefresh(IPointData pointData, ColumnSlot gbPointCode, SessionState VirtualPoint, RowSelectedArgs bOwnerFormActive = null) {
            if (pointData is Zalsatra.Core.BaseTypes.GMeasData) {
                UpdateView(null);
            }
            if (pointData is Zalsatra.Core.BaseTypes.GPoint && gbPointCode == SignalKeys.SecondaryChannel) {
                UpdateView(null);
            }
            return true;
        }
        internal override void OnStatusChanged(CommandArgs InputControl) {
            if (InputControl.GetKey() == CommandId.GoToStation) {
                UpdateView(null);
            }
            if (InputControl.GetKey() == CommandId.Escape) {
                UpdateView(null);
            }
        }
        internal override bool ValidateSignal(CommandArgs InputControl) {
            InitializeSignalHeight(InputControl);
            if (!TryReadPoint(SignalKeys.SecondaryChannel, chartHost.GetContext2().GetAdjustment().GetStation(), null, ValueFormatter.ParseOptions.Quiet)) {
                return false;
            }
            chartHost.GetContext2().GetAdjustment().SetInstrumentHeight(ReadHeight(SignalKeys.SecondaryChannel, FieldId.SignalHeight, InputControl, ValueFormatter.ParseOptions.Quiet));
            if (chartHost.GetContext2().GetAdjustment().GetInstrumentHeight().IsReady()) {
                return false;
            }
            chartHost.GetContext2().GetAdjustment().SetInstrumentHeight(ReadHeight(SignalKeys.SecondaryChannel, FieldId.SignalHeight, null, ValueFormatter.ParseOptions.Quiet));
            return true;
        }
        public override void ClearFields(CommandArgs InputControl) {
            ClearGroup(SignalKeys.PrimaryChannel);
            ClearGroup(SignalKeys.SecondaryChannel);
        }
        internal override void InitializeSignalHeight(CommandArgs InputControl) {
            ClearField(SignalKeys.SecondaryChannel, FieldId.Z);
        }
        internal override bool ForwardInput(CommandArgs InputControl) {
            chartHost.GetContext2().GetAdjustment().SetActive(false);
            return this.chartHost.TryProcess(InputControl);
        }
        internal override void RefreshSignal(CommandArgs InputControl) {
       SetPointRecord(SignalKeys.SecondaryChannel, this.chartHost.GetContext2().GetAdjustment().GetStation());
            OrientationHelper.RefreshOrientation(this,this.chartHost.GetContext2().GetAdjustment());
        }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type type, string methodName) {
            return System.Delegate.CreateDelegate(type, this, methodName);
        }

        internal sealed class SignalKeys : ControlBindingBase {
            public SignalKeys() {
            }
            internal static readonly ColumnSlot PrimaryChannel = new ColumnSlot(0);
            internal static readonly ColumnSlot SecondaryChannel = new ColumnSlot(1);
        }
    }
}
