/*
 * Builds the toolbar view that mirrors the shared user settings reached through
 * AppHost.GetUserSettings(): working directory, cadastre number prefix, point precision, scale
 * reduction, report check boxes, display level and a point search box. The constructor wires the
 * control events after InitializeComponent. The handlers parse input, write it into the settings
 * and history, raise notifications on EventBus and mark changes through SettingsManager's change
 * tracker. In the other direction, RefreshAll pulls every value back into the controls; it runs
 * when ConfigurationChanged or ReductionsChanged arrives from another sender, or when Reload asks
 * for a full refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;
using Zalsatra.Core.Settings;

namespace App.Views
{
    // Toolbar with the working directory, the cadastre number prefix, the
    // point precision, the scale reduction, the point search, the report
    // options and the display level.
    public sealed partial class ReductionToolbar : ViewBase, IDataViewHost, IFilterHost
    {
        /// <summary>
        /// A clone of the default formatter, used for parsing and showing prefixes in this
        /// instance; history entries are formatted with GeometryFactory.GetFormatter() instead.
        /// </summary>
        private readonly ValueFormatter _nPrefixConverter = GeometryFactory.GetDefaultFormatter().Clone();
        /// <summary>
        /// Static, so the last search hit is shared by every toolbar instance; it is reset to
        /// invalid whenever the search text changes.
        /// </summary>
        private static StorageIndex _lastChartOutputIndex;
        /// <summary>
        /// Display-level selector found in group 105 by the constructor and filled there with three
        /// LevelItem entries.
        /// </summary>
        private readonly Selector _levelSelector;

        /// <summary>
        /// Twelve descriptors, each pairing an ElementStates binding with a resource text; shared
        /// by all instances and applied to each new toolbar in the constructor.
        /// </summary>
        private static readonly BindingSet StateBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ElementStates.Group100Button1, ResourceStrings6.ResourceText13(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group100Hotspot, ResourceStrings6.ResourceText14(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group100Button2, ResourceStrings6.ResourceText15(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group102Block1, ResourceStrings6.ResourceText18(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group101Hotspot, ResourceStrings6.ResourceText19(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group101Button1, ResourceStrings6.ResourceText20(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group103Block1, ResourceStrings6.ResourceText22(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group103Button1, ResourceStrings6.ResourceText23(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group104Block1, ResourceStrings6.ResourceText16(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group106Button1, ResourceStrings6.ResourceText12(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group106Button2, ResourceStrings6.ResourceText21(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementStates.Group105Block1, ResourceStrings6.ResourceText11(), ToolTipHelper.BindingMode.Default)
        });

        public ReductionToolbar()
        {
            // Must run first, because every handler wired below reads the named controls it
            // creates.
            InitializeComponent();
            GetStateBindings()?.Apply(this);
            FillPrecisionItems();
            // Cadastre number prefix
            KPrefNumber_ComboBox.Items.Add(string.Empty);
            KPrefNumber_ComboBox.DropDownOpened += OnCadastreDropDownOpened;
            // After a pick from the list, the chosen text is normalized, shown in canonical form
            // and its number part selected.
            KPrefNumber_ComboBox.DropDownClosed += (l, m) =>
            {
                string text = NormalizeCadastreNo(KPrefNumber_ComboBox.Text);
                ApplyCadastreText(text, true);
            };
            KPrefNumber_ComboBox.PreviewLostKeyboardFocus += OnCadastrePreviewFocusLost;
            // Invalid text marks the event handled and stops here. Valid text is shown in
            // canonical form and written to the settings only when it differs from the stored
            // prefix, so leaving the box without a change raises nothing.
            KPrefNumber_ComboBox.LostKeyboardFocus += (l, m) =>
            {
                string text = NormalizeCadastreNo(KPrefNumber_ComboBox.Text);
                GNumPrefix value;
                if (!_nPrefixConverter.TryParsePrefix2(text, out value, ValueFormatter.ParseOptions.ValidateNumber))
                {
                    m.Handled = true;
                    return;
                }
                SetCadastreNumber(value);
                if (!GNumPrefix.AreEqual(AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix(), value))
                {
                    AppHost.GetUserSettings().GetPointSettings().SetNumberPrefix(value);
                    AppHost.GetUserSettings().GetHistory().GetPrefixItems().AddRecent(GeometryFactory.GetFormatter().Format(value));
                    EventBus.Raise(NotificationKind.ReductionsChanged, this);
                    // The change tracker is told only in the Project run state; in other states
                    // the new prefix is still kept in the settings and the history.
                    if (AppHost.GetRunState() == AppHost.ApplicationMode.Project)
                    {
                        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPointSettings(), null);
                    }
                }
            };
            KPrefNumber_ComboBox.GotKeyboardFocus += OnCadastreFocused;
            // The reduction combo box is filled with the stored reductions
            // whenever its drop-down opens.
            MainReduction_ComboBox.DropDownOpened += (l, m) =>
            {
                // The current text is pushed into history before the list is read, so a just-typed
                // reduction appears in the drop-down; the text is saved and restored around the
                // rebuild.
                AppHost.GetUserSettings().GetHistory().GetScaleItems().AddRecent(MainReduction_ComboBox.Text);
                string tmp = MainReduction_ComboBox.Text;
                MainReduction_ComboBox.Items.Clear();
                List<string> mreductions = AppHost.GetUserSettings().GetHistory().GetScaleItems().ToList();
                if (mreductions != null)
                {
                    foreach (string s in mreductions)
                    {
                        MainReduction_ComboBox.Items.Add(s);
                    }
                }
                MainReduction_ComboBox.Text = tmp;
            };

            MainReduction_ComboBox.PreviewLostKeyboardFocus += OnLayerPreviewFocusLost;
            MainReduction_ComboBox.LostKeyboardFocus += OnLayerFocusLost;
            // Initial fill from the same history; later fills happen each time the drop-down
            // opens.
            FillComboBox(MainReduction_ComboBox, AppHost.GetUserSettings().GetHistory().GetScaleItems());

            // Point precision
            PrecisionBox.DropDownClosed += OnPrecisionChanged;
            // Point search
            MyTextBox.TextChanged += MyTextBoxOnTextChanged;
            MyTextBox.PreviewKeyDown += (l, m) =>
            {
                // Escape and Enter hand focus back to the data source view, and Down and Up search
                // for the next or previous match; Handled keeps the text box from also processing
                // these keys.
                if (m.Key == Key.Escape || m.Key == Key.Enter)
                {
                    m.Handled = true;
                    DocumentManager.GetHost().Activate(AppHost.GetDataSourceHost() as global::DataSourceView);
                    return;
                }
                if (m.Key == Key.Down)
                {
                    m.Handled = true;
                    CreateLastPoint(GDataSource.SearchDirection.Forward);
                    return;
                }
                if (m.Key == Key.Up)
                {
                    m.Handled = true;
                    CreateLastPoint(GDataSource.SearchDirection.Backward);
                }
            };
            // Display level
            _levelSelector = ElementFinder.FindElementByGroup(this, ElementStates.Group105, ElementRole.Control1) as Selector;
            DataBinder binder = ServiceHolder2.GetDefaultService();
            binder.Clear(_levelSelector);

            void AddLevel(string caption, int level)
            {
                LevelItem item = new LevelItem();
                item.SetCaption(caption);
                item.SetLevel(level);
                binder.Compare(_levelSelector, item);
            }

            // Levels 0, -2 and -3 are added in this order, so index 0 below selects level 0.
            AddLevel(ResourceStrings9.ResourceText04(), 0);
            AddLevel(ResourceStrings9.ResourceText02(), -2);
            AddLevel(ResourceStrings9.ResourceText03(), -3);
            _levelSelector.SelectedIndex = 0;

            // Both notifications go to OnSettingsChanged; Unsubscribe removes this toolbar from
            // EventBus again.
            EventBus.Subscribe(NotificationKind.ConfigurationChanged, this, null, new EventHandler<ChangeArgs>(OnSettingsChanged), 0);
            EventBus.Subscribe(NotificationKind.ReductionsChanged, this, null, new EventHandler<ChangeArgs>(OnSettingsChanged), 0);
        }

        public bool ApplyLabels()
        {
            // Sets the search text and a fixed reduction, then refreshes so the controls show them
            // before the tray and toolbar labels are set; the result is always true.
            MyTextBox.Text = CacheDecoder.LookupString(1405975565);
            AppHost.GetUserSettings().GetReductionSettings().SetReduction(0.999901628505, CacheDecoder.LookupString(1405975559));
            RefreshAll();
            AppHelpers.PumpDispatcher(this);
            DisplayProvider.SetLabel(MainTray, CacheDecoder.LookupString(1405975570));
            DisplayProvider.SetLabel(PathToolBar, CacheDecoder.LookupString(1405975679));
            DisplayProvider.SetLabel(PrefixToolBar, CacheDecoder.LookupString(1405975642));
            DisplayProvider.SetLabel(LayerToolBar, CacheDecoder.LookupString(1405961146));
            DisplayProvider.SetLabel(ReportToolBar, CacheDecoder.LookupString(1405961117));
            DisplayProvider.SetLabel(SearchToolBar, CacheDecoder.LookupString(1405961184));
            DisplayProvider.SetLabel(ViewToolBar, CacheDecoder.LookupString(1405961162));
            return true;
        }

        public BindingSet GetStateBindings()
        {
            return StateBindings;
        }

        public void UpdateView(GDataSource.RefreshMode mode)
        {
            // Only the Items mode has an effect, rebuilding the working directory list; every
            // other mode is just logged.
            if (mode == GDataSource.RefreshMode.Items)
            {
                RefreshPathItems();
                return;
            }
            Logger.LogObject(this);
        }

        /// <summary>
        /// Takes up the settings again: Full (after the settings file changed) pulls every value
        /// from the settings, the other modes go as UpdateView.
        /// </summary>
        public void Reload(GDataSource.RefreshMode mode)
        {
            if (mode == GDataSource.RefreshMode.Full)
            {
                RefreshAll();
                return;
            }
            UpdateView(mode);
        }

        public void RemoveFilterChangedHandler(GDataSource.RefreshMode mode)
        {
            // Only the Focus mode moves keyboard focus to the search box; other modes are logged.
            if (mode == GDataSource.RefreshMode.Focus)
            {
                MyTextBox.Focus();
                return;
            }
            Logger.LogObject(this);
        }

        public void Unsubscribe()
        {
            EventBus.Unsubscribe(this);
        }

        // Pulls the current values from the shared settings and assigns them
        // to the UI.
        public void RefreshAll()
        {
            RefreshPathItems();
            // ApplyCadastreNumber also writes the prefix back to the settings and the prefix
            // history. It raises no event, so this refresh does not lead back into
            // OnSettingsChanged.
            ApplyCadastreNumber(AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix());
            string reduction = AppHost.GetUserSettings().GetReductionSettings().ReductionText;
            MainReduction_ComboBox.Text = reduction;
            AppHost.GetUserSettings().GetHistory().GetScaleItems().AddRecent(reduction);
            // The precision is selected by its ToString text, which has to match one of the items
            // added by FillPrecisionItems.
            GPntPrec precision = AppHost.GetUserSettings().GetPointSettings().DefaultPrecision;
            PrecisionBox.SelectedItem = precision.ToString();
            // Note the mapping: the totals box shows IgnoreNonMeasuredPointsInChartOutput inverted,
            // matching how Block23_Setter writes it back.
            ShowTotalsCheck.IsChecked = !AppHost.GetUserSettings().GetReportSettings().IgnoreNonMeasuredPointsInChartOutput;
            // Unlike the totals box, this box shows its setting directly.
            ShowDetailsCheck.IsChecked = AppHost.GetUserSettings().GetReportSettings().IgnoreCadastrePointNumbers;
        }

        // Listener for changes of the global settings and the reductions.
        public void OnSettingsChanged(object sender, ChangeArgs e)
        {
            // Notifications this toolbar raised itself are skipped, since its controls already
            // hold those values; either kind from another sender leads to a full RefreshAll.
            if (sender == this)
            {
                return;
            }
            if (e.GetSource() == NotificationKind.ReductionsChanged)
            {
                RefreshAll();
            }
            if (e.GetSource() == NotificationKind.ConfigurationChanged)
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Clears the box and hands each history entry, in history order, to the default data
        /// binder; the constructor uses it for the initial reduction list.
        /// </summary>
        public static void FillComboBox(ComboBox comboBox, RecentItems<string> history)
        {
            comboBox.Items.Clear();
            if (history.ToList() != null)
            {
                foreach (string item in history.ToList())
                {
                    ServiceHolder2.GetDefaultService().Compare(comboBox, item);
                }
            }
        }

        // Adds every working directory to the selection.
        public void RefreshPathItems()
        {
            // The handler is detached while rebuilding, so clearing and setting SelectedIndex do
            // not call ChangeSettingsPath; it is attached again at the end.
            PathComboBox.SelectionChanged -= OnPathSelectionChanged;
            PathComboBox.Items.Clear();
            for (int i = 0; i < SettingsManager.GetCachedItems().Count; i++)
            {
                ProjectEntry tmp = SettingsManager.GetCachedItems()[i];
                PathComboBox.Items.Add(tmp.GetDisplayName());
                // The entry whose path equals the current settings path is selected; if none
                // matches, the list stays without a selection.
                if (tmp.GetPath() == SettingsManager.GetSettingsPath())
                {
                    PathComboBox.SelectedIndex = i;
                }
            }
            PathComboBox.SelectionChanged += OnPathSelectionChanged;
        }

        public void OnPathSelectionChanged(object sender, EventArgs e)
        {
            // The index is passed straight on, which works because RefreshPathItems adds the items
            // in the order of GetCachedItems.
            SettingsManager.ChangeSettingsPath(PathComboBox.SelectedIndex);
        }

        private StorageIndex FindFrom(GDataSource source, string text, StorageIndex start, GDataSource.SearchDirection direction)
        {
            // The search starts one step past start in the given direction, Next() forward or
            // Previous() backward, so the last hit is not found again.
            StorageIndex index = start;
            if (direction == GDataSource.SearchDirection.Forward)
            {
                index = index.Next();
            }
            else
            {
                index = index.Previous();
            }
            return source.FindByName(source, text, index, direction);
        }

        // Looks up the point whose name matches the search text, starting
        // next to the point found last.
        private void CreateLastPoint(GDataSource.SearchDirection direction)
        {
            string tmp = MyTextBox.Text;
            IDataSourceAccessor accessor = AppHost.GetDataSourceHost();
            // Without a data source host nothing happens.
            if (accessor != null)
            {
                StorageIndex found = FindFrom(accessor.GetDataSource(), tmp, _lastChartOutputIndex, direction);
                // Only a valid result moves the selection and becomes the new start. A miss keeps
                // the previous hit, so pressing Down again searches from the same place.
                if (found.IsValid())
                {
                    accessor.SetStorageIndex(found);
                    _lastChartOutputIndex = found;
                }
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection that is not a LevelItem, or no selection, leaves the level unchanged.
            LevelItem cast = _levelSelector.SelectedItem as LevelItem;
            if (cast != null)
            {
                AppState.SetLevel(cast.GetLevel());
            }
        }

        // Writes the check-box states back to the report settings.
        private void Block23_Setter(object sender, RoutedEventArgs e)
        {
            ReportSettings rset = AppHost.GetUserSettings().GetReportSettings();
            // IsChecked is nullable. An indeterminate totals box counts as not ignoring
            // non-measured points, and an indeterminate details box as not ignoring cadastre point
            // numbers.
            rset.IgnoreNonMeasuredPointsInChartOutput = ShowTotalsCheck.IsChecked == false;
            rset.IgnoreCadastrePointNumbers = ShowDetailsCheck.IsChecked == true;
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetReportSettings(), null);
        }

        /// <summary>
        /// Groups 100 to 106 and the bindings that pair a group with an element role; StateBindings
        /// and the level selector lookup refer to them.
        /// </summary>
        internal sealed class ElementStates : KeyHolderBase
        {
            public ElementStates()
            {
            }

            internal static readonly ControlGroup Group100 = new ControlGroup(100);
            internal static readonly ControlGroup Group101 = new ControlGroup(101);
            internal static readonly ControlGroup Group102 = new ControlGroup(102);
            internal static readonly ControlGroup Group103 = new ControlGroup(103);
            internal static readonly ControlGroup Group104 = new ControlGroup(104);
            internal static readonly ControlGroup Group105 = new ControlGroup(105);
            internal static readonly ControlGroup Group106 = new ControlGroup(106);
            internal static readonly ControlBinding Group100Hotspot = new ControlBinding(Group100, ElementRole.Hotspot);
            internal static readonly ControlBinding Group100Button1 = new ControlBinding(Group100, ElementRole.Button1);
            internal static readonly ControlBinding Group100Control1 = new ControlBinding(Group100, ElementRole.Control1);
            internal static readonly ControlBinding Group100Button2 = new ControlBinding(Group100, ElementRole.Button2);
            internal static readonly ControlBinding Group101Hotspot = new ControlBinding(Group101, ElementRole.Hotspot);
            internal static readonly ControlBinding Group101Button1 = new ControlBinding(Group101, ElementRole.Button1);
            internal static readonly ControlBinding Group102Block1 = new ControlBinding(Group102, ElementRole.Block1);
            internal static readonly ControlBinding Group103Block1 = new ControlBinding(Group103, ElementRole.Block1);
            internal static readonly ControlBinding Group103Button1 = new ControlBinding(Group103, ElementRole.Button1);
            internal static readonly ControlBinding Group104Block1 = new ControlBinding(Group104, ElementRole.Block1);
            internal static readonly ControlBinding Group106Button1 = new ControlBinding(Group106, ElementRole.Button1);
            internal static readonly ControlBinding Group106Button2 = new ControlBinding(Group106, ElementRole.Button2);
            internal static readonly ControlBinding Group105Block1 = new ControlBinding(Group105, ElementRole.Block1);
        }
    }
}
