using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Windows;
using System.Windows.Interop;

namespace App.Views
{
    public sealed class CoordinateDistanceWindow : DialogBase, System.Windows.Markup.IComponentConnector
    {
        #region XTOR

        public CoordinateDistanceWindow()
        {
            InitializeComponent();

            #region ОПРЕДЕЛЕНИЕ ФОРМЫ ДИАЛОГА

            BindSource(DistanceBindings.CoordsKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);

            SetModel(jitterTool);

            SetMeasure(DistanceBindings.DistanceValuesKey, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist, new GDistance(0.1));
            SetMeasure(DistanceBindings.DistanceValuesKey, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.HeightDifference, new GDistance(0.1));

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
            jitterTool.options.MaxOffset = ReadDistance(DistanceBindings.DistanceValuesKey, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Dist, ofd, ValueFormatter.ParseOptions.AnyUnit);
            TryReadHeight(DistanceBindings.DistanceValuesKey, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.HeightDifference, out jitterTool.options.MaxHeightOffset, null, ValueFormatter.ParseOptions.AnyUnit);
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
        private bool contentLoaded;

        internal sealed class DistanceBindings : ControlBindingBase
        {
            public DistanceBindings() { }

            internal static readonly ColumnSlot CoordsKey = new ColumnSlot(0), DistanceValuesKey = new ColumnSlot(2), ReservedKey = new ColumnSlot(3), ProcessGroup = new ColumnSlot(10);
            internal static readonly ControlBinding ProcessButtonBinding = new ControlBinding(ProcessGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.BtnProcess);
        }

        #region IComponentConnector

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.Lookup(1405805486), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// IComponentConnector.Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        #endregion IComponentConnector
    }
}
