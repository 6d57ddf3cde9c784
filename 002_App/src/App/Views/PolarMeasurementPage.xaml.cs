using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class PolarMeasurementPage : DataTypeEditor
    {
        private readonly string title = CacheDecoder.LookupString(1405805077);
        private static BindingSet columnSet;
        private readonly string pageKey = CacheDecoder.LookupString(1405805077);

        public PolarMeasurementPage() : base()
        {
            InitializeComponent();
        }

        public PolarMeasurementPage(global::DataSourceView view) : this()
        {
            SetHost(view);
        }

        public override string GetPageKey()
        {
            return pageKey;
        }

        public override string GetPageTitle()
        {
            return title;
        }

        public override bool TryLoadPolar(int index)
        {
            var filter = new DataTypeFilter(GDataSource.DataContentsTypes.Polar);
            ShowMeasurementColumns(filter);
            return true;
        }

        public override BindingSet GetColumnSet()
        {
            if (columnSet == null)
            {
                var entries = new CommandDescriptor[]
                {
                    new CommandDescriptor(ColumnKeys.HzAngleColumn, ResourceStrings6.HzAngle(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.ZAngleColumn, ResourceStrings6.ZAngle(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.DistanceColumn, ResourceStrings6.Distance(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.HeightDifferenceColumn, ResourceStrings6.HeightDifference(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.SignalHeightColumn, ResourceStrings6.SignalHeight(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.Mode1Key, ResourceStrings6.Mode1(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.Mode2Key, ResourceStrings6.Mode2(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(ColumnKeys.Mode3Key, ResourceStrings6.Mode3(), ToolTipHelper.BindingMode.Default)
                };
                columnSet = new BindingSet(GetColumns(), entries);
            }

            return columnSet;
        }

        internal void ShowMeasurementColumns(DataTypeFilter filter)
        {
            ApplyFieldVisibility(this, filter);
            SetChecked(ColumnKeys.HzAngleColumn, filter.IsTypeAllowed(DataType.HzAngle));
            SetChecked(ColumnKeys.ZAngleColumn, filter.IsTypeAllowed(DataType.ZAngle));
            SetChecked(ColumnKeys.DistanceColumn, filter.IsTypeAllowed(DataType.Distance));
            SetChecked(ColumnKeys.HeightDifferenceColumn, filter.IsTypeAllowed(DataType.HeightDifference));
            SetChecked(ColumnKeys.SignalHeightColumn, filter.IsTypeAllowed(DataType.SignalHeight));
        }

        internal override void RefreshFromSource(BuildNode node)
        {
            if (node.GetKey() == EventKind.DataChanged && GetHost() != null)
            {
                var filter = (GetHost() as DataSourceViewModel).GetSelectionModel();
                ShowMeasurementColumns(filter);
            }
        }

        internal override bool TrySaveSettings(BuildNode node)
        {
            if (GetHost() != null)
            {
                // The three modes are ApplyVisibility's three actions in their order (show all, hide
                // the selected records, hide the others); none checked applies nothing.
                GDataSource.VisibilityAction? mode = null;

                if (IsChecked(ColumnKeys.Mode1Key))
                    mode = GDataSource.VisibilityAction.ShowAll;
                else if (IsChecked(ColumnKeys.Mode2Key))
                    mode = GDataSource.VisibilityAction.HideSelected;
                else if (IsChecked(ColumnKeys.Mode3Key))
                    mode = GDataSource.VisibilityAction.HideAll;

                if (mode != null)
                    GetHost().GetDataSource().ApplyVisibility(mode.Value);
                
                var viewModel = GetHost() as DataSourceViewModel;
                var filter = viewModel.GetSelectionModel();

                SaveFieldSelections(this, filter);

                filter.SetTypeFlag(DataType.HzAngle, IsChecked(ColumnKeys.HzAngleColumn));
                filter.SetTypeFlag(DataType.ZAngle, IsChecked(ColumnKeys.ZAngleColumn));
                filter.SetTypeFlag(DataType.Distance, IsChecked(ColumnKeys.DistanceColumn));
                filter.SetTypeFlag(DataType.HeightDifference, IsChecked(ColumnKeys.HeightDifferenceColumn));
                filter.SetTypeFlag(DataType.SignalHeight, IsChecked(ColumnKeys.SignalHeightColumn));

                GetHost().RefreshStatus();
            }

            return true;
        }

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        internal sealed class ColumnKeys : KeyHolderBase
        {
            internal static readonly ControlGroup ModeGroup = new ControlGroup(1);
            internal static ControlBinding HzAngleColumn = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.HzAngle);
            internal static ControlBinding ZAngleColumn = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.ZAngle);
            internal static ControlBinding DistanceColumn = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.Dist);
            internal static ControlBinding HeightDifferenceColumn = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.HeightDifference);
            internal static ControlBinding SignalHeightColumn = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNames.SignalHeight);
            internal static readonly ControlBinding Mode1Key = new ControlBinding(ModeGroup, ControlNames.Control1);
            internal static readonly ControlBinding Mode2Key = new ControlBinding(ModeGroup, ControlNames.Control2);
            internal static readonly ControlBinding Mode3Key = new ControlBinding(ModeGroup, ControlNames.Control3);
        }
    }
}
