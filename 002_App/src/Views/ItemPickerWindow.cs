/*
 * Shows a searchable tree of rows from a lookup table that is loaded once per process, and returns
 * the chosen row as a ViewModel. Each tree group node starts with one placeholder child, so that
 * it can be expanded; its real children are loaded only when it is first expanded, or at once when
 * a search filter is active. Typing in the search box restarts a 200 ms timer, and when the timer
 * fires, the tree is rebuilt on the UI thread. Selecting a row builds a record from its cells,
 * then looks up region, district, municipality and office names in further tables, and shows them
 * in the detail fields. Double-clicking a row, or confirming the dialog, stores the record as the
 * current record.
 */
using System;

namespace Views
{
    public sealed partial class ItemPickerWindow : DialogWindowBase
    {
        private readonly string caption = StringLookup.GetString(-1417740168);

        private readonly string helpKey;

        /// <summary>
        /// Holds the result the caller reads with GetCurrentRecord; it starts as an empty
        /// ViewModel, and ApplySelection replaces it.
        /// </summary>
        private ViewModel currentRecord;

        /// <summary>
        /// Created on the first keystroke, restarted on each later one, and disposed in OnClose.
        /// </summary>
        private System.Timers.Timer searchTimer;

        private static BindingSet bindings = new BindingSet(new BindingItem[] { new BindingItem(ItemPickerWindow.ItemPickerControls.SearchBoxKey, PropertyIds.SearchText(), BindingOptions.BindingOption.None), new BindingItem(ItemPickerWindow.ItemPickerControls.TreeKey, PropertyIds.TreeSelection(), BindingOptions.BindingOption.None), new BindingItem(ItemPickerWindow.ItemPickerControls.ApplyButtonKey, PropertyIds.ApplyButton(), BindingOptions.BindingOption.None) });

        /// <summary>
        /// Static, so every instance shares one copy of the loaded table; BuildTree, LoadGroupItems
        /// and CreateRecord all read it.
        /// </summary>
        private static LookupTable table = null;

        public ItemPickerWindow()
        {
            InitializeComponent();
            SetCurrentRecord(new ViewModel());
            // The table is loaded only by the first instance; later windows reuse it.
            if (table == null)
            {
                table = TableLoader.Load(DataResources.Dictionary_First);
            }
            // An empty filter makes BuildTree add every group collapsed, with its children not yet
            // loaded.
            BuildTree((GridSettings)string.Empty);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetCaption()
        {
            return caption;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetHelpKey()
        {
            return helpKey;
        }

        /// <summary>
        /// Puts a fixed search text into the box, rebuilds the tree with that text as the filter,
        /// and selects a fixed child of the first group. Setting IsSelected raises the item's
        /// Selected event, so OnItemSelected fills the detail fields.
        /// </summary>
        public override bool SelectFirstGroupItem(int index)
        {
            SetControlText(ItemPickerWindow.ItemPickerControls.SearchBoxKey, StringLookup.GetString(-1417738339));
            BuildTree((GridSettings)GetFormattedText(ItemPickerWindow.ItemPickerControls.SearchBoxKey, FormatStyle.LookupFlags.All, null));
            (((CatalogTreeItem)(GetControl(ItemPickerWindow.ItemPickerControls.TreeKey) as System.Windows.Controls.TreeView).Items[0]).Items[9] as CatalogTreeItem).IsSelected = true;
            return true;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetBindings()
        {
            return bindings;
        }

        public ViewModel GetCurrentRecord()
        {
            return currentRecord;
        }

        public void SetCurrentRecord(ViewModel record)
        {
            currentRecord = record;
        }

        /// <summary>
        /// OriginalSource is the node that was actually expanded; children are loaded with the
        /// group's header text as the filter, so they are the rows whose name starts with that
        /// text.
        /// </summary>
        private void OnTreeItemExpanded(object sender, System.Windows.RoutedEventArgs e)
        {
            CatalogTreeItem group = e.OriginalSource as CatalogTreeItem;
            // A count of one means the group still holds only the placeholder that BuildTree
            // added.
            if (group != null && group.Items.Count == 1)
            {
                LoadGroupItems(group, (GridSettings)group.Header.ToString());
            }
        }

        /// <summary>
        /// Debounces the search: each change restarts the 200 ms countdown, so the tree is rebuilt
        /// only once typing pauses that long.
        /// </summary>
        private void OnSearchTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (searchTimer == null)
            {
                searchTimer = new System.Timers.Timer(200.0);
                searchTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnSearchTimerElapsed);
                searchTimer.Enabled = true;
            }
            searchTimer.Stop();
            searchTimer.Start();
        }

        /// <summary>
        /// System.Timers.Timer repeats by default, so it is stopped here to rebuild only once per
        /// pause.
        /// </summary>
        private void OnSearchTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (searchTimer != null)
            {
                searchTimer.Stop();
            }
            // Elapsed runs on a thread-pool thread, so the tree rebuild is marshalled to the
            // window's dispatcher thread.
            base.Dispatcher.Invoke(new System.Action(RefreshTree), new object[0]);
        }

