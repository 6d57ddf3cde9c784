/*
 * Shows a newest-first list of ready report items from ItemRegistry in a grid, with the selected
 * item's text in an editor, and lets the user remove, copy, open or clear them. The grid is filled
 * only by RefreshItems, which clears it and rebuilds it from the registry. It is called at
 * construction, on list and report change events arriving through Dispatcher.Invoke, and after
 * each remove, open and clear action. The toolbar and list actions act on the entries whose
 * AllVisible flag is set when AnyEnabled reports any, and otherwise on the single selected row.
 * The setting toggle's checked state is stored in AppState and decides whether a close request is
 * accepted.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;

namespace App.Views
{

    public sealed partial class ReportManagerPage : PageBase, IKeyProvider
    {
        /// <summary>
        /// Grid view over _entries; its rows are ReportEntry objects, and code here reads them back
        /// through the indexer with `as ReportEntry`.
        /// </summary>
        private ItemCollectionView _gridView;

        /// <summary>
        /// Both keys are looked up once per page instance and returned as they are by GetTitleKey
        /// and GetDescriptionKey.
        /// </summary>
        private readonly string _titleKey = CacheDecoder.LookupString(1405723975);
        private readonly string _descriptionKey = CacheDecoder.LookupString(1405723822);

        /// <summary>
        /// Item source handed to _gridView.SetItems in the constructor; rows are added to it with
        /// InsertEntry(entry, -1) inside RefreshItems.
        /// </summary>
        private EntryCollection _entries = new EntryCollection();

        /// <summary>
        /// Static, so every page instance returns this same toolbar set from GetToolbarItems.
        /// </summary>
        private static readonly BindingSet ToolbarItems = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Commands.SettingToggle, ResourceStrings6.ToggleLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(Commands.RemoveButton, ResourceStrings6.RemoveLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(Commands.OkButton, ResourceStrings6.OkLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(Commands.OpenButton, ResourceStrings6.OpenLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(Commands.CopyButton, ResourceStrings6.CopyLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(Commands.ClearButton, ResourceStrings6.ClearLabel(), ToolTipHelper.BindingMode.Default)
        });

        /// <summary>
        /// Binding for the editor control; the constructor resolves it to hand the element to
        /// TextEditorHost.
        /// </summary>
        private static readonly ControlBinding EditorBinding = new ControlBinding(Commands.EditorGroup, ControlIds.Edit);

        public ReportManagerPage()
        {
            InitializeComponent();

            _gridView = new ItemCollectionView();
            _gridView.SetDescriptor((ColumnDescriptor)Strings.DefaultColumnStyle());
            _gridView.SetMultiSelect(false);

            // Column order matters: the check box column comes first, then Custom1 and Custom2,
            // which ReportEntry.ReadValue maps to the time text and the title. Index 2 below is
            // therefore the title column, which is set to fill.
            _gridView.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.None));
            _gridView.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.None));
            _gridView.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.None));
            _gridView.GetColumns()[2].SetMode(GridColumn.BindingMode.Fill);

            _gridView.SetItems(_entries);

            AttachView(Commands.ListGroup, _gridView);

            // Fills the grid before the change events are subscribed, so the list is populated
            // even if no event ever arrives.
            RefreshItems((DocumentHandle)null);

            EventBus.Subscribe(NotificationKind.ReportListChanged, this, null, new EventHandler<ChangeArgs>(Ad_ReportListChanged), 500);
            EventBus.Subscribe(NotificationKind.ReportChanged, this, null, new EventHandler<ChangeArgs>(Ad_ReportChanged), 500);

            // Called once directly further down so the editor starts with the user's configured
            // font, not only after a later FontsChanged event.
            EventBus.Subscribe(NotificationKind.FontsChanged, this, null, new EventHandler<ChangeArgs>(FontChanged), 0);

            // Copies the stored flag into the toggle; OnSettingToggled writes it back on each
            // change.
            SetChecked(Commands.SettingToggle, AppState.GetFlagD());

            new TextEditorHost(this, ResolveElement(EditorBinding), MessageTypes.Severity.Critical);

            FontChanged(null, null);

            Select_Latest();
        }

        /// <summary>
        /// this() runs first and fills the grid, so SelectItem can find the matching row; if none
        /// matches, the selection made by the base constructor stays.
        /// </summary>
        public ReportManagerPage(DocumentHandle report) : this()
        {
            SelectItem(report);
        }

        public ReportManagerPage(TextElement struc) : this()
        {
            SelectItem(struc);
        }

        public override string GetTitleKey()
        {
            return _titleKey;
        }

        public override string GetDescriptionKey()
        {
            return _descriptionKey;
        }

        public override BindingSet GetToolbarItems()
        {
            return ToolbarItems;
        }

        /// <summary>
        /// Reads both family and size of the editor font from user settings on each call; it also
        /// serves as the FontsChanged handler, which is why sender and args are unused.
        /// </summary>
        private void FontChanged(object sender, ChangeArgs e)
        {
            Editor.FontFamily = AppHost.GetUserSettings().GetFonts().EditorFont.GetFontFamily();
            Editor.FontSize = (double)AppHost.GetUserSettings().GetFonts().EditorFont.GetFontSize();
        }

        /// <summary>
        /// Invoke runs synchronously on the view's UI thread; UiAction takes a ChangeInfo, so this
        /// binds to the RefreshItems(ChangeInfo) overload, and the null argument ends up as
        /// RefreshItems(null).
        /// </summary>
        private void Ad_ReportListChanged(object sender, ChangeArgs e)
        {
            ReportView.Dispatcher.Invoke(new UiAction(RefreshItems), new object[] { null });
        }

        /// <summary>
        /// The sender is wrapped in a ChangeInfo so the UI-thread lambda can inspect it. Senders
        /// that are not a PointRecorder are ignored, and a PointRecorder's status becomes the item
        /// to reselect before the editor is reloaded.
        /// </summary>
        private void Ad_ReportChanged(object sender, ChangeArgs e)
        {
            ChangeInfo u = new ChangeInfo(NotificationKind.ReportChanged);
            u.SetSender(sender);

            ReportView.Dispatcher.Invoke(new UiAction((args) =>
            {
                if (args == null) return;

                if (args.GetSender() is PointRecorder)
                {
                    DocumentHandle cls_report = (args.GetSender() as PointRecorder).GetStatus();

                    RefreshItems(cls_report);
                    Ad_Document_Reload();
                }
            }), new object[] { u });
        }

        /// <summary>
        /// A null item leaves the editor text unchanged, so the previous text stays visible.
        /// </summary>
        private void Show_Item_Text(IRecordItem l)
        {
            if (l != null)
                ServiceHolder2.GetDefaultService().SetText(Editor, l.GetText());
        }

        /// <summary>
        /// Compares each row's source with == and selects the first match. It shows that row's own
        /// report, not a registry lookup, and does nothing when no row matches.
        /// </summary>
        private void SelectItem(IStatusSource l)
        {
            for (int i = 0; i < _gridView.GetItemCount(); i++)
            {
                if ((_gridView[i] as ReportEntry).GetSource() == l)
                {
                    ReportView.SetSelectedIndex(i);

                    IRecordItem x = (_gridView[i] as ReportEntry).GetReport();
                    Show_Item_Text(x);
                    return;
                }
            }
        }

        /// <summary>
        /// Same linear search but keyed by item id; the text shown comes from
        /// ItemRegistry.FindByOwner rather than the row itself.
        /// </summary>
        public void SelectItem(DocumentHandle l)
        {
            for (int i = 0; i < _gridView.GetItemCount(); i++)
            {
                if ((_gridView[i] as ReportEntry).GetItemId() == l)
                {
                    ReportView.SetSelectedIndex(i);

                    IRecordItem x = ItemRegistry.FindByOwner(l);
                    Show_Item_Text(x);
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the latest valid registry item if there is one, and otherwise leaves the
        /// selection as it is.
        /// </summary>
        private void Select_Latest()
        {
            IRecordItem run = ItemRegistry.FindLatestValid();

            if (run != null)
                SelectItem(run.GetStatus());
        }

        [Marker(2)]
        public void RefreshItems(DocumentHandle reportclass)
        {
            // The selection is captured before clearing, because the entries it points to are
            // discarded by ClearEntries.
            ReportEntry report_current = ReportView.GetGrid().GetSelectedItem() as ReportEntry;
            _gridView.GetItems().ClearEntries();

            // Only items reporting IsReady are listed, sorted by date descending, so row 0 is the
            // newest. Each row copies name, formatted date and status at this moment; later
            // changes need another refresh.
            foreach (IRecordItem i in ItemRegistry.GetItems().OrderByDescending(x => x.GetDate()).Where(x => x.IsReady()))
            {
                ReportEntry j = new ReportEntry();
                j.SetReport(i);
                j.SetTitleText(i.GetName());
                j.SetTimeText(i.GetDate().ToString(CacheDecoder.LookupString(1405723830)));
                j.SetItemId(i.GetStatus());
                _gridView.GetItems().InsertEntry(j, -1);
            }

            _gridView.SetFlagsAndIndex(-3);

            // Reselection priority: the id passed in, then the previously selected row's id, then
            // the latest valid registry item. E.g. RefreshItems(null) with row "B" selected
            // reselects B by its id if B is still ready.
            if (reportclass == null && report_current != null)
                reportclass = report_current.GetItemId();

            if (reportclass == null)
            {
                IRecordItem run = ItemRegistry.FindLatestValid();

                if (run != null)
                    reportclass = run.GetStatus();
            }

            if (reportclass != null)
                SelectItem(reportclass);
        }

        private void Ad_Document_Reload()
        {
            ServiceHolder2.GetDefaultService().ReloadEditor(Editor);
        }

        private void RefreshItems(ChangeInfo l)
        {
            RefreshItems((DocumentHandle)null);
        }

        /// <summary>
        /// The four item buttons are enabled first and then disabled with a hint when nothing is
        /// checked or selected. The Ok button is also collapsed when the host has no active
        /// document, whatever the selection.
        /// </summary>
        private void Update_Buttons()
        {
            bool selected = false;

            if (_gridView.GetItems().AnyEnabled())
                selected = true;
            else if (GetSelectedValue(Commands.ReportList) is ReportEntry)
                selected = true;

            EnableControl(Commands.RemoveButton);
            EnableControl(Commands.OkButton);
            EnableControl(Commands.OpenButton);
            EnableControl(Commands.CopyButton);

            if (!selected)
            {
                DisableControl(Commands.RemoveButton, Strings.NoSelectionHint());
                DisableControl(Commands.OkButton, Strings.NoSelectionHint());
                DisableControl(Commands.OpenButton, Strings.NoSelectionHint());
                DisableControl(Commands.CopyButton, Strings.NoSelectionHint());
            }

            if (!AppHost.HasActiveDocument())
                SetVisibility(Commands.OkButton, Visibility.Collapsed);
        }

        /// <summary>
        /// ToList takes a snapshot of the flagged entries so the loop doesn't enumerate the live
        /// entry list while registry removals run. A row whose report is null passes a null owner
        /// through `?.`.
        /// </summary>
        private void Remove_Reports()
        {
            if (_gridView.GetItems().AnyEnabled())
            {
                foreach (PointRecord5 i in _gridView.GetItems().GetEntries().Where(x => x.AllVisible).ToList())
                    ItemRegistry.RemoveByOwner((i as ReportEntry).GetReport()?.GetStatus());
            }
            else
            {
                // With nothing flagged, only the selected row's id is removed; without a selection
                // nothing is removed, but the list is still refreshed.
                ReportEntry k = GetSelectedValue(Commands.ReportList) as ReportEntry;

                if (k != null)
                    ItemRegistry.RemoveByOwner(k.GetItemId());
            }

            RefreshItems((DocumentHandle)null);
        }

        private void Copy_To_Clipboard()
        {
            ClipboardHelper.CopyText(Doc_String());
        }

        private void Open_Selected()
        {
            Open_Reports(ChangeArgs2.NewWindow);
            RefreshItems((DocumentHandle)null);
        }

        /// <summary>
        /// Clears the whole registry, not just the listed ready items, then blanks the editor and
        /// rebuilds the now empty grid.
        /// </summary>
        private void Clear_Reports()
        {
            ItemRegistry.GetItems().Clear();
            ServiceHolder2.GetDefaultService().SetText(Editor, string.Empty);
            RefreshItems((DocumentHandle)null);
        }

        /// <summary>
        /// Joins the text of the flagged rows, or else of the selected row, appending the looked-up
        /// separator after each one, so the result also ends with it. It returns an empty string
        /// when nothing applies.
        /// </summary>
        private String Doc_String()
        {
            StringBuilder o = new StringBuilder();

            if (_gridView.GetItems().AnyEnabled())
            {
                foreach (PointRecord5 i in _gridView.GetItems().GetEntries().Where(x => x.AllVisible).ToList())
                {
                    ReportEntry k = i as ReportEntry;

                    if (k != null)
                    {
                        o.Append(k.GetReport()?.GetText());
                        o.Append(CacheDecoder.LookupString(1405699715));
                    }
                }
            }
            else
            {
                ReportEntry k = GetSelectedValue(Commands.ReportList) as ReportEntry;

                if (k != null)
                {
                    o.Append(k.GetReport()?.GetText());
                    o.Append(CacheDecoder.LookupString(1405699715));
                }
            }

            return o.ToString();
        }

        /// <summary>
        /// The buttons are recomputed on every state update and again on list selection changes in
        /// OnCommandExecuted.
        /// </summary>
        internal override void OnUpdateState(BuildNode l)
        {
            Update_Buttons();
        }

        public override void NotifyManagerWindowChanged(BuildNode l)
        {
            EventBus.Raise(NotificationKind.ReportManagerWindowChanged, null);
        }

        /// <summary>
        /// Selection changes and double-clicks on the report list refresh the buttons and show the
        /// chosen report's text. Clicks go to the button handlers, and each returns at once after
        /// its action.
        /// </summary>
        internal override void OnCommandExecuted(BuildNode l)
        {
            if (l.GetKey() == EventKind.SelectionChanged || l.GetKey() == EventKind.DoubleClick)
            {
                if (l.GetSource() == Commands.ReportList)
                {
                    Update_Buttons();

                    ReportEntry k = GetSelectedValue(Commands.ReportList) as ReportEntry;

                    if (k != null)
                        Show_Item_Text(k.GetReport());
                }
            }

            if (l.GetKey() == EventKind.Click)
            {
                if (l.GetSource() == Commands.RemoveButton)
                {
                    Remove_Reports();
                    return;
                }

                if (l.GetSource() == Commands.CopyButton)
                {
                    Copy_To_Clipboard();
                    return;
                }

                if (l.GetSource() == Commands.OpenButton)
                {
                    Open_Selected();
                    return;
                }

                if (l.GetSource() == Commands.ClearButton)
                    Clear_Reports();
            }
        }

        /// <summary>
        /// Returning true reports the toggle as handled after its checked state is stored in
        /// AppState.
        /// </summary>
        internal override bool OnSettingToggled(BuildNode l)
        {
            AppState.SetFlagD(IsChecked(Commands.SettingToggle));
            return true;
        }

        /// <summary>
        /// For flagged rows each report is opened unchanged. For a single selection, non-blank
        /// editor text is first stored as that report's label, so edits made in the editor travel
        /// with the opened report.
        /// </summary>
        private void Open_Reports(ChangeArgs2 choice)
        {
            if (_gridView.GetItems().AnyEnabled())
            {
                foreach (PointRecord5 i in _gridView.GetItems().GetEntries().Where(x => x.AllVisible))
                    ReportManager.OpenReport((i as ReportEntry).GetReport(), choice);
            }
            else
            {
                // A negative index means nothing is selected, in which case nothing is opened.
                int id = GetSelectedIndex(Commands.ReportList);

                if (id >= 0)
                {
                    ReportEntry k = _gridView[id] as ReportEntry;

                    string i = ServiceHolder2.GetDefaultService().GetText(Editor);

                    if (!String.IsNullOrWhiteSpace(i))
                        k.GetReport().SetLabel(i);

                    ReportManager.OpenReport(k.GetReport(), choice);
                }
            }
        }

        /// <summary>
        /// Opens the flagged or selected reports with the default choice on every close request.
        /// The stored toggle flag then decides the result: Yes if set, otherwise the list is
        /// refreshed and Cancel is returned.
        /// </summary>
        internal override ResultCode OnCloseRequested(BuildNode l)
        {
            Open_Reports(ChangeArgs2.Default);

            if (AppState.GetFlagD())
                return ResultCode.Yes;

            RefreshItems((DocumentHandle)null);
            return ResultCode.Cancel;
        }

        /// <summary>
        /// Bindings pairing a control group with a control id; the page, its toolbar set and its
        /// event handlers identify controls by these.
        /// </summary>
        internal sealed class Commands : KeyHolderBase
        {
            public Commands()
            {
            }

            internal static readonly ControlGroup ListGroup = new ControlGroup(0);
            internal static readonly ControlGroup ButtonGroup = new ControlGroup(2);
            internal static readonly ControlGroup EditorGroup = new ControlGroup(3);

            internal static readonly ControlBinding ReportList = new ControlBinding(ListGroup, ControlIds.PointList);
            internal static readonly ControlBinding SettingToggle = new ControlBinding(ButtonGroup, ControlIds.Button1);
            internal static readonly ControlBinding RemoveButton = new ControlBinding(ButtonGroup, ControlIds.BtnRemove);
            internal static readonly ControlBinding OkButton = new ControlBinding(ButtonGroup, ControlIds.BtnOk);
            internal static readonly ControlBinding OpenButton = new ControlBinding(ButtonGroup, ControlIds.Button2);
            internal static readonly ControlBinding CopyButton = new ControlBinding(ButtonGroup, ControlIds.Button3);
            internal static readonly ControlBinding ClearButton = new ControlBinding(ButtonGroup, ControlIds.Button4);
        }

        /// <summary>
        /// Nested type named like the global base class, so inside the page `EntryCollection` means
        /// this subclass.
        /// </summary>
        private sealed class EntryCollection : global::EntryCollection
        {
            public EntryCollection()
            {
            }

            /// <summary>
            /// The `as` cast gives null for an entry that is not a ReportEntry.
            /// </summary>
            public ReportEntry GetEntryAt(int l)
            {
                return GetEntries()[l] as ReportEntry;
            }
        }

        private sealed class ReportEntry : PointRecord5
        {
            private string _time;
            private string _title;
            private DocumentHandle _itemId;
            private TextElement _source;
            private IRecordItem _report;

            /// <summary>
            /// New rows start with AllVisible false, so the AllVisible filters in remove, copy and
            /// open skip them until the flag is set.
            /// </summary>
            public ReportEntry()
            {
                AllVisible = false;
            }

            public string GetTimeText()
            {
                return _time;
            }

            public void SetTimeText(string l)
            {
                _time = l;
            }

            public string GetTitleText()
            {
                return _title;
            }

            public void SetTitleText(string l)
            {
                _title = l;
            }

            public DocumentHandle GetItemId()
            {
                return _itemId;
            }

            public void SetItemId(DocumentHandle l)
            {
                _itemId = l;
            }

            public TextElement GetSource()
            {
                return _source;
            }

            public void SetSource(TextElement l)
            {
                _source = l;
            }

            public IRecordItem GetReport()
            {
                return _report;
            }

            public void SetReport(IRecordItem l)
            {
                _report = l;
            }

            /// <summary>
            /// Supplies the time and title for the Custom1 and Custom2 columns; every other column
            /// kind, including the check box column, is read by the base class.
            /// </summary>
            public override object ReadValue(ColumnKind choice)
            {
                switch (choice)
                {
                    case ColumnKind.Custom1:
                        return GetTimeText();

                    case ColumnKind.Custom2:
                        return GetTitleText();

                    default: return base.ReadValue(choice);
                }
            }
        }

        /// <summary>
        /// Signature fits both RefreshItems(ChangeInfo) and the lambda in Ad_ReportChanged, so
        /// either can be passed to Dispatcher.Invoke with a one-element argument array.
        /// </summary>
        public delegate void UiAction(ChangeInfo info);
    }
}
