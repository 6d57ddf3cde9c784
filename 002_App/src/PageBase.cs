using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// Base of the program's dialog pages (a window each). A page names its controls by control
/// bindings (group and slot) and keeps their state here, one field per binding: text or value,
/// check state, list items and selection, enabled state with the hint why not, error, visibility.
/// A control registered for a binding shows its field. Its data sources sit in slots, one per
/// bound source group. The page's own code comes in through the hooks below, which the page
/// overrides under its own names; the region "the page's life" runs them in their order: start,
/// load, messages, calculation (clear, save, run, result), confirmation (calculation, then finish),
/// release.
/// </summary>
public abstract partial class PageBase : ComponentBase, IBindingHost
{
    /// <summary>
    /// The state of one control.
    /// </summary>
    private sealed class Field
    {
        public object Value;
        public bool? Checked;
        public readonly List<object> Items = new List<object>();
        public int SelectedIndex = -1;
        public bool Enabled = true;
        public string Hint;
        public string Error;
        public bool ReadOnly;
        public Visibility Visibility = Visibility.Visible;
        public FrameworkElement Element;
        /// <summary>
        /// True while the page has the control's events switched off (EnableNotifications).
        /// </summary>
        public bool Muted;
        /// <summary>
        /// The text last written to the field's text box, and whether the user has edited it since
        /// the page filled it.
        /// </summary>
        public string Shown;
        public bool Modified;
    }

    /// <summary>
    /// The data sources of a page, one slot per bound source group (in the order they were
    /// bound). A slot not yet set holds null.
    /// </summary>
    public sealed class SourceList : List<GDataSource>
    {
        public void SetSource(int index, GDataSource source)
        {
            while (Count <= index)
            {
                Add(null);
            }
            this[index] = source;
        }

        public void SetAt(int index, GDataSource source)
        {
            SetSource(index, source);
        }

        public void SetDataSource(int index, GDataSource source)
        {
            SetSource(index, source);
        }

        public void Set(int index, GDataSource source)
        {
            SetSource(index, source);
        }

        public void Assign(int index, GDataSource source)
        {
            SetSource(index, source);
        }

        /// <summary>
        /// True when the slot holds a source.
        /// </summary>
        public bool IsDefined(int index)
        {
            return index >= 0 && index < Count && this[index] != null;
        }
    }

    private readonly Dictionary<ControlBinding, Field> fields = new Dictionary<ControlBinding, Field>();

    private readonly List<ExportSourceInfo> sourceGroups = new List<ExportSourceInfo>();

    private readonly SourceList sources = new SourceList();

    private GDataSource currentSource;

    protected PageBase()
    {
        Loaded += OnPageLoaded;
        Closed += OnPageClosed;
    }

    #region controls

    private Field GetField(ControlBinding binding)
    {
        Field field;
        if (!fields.TryGetValue(binding, out field))
        {
            field = new Field();
            fields.Add(binding, field);
        }
        return field;
    }

    /// <summary>
    /// A control of a Tab-navigation group: its dialog group and slot.
    /// </summary>
    public sealed class NavigationColumn
    {
        private readonly ControlGroup group;
        private readonly GColumn field;

        public NavigationColumn(ControlGroup group, GColumn field)
        {
            this.group = group;
            this.field = field;
        }

        public ControlGroup GetName() => group;

        public GColumn GetField() => field;
    }

    /// <summary>
    /// The page's navigation groups: each an ordered row of columns through which
    /// ParameterUtils.TryNavigateToNextField moves the focus. A page registers its groups with
    /// AddNavigationColumns; none registered means no navigation.
    /// </summary>
    public sealed class NavigationPanel
    {
        private readonly List<NavigationColumn[]> groups = new List<NavigationColumn[]>();

        public bool IsEmpty() => groups.Count == 0;

        public IList<NavigationColumn[]> GetNavigationColumns() => groups;

        public void AddNavigationColumns(params NavigationColumn[] columns)
        {
            groups.Add(columns);
        }
    }

    private readonly NavigationPanel navigationPanel = new NavigationPanel();

    public NavigationPanel GetPanel() => navigationPanel;

    /// <summary>
    /// Focuses the column's control (its text selected when selectText); false when the page has
    /// no such control.
    /// </summary>
    public bool FocusColumn(NavigationColumn column, bool selectText)
    {
        if (App.Views.DialogHelper.FindElementByGroup(this, column.GetName(), column.GetField()) == null)
        {
            return false;
        }
        FocusElement(column.GetName(), column.GetField(), selectText);
        return true;
    }

    /// <summary>
    /// Switches the hand-on of the control's events to the page off (false) and on again (true);
    /// while off, the control still keeps its new state in the field.
    /// </summary>
    public void EnableNotifications(ControlBinding binding, bool enabled)
    {
        GetField(binding).Muted = !enabled;
    }

    /// <summary>
    /// Enables the control only when the source stores the item kind; otherwise (no source, or the
    /// item not stored) it is disabled with the "not stored in the source" hint.
    /// </summary>
    public void UpdateItemAvailability(GDataSource source, ControlBinding binding, ItemKind kind)
    {
        if (source != null && source.HasDefinition(kind))
        {
            EnableControl(binding);
        }
        else
        {
            DisableControl(binding, Strings.NotStoredInSource());
        }
    }

    /// <summary>
    /// Shows the listed fields in their controls again (value, check, list, enabled state, hint,
    /// visibility) - OrientationHelper after it joined a new orientation view to a group.
    /// </summary>
    public void RefreshBindings(params ControlBinding[] bindings)
    {
        foreach (ControlBinding binding in bindings)
        {
            Show(GetField(binding));
        }
    }

    /// <summary>
    /// The control joined to the binding (RegisterBinding or a tagged control), or null when the
    /// page has none; no field is made for an unknown binding.
    /// </summary>
    public FrameworkElement FindControl(ControlBinding binding)
    {
        Field field;
        return fields.TryGetValue(binding, out field) ? field.Element : null;
    }

    /// <summary>
    /// Joins a control to a binding: the control shows the binding's field from now on and is
    /// tagged with the binding (BindingSet.Apply finds it by that tag).
    /// </summary>
    public void RegisterBinding(ControlBinding binding, FrameworkElement element)
    {
        Field field = GetField(binding);
        bool joined = field.Element == element;
        field.Element = element;
        if (element != null)
        {
            element.Tag = binding;
            if (!joined)
            {
                HandOn(binding, field, element);
            }
        }
        Show(field);
    }

    /// <summary>
    /// True while the page writes its fields into their controls, so the controls' own change
    /// events are not handed back to the page.
    /// </summary>
    private bool showing;

    /// <summary>
    /// Hands what the user does with a joined control to the page's messages: the OK and Process
    /// buttons confirm the page (ConfirmPage), the Calculate button calculates it (ExecuteInput), the
    /// cancel button closes it, any other button or check box sends a Click (a check box after the
    /// page's OnSettingToggled, the Clear button after its ResetFields), a list its SelectionChanged
    /// (with the index), a list panel its SelectionChanged and, for a double-clicked row,
    /// DoubleClick (with the row's index), a source group's selector puts the chosen source into the
    /// group's slot (SetSource), a tab page a Click from its tab when it is shown (the one shown at
    /// the start once the page has loaded); a check box and a list first keep their new state in
    /// the field.
    /// </summary>
    private void HandOn(ControlBinding binding, Field field, FrameworkElement element)
    {
        if (element is ToggleButton toggle)
        {
            toggle.Click += (sender, e) =>
            {
                field.Checked = toggle.IsChecked;
                if (field.Muted)
                {
                    return;
                }
                BuildNode node = new BuildNode(EventKind.Click, sender);
                node.SetSource(binding);
                OnSettingToggled(node);
                Dispatch(node);
            };
        }
        else if (element is ButtonBase button)
        {
            button.Click += (sender, e) =>
            {
                if (field.Muted)
                {
                    return;
                }
                if (binding.Scope() == App.Views.BindingScope.BtnOk || binding.Scope() == App.Views.BindingScope.BtnProcess)
                {
                    BuildNode node = new BuildNode(EventKind.Confirm, sender);
                    node.SetSource(binding);
                    node.SetModifier(Modifiers2.Confirm);
                    Dispatch(node);
                }
                else if (binding.Scope() == App.Views.BindingScope.BtnCalculate)
                {
                    BuildNode node = new BuildNode(EventKind.Recalculate, Modifiers2.Explicit);
                    node.SetSource(binding);
                    RequestRefresh(node);
                }
                else if (binding.Scope() == App.Views.BindingScope.BtnCancel)
                {
                    Close();
                }
                else
                {
                    BuildNode node = new BuildNode(EventKind.Click, sender);
                    node.SetSource(binding);
                    if (binding.Scope() == App.Views.BindingScope.BtnClearDialog)
                    {
                        ResetFields(node);
                    }
                    Dispatch(node);
                }
            };
        }
        else if (element is TabItem tab)
        {
            tab.AddHandler(Selector.SelectedEvent, new RoutedEventHandler((sender, e) =>
            {
                if (e.OriginalSource == tab && !field.Muted)
                {
                    BuildNode node = new BuildNode(EventKind.Click, sender);
                    node.SetSource(binding);
                    Dispatch(node);
                }
            }));
            if (tab.IsSelected)
            {
                BuildNode node = new BuildNode(EventKind.Click, tab);
                node.SetSource(binding);
                PostEvent(node);
            }
        }
        else if (element is Selector selector)
        {
            if (binding.Scope() == App.Views.BindingScope.Any)
            {
                // A source group's selector takes the group's caption (BindingSet.Apply).
                element.Tag = binding.Key();
            }
            selector.SelectionChanged += (sender, e) =>
            {
                if (showing)
                {
                    return;
                }
                field.SelectedIndex = selector.SelectedIndex;
                if (field.Muted)
                {
                    return;
                }
                if (binding.Scope() == App.Views.BindingScope.Any && SlotOf(binding.Key()) >= 0)
                {
                    SetSource(binding.Key(), selector.SelectedItem as GDataSource);
                    return;
                }
                BuildNode node = new BuildNode(EventKind.SelectionChanged, sender);
                node.SetSource(binding);
                node.SetIndex(selector.SelectedIndex);
                Dispatch(node);
            };
        }
        else if (element is ListPanel panel)
        {
            void HandOnRow(EventKind kind)
            {
                field.SelectedIndex = panel.GetGrid().GetSelectedIndex();
                if (field.Muted)
                {
                    return;
                }
                BuildNode node = new BuildNode(kind, panel);
                node.SetSource(binding);
                node.SetIndex(field.SelectedIndex);
                Dispatch(node);
            }
            panel.GetGrid().AddSelectionChanged((sender, e) => HandOnRow(EventKind.SelectionChanged));
            panel.GetGrid().AddMouseButtonDown((sender, e) => HandOnRow(EventKind.DoubleClick));
        }
    }