        /// <summary>
        /// Fills the record's name fields by chaining lookups through five tables, each loaded by
        /// TableLoader, and stops with false at the first table that fails to load, leaving the
        /// later fields unset.
        /// </summary>
        private static bool FillRegionInfo(ViewModel record)
        {
            LookupTable municipalities;
            LookupTable districts;
            LookupTable regions;
            LookupTable cadastralAreas;
            string districtCode;
            LookupTable offices;

            municipalities = TableLoader.Load(DataResources.Obce);
            if (municipalities == null)
            {
                return false;
            }
            // Row of the record's municipality code in the Obce table; that row gives both the
            // municipality name and the district code.
            int indexObce = municipalities.FindRow(record.GetMunicipalityCode(), StringLookup.GetString(-1417699145));
            record.SetMunicipalityName(municipalities.GetCell(indexObce, municipalities.GetColumnIndex(StringLookup.GetString(-1417699122))));

            districts = TableLoader.Load(DataResources.Okresy);
            if (districts == null)
            {
                return false;
            }
            // When the district code is blank, the district name is left as it was.
            districtCode = municipalities.GetCell(indexObce, municipalities.GetColumnIndex(StringLookup.GetString(-1417738350)));
            if (!string.IsNullOrWhiteSpace(districtCode))
            {
                int index = districts.FindRow(districtCode, StringLookup.GetString(-1417699145));
                // One particular district code gets an empty district name instead of a looked-up
                // one.
                if (districtCode != StringLookup.GetString(-1417738365))
                {
                    record.SetDistrictName(districts.GetCell(index, districts.GetColumnIndex(StringLookup.GetString(-1417699122))));
                }
                else
                {
                    record.SetDistrictName(string.Empty);
                }
            }

            regions = TableLoader.Load(DataResources.Kraje);
            if (regions == null)
            {
                return false;
            }
            // The region name comes from the record's own region code, not from the district row.
            int index2 = regions.FindRow(record.GetRegionCode(), StringLookup.GetString(-1417699145));
            record.SetRegionName(regions.GetCell(index2, regions.GetColumnIndex(StringLookup.GetString(-1417699122))));

            cadastralAreas = TableLoader.Load(DataResources.Ku_x_Kp);
            if (cadastralAreas == null)
            {
                return false;
            }
            // The record's code selects a row of the Ku_x_Kp table, which gives the office code;
            // the office name is then read from the Kp table using that code.
            int index3 = cadastralAreas.FindRow(record.GetCode(), StringLookup.GetString(-1417738314));
            record.SetOfficeCode(cadastralAreas.GetCell(index3, cadastralAreas.GetColumnIndex(StringLookup.GetString(-1417698975))));

            offices = TableLoader.Load(DataResources.Kp);
            if (offices == null)
            {
                return false;
            }
            int index4 = offices.FindRow(record.GetOfficeCode(), StringLookup.GetString(-1417699145));
            record.SetOfficeName(offices.GetCell(index4, offices.GetColumnIndex(StringLookup.GetString(-1417699134))));

            return true;
        }

