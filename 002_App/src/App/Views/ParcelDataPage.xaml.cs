using System.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class ParcelDataPage : DataTypeEditor
    {
        private readonly string helpKey;
        /// <summary>
        /// Shared by every instance: the column set is built once and reused by every later page.
        /// </summary>
        private static BindingSet columns;
        private readonly string pageKey = CacheDecoder.LookupString(1405805370);

        public ParcelDataPage()
        {
            InitializeComponent();
        }

        public ParcelDataPage(global::DataSourceView view) : this()
        {
            SetHost(view);
        }

        public override string GetPageKey()
        {
            return pageKey;
        }

        public override string GetHelpKey()
        {
            return helpKey;
        }

        /// <summary>
        /// The index is not used. A fresh filter limited to coordinate contents is applied, so this
        /// resets the checkboxes to that filter's defaults rather than to the stored selection.
        /// </summary>
        public override bool LoadCoordinates(int index)
        {
            DataTypeFilter filter = new DataTypeFilter(GDataSource.DataContentsTypes.Coords);
            ApplyColumnFlags(filter);
            return true;
        }

        public override BindingSet BuildColumns()
        {
            // Built lazily on first request. Descriptor order fixes the order in which columns are
            // listed.
            if (columns == null)
            {
                CommandDescriptor[] descriptors = new CommandDescriptor[]
                {
                    new CommandDescriptor(ColumnDefinitions.CoordXKey, ResourceStrings6.GetCoordXText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CoordZKey, ResourceStrings6.GetCoordZText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CoordX2Key, ResourceStrings6.GetCoordX2Text(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CoordZ2Key, ResourceStrings6.GetCoordZ2Text(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CadastreNoKey, ResourceStrings6.GetCadastreNoText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CadastreNameKey, ResourceStrings6.GetCadastreNameText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.CadastreMNoKey, ResourceStrings6.GetCadastreMNoText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.BKey, ResourceStrings6.GetLatitudeText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.HKey, ResourceStrings6.GetHeightText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.Info1Key, ResourceStrings6.GetInfoText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.Info2Key, ResourceStrings6.GetInfoText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.Info3Key, ResourceStrings6.GetInfoText(), ToolTipHelper.BindingMode.None),
                    new CommandDescriptor(ColumnDefinitions.Info4Key, ResourceStrings6.GetInfoText(), ToolTipHelper.BindingMode.None)
                };
                columns = new BindingSet(GetColumns(), descriptors);
            }
            return columns;
        }

        internal override void FillFromDataSource(BuildNode node)
        {
            // Only the node with the default key is filled from the source, and only when the page
            // has a host.
            if (node.GetKey() == default && GetHost() != null)
            {
                GDataSource dataSource = GetHost().GetDataSource();
                if (dataSource != null)
                {
                    // Each geometry name labels one info column. Row r goes to Info1's control
                    // number plus r, so Info1 to Info4 must have consecutive control numbers.
                    for (int row = 0; row < GPoint.ExtendedInfoCount; row++)
                    {
                        string text = dataSource.GetGeometryNames().GetItems().ElementAtOrDefault(row)?.GetLabel();
                        // A missing, blank or whitespace name keeps the column's built-in label.
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            // For example, with the Info1 control number at n, row 2 writes its
                            // name to control n + 2 (Info3).
                            SetText(new ControlBinding(ColumnDefinitions.Info1Key.Key(), ColumnDefinitions.Info1Key.Scope() + row), text);
                        }
                    }
                }
                // The host must be a DataSourceViewModel here, because its stored selection is
                // what the checkboxes show.
                DataTypeFilter filter = (GetHost() as DataSourceViewModel).GetSelectionModel();
                ApplyColumnFlags(filter);
            }
        }

        internal void ApplyColumnFlags(DataTypeFilter filter)
        {
            // Field visibility is applied before the checkbox states, as in SaveColumnFlags where
            // field selections are saved before the type flags.
            ApplyFieldVisibility(this, filter);
            SetChecked(ColumnDefinitions.CoordXKey, filter.IsTypeAllowed(DataType.X));
            SetChecked(ColumnDefinitions.CoordZKey, filter.IsTypeAllowed(DataType.Z));
            SetChecked(ColumnDefinitions.CoordX2Key, filter.IsTypeAllowed(DataType.X2));
            SetChecked(ColumnDefinitions.CoordZ2Key, filter.IsTypeAllowed(DataType.Z2));
            SetChecked(ColumnDefinitions.BKey, filter.IsTypeAllowed(DataType.B));
            SetChecked(ColumnDefinitions.HKey, filter.IsTypeAllowed(DataType.H));
            SetChecked(ColumnDefinitions.CadastreNoKey, filter.IsTypeAllowed(DataType.CadastreNo));
            SetChecked(ColumnDefinitions.CadastreNameKey, filter.IsTypeAllowed(DataType.CadastreName));
            // The cadastre M-number box is loaded from the ZpmzM flag. On save, that one box
            // writes both CadastreMNo and ZpmzM.
            SetChecked(ColumnDefinitions.CadastreMNoKey, filter.IsTypeAllowed(DataType.ZpmzM));
            SetChecked(ColumnDefinitions.Info1Key, filter.IsTypeAllowed(DataType.Info1));
            SetChecked(ColumnDefinitions.Info2Key, filter.IsTypeAllowed(DataType.Info2));
            SetChecked(ColumnDefinitions.Info3Key, filter.IsTypeAllowed(DataType.Info3));
            SetChecked(ColumnDefinitions.Info4Key, filter.IsTypeAllowed(DataType.Info4));
        }

        /// <summary>
        /// The checkbox states are written back into the host's selection model. Without a host
        /// nothing is stored, but the method still reports success.
        /// </summary>
        internal override bool SaveColumnFlags(BuildNode node)
        {
            if (GetHost() != null)
            {
                DataTypeFilter filter = (GetHost() as DataSourceViewModel).GetSelectionModel();
                SaveFieldSelections(this, filter);
                filter.SetTypeFlag(DataType.X, IsChecked(ColumnDefinitions.CoordXKey));
                filter.SetTypeFlag(DataType.Z, IsChecked(ColumnDefinitions.CoordZKey));
                filter.SetTypeFlag(DataType.X2, IsChecked(ColumnDefinitions.CoordX2Key));
                filter.SetTypeFlag(DataType.Z2, IsChecked(ColumnDefinitions.CoordZ2Key));
                filter.SetTypeFlag(DataType.B, IsChecked(ColumnDefinitions.BKey));
                filter.SetTypeFlag(DataType.H, IsChecked(ColumnDefinitions.HKey));
                filter.SetTypeFlag(DataType.CadastreNo, IsChecked(ColumnDefinitions.CadastreNoKey));
                filter.SetTypeFlag(DataType.CadastreName, IsChecked(ColumnDefinitions.CadastreNameKey));
                filter.SetTypeFlag(DataType.CadastreMNo, IsChecked(ColumnDefinitions.CadastreMNoKey));
                // The same checkbox as the line above, so CadastreMNo and ZpmzM are always saved
                // with equal values.
                filter.SetTypeFlag(DataType.ZpmzM, IsChecked(ColumnDefinitions.CadastreMNoKey));
                filter.SetTypeFlag(DataType.Info1, IsChecked(ColumnDefinitions.Info1Key));
                filter.SetTypeFlag(DataType.Info2, IsChecked(ColumnDefinitions.Info2Key));
                filter.SetTypeFlag(DataType.Info3, IsChecked(ColumnDefinitions.Info3Key));
                filter.SetTypeFlag(DataType.Info4, IsChecked(ColumnDefinitions.Info4Key));
            }
            return true;
        }

        /// <summary>
        /// All column bindings share DataTypeEditor.ColumnKeys.group and differ only by control
        /// number, so each number must be unique within that group.
        /// </summary>
        internal sealed class ColumnDefinitions : KeyHolderBase
        {
            public ColumnDefinitions()
            {
            }

            internal static readonly ControlGroup DefaultGroup = new ControlGroup(0);
            internal static ControlBinding CoordXKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Control10);
            internal static ControlBinding CoordZKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Z);
            internal static ControlBinding CoordX2Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Control11);
            internal static ControlBinding CoordZ2Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Control12);
            internal static ControlBinding CadastreNoKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.CadastreNo);
            internal static ControlBinding CadastreNameKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Control2);
            internal static ControlBinding CadastreMNoKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.ZpmzNo);
            internal static ControlBinding BKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Latitude);
            internal static ControlBinding HKey = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Height2);
            internal static ControlBinding Info1Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Info1);
            internal static ControlBinding Info2Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Info2);
            internal static ControlBinding Info3Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Info3);
            internal static ControlBinding Info4Key = new ControlBinding(DataTypeEditor.ColumnKeys.group, ControlNumber.Info4);
        }
    }
}
