using Zalsatra.Core.BaseTypes;
using System.Linq;

namespace Views
{
    public sealed partial class ReportViewPage : ReportPageBase
    {
        private RowCollection rows = new RowCollection();
        private readonly string title = StringLookup.Get(-1417711299);
        private GridModel grid;

        public ReportViewPage()
        {
            InitializeComponent();
        }

        private static readonly BindingSet columnSet = new BindingSet(new BindingItem[]
        {
            new BindingItem(ColumnKeys.ActionButtonKey, PropertyIds.ActionLabel(), BindingOptions.BindingOption.None),
            new BindingItem(ColumnKeys.OkButtonKey, PropertyIds.OkLabel(), BindingOptions.BindingOption.None)
        });

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the grid is
        /// built.
        /// </summary>
        public ReportViewPage(ReportContext context, ReportData data) : this()
        {
            grid = new GridModel();
            grid.SetSettings((GridSettings)ColumnSetFactory.CreateDefault());
            grid.SetEditable(false);
            // Column order matters: the hide steps below address the coordinate columns by index
            // 0, 1 and 2.
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.ColumnFormat.Coordinate));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.ColumnFormat.Coordinate));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.ColumnFormat.Measure));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.ColumnFormat.Measure));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom5, GridColumn.ColumnFormat.Text));
            grid.GetColumns().Add(new GridColumn(ColumnKind.Custom6, GridColumn.ColumnFormat.Status));
            // The grid holds this same collection, so rows inserted later in the loop appear
            // without a second SetRows.
            grid.SetRows(rows);

            if (SessionState.GetCurrent() != null)
            {
                SetText(ColumnKeys.TitleLabelKey, SessionState.GetCurrent().GetName());
            }

            // Each flag turns true once any kept row has a valid value on that axis; with no
            // active rows all three stay false.
            bool FoundCurrentX = false;
            bool FoundCurrentY = false;
            bool FoundCurrentZ = false;
            
            // Only rows in the Active state are listed; rows that also have no data are skipped in
            // the loop.
            var source = data.GetRows().Where(row => row.GetState() == RowState.Active);
            
            foreach (ReportRow row in source)
            {
                if (row.HasData())
                {
                    var adapter = new RowAdapter(row as RowData);
                    // Index -1 is passed for every insert, so rows keep the order of the source.
                    rows.Insert(adapter, -1);
                    if (GPntId.IsPunt(adapter.GetRowData().GetX()))
                    {
                        FoundCurrentX = true;
                    }
                    if (GPntId.IsPunt(adapter.GetRowData().GetY()))
                    {
                        FoundCurrentY = true;
                    }
                    if (GPntId.IsPunt(adapter.GetRowData().GetZ()))
                    {
                        FoundCurrentZ = true;
                    }
                }
            }
            // Hiding runs after the loop, because a column stays visible if even one row holds a
            // valid value.
            if (!FoundCurrentX)
            {
                grid.GetColumns()[0].SetHidden(true);
            }

            if (!FoundCurrentY)
            {
                grid.GetColumns()[1].SetHidden(true);
            }

            if (!FoundCurrentZ)
            {
                // Index 2 is the Custom3 column, whose value is the Z coordinate, so Z visibility
                // maps to it.
                grid.GetColumns()[2].SetHidden(true);
            }

            AddControl(ColumnKeys.RootKey, grid);
            // Index -1 leaves no row selected when the page opens.
            grid.SetSelectedIndex(-1);
        }

        public override string GetTitle()
        {
            return title;
        }

        public override BindingSet GetColumnSet()
        {
            return columnSet;
        }

        internal override void OnCellClicked(CommandArgs args)
        {
            // Only a button click on the action key navigates; other clicks, including the OK
            // button, do nothing here.
            if (args.GetKind() == CellKind.ButtonClick && args.GetKey() == ColumnKeys.ActionButtonKey)
            {
                Navigator.NavigateTo(Navigator.Destinations.Details);
            }
        }

        internal sealed class ColumnKeys : ColumnKeyBase
        {
            internal static readonly DataKey RootKey = new DataKey(0);
            internal static readonly PropertyBinding TitleLabelKey = new PropertyBinding(RootKey, ControlNames.Label1);
            internal static readonly PropertyBinding ActionButtonKey = new PropertyBinding(RootKey, ControlNames.Button1);
            /// <summary>
            /// The OK button is bound under key -1 rather than the root key used by the label and
            /// action button.
            /// </summary>
            internal static readonly PropertyBinding OkButtonKey = new PropertyBinding((DataKey)(-1), ControlNames.BtnOk);
        }

        private sealed class RowAdapter : ColumnValueProvider
        {
            private RowData rowData;

            public RowAdapter(RowData data)
            {
                SetRowData(data);
            }

            public RowData GetRowData()
            {
                return rowData;
            }

            private void SetRowData(RowData data)
            {
                rowData = data;
            }

            /// <summary>
            /// Custom1 to Custom3 show X, Y and Z, Custom4 the date, Custom5 the description,
            /// Custom6 the status; other kinds fall back to the base class.
            /// </summary>
            public override object GetColumnValue(ColumnKind kind)
            {
                switch (kind)
                {
                    case ColumnKind.Custom1:
                        return FormatterRegistry.GetInstance().FormatValue(GetRowData().GetX(), FormatStyle.LookupFlag.Default);
                    case ColumnKind.Custom2:
                        return FormatterRegistry.GetInstance().FormatValue(GetRowData().GetY(), FormatStyle.LookupFlag.Default);
                    case ColumnKind.Custom3:
                        return FormatterRegistry.GetInstance().FormatValue(GetRowData().GetZ(), FormatStyle.LookupFlag.Default);
                    case ColumnKind.Custom4:
                        return GetFormatter().FormatDate(GetRowData().GetDate());
                    case ColumnKind.Custom5:
                        return GetRowData().GetDescription();
                    case ColumnKind.Custom6:
                        return GetRowData().GetStatus();
                    default:
                        return base.GetColumnValue(kind);
                }
            }
        }

        private sealed class RowCollection : RowListBase
        {
            public RowAdapter GetRow(int index)
            {
                return (RowAdapter)GetItems()[index];
            }
        }
    }
}