        /// <summary>
        /// Rebuilds the whole tree with one group node per run of consecutive rows that share a
        /// group name. Rows must therefore be ordered by group, because a name that comes back
        /// after another group makes a second node. It always returns true.
        /// </summary>
        private bool BuildTree(GridSettings filter)
        {
            System.Windows.Controls.TreeView tree = GetControl(ItemPickerWindow.ItemPickerControls.TreeKey) as System.Windows.Controls.TreeView;
            tree.Items.Clear();

            // GetColumnIndex gives a negative value for a missing column, and in that case the
            // name column is used for grouping instead.
            var shift = table.GetColumnIndex(StringLookup.GetString(-1417698991));
            if (shift < 0)
            {
                shift = table.GetColumnIndex(StringLookup.GetString(-1417699122));
            }

            GridSettings previousGroup = (GridSettings)string.Empty;

            // A null or empty filter means no filtering and lazy loading of children.
            int filterLength = filter == null ? 0 : filter.GetLength();

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            for (var i = 0; i < table.RowCount(); i++)
            {
                GridSettings cell = (GridSettings)table.GetCell(i, shift);

                // With a filter, rows whose grouping cell does not start with it add no group.
                if (filterLength > 0 && !cell.Matches(filter, GridSettings.TextMatchMode.StartsWith))
                {
                    continue;
                }

                GridSettings groupName = new GridSettings((string)cell.GetPart(1));
                // When the cell's first two characters equal two fixed values, the row goes under
                // a fixed group name instead of its second part.
                if (cell.Slice(0, 0) == (GridSettings)StringLookup.GetString(-1417704351) && cell.Slice(1, 1) == (GridSettings)StringLookup.GetString(-1417738329))
                {
                    groupName = (GridSettings)StringLookup.GetString(-1417738273);
                }

                // Only the group just added is compared, so duplicate names are skipped only when
                // their rows are adjacent.
                if (groupName == previousGroup)
                {
                    continue;
                }

                CatalogTreeItem group = new CatalogTreeItem { Header = groupName };

                // The placeholder gives the node an expander; OnTreeItemExpanded replaces it when
                // the group is first opened.
                CatalogTreeItem placeholder = new CatalogTreeItem { Header = StringLookup.GetString(-1417692377) };
                group.Items.Insert(group.Items.Count, placeholder);

                group.FontWeight = System.Windows.FontWeights.Bold;
                tree.Items.Add(group);
                previousGroup = groupName;

                // While searching, each group is opened and filled at once with rows matching the
                // search text.
                if (filterLength > 0)
                {
                    group.IsExpanded = true;
                    LoadGroupItems(group, filter);
                }
            }

            System.Windows.Input.Mouse.OverrideCursor = null;

            return true;
        }

        /// <summary>
        /// Clears the group, then scans every table row and adds as a child each row whose name
        /// column starts with filter; the row index is kept so that selection can find the row
        /// again.
        /// </summary>
        private bool LoadGroupItems(CatalogTreeItem group, GridSettings filter)
        {
            group.Items.Clear();
            int column = table.GetColumnIndex(StringLookup.GetString(-1417699122));
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            for (int i = 0; i < table.RowCount(); i++)
            {
                GridSettings name = (GridSettings)table.GetCell(i, column);
                if (name.Matches(filter, GridSettings.TextMatchMode.StartsWith))
                {
                    CatalogTreeItem item = new CatalogTreeItem();
                    item.Header = name;
                    item.FontWeight = System.Windows.FontWeights.Normal;
                    item.Selected += new System.Windows.RoutedEventHandler(OnItemSelected);
                    item.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(OnItemDoubleClick);
                    // The stored row index is what CreateRecord later reads; the header text alone
                    // is not used to find the row.
                    item.SetRowIndex(i);
                    group.Items.Add(item);
                }
            }
            System.Windows.Input.Mouse.OverrideCursor = null;

            return true;
        }

