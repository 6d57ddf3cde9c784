/*
 * A WPF window that acts as a form over field controls, each addressed by a ControlGroup and a
 * GColumn. A control is found or created through the default service on first use, kept in a
 * per-window cache, and may have X and Y swapped when the primary formatter's compact output is
 * on. Reads go through TryGetText and are parsed by the secondary formatter into prefixes and
 * point ids. Writes format values with the secondary formatter and end in SetFieldValue, which
 * picks how to set the text from the control's type. Change listeners are combined lock-free, and
 * the nested WindowLayout carries window position, size and state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using App.Views;
using ViewBase = App.Views.ViewBase;

public partial class FieldFormWindow : Window
{
    private HostRouter.HostFlags document;
    private PointSelector.AnchorMode session;
    /// <summary>
    /// Created on first read by GetPrimarySettings when null; setting it to null makes the next
    /// read build a fresh formatter.
    /// </summary>
    private ValueFormatter primarySettings;
    /// <summary>
    /// Created on first read by GetSecondarySettings when null. Nearly every read and write in this
    /// window parses or formats through it.
    /// </summary>
    private ValueFormatter secondarySettings;
    private ItemChangedHandler changeHandler;
    private readonly BindingSet bindingSet;
    /// <summary>
    /// Backing delegate for AddChangedHandler and RemoveChangedHandler. It is replaced whole on
    /// each change, never mutated, so RaiseChanged can invoke whatever snapshot it reads.
    /// </summary>
    private EventHandler<ObjectEventArgs> itemChanged;
    /// <summary>
    /// Maps a requested, unmirrored binding to the control resolved for it. A null result is stored
    /// too, so a missing control is looked up only once. Keys are ordered by ControlBinding's
    /// default comparer.
    /// </summary>
    private readonly SortedDictionary<ControlBinding, FrameworkElement> cache = new SortedDictionary<ControlBinding, FrameworkElement>();

    public HostRouter.HostFlags GetDocument()
    {
        return document;
    }

    public void SetDocument(HostRouter.HostFlags value)
    {
        document = value;
    }

    public PointSelector.AnchorMode GetSession()
    {
        return session;
    }

    public void SetSession(PointSelector.AnchorMode value)
    {
        session = value;
    }

    public ValueFormatter GetPrimarySettings()
    {
        // Lazy creation; this check is not thread-safe, but it is only used from window code.
        if (primarySettings == null)
        {
            primarySettings = GeometryFactory.CreatePrimaryFormatter();
        }
        return primarySettings;
    }

    public void SetPrimarySettings(ValueFormatter value)
    {
        primarySettings = value;
    }

    public ValueFormatter GetSecondarySettings()
    {
        if (secondarySettings == null)
        {
            secondarySettings = GeometryFactory.CreateSecondaryFormatter();
        }
        return secondarySettings;
    }

    public void SetSecondarySettings(ValueFormatter value)
    {
        secondarySettings = value;
    }

    public ItemChangedHandler GetChangeHandler()
    {
        return changeHandler;
    }

    public void SetChangeHandler(ItemChangedHandler value)
    {
        changeHandler = value;
    }

    /// <summary>
    /// Virtual so a subclass can supply the host. OnInitialized tolerates a null result and then
    /// skips registration.
    /// </summary>
    public virtual BindingSet GetHost()
    {
        return bindingSet;
    }

    /// <summary>
    /// Wraps the message with the window's ToString text and Title, so a log entry shows which form
    /// wrote it.
    /// </summary>
    public string FormatMessage(string message)
    {
        return message + CacheDecoder.LookupString(1405714147) + ToString() + CacheDecoder.LookupString(1405696793) + Title + CacheDecoder.LookupString(1405756266);
    }

    protected override void OnInitialized(EventArgs e)
    {
        // The base call runs first so the window is fully initialized before the host sees it.
        base.OnInitialized(e);
        GetHost()?.RegisterForm(this);
    }

    /// <summary>
    /// The CommandBinding is always added to this window, but the class-wide binding and the
    /// KeyBinding are added only when a real key is given. With Key.None the command still runs
    /// through routed calls, just not from a keystroke. The gesture goes into the command's own
    /// InputGestures, which any element using that RoutedCommand instance shares.
    /// </summary>
    public static void BindCommand(Window window, RoutedCommand command, ExecutedRoutedEventHandler onExecute, CanExecuteRoutedEventHandler onCanExecute, Key key, ModifierKeys modifier)
    {
        CommandBinding commandBinding = new CommandBinding(command, onExecute, onCanExecute);
        command.InputGestures.Add(new KeyGesture(key, modifier));
        window.CommandBindings.Add(commandBinding);
        if (key != Key.None)
        {
            // A class command binding applies to every instance of the window's runtime type, not
            // just this one.
            CommandManager.RegisterClassCommandBinding(window.GetType(), commandBinding);
            KeyBinding keyBinding = new KeyBinding(command, key, modifier);
            window.InputBindings.Add(keyBinding);
        }
    }

    public void BindCommand(RoutedCommand command, ExecutedRoutedEventHandler onExecute, CanExecuteRoutedEventHandler onCanExecute, Key key, ModifierKeys modifier)
    {
        BindCommand(this, command, onExecute, onCanExecute, key, modifier);
    }

    /// <summary>
    /// Copies position, size and WindowState. IsMaximized and both tick values are left at their
    /// defaults.
    /// </summary>
    public static FieldFormWindow.WindowLayout CaptureLayout(Window window)
    {
        FieldFormWindow.WindowLayout layout = new FieldFormWindow.WindowLayout();
        layout.Left = window.Left;
        layout.Top = window.Top;
        layout.SetWidth(window.Width);
        layout.SetHeight(window.Height);
        layout.SetState(window.WindowState);
        return layout;
    }

    public WindowLayout CaptureLayout()
    {
        return CaptureLayout(this);
    }

    /// <summary>
    /// The layout is applied entirely by DisplayProvider; this method adds nothing.
    /// </summary>
    public static void ApplyLayout(Window window, FieldFormWindow.WindowLayout layout)
    {
        DisplayProvider.ApplyWindowLayout(window, layout);
    }

    public void ApplyLayout(FieldFormWindow.WindowLayout layout)
    {
        ApplyLayout(this, layout);
    }

    /// <summary>
    /// Swaps X with Y and XDifference with YDifference only when the primary formatter's compact
    /// output is on; every other column, Z included, is returned unchanged. Example: with compact
    /// output on, X gives Y and Y gives X; with it off, X gives X.
    /// </summary>
    public GColumn MirrorCoordinate(GColumn coord)
    {
        if (GetPrimarySettings().GetCompactOutput())
        {
            if (coord == GColumn.X)
            {
                return GColumn.Y;
            }
            else if (coord == GColumn.Y)
            {
                return GColumn.X;
            }
            else if (coord == GColumn.XDifference)
            {
                return GColumn.YDifference;
            }
            else if (coord == GColumn.YDifference)
            {
                return GColumn.XDifference;
            }
        }

        return coord;
    }

    /// <summary>
    /// Returns the same binding instance when the column does not change, and otherwise a new
    /// binding in the same group with the swapped column.
    /// </summary>
    public ControlBinding MirrorCoordinate(ControlBinding binding)
    {
        GColumn result = MirrorCoordinate(binding.GetColumn());
        if (result != binding.GetColumn())
        {
            return new ControlBinding(binding.GetGroup(), result);
        }

        return binding;
    }

    /// <summary>
    /// Uncached and unmirrored. The holder's element, when a holder is given, replaces the passed
    /// control as the parent the service searches under. A result that is not a FrameworkElement
    /// becomes null.
    /// </summary>
    internal static FrameworkElement ResolveElement(FrameworkElement control, ControlGroup group, GColumn type, ElementHolder holder)
    {
        new ControlBinding(group, type);
        if (holder != null)
        {
            control = holder.GetElement();
        }
        return ServiceHolder2.GetDefaultService().CreateControl(control, group, type) as FrameworkElement;
    }

    /// <summary>
    /// Caches by the requested column but asks the service for the mirrored one. Example: with
    /// compact output on, (g, X) creates the Y control and stores it under (g, X). Because the key
    /// holds neither the holder nor the mirror state, the first control resolved for a key is
    /// returned on every later call.
    /// </summary>
    internal FrameworkElement ResolveElement(ControlGroup group, GColumn type, ElementHolder holder)
    {
        var key = new ControlBinding(group, type);
        FrameworkElement control;
        if (cache.TryGetValue(key, out control))
        {
            return control;
        }

        // Without a holder, the window itself is the parent searched.
        FrameworkElement window = this;
        if (holder != null)
        {
            window = holder.GetElement();
        }

        control = ServiceHolder2.GetDefaultService().CreateControl(window, group, MirrorCoordinate(type)) as FrameworkElement;
        cache[key] = control;
        return control;
    }

    /// <summary>
    /// Looks up by control type instead of column, and bypasses the cache.
    /// </summary>
    internal FrameworkElement ResolveElement(Type controlType, ControlGroup group)
    {
        return ServiceHolder2.GetDefaultService().Resolve(this, group, controlType) as FrameworkElement;
    }

    public FrameworkElement ResolveElement(ControlBinding binding)
    {
        return this.ResolveElement(binding.GetGroup(), binding.GetColumn(), null);
    }

    public FrameworkElement ResolveElement(GColumn column)
    {
        return this.ResolveElement(ControlGroup.GetDefault(), column, null);
    }

    /// <summary>
    /// Finds a named part inside the ComboBox's control template. The as-cast gives null when that
    /// part is missing or is not a TextBox.
    /// </summary>
    public static TextBox FindComboTextBox(ComboBox comboBox)
    {
        return comboBox.Template.FindName(CacheDecoder.LookupString(1405756259), comboBox) as TextBox;
    }

    internal bool HasElement(ControlGroup group, GColumn column)
    {
        // Resolving also fills the cache, so a later read or write of the same field skips the
        // service.
        return this.ResolveElement(group, column, null) != null;
    }

    /// <summary>
    /// An IToggle control decides for itself what selectText means. For other controls the result
    /// is Focus's own return, and selecting all text happens only for a TextBox.
    /// </summary>
    public bool FocusElement(ControlBinding view, bool selectText)
    {
        FrameworkElement embedComponent = this.ResolveElement(view);
        if (embedComponent == null)
        {
            Logger.Log(FormatMessage(CacheDecoder.LookupString(1405756230)));
            return false;
        }

        IToggle toggle = embedComponent as IToggle;
        if (toggle != null)
        {
            return toggle.ApplyToggle(selectText);
        }

        bool focus = embedComponent.Focus();
        if (selectText && embedComponent is TextBox)
        {
            (embedComponent as TextBox).SelectAll();
        }
        return focus;
    }

    internal void FocusElement(ControlGroup group, GColumn column, bool selectText)
    {
        FocusElement(new ControlBinding(group, column), selectText);
    }

    /// <summary>
    /// Static form: the hotspot is resolved under the given control without caching. The control is
    /// passed as an IDragDropHandler, which is null when it does not implement the interface.
    /// </summary>
    public static void AttachHotspot(FrameworkElement control, DragDropInfo info)
    {
        FrameworkElement view = ResolveElement(control, info.GetHost(), GColumn.Hotspot, null);
        DragDropHelper.Attach(control as IDragDropHandler, view, info);
    }

    /// <summary>
    /// Does nothing unless this window implements IDragDropHandler. Besides the hotspot, it
    /// subscribes NotifyChange to the group's number element, so a change of group id selects the
    /// point through PointSelector.
    /// </summary>
    protected void AttachHotspot(DragDropInfo info)
    {
        if (this is IDragDropHandler)
        {
            var view = this.ResolveElement(info.GetHost(), GColumn.Hotspot, null);
            DragDropHelper.Attach(this as IDragDropHandler, view, info);

            // Only number controls that implement INumericElement raise GroupIdChanged; other Num
            // controls get no subscription.
            var numberElement = this.ResolveElement(info.GetHost(), GColumn.Num, null) as INumericElement;
            if (numberElement != null)
            {
                numberElement.GroupIdChanged += NotifyChange;
            }
        }
    }

    /// <summary>
    /// Only the drag-drop attachment is undone here; the GroupIdChanged subscription made by
    /// AttachHotspot stays.
    /// </summary>
    internal void DetachHotspot(ControlGroup group)
    {
        if (this is IDragDropHandler)
        {
            var view = this.ResolveElement(group, GColumn.Hotspot, null);
            DragDropHelper.Detach(this as IDragDropHandler, view, group);
        }
    }

    /// <summary>
    /// Lock-free add. The current list is read, combined with the handler, and swapped in only if
    /// no other thread changed the field in between; otherwise the loop retries with the newer
    /// list.
    /// </summary>
    public void AddChangedHandler(EventHandler<ObjectEventArgs> handler)
    {
        EventHandler<ObjectEventArgs> current = itemChanged;
        EventHandler<ObjectEventArgs> result;
        do
        {
            result = current;
            EventHandler<ObjectEventArgs> combine = (EventHandler<ObjectEventArgs>)Delegate.Combine(result, handler);
            current = System.Threading.Interlocked.CompareExchange<EventHandler<ObjectEventArgs>>(ref itemChanged, combine, result);
        }
        while (current != result);
    }

    /// <summary>
    /// Same retry loop as AddChangedHandler. Removing a handler that is not in the list leaves the
    /// list as it was.
    /// </summary>
    public void RemoveChangedHandler(EventHandler<ObjectEventArgs> handler)
    {
        EventHandler<ObjectEventArgs> current = itemChanged;
        EventHandler<ObjectEventArgs> result;
        do
        {
            result = current;
            EventHandler<ObjectEventArgs> remove = (EventHandler<ObjectEventArgs>)Delegate.Remove(result, handler);
            current = System.Threading.Interlocked.CompareExchange<EventHandler<ObjectEventArgs>>(ref itemChanged, remove, result);
        }
        while (current != result);
    }

    public void RaiseChanged(StationRecord record)
    {
        // The record itself is the sender, not this window. With no subscribers the
        // null-conditional makes this a no-op.
        itemChanged?.Invoke(record, new ObjectEventArgs(record));
    }

    /// <summary>
    /// Adds the secondary formatter's SourceDevice bits to whatever flags the caller passed;
    /// existing bits are kept.
    /// </summary>
    protected ValueFormatter.ParseOptions ApplyDefaultFlags(ValueFormatter.ParseOptions flags)
    {
        return flags | GetSecondarySettings().GetDisplaySettings().SourceDevice;
    }

    /// <summary>
    /// Its signature matches the number element's GroupIdChanged event, which AttachHotspot wires
    /// to it.
    /// </summary>
    internal void NotifyChange(ControlGroup group)
    {
        PointSelector.SelectPoint(this, group);
    }

    /// <summary>
    /// Only the six absolute coordinate columns map to a type. Difference columns and all others
    /// are logged and give TypeUnknown.
    /// </summary>
    public GCoordinate.CoordinateType ToCoordinateType(GColumn column)
    {
        switch (column)
        {
            case GColumn.X:
                return GCoordinate.CoordinateType.TypeX;
            case GColumn.Y:
                return GCoordinate.CoordinateType.TypeY;
            case GColumn.Z:
                return GCoordinate.CoordinateType.TypeZ;
            case GColumn.Latitude:
                return GCoordinate.CoordinateType.TypeB;
            case GColumn.Longitude:
                return GCoordinate.CoordinateType.TypeL;
            case GColumn.Height2:
                return GCoordinate.CoordinateType.TypeH;
            default:
                Logger.Log(FormatMessage(CacheDecoder.LookupString(1405756068)));
                return GCoordinate.CoordinateType.TypeUnknown;
        }
    }

    /// <summary>
    /// When AllowEmpty is absent and a node is given, the node's flags replace the caller's
    /// entirely instead of being merged. Example: flags = Required with node flags = Silent gives
    /// Silent. Flags = AllowEmpty|Required keeps the caller's flags.
    /// </summary>
    protected static ValueFormatter.ParseOptions ResolveFlags(ValueFormatter.ParseOptions flags, BuildNode node)
    {
        if ((flags & ValueFormatter.ParseOptions.AllowEmpty) == 0 && node != null)
        {
            flags = node.GetFlags();
        }
        return flags;
    }

    /// <summary>
    /// Font weight and colour are read from separate bit groups of the style. A group value other
    /// than those listed leaves that property as it was. A missing or non-TextBox control is logged
    /// and nothing changes.
    /// </summary>
    internal void ApplyTextStyle(ControlBinding binding, DataItem style)
    {
        TextBox textBox = this.ResolveElement(binding) as TextBox;
        if (textBox != null)
        {
            if ((style & DataItem.FontFormat) == DataItem.FontNormal)
            {
                textBox.FontWeight = System.Windows.FontWeights.Normal;
            }
            else if ((style & DataItem.FontFormat) == DataItem.FontBold)
            {
                textBox.FontWeight = System.Windows.FontWeights.Bold;
            }

            if ((style & DataItem.ValueColor) == DataItem.ValueBlack)
            {
                textBox.Foreground = System.Windows.Media.Brushes.Black;
            }
            else if ((style & DataItem.ValueColor) == DataItem.ValueRed)
            {
                textBox.Foreground = System.Windows.Media.Brushes.Red;
            }
            else if ((style & DataItem.ValueColor) == DataItem.ValueGreen)
            {
                textBox.Foreground = System.Windows.Media.Brushes.Green;
            }
        }
        else
        {
            Logger.Log(FormatMessage(CacheDecoder.LookupString(1405756130)));
        }
    }

    /// <summary>
    /// Succeeds only when a non-empty string was read; an empty field gives false with value set to
    /// empty. CheckBox true and false map to two fixed strings, and an indeterminate CheckBox gives
    /// empty and so false. TextBlock and Label are not read here. A control of any unhandled type
    /// leaves value null, so it also ends in false.
    /// </summary>
    public bool TryGetText(FrameworkElement view, out string value)
    {
        value = null;
        if (view == null)
        {
            Logger.Log(FormatMessage(CacheDecoder.LookupString(1405756099)));
            return false;
        }

        // The checks run in order and the first match wins, so ViewBase is tested before the
        // standard WPF types.
        if (view is ViewBase)
        {
            value = (view as ViewBase).GetTextboxContext();
        }
        else if (view is TextBox)
        {
            value = (view as TextBox).Text;
        }
        else if (view is ComboBox)
        {
            if ((view as ComboBox).SelectedItem == null)
            {
                value = string.Empty;
            }
            else
            {
                value = (view as ComboBox).SelectedItem.ToString();
            }
        }
        else if (view is ListBox)
        {
            if ((view as ListBox).SelectedItem == null)
            {
                value = string.Empty;
            }
            else
            {
                value = (view as ListBox).SelectedItem.ToString();
            }
        }
        else if (view is CheckBox)
        {
            CheckBox cb = view as CheckBox;
            if (cb.IsChecked == true)
            {
                value = CacheDecoder.LookupString(1405699136);
            }
            else if (cb.IsChecked == false)
            {
                value = CacheDecoder.LookupString(1405707109);
            }
            else
            {
                value = string.Empty;
            }
        }
        else if (view is PasswordBox)
        {
            value = (view as PasswordBox).Password;
        }
        else if (!Logger.Assert(view is TextBox, CacheDecoder.LookupString(1405755917), this))
        {
            return false;
        }

        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        return true;
    }

    internal bool TryGetText(ControlGroup group, GColumn column, out string text, ValueFormatter.ParseOptions flags)
    {
        text = null;
        // Goes through the cached, mirrored lookup, so with compact output on, reading X reads the
        // Y control.
        var view = this.ResolveElement(group, column, null);
        return TryGetText(view, out text);
    }

    /// <summary>
    /// A non-empty field must parse, or the call fails. An empty or missing field falls to the
    /// default handling below.
    /// </summary>
    internal bool TryGetPrefix(ControlGroup group, out GNumPrefix prefix, ValueFormatter.ParseOptions flags)
    {
        string text;
        if (TryGetText(group, GColumn.Prefix, out text, ApplyDefaultFlags(flags) | ValueFormatter.ParseOptions.AllowEmpty))
        {
            // A parse failure returns false with no fallback to the default prefix.
            if (GetSecondarySettings().TryParsePrefix(text, out prefix, ApplyDefaultFlags(flags)))
            {
                return true;
            }
            return false;
        }

        // The prefix field was empty or missing. Unless NoDefaultPrefix is set, the
        // current prefix (the user's default number prefix) fills in. Either way an absent prefix counts as success.
        if ((flags & ValueFormatter.ParseOptions.NoDefaultPrefix) == 0)
        {
            prefix = AppHost.GetUserSettings().GetPointDefaults().GetNumberPrefix();
        }
        else
        {
            prefix = new GNumPrefix();
        }

        return true;
    }

    /// <summary>
    /// Flags are first resolved against the node, so the node's flags can decide whether an empty
    /// number is an error. Non-empty text is parsed and the parse result is returned. An empty
    /// field yields an empty id, which fails only under Required.
    /// </summary>
    internal bool TryGetPointId(ControlGroup group, out GPntId pointId, BuildNode node, ValueFormatter.ParseOptions flags)
    {
        flags = ResolveFlags(flags, node);
        string text;
        if (TryGetText(group, GColumn.Num, out text, ApplyDefaultFlags(flags)))
        {
            return GetSecondarySettings().TryParsePointId(text, out pointId, ApplyDefaultFlags(flags));
        }

        pointId = new GPntId();

        if ((flags & ValueFormatter.ParseOptions.Required) != 0)
        {
            // Unless Silent, the user is warned and the number field is focused with its text
            // selected, so the entry can be corrected right away.
            if ((flags & ValueFormatter.ParseOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString187(), null, null, MessageOptions.None);
                FocusElement(group, GColumn.Num, true);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// The prefix is read first, then the number. If either fails, the id is reset to an empty one.
    /// A prefix from the prefix field is applied only when the parsed number carried no prefix of
    /// its own. Example: an empty prefix field gives the user's default prefix P, and "12" parsed
    /// without a prefix becomes (P, 12).
    /// </summary>
    internal bool TryGetFullPointId(ControlGroup group, out GPntId pointId, BuildNode node, ValueFormatter.ParseOptions flags)
    {
        GNumPrefix prefix;
        if (!TryGetPrefix(group, out prefix, ApplyDefaultFlags(flags)))
        {
            pointId = new GPntId();
            return false;
        }

        if (!TryGetPointId(group, out pointId, node, ApplyDefaultFlags(flags)))
        {
            pointId = new GPntId();
            return false;
        }

        if (prefix.HasData() && !pointId.GetNumPrefix().HasData())
        {
            pointId = new GPntId(prefix, pointId.GetNum());
        }

        // Uses the caller's flags, not the node-resolved ones. With AllowEmpty an unnumbered id
        // still counts as success; otherwise a number must be assigned.
        return (flags & ValueFormatter.ParseOptions.AllowEmpty) != 0 || pointId.IsNumberAssigned();
    }

    /// <summary>
    /// Ignores success and returns whatever id TryGetFullPointId produced; callers that must know
    /// about failure use TryGetFullPointId.
    /// </summary>
    internal GPntId GetFullPointId(ControlGroup group, BuildNode node, ValueFormatter.ParseOptions flags)
    {
        GPntId pointId;
        TryGetFullPointId(group, out pointId, node, flags);
        return pointId;
    }

    public void ClearField(ControlBinding binding)
    {
        ClearField(binding.GetGroup(), binding.GetColumn());
    }

    /// <summary>
    /// Empties the field's control (its text), so a value written after it never shows the old
    /// one; a group without that control is left alone.
    /// </summary>
    internal void ClearField(ControlGroup group, GColumn column)
    {
        SetFieldValue(group, column, string.Empty);
    }

    /// <summary>
    /// Empties every field control of the group, as ClearField does for one of them.
    /// </summary>
    internal void ClearGroup(ControlGroup group)
    {
        // Every GColumn value is resolved, so one call fills the cache with an entry for each
        // column of the group, including null entries for missing controls.
        foreach (GColumn column in System.Enum.GetValues(typeof(GColumn)))
        {
            ClearField(group, column);
        }
    }

    /// <summary>
    /// Both ends are inclusive and go by group index. Example: indices 2 to 4 clear three groups.
    /// If first has a higher index than last, nothing is cleared.
    /// </summary>
    internal void ClearRange(ControlGroup first, ControlGroup last)
    {
        for (int i = first.GetIndex(); i <= last.GetIndex(); i++)
        {
            ClearGroup((ControlGroup)i);
        }
    }

    /// <summary>
    /// Geographic clears the three geographic columns; any other kind clears X, Y and Z.
    /// </summary>
    internal void ClearGeometry(ControlGroup group, GPntGeometry.CreationFlags kind)
    {
        if (kind == GPntGeometry.CreationFlags.Geographic)
        {
            ClearField(group, GColumn.Latitude);
            ClearField(group, GColumn.Longitude);
            ClearField(group, GColumn.Height2);
        }
        else
        {
            ClearField(group, GColumn.X);
            ClearField(group, GColumn.Y);
            ClearField(group, GColumn.Z);
        }
    }

    /// <summary>
    /// Null text becomes empty, so clearing and writing take one path. The result is false when no
    /// control exists or its type is not handled; the second case is also logged.
    /// </summary>
    internal bool SetFieldValue(ControlGroup group, GColumn column, string text)
    {
        FrameworkElement view = this.ResolveElement(group, column, null);
        if (view == null)
        {
            return false;
        }

        if (view != null)
        {
            if (string.IsNullOrEmpty(text))
            {
                text = string.Empty;
            }

            // Branch order matters: the first matching type wins, so a ViewBase is written through
            // its own setter even if it also matches a later type.
            if (view is ViewBase)
            {
                (view as ViewBase).SetTextboxContext(text);
                return true;
            }
            else if (view is TextBox)
            {
                (view as TextBox).Text = text;
                return true;
            }
            else if (view is TextBlock)
            {
                (view as TextBlock).Text = text;
                return true;
            }
            else if (view is CheckBox)
            {
                (view as CheckBox).Content = text;
                return true;
            }
            else if (view is Label)
            {
                (view as Label).Content = text;
                return true;
            }
            else if (view is PasswordBox)
            {
                (view as PasswordBox).Password = text;
                return true;
            }
            else
            {
                Logger.Log(FormatMessage(CacheDecoder.LookupString(1405755968)), view, null, Logger.LogOptions.None);
            }
        }

        return false;
    }

    public void SetFieldValue(ControlBinding binding, string text)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), text);
    }

    /// <summary>
    /// A null path writes an empty field.
    /// </summary>
    public void SetFieldPath(ControlBinding binding, GPathName path)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), path == null ? string.Empty : path.GetDebugString());
    }

    public void SetFieldPath(ControlBinding binding, FilePath path)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), path == null ? string.Empty : path.GetValidPath());
    }

    /// <summary>
    /// The field is cleared first, so a null prefix, or a control that is neither IPrefixElement
    /// nor TextBox, ends up empty instead of showing the old value.
    /// </summary>
    internal void SetPrefixField(ControlGroup group, GNumPrefix prefix)
    {
        FrameworkElement view = this.ResolveElement(group, GColumn.Prefix, null);
        if (view != null)
        {
            ClearField(group, GColumn.Prefix);

            if (!GNumPrefix.AreEqual(prefix, null))
            {
                // A prefix-aware control takes the object directly and skips text formatting.
                IPrefixElement prefixElement = view as IPrefixElement;
                if (prefixElement != null)
                {
                    prefixElement.SetPrefix(prefix);
                    return;
                }

                TextBox textBox = view as TextBox;
                if (textBox != null)
                {
                    textBox.Text = GetSecondarySettings().Format(prefix);
                }
            }
        }
    }

    internal void SetPrefixField(ControlGroup group, IKeyedItem item)
    {
        SetPrefixField(group, item.GetPrefix());
    }

    /// <summary>
    /// Same order as SetPrefixField: clear first, then hand the value to an INumericElement, or
    /// else format it into a TextBox.
    /// </summary>
    internal void SetNumField(ControlGroup group, GNum number)
    {
        FrameworkElement view = this.ResolveElement(group, GColumn.Num, null);
        if (view != null)
        {
            ClearField(group, GColumn.Num);
            if (!GNum.AreEqual(number, null))
            {
                if (view is INumericElement)
                {
                    (view as INumericElement).SetValue(number);
                    return;
                }

                if (view is TextBox)
                {
                    (view as TextBox).Text = GetSecondarySettings().Format(number);
                }
            }
        }
    }

    internal void SetNumField(ControlGroup group, IKeyedItem item)
    {
        SetNumField(group, item.GetNumber());
    }

    /// <summary>
    /// The prefix is written before the number for the same group.
    /// </summary>
    internal void SetPrefixAndNum(ControlGroup group, IKeyedItem item)
    {
        SetPrefixField(group, item);
        SetNumField(group, item);
    }

    /// <summary>
    /// A coordinate without a value writes an empty string, which clears the field. The result is
    /// SetFieldValue's.
    /// </summary>
    internal bool SetCoordinateField(ControlGroup group, GCoordinate coordinate, GColumn column)
    {
        string text = string.Empty;
        if (coordinate.HasValue())
        {
            text = GetSecondarySettings().Format(coordinate);
        }

        return SetFieldValue(group, column, text);
    }

    /// <summary>
    /// The column comes from the coordinate's own kind, not from the caller. An unknown kind writes
    /// nothing and returns false without logging.
    /// </summary>
    internal bool SetCoordinateField(ControlGroup group, GCoordinate coordinate)
    {
        if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeX)
        {
            return SetCoordinateField(group, coordinate, GColumn.X);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeY)
        {
            return SetCoordinateField(group, coordinate, GColumn.Y);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeZ)
        {
            return SetCoordinateField(group, coordinate, GColumn.Z);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeB)
        {
            return SetCoordinateField(group, coordinate, GColumn.Latitude);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeL)
        {
            return SetCoordinateField(group, coordinate, GColumn.Longitude);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeH)
        {
            return SetCoordinateField(group, coordinate, GColumn.Height2);
        }

        return false;
    }

    /// <summary>
    /// Only X, Y and Z have difference columns; the geographic kinds are logged and give false.
    /// </summary>
    internal bool SetCoordinateDifference(ControlGroup group, GCoordinate coordinate)
    {
        if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeX)
        {
            return SetCoordinateField(group, coordinate, GColumn.XDifference);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeY)
        {
            return SetCoordinateField(group, coordinate, GColumn.YDifference);
        }
        else if (coordinate.CoordinateKind() == GCoordinate.CoordinateType.TypeZ)
        {
            return SetCoordinateField(group, coordinate, GColumn.ZDifference);
        }

        Logger.Log(FormatMessage(CacheDecoder.LookupString(1405755810)));
        return false;
    }

    /// <summary>
    /// Precision is written before the geometry. The complete branch clears the geographic set and
    /// the other clears the Cartesian set. Each coordinate then lands in the column for its own
    /// kind, so the order of the three calls does not matter. The result is true if any of the
    /// three writes succeeded.
    /// </summary>
    internal bool SetPntGeometry(ControlGroup group, IPointGeometryView geometry)
    {
        bool result = false;
        if (geometry == null)
        {
            Logger.Log(FormatMessage(CacheDecoder.LookupString(1405755806)));
            return false;
        }

        SetPrecField(group, geometry.GetPrecision());

        if (geometry.IsComplete())
        {
            ClearGeometry(group, GPntGeometry.CreationFlags.Geographic);
            result = SetCoordinateField(group, geometry.GetCoordinateD());
            result |= SetCoordinateField(group, geometry.GetCoordinateE());
            result |= SetCoordinateField(group, geometry.GetCoordinateF());
        }
        else
        {
            ClearGeometry(group, GPntGeometry.CreationFlags.Cartesian);
            result = SetCoordinateField(group, geometry.GetCoordinateA());
            result |= SetCoordinateField(group, geometry.GetCoordinateB());
            result |= SetCoordinateField(group, geometry.GetCoordinateC());
        }

        return result;
    }

    /// <summary>
    /// A null point clears only X, Y and Z; other fields keep their text.
    /// </summary>
    internal void SetPointGeometry(ControlGroup group, GPoint point)
    {
        if (point != null)
        {
            SetPntGeometry(group, point.GetPrimaryGeometry());
            return;
        }

        ClearGeometry(group, GPntGeometry.CreationFlags.Cartesian);
    }

    /// <summary>
    /// A null point passes null on to SetPntGeometry, which logs and writes nothing.
    /// </summary>
    internal void SetPointSecondary(ControlGroup group, GPoint point)
    {
        if (point != null)
        {
            SetPntGeometry(group, point.GetGeographicGeometry());
            return;
        }

        SetPntGeometry(group, null);
    }

    public void SetMeasure(ControlBinding binding, int value)
    {
        // The int is formatted with the current culture, not the secondary formatter.
        SetFieldValue(binding, value.ToString());
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GAngle value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GWeight value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlBinding binding, GAngle value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GDistance value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GDistance value)
    {
        SetMeasure(group, GColumn.Dist, value);
    }

    public void SetMeasure(ControlBinding binding, GDistance value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GDistancePreciseError value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GDistancePreciseError value)
    {
        SetMeasure(group, GColumn.Dist, value);
    }

    public void SetMeasure(ControlBinding binding, GDistancePreciseError value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GHeight value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GHeight value)
    {
        SetMeasure(group, GColumn.HeightDifference, value);
    }

    public void SetMeasure(ControlBinding binding, GHeight value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GChainage value)
    {
        SetMeasure(group, GColumn.Chainage, value);
    }

    public void SetMeasure(ControlBinding binding, GChainage value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GChainage value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GArea value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GArea value)
    {
        SetMeasure(group, GColumn.Area, value);
    }

    internal void SetMeasure(ControlBinding binding, GArea value)
    {
        SetMeasure(binding.GetGroup(), binding.GetColumn(), value);
    }

    internal void SetMeasure(ControlGroup group, GColumn column, GVolume value)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(value));
    }

    internal void SetMeasure(ControlGroup group, GVolume value)
    {
        SetMeasure(group, GColumn.Volume, value);
    }

    public void SetMeasure(ControlBinding binding, GVolume value)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value));
    }

    public void SetMeasure(ControlBinding binding, GNumericItem value, int digits)
    {
        SetFieldValue(binding.GetGroup(), binding.GetColumn(), GetSecondarySettings().Format(value, digits));
    }

    /// <summary>
    /// The .NET format string is a fixed prefix followed by the digit count as decimal text.
    /// Example: digits 3 appends "3". A value that is not ready clears the field.
    /// </summary>
    internal void SetNumericField(ControlGroup group, GColumn column, GNumericItem value, int digits)
    {
        if (value.IsReady())
        {
            string format = CacheDecoder.LookupString(1405744080) + digits;

            SetFieldValue(group, column, value.GetValue().ToString(format));
        }
        else
        {
            SetFieldValue(group, column, string.Empty);
        }
    }

    internal void SetNumericField(ControlBinding binding, GNumericItem value, int digits)
    {
        SetNumericField(binding.GetGroup(), binding.GetColumn(), value, digits);
    }

    internal void SetCodeField(ControlGroup group, GPntCode code)
    {
        // A null code leaves text null, which SetFieldValue turns into an empty field.
        string text = null;
        if (code != null)
        {
            text = code.GetText();
        }

        SetFieldValue(group, GColumn.Code, text);
    }

    internal void SetNoteField(ControlGroup group, string note)
    {
        SetFieldValue(group, GColumn.Note, note);
    }

    internal void SetTypeField(ControlGroup group, GPntType type)
    {
        SetFieldValue(group, GColumn.Type, GetSecondarySettings().Format(type));
    }

    internal void SetOriginField(ControlGroup group, GPntOrigin origin)
    {
        SetFieldValue(group, GColumn.Origin, GetSecondarySettings().Format(origin));
    }

    internal void SetPrecField(ControlGroup group, GPntPrec precision)
    {
        SetFieldValue(group, GColumn.Prec, GetSecondarySettings().Format(precision));
    }

    internal void SetDateField(ControlGroup group, DateTime date, GColumn column)
    {
        SetFieldValue(group, column, GetSecondarySettings().Format(date));
    }

    internal void SetCadastreField(ControlGroup group, GCadastreNo cadastreNo)
    {
        SetFieldValue(group, GColumn.CadastreNo, GetSecondarySettings().Format(cadastreNo));
    }

    internal void SetZpmzField(ControlGroup group, GZoneNumber zoneNumber)
    {
        SetFieldValue(group, GColumn.ZpmzNo, GetSecondarySettings().Format(zoneNumber));
    }

    /// <summary>
    /// With null data, ten detail columns are cleared and the result is false. Otherwise the id,
    /// code, note, type and two dates are written and the result is true whatever the individual
    /// writes returned.
    /// </summary>
    internal bool SetPointDetails(ControlGroup group, IPointData data)
    {
        if (data == null)
        {
            ClearField(group, GColumn.Prefix);
            ClearField(group, GColumn.Num);
            ClearField(group, GColumn.Code);
            ClearField(group, GColumn.Note);
            ClearField(group, GColumn.Type);
            ClearField(group, GColumn.Prec);
            ClearField(group, GColumn.Origin);
            ClearField(group, GColumn.DateObserved);
            ClearField(group, GColumn.DateCreated);
            ClearField(group, GColumn.DateModified);
            return false;
        }

        SetPrefixAndNum(group, data.GetId());
        SetCodeField(group, data.GetCode());
        SetNoteField(group, data.GetNote());
        SetTypeField(group, data.GetType());
        SetDateField(group, data.GetCreatedAt(), GColumn.DateObserved);
        SetDateField(group, data.GetModifiedAt(), GColumn.DateCreated);
        return true;
    }

    /// <summary>
    /// The result reflects only the geometry write. A null record clears the Cartesian columns but
    /// leaves detail fields as they were.
    /// </summary>
    internal bool SetPointRecord(ControlGroup group, IFullPointRecord record)
    {
        bool result = false;
        if (record != null)
        {
            SetPointDetails(group, record);
            SetOriginField(group, record.GetOrigin());
            result = SetPntGeometry(group, record.GetExtendedD());
        }
        else
        {
            ClearGeometry(group, GPntGeometry.CreationFlags.Cartesian);
        }

        return result;
    }

    /// <summary>
    /// Each measured value goes through the SetMeasure overload for its type, which formats it with
    /// the secondary formatter. With null data only seven columns are cleared, so code, note and
    /// the levelling and orthogonal fields keep their text.
    /// </summary>
    internal void SetMeasureRecord(ControlGroup group, GMeasData data)
    {
        if (data != null)
        {
            SetPrefixAndNum(group, data.PntId());
            SetPointDetails(group, data);
            SetMeasure(group, GColumn.HzAngle, data.GetHzAngle());
            SetMeasure(group, GColumn.ZAngle, data.GetZAngle());
            SetMeasure(group, GColumn.Dist, data.GetDistance());
            SetMeasure(group, GColumn.HeightDifference, data.GetHeightDifference());
            SetMeasure(group, GColumn.SignalHeight, data.GetSignalHeight());
            SetMeasure(group, GColumn.LevellingBack, data.GetLevellingBack());
            SetMeasure(group, GColumn.LevellingFwd, data.GetLevellingFwd());
            SetMeasure(group, GColumn.LevellingSide, data.GetLevellingSide());
            SetMeasure(group, GColumn.OrthogonalRad, data.GetOrthogonalRad());
            SetMeasure(group, GColumn.OrthogonalPerp, data.GetOrthogonalPerp());
            SetCodeField(group, data.GetCode());
            SetNoteField(group, data.GetNote());

            return;
        }

        ClearField(group, GColumn.Prefix);
        ClearField(group, GColumn.Num);
        ClearField(group, GColumn.HzAngle);
        ClearField(group, GColumn.ZAngle);
        ClearField(group, GColumn.Dist);
        ClearField(group, GColumn.HeightDifference);
        ClearField(group, GColumn.SignalHeight);
    }

    /// <summary>
    /// Plain holder for a window's placement. CaptureLayout fills position, size and state, and
    /// DisplayProvider applies it.
    /// </summary>
    public sealed class WindowLayout
    {
        private WindowState state;
        private double left;
        private double top;
        private double width;
        private double height;
        private bool isMaximized;
        private long lastAccessTicks;
        private long lastWriteTicks;

        public WindowState GetState()
        {
            return state;
        }

        public void SetState(WindowState value)
        {
            state = value;
        }

        public double Left
        {
            get { return left; }
            set { left = value; }
        }

        public double Top
        {
            get { return top; }
            set { top = value; }
        }

        public double GetWidth()
        {
            return width;
        }

        public void SetWidth(double value)
        {
            width = value;
        }

        public double GetHeight()
        {
            return height;
        }

        public void SetHeight(double value)
        {
            height = value;
        }

        public bool GetIsMaximized()
        {
            return isMaximized;
        }

        public void SetIsMaximized(bool value)
        {
            isMaximized = value;
        }

        public long GetLastAccessTicks()
        {
            return lastAccessTicks;
        }

        public void SetLastAccessTicks(long value)
        {
            lastAccessTicks = value;
        }

        public long GetLastWriteTicks()
        {
            return lastWriteTicks;
        }

        public void SetLastWriteTicks(long value)
        {
            lastWriteTicks = value;
        }

        /// <summary>
        /// True only when both sides are positive. Example: width 800 with height 0 gives false, so
        /// an unset size can be told apart from a real one.
        /// </summary>
        public bool HasSize()
        {
            return GetWidth() > 0d && GetHeight() > 0d;
        }
    }

    /// <summary>
    /// Handler type for the value held by GetChangeHandler and SetChangeHandler. It takes
    /// ChangeArgs, unlike the EventHandler of ObjectEventArgs that RaiseChanged invokes.
    /// </summary>
    public delegate void ItemChangedHandler(object sender, ChangeArgs e);
}
