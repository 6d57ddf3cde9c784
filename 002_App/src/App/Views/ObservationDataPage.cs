using System;
using System.Windows;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class ObservationDataPage : AttributePageBase
    {
        private GDataSource dataSource = null;
        private readonly string resourceUri = CacheDecoder.LookupString(1405752672);
        private readonly string title = CacheDecoder.LookupString(1405771086);

        public ObservationDataPage()
        {
            InitializeComponent();
            this.RegisterSource(ObservationDataPage.FieldKeys.MainGroup, GDataSource.DataContentsTypes.ListClass, ExportSourceInfo.BindingMode.Attributes);
        }

        public ObservationDataPage(GDataSource dataSource) : this()
        {
            this.SetDataSource(dataSource);
        }

        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ObservationDataPage.FieldKeys.PathField, ResourceStrings6.ObservationPath(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.DescriptionField, ResourceStrings6.ObservationDescription(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.JobField, ResourceStrings6.ObservationJob(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.LocalityField, ResourceStrings6.ObservationLocality(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.ObserverField, ResourceStrings6.ObservationObserver(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.ProjectField, ResourceStrings6.ObservationProject(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.InstrumentField, ResourceStrings6.ObservationInstrument(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.ObservedObjectField, ResourceStrings6.ObservationObject(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.ScaleFactorField, ResourceStrings6.ObservationScaleFactor(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.PrismConstantField, ResourceStrings6.ObservationPrismConstant(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.TemperatureField, ResourceStrings6.ObservationTemperature(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.PressureField, ResourceStrings6.ObservationPressure(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.CommentField, ResourceStrings6.ObservationComment(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ObservationDataPage.FieldKeys.OverwriteButton, ResourceStrings6.ObservationOverwrite(), ToolTipHelper.BindingMode.Default)
        });

        public override string GetResourceUri()
        {
            return this.resourceUri;
        }

        public override string GetTitle()
        {
            return this.title;
        }

        public override bool AddDefaultItem(int index)
        {
            this.SetDataSource(AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            return true;
        }

        public override BindingSet GetCommandBindings()
        {
            return ObservationDataPage.commandBindings;
        }

        private GDataSource GetDataSource()
        {
            return this.dataSource;
        }

        private void SetDataSource(GDataSource dataSource)
        {
            this.dataSource = dataSource;
            this.GetSources().SetSource(0, dataSource);
            if (this.dataSource != null)
            {
                this.SetPath(ObservationDataPage.FieldKeys.PathField, this.dataSource.GetPath());
                this.SetFieldValue(ObservationDataPage.FieldKeys.PathField, this.dataSource.GetPath().ToDisplayString());
                this.LoadObservationFields(this.GetDataSource().GetGeometryNames());
            }
        }

        public void SetFieldValue(ControlBinding binding, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.SetText(binding, value);
            }
        }

        public void LoadObservationFields(AttributeCatalog attributes)
        {
            if (attributes != null)
            {
                this.SetFieldValue(ObservationDataPage.FieldKeys.DescriptionField, attributes[AttributeCatalog.AttributeKind.Description]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.JobField, attributes[AttributeCatalog.AttributeKind.Job]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.LocalityField, attributes[AttributeCatalog.AttributeKind.Locality]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ObserverField, attributes[AttributeCatalog.AttributeKind.Observer]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ProjectField, attributes[AttributeCatalog.AttributeKind.Project]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ObservedObjectField, attributes[AttributeCatalog.AttributeKind.ObservedObject]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.InstrumentField, attributes[AttributeCatalog.AttributeKind.Instrument]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ObservationDateField, attributes[AttributeCatalog.AttributeKind.ObservationDate]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ObservationTimeField, attributes[AttributeCatalog.AttributeKind.ObservationTime]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.ScaleFactorField, attributes[AttributeCatalog.AttributeKind.ScaleFactor]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.PrismConstantField, attributes[AttributeCatalog.AttributeKind.PrismConstant]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.TemperatureField, attributes[AttributeCatalog.AttributeKind.Temperature]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.PressureField, attributes[AttributeCatalog.AttributeKind.Pressure]);
                this.SetFieldValue(ObservationDataPage.FieldKeys.CommentField, attributes[AttributeCatalog.AttributeKind.Comment]);
            }
        }

        internal override void HandleCommand(BuildNode node)
        {
            if (node.GetKey() == EventKind.Initialized)
            {
                this.Dispatch((BuildNode)EventKind.Refresh);
            }
            if (node.GetKey() == EventKind.Pressed && node.GetSource() == ObservationDataPage.FieldKeys.OverwriteButton && this.GetDataSources()[0] != null)
            {
                this.SetFieldValue(ObservationDataPage.FieldKeys.PathField, this.GetDataSources()[0].GetPath().ToDisplayString());
                AttributeCatalog objectAttributes = this.GetDataSources()[0].GetGeometryNamesFromEngine();
                this.LoadObservationFields(objectAttributes);
            }
        }

        internal override bool SaveObservationFields(BuildNode node)
        {
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Description] = this.GetText(ObservationDataPage.FieldKeys.DescriptionField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Job] = this.GetText(ObservationDataPage.FieldKeys.JobField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Locality] = this.GetText(ObservationDataPage.FieldKeys.LocalityField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Observer] = this.GetText(ObservationDataPage.FieldKeys.ObserverField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Project] = this.GetText(ObservationDataPage.FieldKeys.ProjectField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.ObservedObject] = this.GetText(ObservationDataPage.FieldKeys.ObservedObjectField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Instrument] = this.GetText(ObservationDataPage.FieldKeys.InstrumentField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.ObservationDate] = this.GetText(ObservationDataPage.FieldKeys.ObservationDateField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.ObservationTime] = this.GetText(ObservationDataPage.FieldKeys.ObservationTimeField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.ScaleFactor] = this.GetText(ObservationDataPage.FieldKeys.ScaleFactorField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.PrismConstant] = this.GetText(ObservationDataPage.FieldKeys.PrismConstantField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Temperature] = this.GetText(ObservationDataPage.FieldKeys.TemperatureField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Pressure] = this.GetText(ObservationDataPage.FieldKeys.PressureField);
            this.GetDataSource().GetGeometryNames()[AttributeCatalog.AttributeKind.Comment] = this.GetText(ObservationDataPage.FieldKeys.CommentField);
            return true;
        }

        internal override ResultCode ProcessSelection(BuildNode node)
        {
            this.GetDataSource().Refresh();
            return ResultCode.Handled;
        }

        private sealed class FieldKeys : KeyHolderBase
        {
            internal static readonly ControlGroup MainGroup = new ControlGroup(0);
            internal static readonly ControlGroup HeaderGroup = new ControlGroup(1);
            internal static readonly ControlGroup DetailGroup = new ControlGroup(2);
            internal static readonly ControlGroup CommentGroup = new ControlGroup(3);
            internal static readonly ControlGroup SpareGroup = new ControlGroup(10);
            internal static readonly ControlBinding PathField = new ControlBinding(HeaderGroup, ControlKind.Edit1);
            internal static readonly ControlBinding DescriptionField = new ControlBinding(HeaderGroup, ControlKind.Edit2);
            internal static readonly ControlBinding JobField = new ControlBinding(HeaderGroup, ControlKind.Edit3);
            internal static readonly ControlBinding LocalityField = new ControlBinding(HeaderGroup, ControlKind.Edit4);
            internal static readonly ControlBinding ObserverField = new ControlBinding(DetailGroup, ControlKind.Edit1);
            internal static readonly ControlBinding ProjectField = new ControlBinding(DetailGroup, ControlKind.Edit2);
            internal static readonly ControlBinding InstrumentField = new ControlBinding(DetailGroup, ControlKind.Edit3);
            internal static readonly ControlBinding ObservedObjectField = new ControlBinding(DetailGroup, ControlKind.Edit4);
            internal static readonly ControlBinding ObservationDateField = new ControlBinding(DetailGroup, ControlKind.Edit5);
            internal static readonly ControlBinding ObservationTimeField = new ControlBinding(DetailGroup, ControlKind.Edit6);
            internal static readonly ControlBinding ScaleFactorField = new ControlBinding(DetailGroup, ControlKind.Edit7);
            internal static readonly ControlBinding PrismConstantField = new ControlBinding(DetailGroup, ControlKind.Edit8);
            internal static readonly ControlBinding TemperatureField = new ControlBinding(DetailGroup, ControlKind.Edit9);
            internal static readonly ControlBinding PressureField = new ControlBinding(DetailGroup, ControlKind.Edit10);
            internal static readonly ControlBinding CommentField = new ControlBinding(CommentGroup, ControlKind.Edit1);
            internal static readonly ControlBinding OverwriteButton = new ControlBinding(MainGroup, ControlKind.BtnOverwrite);
        }
    }
}
