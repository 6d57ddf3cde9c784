using System.Windows.Controls;
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace App.Views{
  public sealed class Codec30
        : EditorWindowBase, System.Windows.Markup.IComponentConnector {
        private bool contentLoaded;
        private readonly string displayName = ResourceLookup.LookupString(1405732960);
        private readonly string displayText = ResourceLookup.LookupString(1405732979);
        private readonly ChartHost chartHost = new ChartHost();
        public Codec30() {
            this.InitializeComponent();
            AttachTool(this.chartHost);
      chartHost.GetModel().GetAdjustment().SetOptions(ColumnInfo.ColumnFlags.StationFixed);
            this.AttachHotspot(new ColumnLink(SignalKeys.PrimaryChannel, BindingMode.ReadOnly));
            this.AttachHotspot(new ColumnLink(SignalKeys.SecondaryChannel, BindingMode.Editable));
            this.DetachHotspot(SignalKeys.SecondaryChannel);
      ColumnInfo adjustment = chartHost.GetModel().GetAdjustment();
      adjustment.SetOptions(adjustment.GetOptions() | ColumnInfo.ColumnFlags.InstrumentHeight);
            TableBinder.AddOrientation(this, this.chartHost, SignalKeys.SecondaryChannel, SignalKeys.PrimaryChannel, chartHost.GetModel().GetAdjustment());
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
            AppHelpers.SetLayerPriorityForViews(this, ComponentHost.DataSourceOpenMode.Read);
            var DataSource = AppHelpers.FindDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, ResourceLookup.LookupString(1405731035));
            var StationData = new DataQuery();
            StationData.SetPointId(new Zalsatra.Core.BaseTypes.PointId(5001));
            StationData.SetAttributes(Zalsatra.Core.BaseTypes.DataObjectAttributes.Station);
            DataSource.FindStationMatches(StationData);
            var PartialData = new SignalBuffer();
            ColumnInfo.FromCursor(StationData.GetResults()[0], PartialData, this.chartHost.GetModel().GetAdjustment(), CursorMode.Default);
       this.SetPointRecord(SignalKeys.SecondaryChannel, this.chartHost.GetModel().GetAdjustment().GetStation());
       this.SetMeasure(SignalKeys.SecondaryChannel, MeasureField.SignalHeight, this.chartHost.GetModel().GetAdjustment().GetInstrumentHeight());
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
            if (!ValidatePoint(SignalKeys.SecondaryChannel, chartHost.GetModel().GetAdjustment().GetStation(), null, ValueFormatter.ParseOptions.Quiet)) {
                return false;
            }
            chartHost.GetModel().GetAdjustment().SetInstrumentHeight(ReadHeight(SignalKeys.SecondaryChannel, MeasureField.SignalHeight, InputControl, ValueFormatter.ParseOptions.Quiet));
            if (!chartHost.GetModel().GetAdjustment().GetInstrumentHeight().IsEmpty()) {
                return false;
            }
            chartHost.GetModel().GetAdjustment().SetInstrumentHeight(ReadHeight(SignalKeys.SecondaryChannel, MeasureField.SignalHeight, (CommandArgs)null, ValueFormatter.ParseOptions.Quiet));
            return true;
        }
        public override void ClearFields(CommandArgs InputControl) {
            ResetField(SignalKeys.PrimaryChannel);
            ResetField(SignalKeys.SecondaryChannel);
        }
        internal override void InitializeSignalHeight(CommandArgs InputControl) {
            ClearField(SignalKeys.SecondaryChannel, MeasureField.Z);
        }
        internal override bool ForwardInput(CommandArgs InputControl) {
            chartHost.GetModel().GetAdjustment().SetActive(false);
            return this.chartHost.HandleInput(InputControl);
        }
        internal override void RefreshSignal(CommandArgs InputControl) {
       SetPointRecord(SignalKeys.SecondaryChannel, this.chartHost.GetModel().GetAdjustment().GetStation());
            TableBinder.RefreshOrientation(this,this.chartHost.GetModel().GetAdjustment());
        }
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent() {
            if (contentLoaded) {
                return;
            }
            contentLoaded = true;
            var uri = new System.Uri(ResourceLookup.LookupString(1405732952), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, uri);
        }
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateHandler(System.Type type, string methodName) {
            return System.Delegate.CreateDelegate(type, this, methodName);
        }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this.contentLoaded = true;
        }
        internal sealed class SignalKeys : ControlBindingBase {
            public SignalKeys() {
            }
            internal static readonly ColumnSlot PrimaryChannel = new ColumnSlot(0);
            internal static readonly ColumnSlot SecondaryChannel = new ColumnSlot(1);
        }
    }
}