        /// <summary>
        /// Reads the tree's selected item rather than sender, then shows the built record in the
        /// eight detail fields. Any exception, or a null record, leaves the fields as they were.
        /// </summary>
        private void OnItemSelected(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                CatalogTreeItem selected = (GetControl(ItemPickerWindow.ItemPickerControls.TreeKey) as System.Windows.Controls.TreeView).SelectedItem as CatalogTreeItem;
                if (selected == null)
                {
                    return;
                }
                ViewModel record = CreateRecord(selected.GetRowIndex());
                if (record != null)
                {
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field1Key, record.GetName());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field2Key, record.GetRegionName());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field3Key, record.GetDistrictName());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field4Key, record.GetMunicipalityName());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field5Key, record.GetCode());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field6Key, record.GetLabel());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field7Key, record.GetOfficeName());
                    SetFieldValue(ItemPickerWindow.ItemPickerControls.Field8Key, record.GetNote());
                    return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The selection check means a double click only takes effect on the item that is already
        /// selected; the dialog closes with a true result only when a record could be built.
        /// </summary>
        private void OnItemDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CatalogTreeItem item = sender as CatalogTreeItem;
            if (item != null && item.IsSelected)
            {
                if (ApplySelection(item))
                {
                    base.DialogResult = true;
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Reads six columns of the given row, then adds the looked-up names; any exception is
        /// logged and turned into null. The result of FillRegionInfo is ignored, so a record can
        /// come back with some names unset.
        /// </summary>
        private ViewModel CreateRecord(int row)
        {
            try
            {
                ViewModel record = new ViewModel();

                record.SetName(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417699122))));
                record.SetCode(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417699145))));
                record.SetLabel(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417738284))));
                record.SetMunicipalityCode(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417738296))));
                record.SetRegionCode(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417698818))));
                record.SetNote(table.GetCell(row, table.GetColumnIndex(StringLookup.GetString(-1417698958))));

                FillRegionInfo(record);

                return record;
            }
            catch (Exception e)
            {
                Logger.Log(StringLookup.GetString(-1417738245), e, Logger.LogSeverity.None);
                return null;
            }
        }

        /// <summary>
        /// Stores the record for the item's row and returns true; a null item returns false without
        /// changing the current record.
        /// </summary>
        private bool ApplySelection(CatalogTreeItem item)
        {
            if (item == null)
            {
                return false;
            }
            try
            {
                ViewModel record = CreateRecord(item.GetRowIndex());
                if (record != null)
                {
                    SetCurrentRecord(record);
                    return true;
                }
                // When no record could be built, the current record is reset to an empty one, so a
                // stale selection is not returned.
                SetCurrentRecord(new ViewModel());
                return false;
            }
            catch (Exception e)
            {
                Logger.Log(StringLookup.GetString(-1417738245), e, Logger.LogSeverity.None);
                return false;
            }
        }

        private void ShowRegionGrid(string code)
        {
            RegionGridPage page = new RegionGridPage(code);
            page.ShowDialog();
        }

        /// <summary>
        /// Stores the selected row as the current record, but the result of ApplySelection is
        /// ignored, so the dialog confirms even when nothing is selected.
        /// </summary>
        internal override bool ConfirmSelection(CommandArgs args)
        {
            CatalogTreeItem selected = (GetControl(ItemPickerWindow.ItemPickerControls.TreeKey) as System.Windows.Controls.TreeView).SelectedItem as CatalogTreeItem;
            this.ApplySelection(selected);
            return true;
        }

        /// <summary>
        /// The Apply button opens a modal grid page for the text in the seventh detail field, which
        /// OnItemSelected fills with the office name; blank text opens nothing.
        /// </summary>
        internal override void HandleCommand(CommandArgs args)
        {
            if (args.GetKind() == CellKind.Button && args.GetControlKey() == ItemPickerWindow.ItemPickerControls.ApplyButtonKey)
            {
                string text = GetFormattedText(ItemPickerWindow.ItemPickerControls.Field7Key, FormatStyle.LookupFlags.All, null);
                if (!string.IsNullOrWhiteSpace(text))
                {
                    this.ShowRegionGrid(text);
                }
            }
        }

        internal override CommandResult GetCommandResult(CommandArgs args)
        {
            return CommandResult.Ok;
        }

        /// <summary>
        /// Stops and disposes the timer, so no further Elapsed can try to rebuild the tree after
        /// the window closes; nulling it lets a later keystroke create a new one.
        /// </summary>
        public override bool OnClose(CommandArgs args)
        {
            if (searchTimer != null)
            {
                searchTimer.Stop();
                searchTimer.Enabled = false;
                searchTimer.Dispose();
                searchTimer = null;
            }
            return true;
        }

        /// <summary>
        /// Runs on the UI thread by way of the dispatcher, and reads the search box's current text
        /// as the filter.
        /// </summary>
        private void RefreshTree()
        {
            BuildTree((GridSettings)GetFormattedText(ItemPickerWindow.ItemPickerControls.SearchBoxKey, FormatStyle.LookupFlags.All, null));
        }

        /// <summary>
        /// Keys pair a group with a control name: the search box and tree are in the main group;
        /// the eight detail fields and the Apply button are in the detail group.
        /// </summary>
        internal sealed class ItemPickerControls : ColumnKeyBase
        {
            public ItemPickerControls()
            {
            }
            internal static readonly DataKey MainGroup = new DataKey(0);
            internal static readonly DataKey DetailGroup = new DataKey(1);
            internal static readonly PropertyBinding SearchBoxKey = new PropertyBinding(MainGroup, ControlNames.Edit1);
            internal static readonly PropertyBinding TreeKey = new PropertyBinding(MainGroup, ControlNames.Control1);
            internal static readonly PropertyBinding Field1Key = new PropertyBinding(DetailGroup, ControlNames.Edit1);
            internal static readonly PropertyBinding Field2Key = new PropertyBinding(DetailGroup, ControlNames.Edit2);
            internal static readonly PropertyBinding Field3Key = new PropertyBinding(DetailGroup, ControlNames.Edit3);
            internal static readonly PropertyBinding Field4Key = new PropertyBinding(DetailGroup, ControlNames.Edit4);
            internal static readonly PropertyBinding Field5Key = new PropertyBinding(DetailGroup, ControlNames.Edit5);
            internal static readonly PropertyBinding Field6Key = new PropertyBinding(DetailGroup, ControlNames.Edit6);
            internal static readonly PropertyBinding Field7Key = new PropertyBinding(DetailGroup, ControlNames.Edit7);
            internal static readonly PropertyBinding Field8Key = new PropertyBinding(DetailGroup, ControlNames.Edit8);
            internal static readonly PropertyBinding ApplyButtonKey = new PropertyBinding(DetailGroup, ControlNames.Button1);
        }
    }
}
