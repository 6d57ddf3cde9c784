/*
 * Shows every row of the office table in a five-column grid, with each row linked to a district
 * row and a region row by lookup. LoadData gets three tables from DataIndexCache, adds the
 * columns, adds one GridRow per office row, and selects the last office row whose column-2 cell
 * equals the given code. Activating a grid cell confirms the page. GetDialogResult then copies
 * columns 0, 1 and 2 of the selected row into the view model. The page and all its GridRows share
 * one DataTables instance, and rows read their cells from it only when asked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace Views;
/// <summary>
/// Interakční logika pro RegionGridPage.xaml
/// </summary>
public sealed partial class RegionGridPage : PageBase {
    /// <summary>
    /// RootKey names the control group the grid is attached to. ColumnKey is the binding that
    /// HandleAction and GetDialogResult use to identify the grid.
    /// </summary>
    internal sealed class GridColumns : ColumnKeyBase {
        internal static readonly ControlGroup RootKey = new(0);
        internal static readonly PropertyBinding ColumnKey = new PropertyBinding(RootKey, ControlNames.Control1);
    }

    /// <summary>
    /// Stores indexes into the shared tables rather than cell values, so every ReadValue call looks
    /// the cell up again.
    /// </summary>
    private sealed class GridRow : PointRecord5 {
        public int RowIndex;
        /// <summary>
        /// A negative district or region index means no match was found, and ReadValue then returns
        /// an empty string for that column.
        /// </summary>
        public int DistrictIndex;
        public int RegionIndex;
        private DataTables tables;

        public GridRow(DataTables dataTables, int rowIndex, int districtIndex, int regionIndex) {
            tables = dataTables;
            RowIndex = rowIndex;
            DistrictIndex = districtIndex;
            RegionIndex = regionIndex;
        }

        /// <summary>
        /// Columns 0 and 1 show region and district, and columns 2 to 4 come from the office table;
        /// GetDialogResult reads cells 0, 1 and 2 by these positions.
        /// </summary>
        public override object ReadValue(int column) {
            switch (column) {
                case 0:
                    if (RegionIndex < 0) {
                        return string.Empty;
                    }
                    return tables.RegionsTable.GetCell(RegionIndex, tables.RegionsTable.IndexOfHeader(StringLookup.Get(-1417699122)));
                case 1:
                    if (DistrictIndex < 0) {
                        return string.Empty;
                    }
                    return tables.DistrictsTable.GetCell(DistrictIndex, tables.DistrictsTable.IndexOfHeader(StringLookup.Get(-1417699122)));
                case 2:
                    // Columns 2 to 4 read the office table at RowIndex, the office row this
                    // GridRow was built for.
                    return tables.OfficesTable.GetCell(RowIndex, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417699134)));
                case 3:
                    return tables.OfficesTable.GetCell(RowIndex, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417699089)));
                case 4:
                    return tables.OfficesTable.GetCell(RowIndex, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417699122)));
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// The page and every GridRow hold this same instance. Its fields stay null until LoadData
    /// assigns them, so ReadValue must not run before LoadData.
    /// </summary>
    private sealed class DataTables {
        public CsvDocument OfficesTable=null!;
        public CsvDocument DistrictsTable = null!;
        public CsvDocument RegionsTable = null!;
    }

    /// <summary>
    /// Adds nothing to EntryCollection and is used only as the grid's item collection.
    /// </summary>
    private sealed class TableProvider : EntryCollection {
    }

    private readonly string displayName;
    private LabelSet viewModel = null!;

    private readonly string resourceKey = StringLookup.Get(-1417708392);

    private GridView2 grid = new();

    private DataTables tables = new();

    public RegionGridPage() {
        InitializeComponent();
        SetViewModel(new LabelSet());
    }

    public RegionGridPage(string selectedCode) : this() {
        LoadData(selectedCode);
    }

    public override string GetResourceKey() {
        return resourceKey;
    }

    public override string DisplayName() {
        return displayName;
    }

    /// <summary>
    /// Ignores mode, loads the data with a fixed looked-up code as the selection, and always
    /// reports success.
    /// </summary>
    public override bool SelectDefaultItem(int mode) {
        LoadData(StringLookup.Get(-1417708415));
        return true;
    }

    public LabelSet GetViewModel() {
        return viewModel;
    }

    public void SetViewModel(LabelSet model) {
        viewModel = model;
    }

    void LoadData(string selectedCode) {
        // The tables are assigned on every call, replacing the ones the existing GridRows see
        // through the shared instance.
        tables.OfficesTable = DataIndexCache.GetIndex(DictionaryKind.PostalCodes);
        tables.DistrictsTable = DataIndexCache.GetIndex(DictionaryKind.Okresy);
        tables.RegionsTable = DataIndexCache.GetIndex(DictionaryKind.Regions);

        grid.SetItems(new TableProvider());
        grid.SetDescriptor((ColumnDescriptor)Strings.ahci());
        // The five columns are added in the same order ReadValue numbers them; the third holds
        // integers.
        grid.GetColumns().Add(new GridColumn(ColumnKind.Indexed, string.Empty, 0, GridColumn.ValueKind.String));
        grid.GetColumns().Add(new GridColumn(ColumnKind.Indexed, string.Empty, 0, GridColumn.ValueKind.String));
        grid.GetColumns().Add(new GridColumn(ColumnKind.Indexed, string.Empty, 0, GridColumn.ValueKind.Integer));
        grid.GetColumns().Add(new GridColumn(ColumnKind.Indexed, string.Empty, 0, GridColumn.ValueKind.String));
        grid.GetColumns().Add(new GridColumn(ColumnKind.Indexed, string.Empty, 0, GridColumn.ValueKind.String));

        AttachView(GridColumns.RootKey, grid);
        // Stays -1 when no office matches selectedCode, which passes -1 to SetFlagsAndIndex.
        int selectedRow = -1;
        // For each office row, two office cells are matched against a looked-up column in the
        // district and region tables to find the linked rows. If office rows 3 and 7 both match
        // selectedCode, row 7 is selected, because each later match overwrites selectedRow.
        for (int row = 0; row < tables.OfficesTable.GetRowCount(); row++) {
            int districtRow = tables.DistrictsTable.FindRow(tables.OfficesTable.GetCell(row, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417738350))), StringLookup.Get(-1417699145));
            int regionRow = tables.RegionsTable.FindRow(tables.OfficesTable.GetCell(row, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417708368))), StringLookup.Get(-1417699145));
            if (tables.OfficesTable.GetCell(row, tables.OfficesTable.IndexOfHeader(StringLookup.Get(-1417699134))) == selectedCode) {
                selectedRow = row;
            }
            GridRow gridRow = new(tables, row, districtRow, regionRow);
            grid.GetItems().InsertEntry(gridRow, -1);
        }
        grid.SetFlagsAndIndex(selectedRow);

    }

    internal override void HandleAction(CommandArgs args) {
        // Activating a cell in the bound grid closes the dialog as if accepted, which leads into
        // GetDialogResult.
        if (args.GetKey() == EventKind.Activated && args.GetSource() == GridColumns.ColumnKey) {
            ConfirmPage(args);
        }
    }

    internal override CommandResult GetDialogResult(CommandArgs args) {
        // A negative value means no row is selected. In that case the view model is left
        // unchanged, but the result is still Ok.
        int selected = GetSelectedRow(GridColumns.ColumnKey);
        if (selected >= 0) {
            // Region (column 0) becomes the subtitle, the column-2 office value the heading, and
            // district (column 1) the prefix. A region with no match sets an empty subtitle.
            GetViewModel().SetSubtitle(grid[selected].ReadValue(0).ToString());
            GetViewModel().SetHeading(grid[selected].ReadValue(2).ToString());
            GetViewModel().SetPrefix(grid[selected].ReadValue(1).ToString());
        }
        return CommandResult.Ok;
    }
}