    /// <summary>
    /// Joins every control under root that its markup tags with a dialog type (GetTaggedBinding) to
    /// the field of that binding; the grid inside a list panel is the panel's own.
    /// </summary>
    private void JoinTaggedControls(DependencyObject root)
    {
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            DependencyObject element = child as DependencyObject;
            if (element == null)
            {
                continue;
            }
            ControlBinding binding = GetTaggedBinding(element);
            if (binding != null && element is FrameworkElement control)
            {
                RegisterBinding(binding, control);
            }
            if (!(element is ListPanel))
            {
                JoinTaggedControls(element);
            }
        }
    }

    /// <summary>
    /// The binding of an element that its markup tags with a type (DialogHelper.DialogDataType set
    /// on the element itself): its group, set on it or on a panel around it, or None (an OK or
    /// Calculate button of no group), and that type. Null for an element without a type of its own
    /// (a panel that only gives its group, the parts of a control).
    /// </summary>
    internal static ControlBinding GetTaggedBinding(DependencyObject element)
    {
        if (element.ReadLocalValue(App.Views.DialogHelper.DialogDataTypeProperty) == DependencyProperty.UnsetValue)
        {
            return null;
        }
        return new ControlBinding(App.Views.DialogHelper.GetDialogGroup(element), App.Views.DialogHelper.GetDialogDataType(element));
    }

    /// <summary>
    /// Shows a collection in the list panel of a group (the one its markup tags with the group):
    /// the list lays out the collection's columns and the collection fills the list, as
    /// PointListViewModel.Bind joins them.
    /// </summary>
    public void AttachView(ControlGroup group, ItemCollectionView view)
    {
        ListPanel panel = FindListPanel(this, group);
        if (panel == null)
        {
            return;
        }
        panel.SetColumns(view);
        view.AttachPanel(panel);
    }

    /// <summary>
    /// The list panel that the markup tags with the group, whatever its type (PointList, or the
    /// page's own binding of the list, as RecordEditor's Control1); null when the group has none.
    /// </summary>
    private static ListPanel FindListPanel(DependencyObject root, ControlGroup group)
    {
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            if (child is ListPanel panel && App.Views.DialogHelper.GetDialogGroup(panel) == group)
            {
                return panel;
            }
            ListPanel found = child is DependencyObject node ? FindListPanel(node, group) : null;
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private void Show(Field field)
    {
        showing = true;
        try
        {
            ShowField(field);
        }
        finally
        {
            showing = false;
        }
    }

    private static void ShowField(Field field)
    {
        FrameworkElement element = field.Element;
        if (element == null)
        {
            return;
        }
        element.IsEnabled = field.Enabled;
        element.Visibility = field.Visibility;
        element.ToolTip = field.Error ?? (field.Enabled ? element.ToolTip : field.Hint);
        if (element is ToggleButton toggle)
        {
            toggle.IsChecked = field.Checked;
        }
        else if (element is Selector selector)
        {
            selector.ItemsSource = null;
            selector.ItemsSource = field.Items.ToList();
            selector.SelectedIndex = field.SelectedIndex;
        }
        else if (element is TextBox textBox)
        {
            textBox.Text = field.Value == null ? string.Empty : field.Value.ToString();
            field.Shown = textBox.Text;
            textBox.IsReadOnly = field.ReadOnly;
        }
        else if (element is TextBlock textBlock)
        {
            textBlock.Text = field.Value == null ? string.Empty : field.Value.ToString();
        }
        else if (element is ICSharpCode.AvalonEdit.TextEditor editor && (field.Value != null || field.Shown != null))
        {
            // The text editor keeps the text its page writes into it directly until the page
            // gives the field a value.
            editor.Text = field.Value == null ? string.Empty : field.Value.ToString();
            field.Shown = editor.Text;
            editor.IsReadOnly = field.ReadOnly;
        }
        else if (element is ContentControl content && !(element is HeaderedContentControl) && !(element is UserControl))
        {
            // A tab page, group box or expander, and a user control (a list panel, a button page),
            // keeps its content: the controls it holds.
            content.Content = field.Value;
        }
    }

    public bool IsChecked(ControlBinding binding)
    {
        return GetChecked(binding) == true;
    }

    /// <summary>
    /// The check state; a joined check box or radio button is read back first (a radio button the
    /// user's choice of another one unchecked is seen so).
    /// </summary>
    public bool? GetChecked(ControlBinding binding)
    {
        Field field = GetField(binding);
        if (field.Element is ToggleButton toggle)
        {
            field.Checked = toggle.IsChecked;
        }
        return field.Checked;
    }

    /// <summary>
    /// Sets the check state and tells the page (a CheckChanged message from the binding).
    /// </summary>
    public void SetChecked(ControlBinding binding, bool? value)
    {
        SetCheckedNoNotify(binding, value);
        BuildNode node = new BuildNode(EventKind.CheckChanged);
        node.SetSource(binding);
        node.SetValue(value);
        Dispatch(node);
    }

    public bool IsChecked(ControlGroup group, App.Views.BindingScope part)
    {
        return IsChecked(new ControlBinding(group, part));
    }

    public void SetChecked(ControlGroup group, App.Views.BindingScope part, bool? value)
    {
        SetChecked(new ControlBinding(group, part), value);
    }

    public void SetCheckedNoNotify(ControlBinding binding, bool? value)
    {
        Field field = GetField(binding);
        field.Checked = value;
        Show(field);
    }

    public void SetOption(ControlBinding binding, bool value)
    {
        SetChecked(binding, value);
    }

    /// <summary>
    /// The given controls are enabled while the check box is checked.
    /// </summary>
    public void EnableWhenChecked(ControlBinding check, ControlBinding[] targets)
    {
        foreach (ControlBinding target in targets)
        {
            SetEnabled(target, IsChecked(check), null);
        }
    }

    /// <summary>
    /// The given controls are disabled while the check box is checked.
    /// </summary>
    public void DisableWhenChecked(ControlBinding check, ControlBinding[] targets)
    {
        foreach (ControlBinding target in targets)
        {
            SetEnabled(target, !IsChecked(check), null);
        }
    }

    /// <summary>
    /// Enables or disables a control; a disabled control shows the hint why.
    /// </summary>
    public void SetEnabled(ControlBinding binding, bool enabled, string hint = null)
    {
        Field field = GetField(binding);
        field.Enabled = enabled;
        field.Hint = enabled ? null : hint;
        Show(field);
    }

    public void SetEnabled(ControlGroup group, App.Views.BindingScope part, bool enabled, string hint = null)
    {
        SetEnabled(new ControlBinding(group, part), enabled, hint);
    }

    public void EnableControl(ControlBinding binding)
    {
        SetEnabled(binding, true, null);
    }

    public void DisableControl(ControlBinding binding, string hint)
    {
        SetEnabled(binding, false, hint);
    }

    public bool IsControlEnabled(ControlBinding binding)
    {
        return GetField(binding).Enabled;
    }

    public void SetError(ControlBinding binding, string error)
    {
        Field field = GetField(binding);
        field.Error = error;
        Show(field);
    }

    public void ClearError(ControlBinding binding)
    {
        SetError(binding, null);
    }

    public string GetError(ControlBinding binding)
    {
        return GetField(binding).Error;
    }

    /// <summary>
    /// Shows (true) or collapses (false) the control of the binding (MeasureWindow shows its
    /// distance and angle values).
    /// </summary>
    public void ShowField(ControlBinding binding, bool visible)
    {
        SetVisibility(binding, visible ? Visibility.Visible : Visibility.Collapsed);
    }

    public void SetVisibility(ControlBinding binding, Visibility visibility)
    {
        Field field = GetField(binding);
        field.Visibility = visibility;
        Show(field);
    }

    public void SetVisibility(ControlGroup group, App.Views.BindingScope part, Visibility visibility)
    {
        SetVisibility(new ControlBinding(group, part), visibility);
    }

    /// <summary>
    /// Shows or hides one column (control) of a group; a hidden column takes no room.
    /// </summary>
    public void SetColumnVisibility(ControlGroup group, App.Views.BindingScope part, bool visible)
    {
        SetVisibility(new ControlBinding(group, part), visible ? Visibility.Visible : Visibility.Collapsed);
    }

    /// <summary>
    /// Lets a field take dropped data (a point or source dragged onto it) or not.
    /// </summary>
    public void SetReceptionEnabled(ControlBinding binding, bool enabled)
    {
        FrameworkElement element = ResolveElement(binding);
        if (element != null)
        {
            element.AllowDrop = enabled;
        }
    }

    /// <summary>
    /// Moves the keyboard focus into a group: to its first control (in the order the page joined
    /// them) that can take it.
    /// </summary>
    public void FocusGroup(ControlGroup group)
    {
        foreach (KeyValuePair<ControlBinding, Field> entry in fields)
        {
            FrameworkElement element = entry.Value.Element;
            if (entry.Key.Key() == group && element != null && element.Focusable && element.IsEnabled && element.Focus())
            {
                return;
            }
        }
    }

    private bool defaultState = true;

    /// <summary>
    /// Whether the page's data is as it was loaded (true) or has been changed since (false): the
    /// pages clear it after they add or remove rows and set it after they load their data.
    /// </summary>
    public void SetDefaultState(bool value)
    {
        defaultState = value;
    }

    public bool IsDefaultState()
    {
        return defaultState;
    }

    /// <summary>
    /// True when the page holds changes since it was loaded.
    /// </summary>
    public bool HasChanges()
    {
        return !defaultState;
    }

    /// <summary>
    /// Selects a tab of the page's tab control: ControlGroup.None the first tab control, else the one
    /// tagged with the group; an index outside its tabs changes nothing. (Codec15 keeps the same
    /// helper privately.)
    /// </summary>
    public void SelectTab(ControlGroup group, int index)
    {
        TabControl tabs = FindTabControl(this, group);
        if (tabs != null && index >= 0 && index < tabs.Items.Count)
        {
            tabs.SelectedIndex = index;
        }
    }

    /// <summary>
    /// The selected tab of the tab control tagged with the group (ControlGroup.None: the first one);
    /// -1 when the page has no such tab control.
    /// </summary>
    public int GetSelectedTab(ControlGroup group)
    {
        TabControl tabs = FindTabControl(this, group);
        return tabs != null ? tabs.SelectedIndex : -1;
    }

    private static TabControl FindTabControl(DependencyObject root, ControlGroup group)
    {
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            if (child is DependencyObject node)
            {
                if (node is TabControl found && (group.IsEmpty() || App.Views.DialogHelper.GetDialogGroup(node) == group))
                {
                    return found;
                }
                TabControl tabs = FindTabControl(node, group);
                if (tabs != null)
                {
                    return tabs;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Opens the file kept at the page's default place through the page's OpenPath, when the file
    /// exists (Codec15's LoadLayout does the same with its TryOpenPath).
    /// </summary>
    public void LoadPath(Zalsatra.Core.Io.GPathName path, BuildNode node)
    {
        if (System.IO.File.Exists(path.GetPath()))
        {
            OpenPath(path, node);
        }
    }

    private PointRecorder recorder;

    /// <summary>
    /// The protocol recorder the page's job writes to (PointInputPage sets a new one, then its
    /// processor's); null until SetRecorder. ViewBase2 and EditorWindowBase still keep a copy of
    /// their own under the same names.
    /// </summary>
    public PointRecorder GetRecorder()
    {
        return recorder;
    }

    public void SetRecorder(PointRecorder value)
    {
        recorder = value;
    }

    private bool addEnabled = true;

    /// <summary>
    /// Whether the page offers adding a record. PointEditor clears it in its constructor (it adds
    /// points itself in ResolvePointOperation); nothing in the sources reads it back, so the flag
    /// is only kept and reported by IsAddEnabled.
    /// </summary>
    public void SetAddEnabled(bool value)
    {
        addEnabled = value;
    }

    public bool IsAddEnabled()
    {
        return addEnabled;
    }

    /// <summary>
    /// A read-only field; the text tells why it cannot be edited.
    /// </summary>
    public void SetReadOnly(ControlBinding binding, string reason)
    {
        Field field = GetField(binding);
        field.ReadOnly = true;
        field.Hint = reason;
        Show(field);
    }

    public void SetReadOnly(ControlBinding binding, bool readOnly)
    {
        Field field = GetField(binding);
        field.ReadOnly = readOnly;
        Show(field);
    }

    public void SetText(ControlBinding binding, string text)
    {
        Field field = GetField(binding);
        field.Value = text;
        field.Modified = false;
        Show(field);
    }

    public void SetFieldValue(ControlBinding binding, object value)
    {
        Field field = GetField(binding);
        field.Value = value;
        field.Modified = false;
        Show(field);
    }

    /// <summary>
    /// The field's value: what the page put there, or the text the user typed over it since.
    /// </summary>
    public object GetFieldValue(ControlBinding binding)
    {
        Field field = GetField(binding);
        ReadBack(field);
        return field.Value;
    }

    /// <summary>
    /// Takes the text the user typed into the field's text box or text editor (a text other than
    /// the one the page wrote there) as the field's value, and marks the field as edited.
    /// </summary>
    private static void ReadBack(Field field)
    {
        string text = field.Element is TextBox textBox ? textBox.Text : (field.Element as ICSharpCode.AvalonEdit.TextEditor)?.Text;
        if (text != null && text != field.Shown)
        {
            field.Value = text;
            field.Shown = text;
            field.Modified = true;
        }
    }

    /// <summary>
    /// True when the user has edited the field since the page filled it (or the page marked it so).
    /// </summary>
    public bool IsFieldModified(ControlGroup group, App.Views.BindingScope part)
    {
        Field field = GetField(new ControlBinding(group, part));
        ReadBack(field);
        return field.Modified;
    }

    public void SetFieldModified(ControlGroup group, App.Views.BindingScope part, bool modified)
    {
        Field field = GetField(new ControlBinding(group, part));
        ReadBack(field);
        field.Modified = modified;
    }

    /// <summary>
    /// The field's text as the user left it (a registered text box is read first, a list gives its
    /// chosen item); trimmed unless the options keep it as text.
    /// </summary>
    public string GetText(ControlBinding binding, ValueFormatter.ParseOptions options = ValueFormatter.ParseOptions.Default, BuildNode node = null)
    {
        Field field = GetField(binding);
        ReadBack(field);
        object value = field.Element is Selector ? GetSelectedItem(binding) ?? field.Value : field.Value;
        string text = value == null ? string.Empty : value.ToString();
        return (options & ValueFormatter.ParseOptions.Trim) != 0 || options == ValueFormatter.ParseOptions.Default ? text.Trim() : text;
    }

    public string GetText(ControlGroup group, App.Views.BindingScope part, ValueFormatter.ParseOptions options = ValueFormatter.ParseOptions.Default, BuildNode node = null)
    {
        return GetText(new ControlBinding(group, part), options, node);
    }

    public void ClearField(ControlBinding binding)
    {
        Field field = GetField(binding);
        field.Value = null;
        field.Modified = false;
        field.Error = null;
        Show(field);
    }

    public bool IsFieldEmpty(ControlBinding binding)
    {
        return string.IsNullOrWhiteSpace(GetText(binding, ValueFormatter.ParseOptions.Default, null));
    }

    public bool IsFieldEmpty(ControlGroup group, App.Views.BindingScope part)
    {
        return IsFieldEmpty(new ControlBinding(group, part));
    }

    /// <summary>
    /// Reads a number from the field: a comma counts as the decimal point (as ValueFormatter reads
    /// it). An empty field fails unless the options allow it (then 0); Positive refuses a
    /// negative number. A failure marks the field with an error.
    /// </summary>
    public bool TryGetDouble(ControlBinding binding, out double value, ValueFormatter.ParseOptions options)
    {
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, null);
        value = 0;
        if (text.Length == 0)
        {
            return (options & ValueFormatter.ParseOptions.AllowEmpty) != 0;
        }
        if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
            || ((options & ValueFormatter.ParseOptions.Positive) != 0 && value < 0))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    public void AddItem(ControlBinding binding, object item)
    {
        Field field = GetField(binding);
        field.Items.Add(item);
        Show(field);
    }

    public void AddComboItem(ControlBinding binding, object item)
    {
        AddItem(binding, item);
    }

    public void ClearItems(ControlBinding binding)
    {
        Field field = GetField(binding);
        field.Items.Clear();
        field.SelectedIndex = -1;
        Show(field);
    }

    public IList<object> GetItems(ControlBinding binding)
    {
        return GetField(binding).Items.AsReadOnly();
    }

    public void SetSelectedIndex(ControlBinding binding, int index)
    {
        Field field = GetField(binding);
        field.SelectedIndex = index;
        Show(field);
    }

    public void SelectItem(ControlBinding binding, int index)
    {
        SetSelectedIndex(binding, index);
    }

    /// <summary>
    /// Selects the item equal to the given one; none when the list does not hold it. The selection
    /// then reaches the page as a user's does (the list's SelectionChanged, once the value is shown):
    /// a page that selects its stored entry by name fills the entry's details from that message.
    /// </summary>
    public void SelectItem(ControlBinding binding, object item)
    {
        SetSelectedIndex(binding, GetField(binding).Items.IndexOf(item));
        if (GetField(binding).Element is Selector selector)
        {
            selector.RaiseEvent(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, new object[0], new object[0]));
        }
    }

    /// <summary>
    /// The selected index: a joined list is read first, a list panel from its grid's selection.
    /// </summary>
    public int GetSelectedIndex(ControlBinding binding)
    {
        Field field = GetField(binding);
        if (field.Element is Selector selector)
        {
            field.SelectedIndex = selector.SelectedIndex;
        }
        else if (field.Element is ListPanel panel)
        {
            field.SelectedIndex = panel.GetGrid().GetSelectedIndex();
        }
        return field.SelectedIndex;
    }

    public int GetSelection(ControlBinding binding)
    {
        return GetSelectedIndex(binding);
    }

    /// <summary>
    /// The selected item (a list panel's selected row), or null when nothing is selected.
    /// </summary>
    public object GetSelectedItem(ControlBinding binding)
    {
        if (GetField(binding).Element is ListPanel panel)
        {
            return panel.GetGrid().GetSelectedItem();
        }
        int index = GetSelectedIndex(binding);
        List<object> items = GetField(binding).Items;
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    /// <summary>
    /// The selected items of a list: every item selected in a list box, else the one selected item
    /// (an empty list when nothing is selected).
    /// </summary>
    public IList<object> GetSelectedItems(ControlBinding binding)
    {
        if (GetField(binding).Element is ListBox listBox)
        {
            return listBox.SelectedItems.Cast<object>().ToList();
        }
        object item = GetSelectedItem(binding);
        return item == null ? new List<object>() : new List<object> { item };
    }

    /// <summary>
    /// The chosen value: a list's selected item, or the value of a text box (a report name the page
    /// wrote there or the user typed).
    /// </summary>
    public object GetSelectedValue(ControlBinding binding)
    {
        return GetField(binding).Element is TextBox ? GetFieldValue(binding) : GetSelectedItem(binding);
    }

    /// <summary>
    /// The selected row of a list, counted from 1 (0 when no row is selected): LineDistancePage
    /// subtracts one to get the entry index. A list panel of the binding's group is asked for its
    /// grid's selection; any other list gives its own selected index.
    /// </summary>
    public int GetSelectedRow(ControlBinding binding)
    {
        ListPanel panel = FindListPanel(this, binding.Key());
        int index = panel != null ? panel.GetGrid().GetSelectedIndex() : GetSelectedIndex(binding);
        return index < 0 ? 0 : index + 1;
    }

    /// <summary>
    /// Scrolls the list panel of the group so that the item is shown; a null item means the
    /// selected row. Nothing happens when the group has no list panel or nothing is selected.
    /// </summary>
    public void ScrollIntoView(ControlGroup group, object item)
    {
        ListPanel panel = FindListPanel(this, group);
        if (panel == null)
        {
            return;
        }
        object target = item ?? panel.GetGrid().GetSelectedItem();
        ListBox list = FindListBox(panel.GetGrid().GetView());
        if (target != null && list != null)
        {
            list.ScrollIntoView(target);
        }
    }

    private static ListBox FindListBox(DependencyObject root)
    {
        if (root == null)
        {
            return null;
        }
        if (root is ListBox list)
        {
            return list;
        }
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            if (child is DependencyObject element)
            {
                ListBox found = FindListBox(element);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The binding of the control that has the keyboard focus, or null when the focus is on none
    /// of the page's controls.
    /// </summary>
    public ControlBinding GetFocusedBinding()
    {
        FrameworkElement focused = System.Windows.Input.FocusManager.GetFocusedElement(this) as FrameworkElement;
        foreach (KeyValuePair<ControlBinding, Field> entry in fields)
        {
            if (focused != null && entry.Value.Element == focused)
            {
                return entry.Key;
            }
        }
        return null;
    }

    #endregion

    #region data sources

    /// <summary>
    /// Binds a source group of the page: the group gets the next source slot and takes sources of
    /// the given contents.
    /// </summary>
    public void BindSource(ControlGroup group, GDataSource.DataContentsTypes contents, ExportSourceInfo.BindingMode mode)
    {
        sourceGroups.Add(new ExportSourceInfo(group, contents));
        while (sources.Count < sourceGroups.Count)
        {
            sources.Add(null);
        }
    }

    public void BindDataSource(ControlGroup group, GDataSource.DataContentsTypes contents, ExportSourceInfo.BindingMode mode)
    {
        BindSource(group, contents, mode);
    }

    public void RegisterSource(ControlGroup group, GDataSource.DataContentsTypes contents, ExportSourceInfo.BindingMode mode)
    {
        BindSource(group, contents, mode);
    }

    public void RegisterDataSource(ControlGroup group, GDataSource.DataContentsTypes contents, ExportSourceInfo.BindingMode mode)
    {
        BindSource(group, contents, mode);
    }

    public void InitDataSource(ControlGroup group, GDataSource.DataContentsTypes contents, ExportSourceInfo.BindingMode mode)
    {
        BindSource(group, contents, mode);
    }

    public SourceList GetSources()
    {
        return sources;
    }

    public SourceList GetDataSources()
    {
        return sources;
    }

    private int SlotOf(ControlGroup group)
    {
        return sourceGroups.FindIndex(info => info.GetOwner() == group);
    }

    /// <summary>
    /// The source in the slot of a bound group, or null when the group is not bound or its slot is
    /// empty.
    /// </summary>
    public GDataSource GetBoundSource(ControlGroup group)
    {
        int slot = SlotOf(group);
        return slot >= 0 && slot < sources.Count ? sources[slot] : null;
    }

    public GDataSource GetDataSource(ControlGroup group)
    {
        return GetBoundSource(group);
    }

    public GDataSource GetGroupSource(ControlGroup group)
    {
        return GetBoundSource(group);
    }

    /// <summary>
    /// Puts a source into the slot of a bound group, shows it in the group's selector and tells the
    /// page (SourceChanged, with the group as target).
    /// </summary>
    public void SetSource(ControlGroup group, GDataSource source)
    {
        int slot = SlotOf(group);
        if (slot < 0)
        {
            return;
        }
        sources.SetSource(slot, source);
        sourceGroups[slot].SetDataSource(source);
        ShowSources(sourceGroups[slot]);
        BuildNode node = new BuildNode(EventKind.SourceChanged);
        node.SetTarget(group);
        Dispatch(node);
    }

    /// <summary>
    /// Fills the selector of a bound source group (the control its markup tags with the group and
    /// the type Any, the group as a whole) with the program's sources of the group's contents, the
    /// group's own source selected; a group without a selector is passed over.
    /// </summary>
    private void ShowSources(ExportSourceInfo info)
    {
        Field field;
        if (!fields.TryGetValue(new ControlBinding(info.GetOwner(), App.Views.BindingScope.Any), out field))
        {
            return;
        }
        field.Items.Clear();
        field.Items.AddRange(AppHost.GetMessageHub().GetDataSources().Where(source => source.HasContents(info.GetContentsTypes())));
        field.SelectedIndex = field.Items.IndexOf(GetBoundSource(info.GetOwner()));
        Show(field);
    }

    /// <summary>
    /// Puts the page's data source into its first slot.
    /// </summary>
    public void SetDataSource(GDataSource source)
    {
        sources.SetSource(0, source);
    }

    /// <summary>
    /// The source whose record the page's controls show now (one of its slots' sources).
    /// </summary>
    public void SetCurrentSource(GDataSource source)
    {
        currentSource = source;
    }

    public GDataSource GetCurrentSource()
    {
        return currentSource;
    }

    /// <summary>
    /// True when the first source has selected records (the page then works on those only).
    /// </summary>
    public bool HasSelection()
    {
        return sources.Count > 0 && sources[0] != null && sources[0].HasSelection();
    }

    #endregion

    // The hooks. A page overrides the ones it needs under its own names; the defaults do nothing,
    // agree (true), close (ResultCode.Close) or give nothing.

    #region activate hooks: Activation, run with the start mode when the page is shown; false stops the page's start. ActivatePage leaves out the ones that pages override with a self-test step.

    public virtual bool Activate(int l)
    {
        return true;
    }

    public virtual bool ActivateEditor(int l)
    {
        return true;
    }

    public virtual bool ActivateTool(int l)
    {
        return true;
    }

    public virtual bool AddDefaultItem(int l)
    {
        return true;
    }

    public virtual bool AcceptsIndex(int l)
    {
        return true;
    }

    public virtual bool ApplyBindings(int l)
    {
        return true;
    }

    public virtual bool ApplyDefaultSelection(int l)
    {
        return true;
    }

    public virtual bool ApplyMode(int l)
    {
        return true;
    }

    public virtual bool Configure(int l)
    {
        return true;
    }

    public virtual bool CreateSourceAt(int l)
    {
        return true;
    }

    public virtual bool EnableAllOptions(int l)
    {
        return true;
    }

    public virtual bool HandleActivate(int l)
    {
        return true;
    }

    public virtual bool Initialize(int l)
    {
        return true;
    }

    public virtual bool InitializeData(int l)
    {
        return true;
    }

    public virtual bool InitializeDefaults(int l)
    {
        return true;
    }

    public virtual bool InitializeMeasurement(int l)
    {
        return true;
    }

    public virtual bool InitializeOffsets(int l)
    {
        return true;
    }

    public virtual bool InitializeSources(int l)
    {
        return true;
    }

    public virtual bool LoadDefaults(int l)
    {
        return true;
    }

    public virtual bool HandleLevellingAction(int l)
    {
        return true;
    }

    public virtual bool LoadCoordinates(int l)
    {
        return true;
    }

    public virtual bool TryLoadPolar(int l)
    {
        return true;
    }

    public virtual bool InitColumns(int l)
    {
        return true;
    }

    public virtual bool LoadLinks(int l)
    {
        return true;
    }

    public virtual bool LoadMeasurements(int l)
    {
        return true;
    }

    public virtual bool LoadPointsFromSource(int l)
    {
        return true;
    }

    public virtual bool LoadSample(int l)
    {
        return true;
    }

    public virtual bool LoadStationData(int l)
    {
        return true;
    }

    public virtual bool OnActivate(int l)
    {
        return true;
    }

    public virtual bool OnActivated(int l)
    {
        return true;
    }

    public virtual bool OnInitialize(int l)
    {
        return true;
    }

    public virtual bool OnInitialized(int l)
    {
        return true;
    }

    public virtual bool OnNavigate(int l)
    {
        return true;
    }

    public virtual bool OnShowing(int l)
    {
        return true;
    }

    public virtual bool OnStageEntered(int l)
    {
        return true;
    }

    public virtual bool OnStart(int l)
    {
        return true;
    }

    public virtual bool PopulateFields(int l)
    {
        return true;
    }

    public virtual bool ResetSelection(int l)
    {
        return true;
    }

    public virtual bool SelectDefaultItem(int l)
    {
        return true;
    }

    public virtual bool SetDefaultContent(int l)
    {
        return true;
    }

    public virtual bool SetInitialValues(int l)
    {
        return true;
    }

    public virtual bool SetupDefaults(int l)
    {
        return true;
    }

    public virtual bool Start(int l)
    {
        return true;
    }

    public virtual bool TryActivate(int l)
    {
        return true;
    }

    public virtual bool TryInitialize(int l)
    {
        return true;
    }

    public virtual bool TryLoadDefaults(int l)
    {
        return true;
    }

    public virtual bool TryLoadSettings(int l)
    {
        return true;
    }

    #endregion

    #region command hooks: A command by number (menu, tool, step); true when the page handled it. Nothing in the files runs them through PageBase: plain virtuals for their overrides.

    public virtual bool ApplyDefaults(int l)
    {
        return false;
    }

    public virtual bool ApplyPointDefaults(int l)
    {
        return false;
    }

    public virtual bool BindAndRun(int l)
    {
        return false;
    }

    public virtual bool Calculate(int l)
    {
        return false;
    }

    public virtual bool CreateStation(int l)
    {
        return false;
    }

    public virtual bool HandleCommand(int l)
    {
        return false;
    }

    public virtual bool HandleMenuCommand(int l)
    {
        return false;
    }

    public virtual bool HandleRowChanged(int l)
    {
        return false;
    }

    public virtual bool HandleStep(int l)
    {
        return false;
    }

    public virtual bool IsValidIndex(int l)
    {
        return false;
    }

    public virtual bool IsValidStep(int l)
    {
        return false;
    }

    public virtual bool OnCommand(int l)
    {
        return false;
    }

    public virtual bool OnCommandInvoked(int l)
    {
        return false;
    }

    public virtual bool OnPageAction(int l)
    {
        return false;
    }

    public virtual bool OnStepChanged(int l)
    {
        return false;
    }

    public virtual bool PopulateSampleData(int l)
    {
        return false;
    }

    public virtual bool ProcessCommand(int l)
    {
        return false;
    }

    public virtual bool ProcessStep(int l)
    {
        return false;
    }

    public virtual bool RunExport(int l)
    {
        return false;
    }

    public virtual bool RunPointSelection(int l)
    {
        return false;
    }

    public virtual bool SelectFirstGroupItem(int l)
    {
        return false;
    }

    public virtual bool SetupFieldStates(int l)
    {
        return false;
    }

    public virtual bool SetupFields(int l)
    {
        return false;
    }

    public virtual bool StartCalculation(int l)
    {
        return false;
    }

    public virtual bool TryCreatePoint(int l)
    {
        return false;
    }

    public virtual bool TryHandleCommand(int l)
    {
        return false;
    }

    public virtual bool __naac4d8d659131de32eed2266(int l)
    {
        return false;
    }

    #endregion

    #region load hooks: Loading: the page fills its controls from the settings and its sources.

    internal virtual void ApplyDefaults(BuildNode l)
    {
    }

    internal virtual void ApplyInitialState(BuildNode l)
    {
    }

    internal virtual void HandleInitialized(BuildNode l)
    {
    }

    internal virtual void HandleLoad(BuildNode l)
    {
    }

    internal virtual void LoadControlStates(BuildNode l)
    {
    }

    internal virtual void LoadDataSources(BuildNode l)
    {
    }

    internal virtual void FillFromDataSource(BuildNode l)
    {
    }

    internal virtual void RefreshFromSource(BuildNode l)
    {
    }

    internal virtual void LoadFilterSettings(BuildNode l)
    {
    }

    internal virtual void LoadFromSettings(BuildNode l)
    {
    }

    internal virtual void LoadItems(BuildNode l)
    {
    }

    internal virtual void LoadPageData(BuildNode l)
    {
    }

    internal virtual void LoadSettings(BuildNode l)
    {
    }

    internal virtual void OnInitialize(BuildNode l)
    {
    }

    internal virtual void PopulateControls(BuildNode l)
    {
    }

    #endregion

    #region message hooks: A message from a control or from the page itself (kind, source binding, index, value).

    internal virtual void DispatchInput(BuildNode l)
    {
    }

    internal virtual void HandleAction(BuildNode l)
    {
    }

    internal virtual void HandleButtonClick(BuildNode l)
    {
    }

    internal virtual void HandleButtonMessage(BuildNode l)
    {
    }

    internal virtual void HandleCommand(BuildNode l)
    {
    }

    internal virtual void HandleEvent(BuildNode l)
    {
    }

    internal virtual void HandleInput(BuildNode l)
    {
    }

    internal virtual void HandleItemChanged(BuildNode l)
    {
    }

    internal virtual void HandleKeyAction(BuildNode l)
    {
    }

    internal virtual void HandleMessage(BuildNode l)
    {
    }

    internal virtual void HandleNotification(BuildNode l)
    {
    }

    public virtual void HandleResetCommand(BuildNode l)
    {
    }

    internal virtual void HandleStateChange(BuildNode l)
    {
    }

    internal virtual void HandleUpdate(BuildNode l)
    {
    }

    internal virtual void HandleUserAction(BuildNode l)
    {
    }

    public virtual void NotifyManagerWindowChanged(BuildNode l)
    {
    }

    internal virtual void OnButtonClick(BuildNode l)
    {
    }

    internal virtual void OnCommand(BuildNode l)
    {
    }

    internal virtual void OnCommandExecuted(BuildNode l)
    {
    }

    internal virtual void OnContextChanged(BuildNode l)
    {
    }

    internal virtual void OnControlEvent(BuildNode l)
    {
    }

    internal virtual void OnDataChanged(BuildNode l)
    {
    }

    /// <summary>
    /// Not run with the messages: ElementEditorPage's override attaches its source again and raises
    /// Refresh, so each message would start it again without end.
    /// </summary>
    internal virtual void OnElementChanged(BuildNode l)
    {
    }

    internal virtual void OnEvent(BuildNode l)
    {
    }

    internal virtual void OnInputChanged(BuildNode l)
    {
    }

    internal virtual void OnKeyEvent(BuildNode l)
    {
    }

    internal virtual void OnMessage(BuildNode l)
    {
    }

    internal virtual void OnRowsChanged(BuildNode l)
    {
    }

    internal virtual void OnSessionEvent(BuildNode l)
    {
    }

    internal virtual void OnStateChanged(BuildNode l)
    {
    }

    internal virtual void OnStatusChanged(BuildNode l)
    {
    }

    internal virtual void OnStepChanged(BuildNode l)
    {
    }

    internal virtual void OnUpdateState(BuildNode l)
    {
    }

    internal virtual void OnValueChanged(BuildNode l)
    {
    }

    internal virtual void ProcessCommand(BuildNode l)
    {
    }

    #endregion

    #region update hooks: After each message the page brings its controls' state up to date.

    public virtual void EnsureDefaultValues()
    {
    }

    public virtual void EnsureDefaults()
    {
    }

    public virtual void RefreshState()
    {
    }

    public virtual void UpdateButtonState()
    {
    }

    public virtual void UpdateButtonStates()
    {
    }

    public virtual void UpdateButtons()
    {
    }

    public virtual void UpdateCalculateState()
    {
    }

    public virtual void UpdateControlStates()
    {
    }

    public virtual void UpdateEnabledState()
    {
    }

    public virtual void UpdateFieldStates()
    {
    }

    public virtual void UpdateVisibility()
    {
    }

    #endregion

    #region save hooks: Confirming, first step: the page reads, checks and stores its values; false keeps the page open.

    internal virtual bool ApplyChanges(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyControlSelection(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyDistanceInput(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyFilter(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyInputs(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyOk(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyOptions(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyParameters(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplySelection(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplySettings(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyTransformMode(BuildNode l)
    {
        return true;
    }

    internal virtual bool BindInputs(BuildNode l)
    {
        return true;
    }

    internal virtual bool CanCommit(BuildNode l)
    {
        return true;
    }

    internal virtual bool CanProceed(BuildNode l)
    {
        return true;
    }

    public virtual bool CaptureSelection(BuildNode l)
    {
        return true;
    }

    public virtual bool CaptureSelectedIndex(BuildNode l)
    {
        return true;
    }

    internal virtual bool CheckInputs(BuildNode l)
    {
        return true;
    }

    internal virtual bool CollectControls(BuildNode l)
    {
        return true;
    }

    internal virtual bool CollectInput(BuildNode l)
    {
        return true;
    }

    internal virtual bool CommitCalculation(BuildNode l)
    {
        return true;
    }

    internal virtual bool CommitData(BuildNode l)
    {
        return true;
    }

    internal virtual bool CommitInputs(BuildNode l)
    {
        return true;
    }

    internal virtual bool CommitSelection(BuildNode l)
    {
        return true;
    }

    internal virtual bool CommitValues(BuildNode l)
    {
        return true;
    }

    internal virtual bool ExecuteSelect(BuildNode l)
    {
        return true;
    }

    internal virtual bool PopulatePointRecord(BuildNode l)
    {
        return true;
    }

    internal virtual bool PrepareSource(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveObservationFields(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveOptions(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveProgram(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveReportOptions(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveSettings(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveToModel(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveToSettings(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveValues(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveColumnFlags(BuildNode l)
    {
        return true;
    }

    internal virtual bool UpdateOptions(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryApplySettings(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryApplyValues(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryBuildOutput(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryCaptureInputs(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryCommitEdit(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryCommitPoint(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryReadDistance(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryReadInput(BuildNode l)
    {
        return true;
    }

    internal virtual bool TrySaveSettings(BuildNode l)
    {
        return true;
    }

    internal virtual bool Validate(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateAndSave(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateBindings(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateFields(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateInput(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateOffsetModel(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidatePage(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidatePointId(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateSignal(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateStationInput(BuildNode l)
    {
        return true;
    }

    #endregion

    #region finish hooks: Confirming, second step: the page runs its job and tells what comes next.

    internal virtual ResultCode Apply(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ApplyReport(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ApplyResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CancelEdit(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CheckSettings(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CollectSelected(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CommitPoint(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CompleteEdit(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ConfirmAndClose(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ConfirmClose(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ConfirmResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode Execute(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode Finish(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode FinishEditing(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode FinishFilter(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetApplyResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetDialogResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetHandlingResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetNavigationResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode GetNextPage(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnApply(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnCloseRequested(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnNavigate(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnSave(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OpenSelected(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode PersistSettings(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ProcessSelection(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ResolveNavigation(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ResolvePointOperation(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ResolveResult(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ResolveSelection(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode RunCalculation(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode SaveAndClose(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode SaveCoordinates(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode SaveMeasurement(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode TryClose(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateAndConfirm(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateClose(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateSelection(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateState(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode __na5bc219ef0793034d1f8e6c3(BuildNode l)
    {
        return ResultCode.Close;
    }

    #endregion

    #region aftersave hooks: After a finished confirmation.

    public virtual void CommitSettings(BuildNode l)
    {
    }

    internal virtual void OnFinish(BuildNode l)
    {
    }

    #endregion

    #region release0 hooks: Closing: the page lets go of its sources, sessions and views. ReleasePage does not run them: each page's override removes or closes the sources that its self-test step opened, and that step does not run when the page opens.

    public virtual void CloseSamples()
    {
    }

    public virtual void DetachControls()
    {
    }

    public virtual void DetachSecondItem()
    {
    }

    public virtual void OnDetach()
    {
    }

    public virtual void ReleaseResources()
    {
    }

    public virtual void ReleaseSession()
    {
    }

    public virtual void ReleaseSource()
    {
    }

    public virtual void ReleaseSources()
    {
    }

    public virtual void ReleaseViews()
    {
    }

    #endregion

    #region release1 hooks: Closing, with the closing message.

    internal virtual void ReleaseMap(BuildNode l)
    {
    }

    #endregion

    #region releaseb hooks: Closing, with the closing message; the answer is not needed.

    public virtual bool ReleaseTimer(BuildNode l)
    {
        return true;
    }

    #endregion

    #region title hooks: The page's title.

    public virtual string Caption()
    {
        return null;
    }

    public virtual string ContentTitle()
    {
        return null;
    }

    public virtual string DisplayName()
    {
        return null;
    }

    public virtual string GetCaption()
    {
        return null;
    }

    public virtual string GetActiveFormCaption()
    {
        return null;
    }

    public virtual string GetActiveFormName()
    {
        return null;
    }

    public virtual string GetComponentName()
    {
        return null;
    }

    public virtual string GetDisplayName()
    {
        return null;
    }

    public virtual string GetDisplayText()
    {
        return null;
    }

    public virtual string GetFilterName()
    {
        return null;
    }

    public virtual string GetHeadText()
    {
        return null;
    }

    public virtual string GetPageName()
    {
        return null;
    }

    public virtual string GetPageTitle()
    {
        return null;
    }

    public virtual string GetTitle()
    {
        return null;
    }

    public virtual string GetToolName()
    {
        return null;
    }

    public virtual string GetViewName()
    {
        return null;
    }

    public new virtual string Title()
    {
        return null;
    }

    #endregion

    #region bindings hooks: The page's command descriptors (tool tips of its controls, captions of its groups).

    public virtual BindingSet Bindings()
    {
        return null;
    }

    public virtual BindingSet BuildSchema()
    {
        return null;
    }

    public virtual BindingSet BuildColumns()
    {
        return null;
    }

    public virtual BindingSet GetColumnSet()
    {
        return null;
    }

    public virtual BindingSet Columns()
    {
        return null;
    }

    public new virtual BindingSet CommandBindings()
    {
        return null;
    }

    public virtual BindingSet GetBindingMap()
    {
        return null;
    }

    public virtual BindingSet GetBindingSchema()
    {
        return null;
    }

    public virtual BindingSet GetBindings()
    {
        return null;
    }

    public virtual BindingSet GetColumnDefinitions()
    {
        return null;
    }

    public virtual BindingSet GetColumnLayout()
    {
        return null;
    }

    public virtual BindingSet GetColumns()
    {
        return null;
    }

    public virtual BindingSet GetCommandBindings()
    {
        return null;
    }

    public virtual BindingSet GetCommandTable()
    {
        return null;
    }

    public virtual BindingSet GetCommands()
    {
        return null;
    }

    public virtual BindingSet GetControlBindings()
    {
        return null;
    }

    public virtual BindingSet GetDataBindings()
    {
        return null;
    }

    public virtual BindingSet GetFieldBindings()
    {
        return null;
    }

    public virtual BindingSet GetFieldDefinitions()
    {
        return null;
    }

    public virtual BindingSet GetFieldMaps()
    {
        return null;
    }

    public virtual BindingSet GetInputBindings()
    {
        return null;
    }

    public virtual BindingSet GetItemSource()
    {
        return null;
    }

    public virtual BindingSet GetPorts()
    {
        return null;
    }

    public virtual BindingSet GetProperties()
    {
        return null;
    }

    public virtual BindingSet GetToolbarItems()
    {
        return null;
    }

    #endregion

    #region other hooks: Page information and actions; plain virtuals for the pages' overrides (the page's own code calls some itself). The page's life runs some of them: the ones that Dispatch names with the messages, OnActivate(BuildNode) among the save hooks where a page overrides it, the calculation hooks that its lists name (clearHooks, runHooks, resultHooks), the ones that LoadPage names on loading, OnSettingToggled on a check box's click, ResetFields on the Clear button, and RefreshFields and HandleRequest on closing.

    internal virtual void ApplyBindings(BuildNode l)
    {
    }

    internal virtual void ApplyCalculation(BuildNode l)
    {
    }

    public virtual void ApplyDefaultBehavior(BuildNode l)
    {
    }

    internal virtual void ApplyDefaultVisibility(BuildNode l)
    {
    }

    internal virtual void ApplyExtras(BuildNode l)
    {
    }

    public virtual void ApplyLayout()
    {
    }

    internal virtual void ApplyOrthogonalDefaults(BuildNode l)
    {
    }

    public virtual void AttachTarget()
    {
    }

    internal virtual bool BindAndRun(BuildNode l)
    {
        return false;
    }

    internal virtual void BuildFeatures(BuildNode l)
    {
    }

    internal virtual bool BuildPointId(BuildNode l)
    {
        return false;
    }

    internal virtual void Calculate(BuildNode l)
    {
    }

    internal virtual bool CanAcceptInput(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanConfirm(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanExecute(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanHandle(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanHandleContext(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanHandleInput(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanLoadPath(GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool CanNavigate(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanOpenPath(Zalsatra.Core.Io.GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool CanProcess(BuildNode l)
    {
        return false;
    }

    internal virtual bool CanSavePath(GPathName l, BuildNode m)
    {
        return false;
    }

    public virtual bool CaptureTarget(BuildNode l)
    {
        return false;
    }

    public virtual void ClearAll(BuildNode l)
    {
    }

    internal virtual void ClearDerivedData(BuildNode l)
    {
    }

    internal virtual void ClearEditFields(BuildNode l)
    {
    }

    internal virtual void ClearEmptyFields(BuildNode l)
    {
    }

    public virtual void ClearFields(BuildNode l)
    {
    }

    public virtual void ClearInputs(BuildNode l)
    {
    }

    public virtual void ClearPage(BuildNode l)
    {
    }

    internal virtual void ClearPreview(BuildNode l)
    {
    }

    internal virtual void ClearRows(BuildNode l)
    {
    }

    public virtual void ClearSecondaryField()
    {
    }

    public virtual string Code()
    {
        return null;
    }

    internal virtual object CollectSelectedPoints(ControlGroup l)
    {
        return null;
    }

    internal virtual void CommitOrientation(BuildNode l)
    {
    }

    internal virtual bool ConfirmSelection(BuildNode l)
    {
        return false;
    }

    public virtual string ContentId()
    {
        return null;
    }

    public virtual string ContentKey()
    {
        return null;
    }

    public virtual void Deactivate()
    {
    }

    internal virtual void DrawOrientation(BuildNode l)
    {
    }

    internal virtual void DrawPreview(BuildNode l)
    {
    }

    public virtual PageOptions.PageFlags ElementKind()
    {
        return default(PageOptions.PageFlags);
    }

    internal virtual void EnableControl1(BuildNode l)
    {
    }

    public virtual void EnsureDataSource()
    {
    }

    internal virtual void ExportResults(BuildNode l)
    {
    }

    internal virtual bool ForwardInput(BuildNode l)
    {
        return false;
    }

    internal virtual object GetActivePoints(ControlGroup l)
    {
        return null;
    }

    public virtual string GetCaptionKey()
    {
        return null;
    }

    public virtual PageOptions.PageFlags GetCategory()
    {
        return default(PageOptions.PageFlags);
    }

    public virtual string GetCategoryName()
    {
        return null;
    }

    public virtual object GetCellValue(ColumnKind l)
    {
        return null;
    }

    public virtual List<string> GetColumnHeaders()
    {
        return null;
    }

    public virtual string GetComponentKey()
    {
        return null;
    }

    public virtual string GetContextName()
    {
        return null;
    }

    public virtual string GetDefaultAlias()
    {
        return null;
    }

    public virtual string GetDescription()
    {
        return null;
    }

    public virtual string DefaultFormHelpText()
    {
        return null;
    }

    public virtual string GetDescriptionKey()
    {
        return null;
    }

    public virtual IValidatable.PageKind GetDocumentType()
    {
        return default(IValidatable.PageKind);
    }

    public virtual string GetFileFastKeybordMessages()
    {
        return null;
    }

    public virtual List<string> GetHeaderNames()
    {
        return null;
    }

    public virtual string GetHelpFile()
    {
        return null;
    }

    public virtual string GetHelpKey()
    {
        return null;
    }

    public virtual string GetHelpTitle()
    {
        return null;
    }

    public virtual string GetHelpTopic()
    {
        return null;
    }

    internal virtual ResultCode GetHitTestMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual ResultCode GetAccessMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual string GetIdentifier()
    {
        return null;
    }

    public virtual string GetInfo()
    {
        return null;
    }

    public virtual object GetItem(int l)
    {
        return null;
    }

    internal virtual object GetItems(ControlGroup l)
    {
        return null;
    }

    public virtual List<string> GetKeywords()
    {
        return null;
    }

    public virtual IValidatable.PageKind GetKind()
    {
        return default(IValidatable.PageKind);
    }

    public virtual List<string> GetLabels()
    {
        return null;
    }

    internal virtual ResultCode GetLayoutKind(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual ResultCode GetLayoutMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual int GetMinimumIndex()
    {
        return 0;
    }

    public virtual string GetModuleDescription()
    {
        return null;
    }

    public virtual string GetModuleName()
    {
        return null;
    }

    internal virtual ResultCode GetNavigationMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual int GetOrder()
    {
        return 0;
    }

    public virtual string GetPageKey()
    {
        return null;
    }

    public virtual IValidatable.PageKind GetPageKind()
    {
        return default(IValidatable.PageKind);
    }

    public virtual int GetPageLevel()
    {
        return 0;
    }

    public virtual string GetPageSource()
    {
        return null;
    }

    public virtual IValidatable.PageKind GetPageType()
    {
        return default(IValidatable.PageKind);
    }

    public virtual string GetPageTypeName()
    {
        return null;
    }

    public virtual int GetPanelCount()
    {
        return 0;
    }

    public virtual IValidatable.PageKind GetPanelKind()
    {
        return default(IValidatable.PageKind);
    }

    internal virtual ResultCode GetPanelKind(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual ResultCode GetPanelType(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual object GetPointList(ControlGroup l)
    {
        return null;
    }

    public virtual int GetPointTypeCode()
    {
        return 0;
    }

    internal virtual ResultCode GetPresentationMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual List<string> GetRequiredFieldNames()
    {
        return null;
    }

    public virtual List<string> GetRequiredKeys()
    {
        return null;
    }

    public virtual string GetResourceKey()
    {
        return null;
    }

    public virtual List<string> GetResourceNames()
    {
        return null;
    }

    public virtual string GetResourceUri()
    {
        return null;
    }

    internal virtual ResultCode GetResultCode(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual ResultCode GetResultKind(BuildNode l)
    {
        return ResultCode.Default;
    }

    internal virtual ResultCode GetResultMode(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual string GetScriptId()
    {
        return null;
    }

    public virtual string GetSecondaryResourceKey()
    {
        return null;
    }

    internal virtual object GetSelectedPoints(ControlGroup l)
    {
        return null;
    }

    public virtual string GetSourceName()
    {
        return null;
    }

    internal virtual ResultCode GetStepAction(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual List<string> GetStepNames()
    {
        return null;
    }

    public virtual string GetStorageKey()
    {
        return null;
    }

    public virtual string GetSubDescription()
    {
        return null;
    }

    public virtual string GetSubtitle()
    {
        return null;
    }

    public virtual string GetTitleKey()
    {
        return null;
    }

    public virtual List<string> GetTitleLines()
    {
        return null;
    }

    public virtual IValidatable.PageKind GetToolKind()
    {
        return default(IValidatable.PageKind);
    }

    public virtual int GetTypeCode()
    {
        return 0;
    }

    public virtual string GetTypeNameKey()
    {
        return null;
    }

    public virtual int GetVersion()
    {
        return 0;
    }

    public virtual string GetViewKey()
    {
        return null;
    }

    internal virtual ResultCode GetViewKind(BuildNode l)
    {
        return ResultCode.Default;
    }

    public virtual string GetWindowKey()
    {
        return null;
    }

    public virtual string GroupName()
    {
        return null;
    }

    internal virtual bool HandleAppend(BuildNode l)
    {
        return false;
    }

    internal virtual bool HandleApply(BuildNode l)
    {
        return false;
    }

    public virtual void HandleClear(BuildNode l)
    {
    }

    internal virtual void HandleControlEvent(BuildNode l)
    {
    }

    internal virtual void HandleElementAction(BuildNode l)
    {
    }

    internal virtual void HandleLabel(BuildNode l)
    {
    }

    internal virtual void HandleLabels(BuildNode l)
    {
    }

    internal virtual void HandleMouse(BuildNode l)
    {
    }

    internal virtual void HandleNoOp(BuildNode l)
    {
    }

    internal virtual void HandleOffsetPerpClick(BuildNode l)
    {
    }

    internal virtual bool HandlePointerEvent(BuildNode l)
    {
        return false;
    }

    /// <summary>
    /// Run on closing (ReleasePage).
    /// </summary>
    public virtual bool HandleRequest(BuildNode l)
    {
        return false;
    }

    internal virtual bool HandleReset(BuildNode l)
    {
        return false;
    }

    internal virtual void HandleSelection(BuildNode l)
    {
    }

    internal virtual bool HitTest(BuildNode l)
    {
        return false;
    }

    internal virtual void InitializeSignalHeight(BuildNode l)
    {
    }

    internal virtual bool IsValid(BuildNode l)
    {
        return false;
    }

    public virtual IValidatable.PageKind Kind()
    {
        return default(IValidatable.PageKind);
    }

    internal virtual bool LoadFile(Zalsatra.Core.Io.GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual void LoadFromMeasurement(BuildNode l)
    {
    }

    internal virtual void LoadFromModel(BuildNode l)
    {
    }

    internal virtual void LoadPointValue(BuildNode l)
    {
    }

    internal virtual bool LoadState(BuildNode l)
    {
        return false;
    }

    internal virtual bool LoadValues(BuildNode l)
    {
        return false;
    }

    public virtual string Memo()
    {
        return null;
    }

    internal virtual bool OnActivate(BuildNode l)
    {
        return false;
    }

    internal virtual void OnActivated(BuildNode l)
    {
    }

    internal virtual bool OnBegin(BuildNode l)
    {
        return false;
    }

    internal virtual void OnCancel(BuildNode l)
    {
    }

    public virtual bool OnClose(BuildNode l)
    {
        return false;
    }

    public virtual void OnCommitted(BuildNode l)
    {
    }

    internal virtual void OnDeactivate(BuildNode l)
    {
    }

    public virtual void OnDeactivated()
    {
    }

    internal virtual void OnDeactivated(BuildNode l)
    {
    }

    internal virtual void OnEnd(BuildNode l)
    {
    }

    internal virtual void OnEnter(BuildNode l)
    {
    }

    internal virtual void OnInputEvent(BuildNode l)
    {
    }

    public virtual void OnItemChecked(object l, System.Windows.RoutedEventArgs m)
    {
    }

    internal virtual void OnLeave(BuildNode l)
    {
    }

    internal virtual bool OnLoadRequest(BuildNode l)
    {
        return false;
    }

    internal virtual bool OnOpen(GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool OnPageEntered(BuildNode l)
    {
        return false;
    }

    internal virtual void OnPointAccepted(BuildNode l)
    {
    }

    internal virtual void OnRefresh(BuildNode l)
    {
    }

    internal virtual void OnReset(BuildNode l)
    {
    }

    public virtual void OnRestart(BuildNode l)
    {
    }

    internal virtual bool OnRowChanged(BuildNode l)
    {
        return false;
    }

    internal virtual bool OnSave(GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool OnSettingToggled(BuildNode l)
    {
        return false;
    }

    internal virtual void OnViewChanged(BuildNode l)
    {
    }

    internal virtual bool OpenPath(Zalsatra.Core.Io.GPathName l, BuildNode m)
    {
        return false;
    }

    public virtual string PageDescription()
    {
        return null;
    }

    public virtual PageOptions.PageFlags PageKind()
    {
        return default(PageOptions.PageFlags);
    }

    public virtual string PageName()
    {
        return null;
    }

    public virtual string PopUpResourceName()
    {
        return null;
    }

    public virtual void PrepareStep(BuildNode l)
    {
    }

    internal virtual bool ProcessInput(BuildNode l)
    {
        return false;
    }

    internal virtual void PublishResults(BuildNode l)
    {
    }

    internal virtual bool ReadPointData(BuildNode l)
    {
        return false;
    }

    public virtual object ReadValue(ColumnKind l)
    {
        return null;
    }

    public virtual object ReadValue(int l)
    {
        return null;
    }

    /// <summary>
    /// Recalculates the page from what its fields hold now (the pages call it with null): as
    /// ExecuteInput, and a page without a run hook of its own runs its model (SetModel). A page that
    /// overrides it gives its run hook under this name (ExecuteInput runs it).
    /// </summary>
    internal virtual bool Recalculate(BuildNode l)
    {
        return ExecuteInput(l, true);
    }

    public virtual void Refresh()
    {
    }

    internal virtual void Refresh(BuildNode l)
    {
    }

    internal virtual void RefreshCoordinates(BuildNode l)
    {
    }

    internal virtual void RefreshDisplay(BuildNode l)
    {
    }

    internal virtual void RefreshDistance(BuildNode l)
    {
    }

    /// <summary>
    /// Fills the fields from the page's data (LoadFromMeasurement): the pages call it when they are
    /// given a measurement (MeasurementEditor, with None); the page's life runs it on loading and
    /// on closing, with those messages. A page that overrides it fills its fields itself.
    /// </summary>
    internal virtual void RefreshFields(BuildNode l)
    {
        LoadFromMeasurement(l);
    }

    internal virtual void RefreshGrid(BuildNode l)
    {
    }

    internal virtual void RefreshList(BuildNode l)
    {
    }

    internal virtual void RefreshLists(BuildNode l)
    {
    }

    internal virtual void RefreshOutput(BuildNode l)
    {
    }

    internal virtual void RefreshOutputs(BuildNode l)
    {
    }

    internal virtual void RefreshPointColumn(BuildNode l)
    {
    }

    internal virtual bool RefreshPointState(BuildNode l)
    {
        return false;
    }

    public virtual void RefreshPoints(BuildNode l)
    {
    }

    /// <summary>
    /// Recalculates the page (Recalculate) under the name TriangleSolverPage calls; a page that
    /// overrides it gives its result hook under this name.
    /// </summary>
    internal virtual void RefreshResults(BuildNode l)
    {
        Recalculate(l);
    }

    internal virtual void RefreshSelection(BuildNode l)
    {
    }

    internal virtual void RefreshSignal(BuildNode l)
    {
    }

    internal virtual void RefreshSources(BuildNode l)
    {
    }

    public virtual void RefreshStatus()
    {
    }

    internal virtual void RefreshStatus(BuildNode l)
    {
    }

    internal virtual void RefreshSummary(BuildNode l)
    {
    }

    public virtual void RefreshView()
    {
    }

    public virtual void RefreshView(BuildNode l)
    {
    }

    public virtual void RegisterBindings(BuildNode l)
    {
    }

    internal virtual void RegisterDynamicBindings(BuildNode l)
    {
    }

    internal virtual void RegisterOutputs(BuildNode l)
    {
    }

    public virtual void ReleaseSelection()
    {
    }

    public virtual void Reload(BuildNode l)
    {
    }

    public virtual void Render()
    {
    }

    internal virtual void RenderOutput(BuildNode l)
    {
    }

    public virtual void ResetControls(BuildNode l)
    {
    }

    internal virtual void ResetData(BuildNode l)
    {
    }

    public virtual void ResetFields(BuildNode l)
    {
    }

    internal virtual void ResetGeometry(BuildNode l)
    {
    }

    internal virtual void ResetGraphic(BuildNode l)
    {
    }

    internal virtual void ResetInfoFields(BuildNode l)
    {
    }

    public virtual void ResetInput(BuildNode l)
    {
    }

    public virtual void ResetInputs(BuildNode l)
    {
    }

    public virtual void ResetOrientations(BuildNode l)
    {
    }

    public virtual void ResetSelection()
    {
    }

    internal virtual void ResetSelection(BuildNode l)
    {
    }

    public virtual void ResetState()
    {
    }

    public virtual void ResetView(BuildNode l)
    {
    }

    internal virtual void ResetViews(BuildNode l)
    {
    }

    internal virtual object ResolveData(ControlGroup l)
    {
        return null;
    }

    internal virtual void SaveCoords(BuildNode l)
    {
    }

    internal virtual bool SaveFieldValues(BuildNode l)
    {
        return false;
    }

    internal virtual void SetDefaultValue(BuildNode l)
    {
    }

    internal virtual void ShowAngles(BuildNode l)
    {
    }

    internal virtual void ShowCoordinates(BuildNode l)
    {
    }

    public virtual void ShowHelpTopic(BuildNode l)
    {
    }

    public virtual List<string> SourceNames()
    {
        return null;
    }

    internal virtual void StoreOffsetResult(BuildNode l)
    {
    }

    internal virtual void SyncTransformChecks(BuildNode l)
    {
    }

    public virtual string ToolDescription()
    {
        return null;
    }

    public virtual IValidatable.PageKind ToolKind()
    {
        return default(IValidatable.PageKind);
    }

    public virtual string ToolName()
    {
        return null;
    }

    internal virtual bool TryApply(BuildNode l)
    {
        return false;
    }

    internal virtual bool TryApplyToModel(BuildNode l)
    {
        return false;
    }

    internal virtual bool TryCommit(BuildNode l)
    {
        return false;
    }

    internal virtual bool TryHandleEvent(BuildNode l)
    {
        return false;
    }

    internal virtual bool TryOpenFile(GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool TryOpenPath(Zalsatra.Core.Io.GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool TryPickDistance(BuildNode l)
    {
        return false;
    }

    internal virtual bool TrySaveFile(GPathName l, BuildNode m)
    {
        return false;
    }

    internal virtual bool TryUpdateSelection(BuildNode l)
    {
        return false;
    }

    internal virtual bool TryValidateEdit(BuildNode l)
    {
        return false;
    }

    internal virtual void UpdateCalculatedResult(BuildNode l)
    {
    }

    internal virtual void UpdateControlStates(BuildNode l)
    {
    }

    internal virtual void UpdateControls(BuildNode l)
    {
    }

    internal virtual void UpdateEmptyStates(BuildNode l)
    {
    }

    internal virtual void UpdateGraph(BuildNode l)
    {
    }

    internal virtual void UpdateLookupField(BuildNode l)
    {
    }

    internal virtual void UpdateOutputs(BuildNode l)
    {
    }

    internal virtual void UpdateResultView(BuildNode l)
    {
    }

    internal virtual void UpdateResults(BuildNode l)
    {
    }

    internal virtual void UpdateValues(BuildNode l)
    {
    }

    public virtual void Validate()
    {
    }

    internal virtual bool ValidateAndRefresh(BuildNode l)
    {
        return false;
    }

    public virtual void ValidateInput()
    {
    }

    public virtual void ValidateInputs()
    {
    }

    public virtual string _GetPresenterId()
    {
        return null;
    }

    internal virtual bool __n1731f0654e1ca2abfe99eeca(BuildNode l)
    {
        return false;
    }

    public virtual void RestartInput(BuildNode l)
    {
    }

    internal virtual bool __n7ce91c43b3107b22fdc0ce79(BuildNode l)
    {
        return false;
    }

    internal virtual bool __n9555491d2d80de5023f3b3b7(BuildNode l)
    {
        return false;
    }

    public virtual string GetCaptionText()
    {
        return null;
    }

    public virtual string GetDescriptionText()
    {
        return null;
    }

    internal virtual void __nf25a33d76d260782e5aef51c(BuildNode l)
    {
    }

    public virtual void __nf806c9b34160fc0e24958815()
    {
    }

    public virtual string xamlFileNamForCopyInUse()
    {
        return null;
    }

    #endregion

    #region hook properties

    public virtual string Description => null;

    public virtual IValidatable.PageKind GetDocumentKind => default(IValidatable.PageKind);

    public virtual List<string> GetFieldNames => null;

    public virtual BindingSet GetLayout => null;

    public virtual string ModuleName => null;

    public virtual string PageTitle => null;

    public virtual List<string> ModeNames => null;

    public virtual string ConfigKey => null;

    public virtual string HelpTopic => null;

    public virtual BindingSet FieldDefinitions => null;

    public virtual string ResultTableName => null;

    public virtual BindingSet Tools => null;

    public virtual IValidatable.PageKind ViewKind => default(IValidatable.PageKind);

    #endregion

    #region the page's life: the hooks above in their order

    /// <summary>
    /// Joins the page's tagged controls to its fields, shows its title and tool tips, then activates
    /// it (mode 0), shows its sources in their groups' selectors and loads it.
    /// </summary>
    private void OnPageLoaded(object sender, RoutedEventArgs e)
    {
        JoinTaggedControls(this);
        string title = FindTitle();
        if (title != null)
        {
            base.Title = title;
        }
        BindingSet bindings = FindBindings();
        if (bindings != null)
        {
            bindings.Apply(this);
        }
        if (ActivatePage(0))
        {
            sourceGroups.ForEach(ShowSources);
            LoadPage(new BuildNode(EventKind.Load));
        }
    }

    private void OnPageClosed(object sender, EventArgs e)
    {
        ReleasePage(new BuildNode(EventKind.Closed));
    }

    /// <summary>
    /// The first title a page gives under one of its names.
    /// </summary>
    public string FindTitle()
    {
        return Caption() ?? ContentTitle() ?? DisplayName() ?? GetCaption() ?? GetActiveFormCaption() ?? GetActiveFormName() ?? GetComponentName() ?? GetDisplayName() ?? GetDisplayText() ?? GetFilterName() ?? GetHeadText() ?? GetPageName() ?? GetPageTitle() ?? GetTitle() ?? GetToolName() ?? GetViewName() ?? Title() ?? PageTitle ?? ModuleName;
    }

    /// <summary>
    /// The command descriptors a page gives under one of its names.
    /// </summary>
    public BindingSet FindBindings()
    {
        return Bindings() ?? BuildSchema() ?? BuildColumns() ?? GetColumnSet() ?? Columns() ?? CommandBindings() ?? GetBindingMap() ?? GetBindingSchema() ?? GetBindings() ?? GetColumnDefinitions() ?? GetColumnLayout() ?? GetColumns() ?? GetCommandBindings() ?? GetCommandTable() ?? GetCommands() ?? GetControlBindings() ?? GetDataBindings() ?? GetFieldBindings() ?? GetFieldDefinitions() ?? GetFieldMaps() ?? GetHost() ?? GetInputBindings() ?? GetItemSource() ?? GetPorts() ?? GetProperties() ?? GetToolbarItems() ?? Tools ?? GetLayout ?? FieldDefinitions;
    }

    /// <summary>
    /// Runs the activation hooks with the start mode; false as soon as one refuses. The activate
    /// hooks that a page overrides with a self-test step (fixed point ids, fixture files, unchecked
    /// [0]/First(), sample values) do not run when a page opens.
    /// </summary>
    public bool ActivatePage(int mode)
    {
        return ApplyDefaultSelection(mode) &&
            Configure(mode) &&
            EnableAllOptions(mode) &&
            Initialize(mode) &&
            InitializeData(mode) &&
            InitializeMeasurement(mode) &&
            InitializeSources(mode) &&
            HandleLevellingAction(mode) &&
            LoadCoordinates(mode) &&
            TryLoadPolar(mode) &&
            InitColumns(mode) &&
            LoadLinks(mode) &&
            OnShowing(mode) &&
            SetDefaultContent(mode) &&
            SetupDefaults(mode) &&
            Start(mode) &&
            TryLoadDefaults(mode) &&
            TryLoadSettings(mode);
    }

    /// <summary>
    /// Fills the controls (load hooks, then the check boxes and fields from the page's data:
    /// UpdateControlStates, RefreshFields), then hands the load message to the message hooks and
    /// brings the controls' state up to date (Dispatch).
    /// </summary>
    internal void LoadPage(BuildNode node)
    {
        ApplyDefaults(node);
        ApplyDefaultVisibility(node);
        ApplyInitialState(node);
        HandleInitialized(node);
        HandleLoad(node);
        LoadControlStates(node);
        LoadDataSources(node);
        FillFromDataSource(node);
        RefreshFromSource(node);
        LoadFilterSettings(node);
        LoadFromSettings(node);
        LoadItems(node);
        LoadPageData(node);
        LoadSettings(node);
        OnInitialize(node);
        PopulateControls(node);
        UpdateControlStates(node);
        RefreshFields(node);
        LoadFromModel(node);
        Dispatch(node);
    }

    /// <summary>
    /// Hands a message to the page: a confirmation goes through ConfirmPage, every other message to
    /// the message hooks; then the controls' state is brought up to date.
    /// </summary>
    internal void Dispatch(BuildNode node)
    {
        if (node.GetKey() == EventKind.Confirm || node.GetKey() == EventKind.Accept)
        {
            ConfirmPage(node);
            return;
        }
        DispatchInput(node);
        ApplyCalculation(node);
        CommitOrientation(node);
        HandleAction(node);
        HandleButtonClick(node);
        HandleButtonMessage(node);
        HandleCommand(node);
        HandleControlEvent(node);
        HandleElementAction(node);
        HandleEvent(node);
        HandleInput(node);
        HandleItemChanged(node);
        HandleKeyAction(node);
        HandleMessage(node);
        HandleMouse(node);
        HandleNotification(node);
        HandleOffsetPerpClick(node);
        HandleResetCommand(node);
        HandleSelection(node);
        HandleStateChange(node);
        HandleUpdate(node);
        HandleUserAction(node);
        NotifyManagerWindowChanged(node);
        OnButtonClick(node);
        OnCommand(node);
        OnCommandExecuted(node);
        OnContextChanged(node);
        OnControlEvent(node);
        OnDataChanged(node);
        OnEvent(node);
        OnInputChanged(node);
        OnInputEvent(node);
        OnKeyEvent(node);
        OnMessage(node);
        OnRowsChanged(node);
        OnSessionEvent(node);
        OnStateChanged(node);
        OnStatusChanged(node);
        OnStepChanged(node);
        OnUpdateState(node);
        OnValueChanged(node);
        ProcessCommand(node);
        UpdateLookupField(node);
        ApplyDefaultBehavior(node);
        UpdatePage();
    }

    internal void RaiseEvent(BuildNode node)
    {
        Dispatch(node);
    }

    internal void RaiseEvent(EventKind kind)
    {
        Dispatch(new BuildNode(kind));
    }

    /// <summary>
    /// Hands a message to the page after the current one is done (from inside a handler): it is
    /// queued on the page's dispatcher and dispatched then.
    /// </summary>
    internal void PostEvent(BuildNode node)
    {
        Dispatcher.BeginInvoke(new Action(() => Dispatch(node)));
    }

    /// <summary>
    /// The key handler of the measurement pages (their PreviewKeyDown): Enter moves the keyboard
    /// focus on to the next field, so a row is typed in without the mouse. The column set is the
    /// page's shown columns (the focus move visits only visible, enabled controls).
    /// </summary>
    internal void HandleKeyDown(object sender, System.Windows.Input.KeyEventArgs e, ItemArrayHolder columns)
    {
        if (e.Key != System.Windows.Input.Key.Enter)
        {
            return;
        }
        if (MoveFocus(null))
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Moves the keyboard focus on from the focused field to the next one (Enter in a measurement
    /// page; AngleMeasurePage after its points are recorded, with no message).
    /// </summary>
    internal bool MoveFocus(BuildNode node)
    {
        UIElement focused = System.Windows.Input.Keyboard.FocusedElement as UIElement;
        return focused != null && focused.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
    }

    /// <summary>
    /// Brings the controls' state up to date after a value or selection changed.
    /// </summary>
    internal void UpdateView(BuildNode node)
    {
        UpdatePage();
    }

    private void UpdatePage()
    {
        EnsureDefaultValues();
        EnsureDefaults();
        RefreshState();
        UpdateButtonState();
        UpdateButtonStates();
        UpdateButtons();
        UpdateCalculateState();
        UpdateControlStates();
        UpdateEnabledState();
        UpdateFieldStates();
        UpdateVisibility();
    }

    /// <summary>
    /// Confirms the page: it is calculated (ExecuteInput: the save hooks read and store the values,
    /// the run hooks compute, the result hooks show the result; a refusal keeps the page open and
    /// gives NeedMore), then the page's finish hook runs its job. A page with no finish hook closes;
    /// one that refuses to close (KeepsOpen) stays open, any other result closes it, a modal page
    /// with the dialog result true.
    /// </summary>
    internal ResultCode ConfirmPage(BuildNode node)
    {
        if (!ExecuteInput(node))
        {
            return ResultCode.NeedMore;
        }
        ResultCode result = ResultCode.Close;
        foreach (string name in finishHooks)
        {
            MethodInfo hook = GetOverriddenHook(name);
            if (hook != null)
            {
                result = (ResultCode)hook.Invoke(this, new object[] { node });
            }
        }
        CommitSettings(node);
        OnFinish(node);
        if (!KeepsOpen(result, node))
        {
            if (IsShownAsDialog())
            {
                DialogResult = true;
            }
            else
            {
                Close();
            }
        }
        return result;
    }

    /// <summary>
    /// The results by which a finish hook refuses to close its page: the close is cancelled
    /// (ConnectedView's refusing settings page, the report manager's "close after open" turned off,
    /// PrintSettingsPage's failed save), failed, invalid, or is to be tried again.
    /// </summary>
    private static readonly ResultCode[] refusals = { ResultCode.Cancel, ResultCode.Error, ResultCode.Fail, ResultCode.Failed, ResultCode.Invalid, ResultCode.KeepOpen, ResultCode.NeedMore, ResultCode.Retry };

    /// <summary>
    /// True when the page stays open after its finish hook: the hook refused; or the page was
    /// confirmed with its Process button, which runs the page's job and keeps its results on view
    /// (PointDistanceWindow's groups and Save, PointInputPage's result groups), unless the hook
    /// closes it normally (Normal: CoordinateDistanceWindow's SaveAndClose); or a modeless page
    /// carries on with its next entry (Continue, Success: LevellingWindow and PointEditor move on to
    /// the next point id), where a modal one ends with its dialog result (PrintSettingsPage's good
    /// save, ConfigPage).
    /// </summary>
    private bool KeepsOpen(ResultCode result, BuildNode node)
    {
        return refusals.Contains(result)
            || result != ResultCode.Normal && node != null && node.GetSource() != null && node.GetSource().Scope() == App.Views.BindingScope.BtnProcess
            || !IsShownAsDialog() && (result == ResultCode.Continue || result == ResultCode.Success);
    }

    /// <summary>
    /// The save hooks in their order: the page reads, checks and stores its values; false as soon as
    /// one refuses. SaveSettings follows ValidateAndSave (TransformEditorWindow sends its result
    /// summary after the run that ValidateAndSave starts). CommitCalculation and ApplyChanges come
    /// last: they compute or apply what the others have read (PointInputPage's leg from what
    /// SaveToSettings read, ChainageTool's bend from TryCaptureInputs; the sources and points of
    /// ValidateInput, the column choices that SaveColumnFlags, ApplySettings, TrySaveSettings and
    /// OnActivate store).
    /// </summary>
    private bool RunSaveHooks(BuildNode node)
    {
        return ApplyControlSelection(node) &&
            ApplyDistanceInput(node) &&
            ApplyFilter(node) &&
            ApplyInputs(node) &&
            ApplyOk(node) &&
            ApplyOptions(node) &&
            ApplyParameters(node) &&
            ApplySelection(node) &&
            ApplySettings(node) &&
            ApplyTransformMode(node) &&
            BindInputs(node) &&
            CanCommit(node) &&
            CanProceed(node) &&
            CaptureSelectedIndex(node) &&
            CaptureSelection(node) &&
            CheckInputs(node) &&
            CollectControls(node) &&
            CollectInput(node) &&
            CommitData(node) &&
            CommitInputs(node) &&
            CommitSelection(node) &&
            CommitValues(node) &&
            ExecuteSelect(node) &&
            (!IsOverridden("OnActivate") || OnActivate(node)) &&
            PopulatePointRecord(node) &&
            PrepareSource(node) &&
            SaveObservationFields(node) &&
            SaveOptions(node) &&
            SaveProgram(node) &&
            SaveReportOptions(node) &&
            SaveToModel(node) &&
            SaveToSettings(node) &&
            SaveValues(node) &&
            SaveColumnFlags(node) &&
            UpdateOptions(node) &&
            TryApplySettings(node) &&
            TryApplyValues(node) &&
            TryBuildOutput(node) &&
            TryCaptureInputs(node) &&
            TryCommitEdit(node) &&
            TryCommitPoint(node) &&
            TryReadDistance(node) &&
            TryReadInput(node) &&
            TrySaveSettings(node) &&
            Validate(node) &&
            ValidateAndSave(node) &&
            SaveSettings(node) &&
            ValidateBindings(node) &&
            ValidateFields(node) &&
            ValidateInput(node) &&
            ValidateOffsetModel(node) &&
            ValidatePage(node) &&
            ValidatePointId(node) &&
            ValidateStationInput(node) &&
            CommitCalculation(node) &&
            ApplyChanges(node);
    }

    /// <summary>
    /// Calculates the page once without closing it (its Calculate button, Recalculate, and a
    /// confirmation before its finish hook): the clear hooks empty its results, the save hooks read
    /// and check its fields, the run hooks read the rest and compute, and after a successful run the
    /// result hooks show (and store) the result. A page with no run hook of its own runs the model it
    /// set with SetModel when runModel is set (Recalculate). Without a message (null) the page is
    /// calculated on its own, without a modifier.
    /// </summary>
    internal bool ExecuteInput(BuildNode node, bool runModel = false)
    {
        node = node ?? new BuildNode(EventKind.Recalculate);
        RunHooks(clearHooks, node);
        if (!RunSaveHooks(node))
        {
            return false;
        }
        if (runHooks.Any(IsOverridden) ? !RunHooks(runHooks, node) : runModel && GetModel() != null && !GetModel().TryProcess(node))
        {
            return false;
        }
        RunHooks(resultHooks, node);
        if (node.GetModifier() == Modifiers2.Explicit || node.GetModifier() == Modifiers2.Confirm)
        {
            RecordPoints();
        }
        return true;
    }

    /// <summary>
    /// The page's own calculation hooks, each run only where the page overrides it, in this order.
    /// Clear hooks: empty the results before a run; last, ValidateSignal (Codec30) clears the
    /// station's height field and reads the station and its height anew, and its answer (false
    /// when a height was given) stops nothing.
    /// </summary>
    private static readonly string[] clearHooks = { "ApplyExtras", "ApplyOrthogonalDefaults", "ClearDerivedData", "ClearEditFields", "ClearEmptyFields", "ClearPreview", "HandleLabels", "OnLeave", "RefreshOutputs", "RefreshPointColumn", "UpdateResults", "ValidateSignal" };

    /// <summary>
    /// Run hooks: read what the save hooks do not, then compute (most run the page's model); false
    /// stops the run.
    /// </summary>
    private static readonly string[] runHooks = { "CaptureTarget", "TryApply", "BuildPointId", "HandleApply", "IsValid", "TryPickDistance", "TryValidateEdit", "TryUpdateSelection", "ValidateAndRefresh", "TryCommit", "CanExecute", "BindAndRun", "CanAcceptInput", "CanHandle", "CanHandleInput", "CanProcess", "ForwardInput", "HandleAppend", "HandlePointerEvent", "HandleReset", "HitTest", "LoadValues", "OnBegin", "OnPageEntered", "OnRowChanged", "ProcessInput", "Recalculate", "RefreshPointState" };

    /// <summary>
    /// Result hooks: show (and store) the result of a successful run.
    /// </summary>
    private static readonly string[] resultHooks = { "DrawOrientation", "DrawPreview", "ExportResults", "OnEnd", "OnPointAccepted", "PublishResults", "RefreshDisplay", "RefreshDistance", "RefreshGrid", "RefreshResults", "RefreshSignal", "RefreshSummary", "RenderOutput", "ShowAngles", "StoreOffsetResult", "UpdateCalculatedResult", "UpdateEmptyStates", "UpdateGraph", "UpdateOutputs", "UpdateResultView", "UpdateValues", "OnViewChanged" };

    /// <summary>
    /// Runs the hooks of the list that the page overrides, in order; false as soon as a bool hook
    /// refuses.
    /// </summary>
    private bool RunHooks(string[] names, BuildNode node)
    {
        foreach (string name in names)
        {
            MethodInfo hook = GetOverriddenHook(name);
            if (hook != null && hook.Invoke(this, new object[] { node }) is false)
            {
                return false;
            }
        }
        return true;
    }

    private static readonly string[] finishHooks = { "Apply", "ApplyReport", "ApplyResult", "CancelEdit", "CheckSettings", "CollectSelected", "CommitPoint", "CompleteEdit", "ConfirmAndClose", "ConfirmClose", "ConfirmResult", "Execute", "Finish", "FinishEditing", "FinishFilter", "GetApplyResult", "GetResult", "GetDialogResult", "GetHandlingResult", "GetNavigationResult", "GetNextPage", "OnApply", "OnCloseRequested", "OnNavigate", "OnSave", "OpenSelected", "PersistSettings", "ProcessSelection", "ResolveNavigation", "ResolvePointOperation", "ResolveResult", "ResolveSelection", "RunCalculation", "SaveAndClose", "SaveCoordinates", "SaveMeasurement", "TryClose", "ValidateAndConfirm", "ValidateClose", "ValidateSelection", "ValidateState", "__na5bc219ef0793034d1f8e6c3" };

    private const BindingFlags HookFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private bool IsOverridden(string name)
    {
        return GetOverriddenHook(name) != null;
    }

    /// <summary>
    /// The page's own override of the hook of that name taking the message (or the argument type
    /// given: the recorder hooks take a PointRecorder2), or null.
    /// </summary>
    private MethodInfo GetOverriddenHook(string name, Type argument = null)
    {
        MethodInfo method = GetType().GetMethod(name, HookFlags, null, new Type[] { argument ?? typeof(BuildNode) }, null);
        return method != null && method.DeclaringType != typeof(PageBase) ? method : null;
    }

    /// <summary>
    /// Releases the page on closing (release1 and releaseb hooks, and RefreshFields with the
    /// closing message); the release0 hooks, the self-test steps' other half, are not run.
    /// </summary>
    private void ReleasePage(BuildNode node)
    {
        RefreshFields(node);
        ReleaseMap(node);
        ReleaseTimer(node);
        // The viewer (MainWindow2) lets go of its ViewerCommands link here, so a closed viewer is
        // not shown again.
        HandleRequest(node);
    }

    #endregion
}
