using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Base of the program's dialog pages (a window each). A page names its controls by control
/// bindings (group and slot) and keeps their state here, one field per binding: text or value,
/// check state, list items and selection, enabled state with the hint why not, error, visibility.
/// A control registered for a binding shows its field. Its data sources sit in slots, one per
/// bound source group. The page's own code comes in through the hooks below, which the page
/// overrides under its own names; the region "the page's life" runs them in their order: load,
/// messages, confirmation (save, then finish), release.
/// </summary>
public abstract class PageBase : ComponentBase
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
    /// Joins a control to a binding: the control shows the binding's field from now on and is
    /// tagged with the binding (BindingSet.Apply finds it by that tag).
    /// </summary>
    public void RegisterBinding(ControlBinding binding, FrameworkElement element)
    {
        Field field = GetField(binding);
        field.Element = element;
        if (element != null)
        {
            element.Tag = binding;
        }
        Show(field);
    }

    /// <summary>
    /// The control registered for a binding, or null.
    /// </summary>
    public FrameworkElement ResolveElement(ControlBinding binding)
    {
        Field field;
        return fields.TryGetValue(binding, out field) ? field.Element : null;
    }

    private static void Show(Field field)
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
            textBox.IsReadOnly = field.ReadOnly;
        }
        else if (element is TextBlock textBlock)
        {
            textBlock.Text = field.Value == null ? string.Empty : field.Value.ToString();
        }
        else if (element is ContentControl content)
        {
            content.Content = field.Value;
        }
    }

    public bool IsChecked(ControlBinding binding)
    {
        return GetField(binding).Checked == true;
    }

    public bool? GetChecked(ControlBinding binding)
    {
        return GetField(binding).Checked;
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
    public void SetEnabled(ControlBinding binding, bool enabled, string hint)
    {
        Field field = GetField(binding);
        field.Enabled = enabled;
        field.Hint = enabled ? null : hint;
        Show(field);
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

    public void SetVisibility(ControlBinding binding, Visibility visibility)
    {
        Field field = GetField(binding);
        field.Visibility = visibility;
        Show(field);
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
        Show(field);
    }

    public void SetFieldValue(ControlBinding binding, object value)
    {
        Field field = GetField(binding);
        field.Value = value;
        Show(field);
    }

    public object GetFieldValue(ControlBinding binding)
    {
        return GetField(binding).Value;
    }

    /// <summary>
    /// The field's text as the user left it (a registered text box is read first); trimmed
    /// unless the options keep it as text.
    /// </summary>
    public string GetText(ControlBinding binding, ValueFormatter.ParseOptions options, BuildNode node)
    {
        Field field = GetField(binding);
        if (field.Element is TextBox textBox)
        {
            field.Value = textBox.Text;
        }
        string text = field.Value == null ? string.Empty : field.Value.ToString();
        return (options & ValueFormatter.ParseOptions.Trim) != 0 || options == ValueFormatter.ParseOptions.Default ? text.Trim() : text;
    }

    public void ClearField(ControlBinding binding)
    {
        Field field = GetField(binding);
        field.Value = null;
        field.Error = null;
        Show(field);
    }

    public bool IsFieldEmpty(ControlBinding binding)
    {
        return string.IsNullOrWhiteSpace(GetText(binding, ValueFormatter.ParseOptions.Default, null));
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
    /// Selects the item equal to the given one; none when the list does not hold it.
    /// </summary>
    public void SelectItem(ControlBinding binding, object item)
    {
        SetSelectedIndex(binding, GetField(binding).Items.IndexOf(item));
    }

    public int GetSelectedIndex(ControlBinding binding)
    {
        Field field = GetField(binding);
        if (field.Element is Selector selector)
        {
            field.SelectedIndex = selector.SelectedIndex;
        }
        return field.SelectedIndex;
    }

    public int GetSelection(ControlBinding binding)
    {
        return GetSelectedIndex(binding);
    }

    /// <summary>
    /// The selected item, or null when nothing is selected.
    /// </summary>
    public object GetSelectedItem(ControlBinding binding)
    {
        int index = GetSelectedIndex(binding);
        List<object> items = GetField(binding).Items;
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    public object GetSelectedValue(ControlBinding binding)
    {
        return GetSelectedItem(binding);
    }

    /// <summary>
    /// Moves the keyboard focus to the binding's control; with selectAll its text is selected.
    /// </summary>
    public void FocusElement(ControlBinding binding, bool selectAll)
    {
        FrameworkElement element = ResolveElement(binding);
        if (element == null)
        {
            return;
        }
        element.Focus();
        if (selectAll && element is TextBox textBox)
        {
            textBox.SelectAll();
        }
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
    /// Puts a source into the slot of a bound group and tells the page (SelectionChanged).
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
        Dispatch(new BuildNode(EventKind.SelectionChanged));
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
    // agree (true), close (ResultCode.Close) or give nothing (null).

    #region activate hooks: Activation: called with the start mode when the page is shown. False keeps the page from starting its work.

    public virtual bool AddDefaultItem(int l)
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

    public virtual bool InitializeData(int l)
    {
        return true;
    }

    public virtual bool InitializeMeasurement(int l)
    {
        return true;
    }

    public virtual bool LoadDefaults(int l)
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

    public virtual bool OnInitialized(int l)
    {
        return true;
    }

    public virtual bool OnNavigate(int l)
    {
        return true;
    }

    public virtual bool OnStart(int l)
    {
        return true;
    }

    public virtual bool ResetSelection(int l)
    {
        return true;
    }

    public virtual bool SetDefaultContent(int l)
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

    #endregion

    #region command hooks: A menu or tool command by number. True when the page handled it.

    public virtual bool HandleCommand(int l)
    {
        return false;
    }

    public virtual bool HandleMenuCommand(int l)
    {
        return false;
    }

    public virtual bool RunExport(int l)
    {
        return false;
    }

    #endregion

    #region load hooks: Loading: the page fills its controls from the settings and its sources.

    internal virtual void ApplyDefaults(BuildNode l)
    {
    }

    internal virtual void LoadControlStates(BuildNode l)
    {
    }

    internal virtual void LoadFilterSettings(BuildNode l)
    {
    }

    internal virtual void LoadFromSettings(BuildNode l)
    {
    }

    internal virtual void LoadSettings(BuildNode l)
    {
    }

    internal virtual void OnInitialize(BuildNode l)
    {
    }

    #endregion

    #region message hooks: A message from a control or from the page itself (BuildNode: kind, source binding, index, value).

    public virtual void ApplyDefaultBehavior(BuildNode l)
    {
    }

    internal virtual void ClearEditFields(BuildNode l)
    {
    }

    internal virtual void HandleCommand(BuildNode l)
    {
    }

    internal virtual void HandleEvent(BuildNode l)
    {
    }

    internal virtual void HandleItemChanged(BuildNode l)
    {
    }

    internal virtual void HandleMessage(BuildNode l)
    {
    }

    internal virtual void HandleNotification(BuildNode l)
    {
    }

    internal virtual void HandleStateChange(BuildNode l)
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

    internal virtual void OnControlEvent(BuildNode l)
    {
    }

    internal virtual void OnDataChanged(BuildNode l)
    {
    }

    internal virtual void OnInputChanged(BuildNode l)
    {
    }

    internal virtual void OnMessage(BuildNode l)
    {
    }

    internal virtual void OnSessionEvent(BuildNode l)
    {
    }

    internal virtual void OnStateChanged(BuildNode l)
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

    internal virtual void Refresh(BuildNode l)
    {
    }

    internal virtual void RefreshLists(BuildNode l)
    {
    }

    internal virtual void RefreshStatus(BuildNode l)
    {
    }

    public virtual void ResetFields(BuildNode l)
    {
    }

    public virtual void ResetInputs(BuildNode l)
    {
    }

    internal virtual void ResetSelection(BuildNode l)
    {
    }

    internal virtual void ResetViews(BuildNode l)
    {
    }

    internal virtual void SaveCoords(BuildNode l)
    {
    }

    internal virtual void ShowAngles(BuildNode l)
    {
    }

    internal virtual void ShowCoordinates(BuildNode l)
    {
    }

    internal virtual void UpdateControls(BuildNode l)
    {
    }

    internal virtual void UpdateLookupField(BuildNode l)
    {
    }

    internal virtual void UpdateResultView(BuildNode l)
    {
    }

    public virtual void __n59b5bcea6b0f68812d6cb72d(BuildNode l)
    {
    }

    #endregion

    #region update hooks: After each message: the page brings its controls' state up to date.

    public virtual void ApplyLayout()
    {
    }

    public virtual void ClearSecondaryField()
    {
    }

    public virtual void EnsureDataSource()
    {
    }

    public virtual void Refresh()
    {
    }

    public virtual void RefreshState()
    {
    }

    public virtual void RefreshView()
    {
    }

    public virtual void Render()
    {
    }

    public virtual void ResetSelection()
    {
    }

    public virtual void ResetState()
    {
    }

    public virtual void UpdateButtons()
    {
    }

    public virtual void UpdateControlStates()
    {
    }

    public virtual void UpdateEnabledState()
    {
    }

    public virtual void UpdateVisibility()
    {
    }

    public virtual void ValidateInput()
    {
    }

    public virtual void ValidateInputs()
    {
    }

    #endregion

    #region save hooks: Confirming, first step: the page reads and checks its controls and stores the values. False keeps the page open.

    internal virtual bool ApplyFilter(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyOk(BuildNode l)
    {
        return true;
    }

    internal virtual bool ApplyParameters(BuildNode l)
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

    internal virtual bool CanHandle(BuildNode l)
    {
        return true;
    }

    public virtual bool CaptureSelection(BuildNode l)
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

    internal virtual bool HandleAppend(BuildNode l)
    {
        return true;
    }

    public virtual bool HandleRequest(BuildNode l)
    {
        return true;
    }

    internal virtual bool LoadState(BuildNode l)
    {
        return true;
    }

    internal virtual bool OnSettingToggled(BuildNode l)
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

    internal virtual bool SaveReportOptions(BuildNode l)
    {
        return true;
    }

    internal virtual bool SaveSettings(BuildNode l)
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

    internal virtual bool TryCommitPoint(BuildNode l)
    {
        return true;
    }

    internal virtual bool TryReadInput(BuildNode l)
    {
        return true;
    }

    internal virtual bool Validate(BuildNode l)
    {
        return true;
    }

    internal virtual bool ValidateInput(BuildNode l)
    {
        return true;
    }

    #endregion

    #region finish hooks: Confirming, second step: the page runs its job and tells the host what to do next.

    internal virtual ResultCode Apply(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ApplyChanges(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ApplyReport(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode CancelEdit(BuildNode l)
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

    internal virtual ResultCode Execute(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode FinishFilter(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnCloseRequested(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode OnSave(BuildNode l)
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

    internal virtual ResultCode ResolvePointOperation(BuildNode l)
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

    internal virtual ResultCode SaveCoordinates(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode SaveMeasurement(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateAndConfirm(BuildNode l)
    {
        return ResultCode.Close;
    }

    internal virtual ResultCode ValidateState(BuildNode l)
    {
        return ResultCode.Close;
    }

    #endregion

    #region aftersave hooks: After a finished confirmation.

    public virtual void CommitSettings(BuildNode l)
    {
    }

    public virtual void OnFinish(BuildNode l)
    {
    }

    #endregion

    #region release hooks: The page is closed: it lets go of its sources and sessions.

    public virtual void DetachControls()
    {
    }

    public virtual void OnDeactivate(BuildNode l)
    {
    }

    public virtual void OnDeactivated()
    {
    }

    public virtual void OnDetach()
    {
    }

    internal virtual void ReleaseMap(BuildNode l)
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

    #region title hooks: The page's title.

    public virtual string Caption()
    {
        return null;
    }

    public virtual string ContentTitle()
    {
        return null;
    }

    public virtual string GetCaption()
    {
        return null;
    }

    public virtual string GetDisplayName()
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

    public virtual string GetTitle()
    {
        return null;
    }

    public new virtual string Title()
    {
        return null;
    }

    #endregion

    #region bindings hooks: The page's command descriptors: tool tips of its controls and captions of its groups.

    public virtual BindingSet Bindings()
    {
        return null;
    }

    public virtual BindingSet BuildSchema()
    {
        return null;
    }

    public virtual BindingSet Columns()
    {
        return null;
    }

    public virtual BindingSet GetBindings()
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

    public virtual BindingSet GetFieldBindings()
    {
        return null;
    }

    public virtual BindingSet GetPorts()
    {
        return null;
    }

    public virtual BindingSet GetToolbarItems()
    {
        return null;
    }

    #endregion

    #region other hooks: Page information the page's own code and its host read.

    public virtual void ApplySort(ColumnBinding l)
    {
    }

    public virtual string ContentId()
    {
        return null;
    }

    public virtual string ContentKey()
    {
        return null;
    }

    public virtual List<string> GetColumnHeaders()
    {
        return null;
    }

    public virtual string GetDescription()
    {
        return null;
    }

    public virtual string GetDescriptionKey()
    {
        return null;
    }

    public virtual string GetFileFastKeybordMessages()
    {
        return null;
    }

    public virtual List<string> GetHeaderNames()
    {
        return null;
    }

    public virtual string GetHelpKey()
    {
        return null;
    }

    public virtual string GetHelpTopic()
    {
        return null;
    }

    public virtual string GetIdentifier()
    {
        return null;
    }

    public virtual List<string> GetKeywords()
    {
        return null;
    }

    public virtual string GetPageKey()
    {
        return null;
    }

    public virtual string GetPageSource()
    {
        return null;
    }

    public virtual string GetPageTypeName()
    {
        return null;
    }

    public virtual int GetPanelCount()
    {
        return 0;
    }

    public virtual List<string> GetRequiredKeys()
    {
        return null;
    }

    public virtual string GetResourceUri()
    {
        return null;
    }

    public virtual string GetScriptId()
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

    public virtual string GetTypeNameKey()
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

    internal virtual bool HandleClick(IPointData l, ControlGroup m1, SessionState m2, RowSelectedArgs m3)
    {
        return false;
    }

    internal virtual bool LoadFile(Zalsatra.Core.Io.GPathName l, BuildNode m1)
    {
        return false;
    }

    public virtual string Memo()
    {
        return null;
    }

    public virtual void OnPointUpdated(PointRecorder2 l)
    {
    }

    public virtual string PopUpResourceName()
    {
        return null;
    }

    public virtual object ReadValue(ColumnKind l)
    {
        return null;
    }

    public virtual List<string> SourceNames()
    {
        return null;
    }

    public virtual string _GetPresenterId()
    {
        return null;
    }

    public virtual string __nc459aa0903cb1a7dedaddd76()
    {
        return null;
    }

    public virtual string xamlFileNamForCopyInUse()
    {
        return null;
    }

    #endregion

    #region the page's life: the hooks above in their order

    /// <summary>
    /// Shows the page's title and tool tips, then activates and loads it (mode 0).
    /// </summary>
    private void OnPageLoaded(object sender, RoutedEventArgs e)
    {
        string title = GetPageTitle();
        if (title != null)
        {
            base.Title = title;
        }
        BindingSet bindings = GetPageBindings();
        if (bindings != null)
        {
            bindings.Apply(this);
        }
        if (ActivatePage(0))
        {
            LoadPage(new BuildNode(EventKind.Activate));
        }
    }

    private void OnPageClosed(object sender, EventArgs e)
    {
        ReleasePage(new BuildNode(EventKind.Closed));
    }

    /// <summary>
    /// The first title a page gives under one of its names.
    /// </summary>
    public string GetPageTitle()
    {
        return Caption() ?? ContentTitle() ?? GetCaption() ?? GetDisplayName() ?? GetFilterName() ?? GetHeadText() ?? GetPageName() ?? GetTitle() ?? Title();
    }

    /// <summary>
    /// The command descriptors a page gives under one of its names.
    /// </summary>
    public BindingSet GetPageBindings()
    {
        return Bindings() ?? BuildSchema() ?? Columns() ?? GetBindings() ?? GetColumnLayout() ?? GetColumns() ?? GetCommandBindings() ?? GetFieldBindings() ?? GetPorts() ?? GetToolbarItems();
    }

    /// <summary>
    /// Runs the activation hooks with the start mode; false as soon as one refuses.
    /// </summary>
    public bool ActivatePage(int mode)
    {
        return AddDefaultItem(mode) &&
            Configure(mode) &&
            CreateSourceAt(mode) &&
            InitializeData(mode) &&
            InitializeMeasurement(mode) &&
            LoadDefaults(mode) &&
            OnActivate(mode) &&
            OnActivated(mode) &&
            OnInitialized(mode) &&
            OnNavigate(mode) &&
            OnStart(mode) &&
            ResetSelection(mode) &&
            SetDefaultContent(mode) &&
            TryActivate(mode) &&
            TryInitialize(mode);
    }

    /// <summary>
    /// A menu or tool command by number; true when the page handled it.
    /// </summary>
    public bool ExecuteCommand(int command)
    {
        return HandleCommand(command) ||
            HandleMenuCommand(command) ||
            RunExport(command);
    }

    /// <summary>
    /// Fills the controls (load hooks), then brings their state up to date.
    /// </summary>
    internal void LoadPage(BuildNode node)
    {
        ApplyDefaults(node);
        LoadControlStates(node);
        LoadFilterSettings(node);
        LoadFromSettings(node);
        LoadSettings(node);
        OnInitialize(node);
        UpdatePage();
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
        ClearEditFields(node);
        HandleCommand(node);
        HandleEvent(node);
        HandleItemChanged(node);
        HandleMessage(node);
        HandleNotification(node);
        HandleStateChange(node);
        NotifyManagerWindowChanged(node);
        OnButtonClick(node);
        OnCommand(node);
        OnCommandExecuted(node);
        OnControlEvent(node);
        OnDataChanged(node);
        OnInputChanged(node);
        OnMessage(node);
        OnSessionEvent(node);
        OnStateChanged(node);
        OnUpdateState(node);
        OnValueChanged(node);
        ProcessCommand(node);
        Refresh(node);
        RefreshLists(node);
        RefreshStatus(node);
        ResetFields(node);
        ResetInputs(node);
        ResetSelection(node);
        ResetViews(node);
        SaveCoords(node);
        ShowAngles(node);
        ShowCoordinates(node);
        UpdateControls(node);
        UpdateLookupField(node);
        UpdateResultView(node);
        __n59b5bcea6b0f68812d6cb72d(node);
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

    private void UpdatePage()
    {
        ApplyLayout();
        ClearSecondaryField();
        EnsureDataSource();
        Refresh();
        RefreshState();
        RefreshView();
        Render();
        ResetSelection();
        ResetState();
        UpdateButtons();
        UpdateControlStates();
        UpdateEnabledState();
        UpdateVisibility();
        ValidateInput();
        ValidateInputs();
    }

    /// <summary>
    /// Confirms the page: the save hooks read and store the values (a refusal keeps the page open
    /// and gives NeedMore), then the page's finish hook runs its job. A page with no finish hook
    /// closes; KeepOpen, NeedMore and Continue keep the page open, every other result closes it.
    /// </summary>
    internal ResultCode ConfirmPage(BuildNode node)
    {
        if (!(ApplyFilter(node) &&
            ApplyOk(node) &&
            ApplyParameters(node) &&
            ApplySettings(node) &&
            ApplyTransformMode(node) &&
            BindInputs(node) &&
            CanHandle(node) &&
            CaptureSelection(node) &&
            CollectInput(node) &&
            CommitCalculation(node) &&
            HandleAppend(node) &&
            HandleRequest(node) &&
            LoadState(node) &&
            OnSettingToggled(node) &&
            PopulatePointRecord(node) &&
            PrepareSource(node) &&
            SaveReportOptions(node) &&
            SaveSettings(node) &&
            SaveToSettings(node) &&
            SaveValues(node) &&
            TryCommitPoint(node) &&
            TryReadInput(node) &&
            Validate(node) &&
            ValidateInput(node)))
        {
            return ResultCode.NeedMore;
        }
        ResultCode result = ResultCode.Close;
        foreach (string name in finishHooks)
        {
            if (IsOverridden(name))
            {
                result = (ResultCode)GetType().GetMethod(name, HookFlags, null, new Type[] { typeof(BuildNode) }, null).Invoke(this, new object[] { node });
            }
        }
        CommitSettings(node);
        OnFinish(node);
        if (result != ResultCode.KeepOpen && result != ResultCode.NeedMore && result != ResultCode.Continue)
        {
            Close();
        }
        return result;
    }

    private static readonly string[] finishHooks = { "Apply", "ApplyChanges", "ApplyReport", "CancelEdit", "CompleteEdit", "ConfirmAndClose", "Execute", "FinishFilter", "OnCloseRequested", "OnSave", "PersistSettings", "ProcessSelection", "ResolvePointOperation", "ResolveSelection", "RunCalculation", "SaveCoordinates", "SaveMeasurement", "ValidateAndConfirm", "ValidateState" };

    private const BindingFlags HookFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    private bool IsOverridden(string name)
    {
        MethodInfo method = GetType().GetMethod(name, HookFlags, null, new Type[] { typeof(BuildNode) }, null);
        return method != null && method.DeclaringType != typeof(PageBase);
    }

    private void ReleasePage(BuildNode node)
    {
        DetachControls();
        OnDeactivated();
        OnDetach();
        ReleaseSession();
        ReleaseSource();
        ReleaseSources();
        ReleaseViews();
        OnDeactivate(node);
        ReleaseMap(node);
    }

    #endregion
}
