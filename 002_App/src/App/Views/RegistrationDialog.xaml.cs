/*
 * A WPF page lets the user pick a record from the register table held in m_Obce, using a search
 * box, a two-level tree and a panel of eight detail fields. Typing restarts a 200 ms timer; when
 * it fires, UpdateRegister rebuilds the tree from the current filter on the UI thread. Group nodes
 * are filled lazily through a placeholder child, and each leaf keeps the row index it came from.
 * Selecting a leaf reads that row plus linked rows from other cached indexes into a LabelSet and
 * shows it in the detail fields. Double-click or ExecuteSelect stores that LabelSet for GetRecord.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
    /// <summary>   
    /// Interakční logika pro RegistrationDialog.xaml
    /// </summary>
    public sealed partial class RegistrationDialog : PageBase
    {
        private readonly string Description;

        /// <summary>
        /// Holds the record returned by GetRecord; it starts as an empty LabelSet and is replaced
        /// only through SetRecord.
        /// </summary>
        private LabelSet m_Info;

        /// <summary>
        /// Created on the first keystroke and disposed and set to null by ReleaseTimer, so the next
        /// keystroke creates a new one.
        /// </summary>
        private System.Timers.Timer searchTimer;

        private readonly string SourceID = CacheDecoder.LookupString(1405738454);

        /// <summary>
        /// The tree can only be built after InitializeComponent has created the controls and m_Obce
        /// has been loaded, so these steps must run in this order.
        /// </summary>
        public RegistrationDialog()
        {
            InitializeComponent();
            SetRecord(new LabelSet());
            // m_Obce is static, so the index is fetched once and shared by every later instance of
            // this page.
            if (m_Obce == null)
            {
                m_Obce = DataIndexCache.GetIndex(DictionaryKind.Dictionary_First);
            }
            // An empty filter has length zero, so every row is read but groups stay collapsed and
            // are filled only when expanded.
            UpdateRegister((ColumnDescriptor)string.Empty);
        }

        /// <summary>
        /// Tooltip descriptors for the search box, the tree and the detail button, shared by all
        /// instances and returned by GetColumns.
        /// </summary>
        private static readonly BindingSet s_Columns = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ControlIds.SearchField, ResourceStrings6.SearchToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ControlIds.TreeControl, ResourceStrings6.TreeToolTip(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ControlIds.DetailButton, ResourceStrings6.ButtonToolTip(), ToolTipHelper.BindingMode.None)
        });

        private static CsvDocument m_Obce = null;

        public override string GetTitle()
        {
            return SourceID;
        }

        public override string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// Puts a fixed search text into the box and rebuilds the tree, so the first group is
        /// expanded and filled; it then selects that group's tenth child, which requires the filter
        /// to match at least ten rows. The index argument does not affect which node is chosen.
        /// </summary>
        public override bool SelectDefaultItem(int index)
        {
            SetText(ControlIds.SearchField, CacheDecoder.LookupString(1405738299));
            UpdateRegister((ColumnDescriptor)GetText(ControlIds.SearchField, ValueFormatter.ParseOptions.All, null));

            TreeView treeview = ResolveElement(ControlIds.TreeControl) as TreeView;
            LookupNode root = (LookupNode)treeview.Items[0];
            (root.Items[9] as LookupNode).IsSelected = true;
            return true;
        }

        public override BindingSet GetColumns()
        {
            return s_Columns;
        }

        public LabelSet GetRecord()
        {
            return m_Info;
        }

        public void SetRecord(LabelSet info)
        {
            m_Info = info;
        }

        /// <summary>
        /// Expanding a group that still holds only its placeholder child replaces the placeholder
        /// with matching rows. A group that is already filled has more than one child and is left
        /// alone, unless it holds exactly one real row.
        /// </summary>
        private void TreeView_Expanded(object sender, RoutedEventArgs e)
        {
            LookupNode item0 = e.OriginalSource as LookupNode;
            if (item0 != null && item0.Items.Count == 1)
            {
                AppendItems(item0, (ColumnDescriptor)item0.Header.ToString());
            }
        }

        /// <summary>
        /// Debounces typing: each keystroke stops and restarts the 200 ms countdown. Three keys 100
        /// ms apart therefore cause a single rebuild, 200 ms after the last key.
        /// </summary>
        private void EditBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (searchTimer == null)
            {
                searchTimer = new System.Timers.Timer(200);
                searchTimer.Elapsed += SearchTimer_Elapsed;
                searchTimer.Enabled = true;
            }
            else
            {
                searchTimer.Stop();
            }
            searchTimer.Start();
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. Stopping here makes the timer fire once per pause,
        /// even though it would otherwise repeat.
        /// </summary>
        private void SearchTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (searchTimer != null)
            {
                searchTimer.Stop();
            }

            // The tree and the search box belong to the UI thread, so the filter read and the
            // rebuild are marshalled through Dispatcher.Invoke.
            Dispatcher.Invoke(() =>
            {
                ColumnDescriptor filter = (ColumnDescriptor)GetText(ControlIds.SearchField, ValueFormatter.ParseOptions.All, null);
                UpdateRegister(filter);
            });
        }

        /// <summary>
        /// Fills the remaining LabelSet fields by chaining lookups across cached indexes. It stops
        /// and returns false at the first index that is not loaded, so fields that later steps
        /// would set stay unset.
        /// </summary>
        private static bool ConnectData(LabelSet SI)
        {
            CsvDocument Obce = DataIndexCache.GetIndex(DictionaryKind.Obce);
            if (Obce == null)
            {
                return false;
            }

            // The Note value locates the row in the first index, and that same row supplies both
            // the caption and the code used for the prefix lookup.
            int ITO = Obce.FindRow(SI.GetNote(), CacheDecoder.LookupString(1405712517));
            SI.SetCaption(Obce.GetCell(ITO, Obce.IndexOfHeader(CacheDecoder.LookupString(1405712636))));

            CsvDocument Obdobi = DataIndexCache.GetIndex(DictionaryKind.Okresy);
            if (Obdobi == null)
            {
                return false;
            }

            string CodeObdobi = Obce.GetCell(ITO, Obce.IndexOfHeader(CacheDecoder.LookupString(1405738252)));

            // A blank code leaves the prefix untouched. One fixed code gives an empty prefix
            // instead of a looked-up value.
            if (!string.IsNullOrWhiteSpace(CodeObdobi))
            {
                int IT = Obdobi.FindRow(CodeObdobi, CacheDecoder.LookupString(1405712517));
                if (CodeObdobi == CacheDecoder.LookupString(1405738269))
                {
                    SI.SetPrefix(string.Empty);
                }
                else
                {
                    SI.SetPrefix(Obdobi.GetCell(IT, Obdobi.IndexOfHeader(CacheDecoder.LookupString(1405712636))));
                }
            }

            CsvDocument Kraje = DataIndexCache.GetIndex(DictionaryKind.Regions);
            if (Kraje == null)
            {
                return false;
            }

            // The subtitle comes from the Suffix value, which GetRegistrationDialogInfo read from
            // m_Obce.
            int IDruh = Kraje.FindRow(SI.GetSuffix(), CacheDecoder.LookupString(1405712517));
            SI.SetSubtitle(Kraje.GetCell(IDruh, Kraje.IndexOfHeader(CacheDecoder.LookupString(1405712636))));

            CsvDocument Ku_x_Kp = DataIndexCache.GetIndex(DictionaryKind.RegionPostalCodes);
            if (Ku_x_Kp == null)
            {
                return false;
            }

            // The heading set here is read back on the next lookup, so this step must come before
            // the separator step.
            int ILV = Ku_x_Kp.FindRow(SI.GetHeader(), CacheDecoder.LookupString(1405738256));
            SI.SetHeading(Ku_x_Kp.GetCell(ILV, Ku_x_Kp.IndexOfHeader(CacheDecoder.LookupString(1405712723))));

            CsvDocument Kp = DataIndexCache.GetIndex(DictionaryKind.PostalCodes);
            if (Kp == null)
            {
                return false;
            }

            // The separator is shown in DetailField7, and HandleKeyAction later passes that
            // field's text to ItemDialog as a path.
            int IPO = Kp.FindRow(SI.GetHeading(), CacheDecoder.LookupString(1405712517));
            SI.SetSeparator(Kp.GetCell(IPO, Kp.IndexOfHeader(CacheDecoder.LookupString(1405712624))));
            return true;
        }

        #region registr

        /// <summary>
        /// Provede výběr záznamu z registru Obcí
        /// </summary>
        private bool UpdateRegister(ColumnDescriptor Filtr)
        {
            // Clearing first means each call replaces the whole tree rather than adding to it.
            TreeView Treeview = ResolveElement(ControlIds.TreeControl) as TreeView;
            Treeview.Items.Clear();

            // Uses the first-choice column when it exists (index 0 or more) and otherwise falls
            // back to a second column.
            int c1 = m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712739));
            if (c1 < 0)
            {
                c1 = m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712636));
            }

            // Remembers the last group header added. A row is skipped when its header matches the
            // previous one, so rows with the same first character must be adjacent, or that group
            // header appears more than once.
            ColumnDescriptor n0 = (ColumnDescriptor)string.Empty;
            int cn = 0;
            // A null or empty filter gives cn = 0, which turns off both the Contains test and the
            // automatic expansion below.
            if (Filtr != null)
            {
                cn = Filtr.GetLength();
            }

            Mouse.OverrideCursor = Cursors.Wait;

            for (int R = 0; R < m_Obce.GetRowCount(); R++)
            {
                ColumnDescriptor r1 = (ColumnDescriptor)m_Obce.GetCell(R, c1);

                if (cn > 0)
                {
                    if (!r1.Contains(Filtr))
                    {
                        continue;
                    }
                }

                // The group header is the first character of the cell, so "Brno" and "Beroun" both
                // fall under "B". A fixed start pattern replaces the header with another fixed
                // text.
                ColumnDescriptor h1 = new ColumnDescriptor((string)r1.Left(1));

                if (r1.Substring(0, 0) == (ColumnDescriptor)CacheDecoder.LookupString(1405704695) && r1.Substring(1, 1) == (ColumnDescriptor)CacheDecoder.LookupString(1405738337))
                {
                    h1 = (ColumnDescriptor)CacheDecoder.LookupString(1405738361);
                }
                if (h1 == n0) { continue; }

                LookupNode item0 = new LookupNode { Header = h1 };
                // The placeholder child makes the expander arrow visible; TreeView_Expanded later
                // swaps it for real rows.
                LookupNode itemD = new LookupNode { Header = CacheDecoder.LookupString(1405707029) };
                item0.Items.Insert(item0.Items.Count, itemD);
                item0.FontWeight = FontWeights.Bold;
                Treeview.Items.Add(item0);
                n0 = h1;
                // With a filter, each group is expanded and filled straight away through
                // AppendItems. Because AppendItems matches on the filter text itself, each group
                // receives every matching row rather than only rows starting with its own letter.
                if (cn > 0)
                {
                    item0.IsExpanded = true; // expand when filter is applied
                    AppendItems(item0, Filtr);
                }
            }
            Mouse.OverrideCursor = null;
            return true;
        }

        /// <summary>
        /// Rebuilds a group's children from every m_Obce row whose display-column cell contains
        /// Filtr anywhere, not only at its start. When expanding, Filtr is the group header, so "B"
        /// also matches "Kolín Brod" but not "Praha".
        /// </summary>
        private bool AppendItems(LookupNode item0, ColumnDescriptor Filtr)
        {
            item0.Items.Clear();
            int c2 = m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712636));
            Mouse.OverrideCursor = Cursors.Wait;

            for (int R = 0; R < m_Obce.GetRowCount(); R++)
            {
                ColumnDescriptor r2 = (ColumnDescriptor)m_Obce.GetCell(R, c2);

                if (!r2.Contains(Filtr))
                {
                    continue;
                }

                LookupNode item1 = new LookupNode { Header = r2 };
                item1.FontWeight = FontWeights.Normal;
                // Every leaf gets both handlers, so selecting a leaf fills the details and
                // double-clicking it confirms the choice.
                item1.Selected += Item1_Selected;
                item1.MouseDoubleClick += Item1_MouseDoubleClick;
                // The stored row index is what ties a leaf back to m_Obce in
                // GetRegistrationDialogInfo.
                item1.SetRowIndex(R);
                item0.Items.Add(item1);
            }
            Mouse.OverrideCursor = null;
            return true;
        }

        /// <summary>
        /// Reads the tree's current selection rather than the sender. Any exception is caught and
        /// ignored, which leaves the detail fields as they were.
        /// </summary>
        private void Item1_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                TreeView treeview = ResolveElement(ControlIds.TreeControl) as TreeView;
                LookupNode item0 = treeview.SelectedItem as LookupNode;
                if (item0 == null) { return; }

                LabelSet registrationDialogInfo = GetRegistrationDialogInfo(item0.GetRowIndex());
                if (registrationDialogInfo != null)
                {
                    SetText(ControlIds.DetailField1, registrationDialogInfo.GetTitle());
                    SetText(ControlIds.DetailField2, registrationDialogInfo.GetSubtitle());
                    SetText(ControlIds.DetailField3, registrationDialogInfo.GetPrefix());
                    SetText(ControlIds.DetailField4, registrationDialogInfo.GetCaption());
                    SetText(ControlIds.DetailField5, registrationDialogInfo.GetHeader());
                    SetText(ControlIds.DetailField6, registrationDialogInfo.GetFooter());
                    SetText(ControlIds.DetailField7, registrationDialogInfo.GetSeparator());
                    SetText(ControlIds.DetailField8, registrationDialogInfo.GetSummary());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A double-click closes the page with DialogResult true only when the clicked leaf is
        /// selected and its row was read successfully. Otherwise the page stays open.
        /// </summary>
        private void Item1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            LookupNode si = sender as LookupNode;
            if (si != null)
            {
                if (si.IsSelected)
                    if (GetDataFromRow(si))
                    {
                        DialogResult = true;
                        Close();
                    }
            }
        }

        /// <summary>
        /// Reads six columns of row R, looking each column up by header name, and then calls
        /// ConnectData for the linked values. The result of ConnectData is ignored, so a partly
        /// filled LabelSet is still returned. Any exception is logged and gives null.
        /// </summary>
        private LabelSet GetRegistrationDialogInfo(int R)
        {
            try
            {
                LabelSet returnValue = new LabelSet();

                returnValue.SetTitle(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712636))));
                returnValue.SetHeader(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712517))));
                returnValue.SetFooter(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405738354))));
                returnValue.SetNote(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405738310))));
                returnValue.SetSuffix(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712844))));
                returnValue.SetSummary(m_Obce.GetCell(R, m_Obce.IndexOfHeader(CacheDecoder.LookupString(1405712704))));

                ConnectData(returnValue);
                return returnValue;
            }
            catch (Exception e)
            {
                Logger.Log(CacheDecoder.LookupString(1405738325), e, Logger.LogOptions.None);
                return null;
            }
        }

        /// <summary>
        /// Získá řádek s daty z registru a předá mu do formuláře
        /// </summary>
        private bool GetDataFromRow(LookupNode treeViewItem)
        {
            // A null item returns false before SetRecord is called, so the previously stored
            // record stays.
            if (treeViewItem == null)
            {
                return false;
            }

            try
            {
                LabelSet registrationDialogInfo = GetRegistrationDialogInfo(treeViewItem.GetRowIndex());
                if (registrationDialogInfo != null)
                {
                    SetRecord(registrationDialogInfo);
                    return true;
                }

                // Resetting to an empty LabelSet keeps GetRecord from returning the previous
                // choice after a failed read.
                SetRecord(new LabelSet());
                return false;
            }
            catch (Exception e)
            {
                Logger.Log(CacheDecoder.LookupString(1405738325), e, Logger.LogOptions.None);
                return false;
            }
        }

        #endregion registr

        private void ShowItemDialog(string path)
        {
            ItemDialog dialog = new ItemDialog(path);
            dialog.ShowDialog();
        }

        /// <summary>
        /// Always reports success. With no leaf selected the stored record is unchanged; when the
        /// read fails it is an empty LabelSet.
        /// </summary>
        internal override bool ExecuteSelect(BuildNode row)
        {
            TreeView Treeview = ResolveElement(ControlIds.TreeControl) as TreeView;

            LookupNode item0 = Treeview.SelectedItem as LookupNode;
            GetDataFromRow(item0);
            return true;
        }

        internal override void HandleKeyAction(BuildNode row)
        {
            if (row.GetKey() == EventKind.Click && row.GetSource() == ControlIds.DetailButton)
            {
                // Uses the text shown in DetailField7, which Item1_Selected fills from the
                // separator value. A blank field opens no dialog.
                string path = GetText(ControlIds.DetailField7, ValueFormatter.ParseOptions.All, null);
                if (!string.IsNullOrWhiteSpace(path))
                {
                    ShowItemDialog(path);
                }
            }
        }

        internal override ResultCode GetResultKind(BuildNode row)
        {
            return ResultCode.Default;
        }

        /// <summary>
        /// Stops and disposes the debounce timer and clears the field, so a later keystroke starts
        /// afresh and no Elapsed rebuild follows the release.
        /// </summary>
        public override bool ReleaseTimer(BuildNode row)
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
        /// Binds names to controls through a group plus a control name. Edit1 appears in both
        /// groups, and the group is what separates the search box from the first detail field.
        /// </summary>
        internal sealed class ControlIds : KeyHolderBase
        {
            internal static readonly ControlGroup SearchGroup = new ControlGroup(0);
            internal static readonly ControlGroup DetailGroup = new ControlGroup(1);
            internal static readonly ControlBinding SearchField = new ControlBinding(SearchGroup, ControlNames.Edit1);
            internal static readonly ControlBinding TreeControl = new ControlBinding(SearchGroup, ControlNames.Control1);
            internal static readonly ControlBinding DetailField1 = new ControlBinding(DetailGroup, ControlNames.Edit1);
            internal static readonly ControlBinding DetailField2 = new ControlBinding(DetailGroup, ControlNames.Edit2);
            internal static readonly ControlBinding DetailField3 = new ControlBinding(DetailGroup, ControlNames.Edit3);
            internal static readonly ControlBinding DetailField4 = new ControlBinding(DetailGroup, ControlNames.Edit4);
            internal static readonly ControlBinding DetailField5 = new ControlBinding(DetailGroup, ControlNames.Edit5);
            internal static readonly ControlBinding DetailField6 = new ControlBinding(DetailGroup, ControlNames.Edit6);
            internal static readonly ControlBinding DetailField7 = new ControlBinding(DetailGroup, ControlNames.Edit7);
            internal static readonly ControlBinding DetailField8 = new ControlBinding(DetailGroup, ControlNames.Edit8);
            internal static readonly ControlBinding DetailButton = new ControlBinding(DetailGroup, ControlNames.Button1);
        }
    }
}
