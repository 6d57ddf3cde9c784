/*
 * Holds several separate pieces of the program. The first is a point exporter whose export
 * definition and default column layout are built once in static fields and shared by every
 * instance, and which turns each point into one fixed-width text line. Next come a view holding a
 * Canvas, a one-time array copy of a data source's items, an abstract control binder with a few
 * concrete helpers, and a generated resource accessor. Last, TextEditorHost wraps an AvalonEdit
 * editor: it finds the editor, loads a syntax-highlighting file, replaces text, and binds undo,
 * redo and clipboard commands to key gestures and a context menu.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;
using MenuItem = System.Windows.Controls.MenuItem;


/// <summary>
/// Exports points as fixed-width text lines. GetMessage supplies the export definition, IsValid
/// adjusts the shared rule's display settings, and TryValidate turns each GPoint into one line
/// through CreateTestingRuleString.
/// </summary>
public sealed class CoordsExportPlugin : ExporterBase, IPointValidator
{
    /// <summary>
    /// Static, so all instances share one definition built by the first GetMessage call; later
    /// calls return that same object.
    /// </summary>
    private static FilterBuilder _filter;
    /// <summary>
    /// Static cache filled by the first GetDefaultColumns call and shared with the binding that
    /// GetMessage builds.
    /// </summary>
    private static SourceInfo2 _defaultColumns;

    public CoordsExportPlugin()
    {
    }

    /// <summary>
    /// Created once when the type is initialized and shared by every instance; GetMessage hands it
    /// to the binding through SetBinding.
    /// </summary>
    public static readonly UniqueId Columns = new UniqueId();

    public FilterBuilder GetMessage()
    {
        // The null check keeps later calls from building and adding a second binding to the same
        // cached filter.
        if (_filter == null)
        {
            _filter = new FilterBuilder();
            _filter.SetOwner(ExportService.ExportGranularity.PerObject);
            BindingDescriptor binding = new BindingDescriptor();
            binding.SetContentsType(GDataSource.DataContentsTypes.Coords);
            binding.SetStyle(FieldDescriptor.ColumnStyle.Fixed);
            binding.SetSource(FileCategory.Coordinates);
            binding.SetEncoding(System.Text.Encoding.GetEncoding(1250));
            binding.SetKind(PluginLoader.LoadMode.Export);
            // The binding gets three file extensions, whose text comes from CacheDecoder lookups.
            binding.SetSegments(new[] { (FileExtension)CacheDecoder.LookupString(1405719927), (FileExtension)CacheDecoder.LookupString(1405722547), (FileExtension)CacheDecoder.LookupString(1405722502) });
            binding.SetPrefix(ResourceStrings.ResourceText041());
            binding.SetBinding(Columns);
            binding.SetContent(CacheDecoder.LookupString(1405722522));
            binding.SetIndex(16010);
            binding.SetMode(Marker.ExportFormat.Text);
            // This column layout must keep the widths that CreateTestingRuleString fits its fields
            // to: 8 for the id and 64 for the code.
            binding.SetFormat(GetDefaultColumns());
            _filter.AddFilter(binding);
        }
        return _filter;
    }

    /// <summary>
    /// Built on first use and cached in a static field, so every caller gets the same SourceInfo2
    /// with its two columns.
    /// </summary>
    public static SourceInfo2 GetDefaultColumns()
    {
        if (_defaultColumns == null)
        {
            SourceInfo2 sourceInfo = new SourceInfo2();
            // Width 8 matches the FitToWidth call that right-aligns the point id in
            // CreateTestingRuleString.
            sourceInfo.GetColumns().Add(new DisplayFormat(ItemKind.Number, 8));
            // Width 64 matches the FitToWidth call that left-aligns the point code in
            // CreateTestingRuleString.
            sourceInfo.GetColumns().Add(new DisplayFormat(ItemKind.Code, 64));
            _defaultColumns = sourceInfo;
        }
        return _defaultColumns;
    }

    /// <summary>
    /// Returns true for any context after changing the display settings of the rule from GetRule():
    /// every coordinate setting becomes 3 and details are hidden.
    /// </summary>
    public override bool IsValid(ViewContext context)
    {
        GetRule().GetDisplaySettings().SetAllCoordinates(new int?(3));
        GetRule().GetDisplaySettings().ShowDetails = false;
        return true;
    }

    private string CreateTestingRuleString(ViewContext context, GPoint point)
    {
        // A point without a Z value gets its Z value set to 0 on the point object itself, so the
        // caller sees that change after export.
        if (!point.HasCoordinateC())
        {
            point.SetZValue(0d);
        }
        // The id is formatted plainly, then fitted to 8 characters aligned right, so ids of
        // different lengths end at the same column.
        string prefString = GetRule().Format(point.PntId(), ValueFormatter.FormatOptions.Plain);
        ExporterBase.FitToWidth(ref prefString, 8, ExporterBase.PadMode.AlignRight);
        StringBuilder complexStringBuilder = new StringBuilder();
        // The format arguments are the id, then coordinate B, then A, then C, so B comes before A
        // in the line; changing this order changes the output columns.
        complexStringBuilder.Append(String.Format(CacheDecoder.LookupString(1405722599), prefString, GetRule().Format(point.GetCoordinateB()), GetRule().Format(point.GetCoordinateA()), GetRule().Format(point.GetCoordinateC())));
        // A point without a valid code gets no code column at all, so its line ends after the
        // coordinates and goes straight to the terminator added below.
        if (point.IsPntCodeValid())
        {
            string attString = point.GetCode().GetCode();
            ExporterBase.FitToWidth(ref attString, 64, ExporterBase.PadMode.AlignLeft);
            complexStringBuilder.Append(attString);
        }
        // Every line ends with the same lookup string, whether or not a code was appended.
        complexStringBuilder.Append(CacheDecoder.LookupString(1405699715));
        return complexStringBuilder.ToString();
    }

    /// <summary>
    /// Gives displayText only for a GPoint under the Points format. With no format, or any format
    /// other than Points, it returns true and displayText stays null. A Points request for a
    /// non-GPoint is logged and is the only case that returns false.
    /// </summary>
    public override bool TryValidate(ViewContext context, IPointData resultObject, out string displayText)
    {
        displayText = null;
        // Set first so each return path leaves the out value defined.
        if (context.GetFormat() == Format.None)
        {
            return true;
        }
        if (context.GetFormat() == Format.Points)
        {
            if (resultObject is GPoint)
            {
                displayText = CreateTestingRuleString(context, resultObject as GPoint);
                return true;
            }
            // The rejected object is passed to the log together with the lookup message, and the
            // caller gets false with null text.
            Logger.Log(CacheDecoder.LookupString(1405722574), resultObject, null, Logger.LogOptions.None);
            return false;
        }
        return true;
    }
}

/// <summary>
/// Holds a WPF Canvas given from outside. GetCanvas returns null until SetCanvas has been called,
/// and the constructor only passes its parent on to MapView.
/// </summary>
public sealed class CanvasView : MapView
{
    private System.Windows.Controls.Canvas _canvas;

    public CanvasView(DiagramControl parentObject) : base(parentObject)
    {
    }

    public System.Windows.Controls.Canvas GetCanvas()
    {
        return this._canvas;
    }

    public void SetCanvas(System.Windows.Controls.Canvas canvas)
    {
        this._canvas = canvas;
    }
}

/// <summary>
/// Copies a data source's typed items into a fixed array once, in the constructor. Later changes to
/// the source do not show up in this list.
/// </summary>
public sealed class DataObjectList
{
    private readonly GDataObject[] _resultObjectArray;

    public DataObjectList(GDataSource sourceD)
    {
        // Only sources flagged ListClass are copied; any other source is logged and the array
        // field is never assigned.
        if (sourceD.HasContentsFlag(GDataSource.DataContentsTypes.ListClass))
        {
            // The array is sized from CountItems(DataScope.All), while the cursor also yields
            // deactivated items, so both must count the same items. For example, a count of 5 with
            // five yielded items fills indexes 0 to 4. Fewer items leave null slots at the end,
            // and more throw IndexOutOfRangeException.
            this._resultObjectArray = new GDataObject[sourceD.CountItems(DataScope.All)];
            GDataSourceCursor cursor = new GDataSourceCursor(sourceD, GDataSourceCursor.eOptions.eOptions_includeDeactivated, null);
            var num = 0;
            while (cursor.MoveNext())
            {
                _resultObjectArray[num] = cursor.Current().GetTypedItem();
                num++;
            }
            // Returning here skips the log call below, which is only for sources that aren't
            // lists.
            return;
        }
        Logger.Log(CacheDecoder.LookupString(1405695264) + sourceD);
    }

    public int GetCount()
    {
        return this._resultObjectArray.Length;
    }

    /// <summary>
    /// No check is made beyond the array's own: an index outside 0 to GetCount() - 1 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public GDataObject this[int index] => this._resultObjectArray[index];
}

/// <summary>
/// Abstract bridge between controls and data items. Subclasses supply the control-specific reads,
/// writes and lookups, while the few concrete members are built on those or on WPF directly.
/// </summary>
public abstract class DataBinder
{
    public abstract bool AreEqual(object first, object second);
    internal abstract object Resolve(object owner, ControlGroup group, App.Views.ElementTemplate template);
    internal abstract object Resolve(object owner, ControlGroup group, Type type);
    public abstract string GetText(object target);
    public abstract void SetText(object target, string value);
    public abstract void Populate(object target, DataItem item, DataContext context);
    public abstract bool TryBind(ComponentBase component, ControlBinding binding, ChangeKind kind, DataBinder.BindingHandler handler);
    public abstract void SetLabel(object target, string label);
    public abstract void SetItems(object target, IEnumerable items);
    public abstract void Clear(object target);
    public abstract int GetLength(object target);
    public abstract void SetIndexed(object target, string value, int index);
    public abstract int Compare(object first, object second);
    public abstract void Assign(object target, int value);
    public abstract void Assign(object target, string value);
    public abstract void Assign(object target, object value);
    public abstract int GetSize(object target);
    public abstract object GetItem(object target);
    public abstract IList GetList(object target);
    public abstract object GetValue(object target);
    public abstract object GetAt(object target, int index);
    public abstract void AssignFlag(object target, int value, bool flag);
    public abstract void Remove(object target);
    /// <summary>
    /// Loads the editor control's text again after the shown document changed (ReportManagerPage).
    /// </summary>
    public abstract void ReloadEditor(object target);
    /// <summary>
    /// The control of a field slot (group and column) inside the owner (FieldFormWindow.ResolveElement);
    /// null when the owner has none.
    /// </summary>
    public abstract object CreateControl(object owner, ControlGroup group, GColumn column);

    /// <summary>The control of the slot inside the owner (AppHelpers' adorners): CreateControl's lookup.</summary>
    public object FindElement(object owner, ControlGroup group, GColumn column)
    {
        // Forwards straight to CreateControl, so it returns null in exactly the cases
        // CreateControl does.
        return CreateControl(owner, group, column);
    }

    /// <summary>True when the element is the container itself or lies inside it (ParameterUtils: the focused element).</summary>
    public bool ContainsElement(object container, object element)
    {
        // Null on either side gives false instead of an exception.
        if (container == null || element == null)
        {
            return false;
        }
        if (object.ReferenceEquals(container, element))
        {
            return true;
        }
        // IsAncestorOf walks the visual tree, so a TextBox placed inside a Grid gives true for
        // that Grid. A container that is not a Visual gives false.
        return container is System.Windows.Media.Visual visual && element is DependencyObject child && visual.IsAncestorOf(child);
    }

    /// <summary>
    /// After a long text (a source's name or path) was put into the box (DataSourceEditor): the
    /// caret goes to its end and the box scrolls there, so the end of the text stays in view.
    /// </summary>
    public void AdjustTextBox(TextBox textBox)
    {
        textBox.CaretIndex = textBox.Text.Length;
        textBox.ScrollToEnd();
    }

    protected DataBinder()
    {
    }

    /// <summary>
    /// Callback type that TryBind takes; it receives the binding and the change that happened.
    /// </summary>
    public delegate void BindingHandler(ControlBinding binding, ChangeArgs change);
}

[global::System.Diagnostics.DebuggerNonUserCode()]
[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
public sealed class ResourceStrings5
{
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal ResourceStrings5() { }

    /// <summary>
    /// Created on the first call and reused afterwards. Its base name comes from a lookup string,
    /// and resources are read from this class's assembly.
    /// </summary>
    public static global::System.Resources.ResourceManager GetResourceManager()
    {
        if (resourceMan == null)
        {
            resourceMan = new global::System.Resources.ResourceManager(CacheDecoder.LookupString(1405809105), typeof(ResourceStrings5).Assembly);
        }
        return resourceMan;
    }

    public static global::System.Globalization.CultureInfo GetCulture()
    {
        // Null until SetCulture is called; ResourceManager.GetString then uses the current UI
        // culture.
        return resourceCulture;
    }

    /// <summary>
    /// Changes the culture for every GetMessage call that follows, for all callers, because the
    /// field is static.
    /// </summary>
    public static void SetCulture(global::System.Globalization.CultureInfo value)
    {
        resourceCulture = value;
    }

    /// <summary>
    /// Each getter looks up its key through CacheDecoder on every call; ResourceManager.GetString
    /// returns null when the key is missing from the resources.
    /// </summary>
    public static string GetMessage01() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808906), resourceCulture); }
    public static string GetMessage02() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808997), resourceCulture); }
    public static string GetMessage03() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808960), resourceCulture); }
    public static string GetMessage04() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808804), resourceCulture); }
    public static string GetMessage05() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808774), resourceCulture); }
    public static string GetMessage06() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808864), resourceCulture); }
    public static string GetMessage07() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808835), resourceCulture); }
    public static string GetMessage08() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808679), resourceCulture); }
    public static string GetMessage09() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808642), resourceCulture); }
    public static string GetMessage10() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808736), resourceCulture); }
    public static string GetMessage11() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405808709), resourceCulture); }
    public static string GetMessage12() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810593), resourceCulture); }
    public static string GetMessage13() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810588), resourceCulture); }
    public static string GetMessage14() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810656), resourceCulture); }
    public static string GetMessage15() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810653), resourceCulture); }
    public static string GetMessage16() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810495), resourceCulture); }
    public static string GetMessage17() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810432), resourceCulture); }
    public static string GetMessage18() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810529), resourceCulture); }
    public static string GetMessage19() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810525), resourceCulture); }
    public static string GetMessage20() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810362), resourceCulture); }
    public static string GetMessage21() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810335), resourceCulture); }
    public static string GetMessage22() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810403), resourceCulture); }
    public static string GetMessage23() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810396), resourceCulture); }
    public static string GetMessage24() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810237), resourceCulture); }
    public static string GetMessage25() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810205), resourceCulture); }
    public static string GetMessage26() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810293), resourceCulture); }
    public static string GetMessage27() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810093), resourceCulture); }
    public static string GetMessage28() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810099), resourceCulture); }
    public static string GetMessage29() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810067), resourceCulture); }
    public static string GetMessage30() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810162), resourceCulture); }
    public static string GetMessage31() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810137), resourceCulture); }
    public static string GetMessage32() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405809982), resourceCulture); }
    public static string GetMessage33() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405809925), resourceCulture); }
    public static string GetMessage34() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405809939), resourceCulture); }
    public static string GetMessage35() { return GetResourceManager().GetString(CacheDecoder.LookupString(1405810038), resourceCulture); }
}

/// <summary>
/// Wraps an AvalonEdit TextEditor behind text-access methods, loads a highlighting definition named
/// by a message entry, and wires the editing commands. The constructor resolves the editor first,
/// and LoadHighlighting and AttachCommands both work on it.
/// </summary>
public sealed class TextEditorHost : MessageCatalog, IConfigStore
{
    /// <summary>
    /// Set once in the constructor and null when the panel is neither a TextEditorView nor a
    /// TextEditor. The command handlers use ?. so they then do nothing.
    /// </summary>
    private ICSharpCode.AvalonEdit.TextEditor _textEditor;
    /// <summary>
    /// Filled lazily by GetHighlightingFolder.
    /// </summary>
    private PathName _highlightingFolder;
    /// <summary>
    /// These descriptors act as commands. AttachCommands binds them to handlers and key gestures
    /// and uses them again for the context menu items, so a menu item and its shortcut share the
    /// same CanExecute state.
    /// </summary>
    private readonly App.Views.Descriptor _undoCommand = new App.Views.Descriptor(ResourceStrings6.GetUndoText(), CacheDecoder.LookupString(1405771617));
    private readonly App.Views.Descriptor _redoCommand = new App.Views.Descriptor(ResourceStrings6.GetRedoText(), CacheDecoder.LookupString(1405771636));
    private readonly App.Views.Descriptor _cutCommand = new App.Views.Descriptor(ResourceStrings6.GetCutText(), CacheDecoder.LookupString(1405771599));
    /// <summary>
    /// Built from the same arguments as _copyCommand but a separate object, so each can be bound to
    /// its own handler.
    /// </summary>
    private readonly App.Views.Descriptor _copySelectionCommand = new App.Views.Descriptor(ResourceStrings6.GetCopyText(), CacheDecoder.LookupString(1405771614));
    private readonly App.Views.Descriptor _copyCommand = new App.Views.Descriptor(ResourceStrings6.GetCopyText(), CacheDecoder.LookupString(1405771614));
    private readonly App.Views.Descriptor _pasteCommand = new App.Views.Descriptor(ResourceStrings6.GetPasteText(), CacheDecoder.LookupString(1405771438));
    private readonly App.Views.Descriptor _deleteCommand = new App.Views.Descriptor(ResourceStrings6.GetDeleteText(), CacheDecoder.LookupString(1405771455));

    public TextEditorHost(System.Windows.Window cachePanel, System.Windows.FrameworkElement controlPanel, MessageTypes.Severity messageHandler)
    {
        // The panel may be a TextEditorView wrapping the editor or the editor itself; the view is
        // checked first.
        App.Views.TextEditorView editorView = controlPanel as App.Views.TextEditorView;
        if (!(editorView is null))
        {
            _textEditor = editorView.GetTextEditor();
        }
        else
        {
            _textEditor = controlPanel as ICSharpCode.AvalonEdit.TextEditor;
        }

        // Runs before any commands are bound, and its result is ignored; a failure shows up only
        // in the log.
        LoadHighlighting(messageHandler);

        // Without a window there are no key bindings and no context menu; the text methods still
        // work.
        if (!(cachePanel is null))
        {
            AttachCommands(cachePanel);
        }
    }

    public string GetText()
    {
        return _textEditor.Text;
    }

    public void SetText(string value)
    {
        _textEditor.Text = value;
    }

    /// <summary>
    /// The editor's line count, widened to long.
    /// </summary>
    public long GetLongValue()
    {
        return _textEditor.LineCount;
    }

    /// <summary>
    /// The text of the line at a zero-based index (0 to GetLongValue() - 1), without its line
    /// break; callers read the editor line by line this way.
    /// </summary>
    public string GetItemText(int index)
    {
        return _textEditor.Document.GetText(_textEditor.Document.GetLineByNumber(index + 1));
    }

    private PathName GetHighlightingFolder()
    {
        // Cached only once the data folder exists. While the data folder is null this returns
        // null, and the next call tries again.
        if (_highlightingFolder == null && AppHost.GetCommands().GetDataFolder() != null)
        {
            _highlightingFolder = AppHost.GetCommands().GetDataFolder().Combine(CacheDecoder.LookupString(1405708074)).Combine(CacheDecoder.LookupString(1405747451));
        }
        return _highlightingFolder;
    }

    internal bool LoadHighlighting(MessageTypes.Severity loadingSchemeItem)
    {
        // The first message entry whose severity equals the argument is used; its text is the file
        // name inside the highlighting folder.
        MessageCatalog.MessageEntry highlightingItem = MessageCatalog.messages.FirstOrDefault(c => c.GetSeverity() == loadingSchemeItem);
        // A missing entry, a blank name or a missing folder all return true: having nothing to
        // load counts as success, and the editor keeps its current highlighting.
        if (highlightingItem == null)
        {
            return true;
        }
        if (string.IsNullOrWhiteSpace(highlightingItem.GetText()))
        {
            return true;
        }

        if (!GPathCommonBase.Exists(GetHighlightingFolder()))
        {
            return true;
        }

        // The entry's text is added as one segment under the highlighting folder, so a name such
        // as a.xshd resolves to that file directly inside it.
        GPathName fullPath = GetHighlightingFolder().Combine(new PathSegment(highlightingItem.GetText()));
        try
        {
            using (var s = File.OpenRead(fullPath.GetFullPath()))
            {
                using (var x = new XmlTextReader(s))
                {
                    // The reader is not allowed to process a DTD and has no resolver, so it won't
                    // fetch any external entity while reading the definition file.
                    x.DtdProcessing = DtdProcessing.Prohibit;
                    x.XmlResolver = null;
                    // HighlightingManager.Instance lets the definition refer to other
                    // highlightings that are already registered there by name.
                    _textEditor.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader.Load(x, ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance);
                }
            }
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405747420), fullPath, ex, Logger.LogOptions.None);
            return false;
        }
    }

    /// <summary>
    /// Uses the zero-based Lines collection, so the same index gives the same line as GetItemText.
    /// Length leaves out the line delimiter.
    /// </summary>
    public string PullText(int lineNo)
    {
        return _textEditor.Document.GetText(_textEditor.Document.Lines[lineNo].Offset, _textEditor.Document.Lines[lineNo].Length);
    }

    /// <summary>
    /// Replaces every ordinal match of oldValue, from left to right, one document change at a time.
    /// Every path returns true.
    /// </summary>
    public bool TryGetValue(string oldValue, string newValue, MessageCatalog.RewriteFlags flags)
    {
        // Equal values would leave the text unchanged, and an empty oldValue matches everywhere, so
        // the method returns before touching the document or its undo stack.
        if (oldValue == newValue || oldValue.Length == 0)
        {
            return true;
        }
        int searchStart = 0;
        while (true)
        {
            // Read again on each pass because the previous Replace changed the document.
            var text = _textEditor.Text;
            var found = false;
            int index = text.IndexOf(oldValue, searchStart, StringComparison.Ordinal);
            if (index >= 0)
            {
                _textEditor.Document.Replace(index, oldValue.Length, newValue);
                // The search resumes after the inserted text, so a newValue that contains oldValue
                // is not matched again. For example, "aXa" with "a" replaced by "aa" becomes
                // "aaXa" with the search resuming at 2. It then becomes "aaXaa" with the search at
                // 5, and the loop ends.
                searchStart = index + newValue.Length;
                found = true;
            }
            // Ends the loop once no match is left after searchStart.
            if (!found) return true;
        }
    }

    /// <summary>
    /// CanExecute starts out false, so leaving it unset disables the menu item and Ctrl+Z when
    /// there is nothing to undo.
    /// </summary>
    private void UndoCanExecute(object sender, CanExecuteRoutedEventArgs commandArgs)
    {
        if (_textEditor?.CanUndo is true)
        {
            commandArgs.CanExecute = true;
        }
    }

    private void UndoExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Undo();
    }

    /// <summary>
    /// Same rule as undo: Ctrl+Y and the menu item stay disabled until the editor has something to
    /// redo.
    /// </summary>
    private void RedoCanExecute(object sender, CanExecuteRoutedEventArgs commandArgs)
    {
        if (_textEditor?.CanRedo is true)
        {
            commandArgs.CanExecute = true;
        }
    }

    private void RedoExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Redo();
    }

    /// <summary>
    /// Copy always reports itself as enabled, even with an empty selection; what then happens is up
    /// to the editor or the clipboard helper.
    /// </summary>
    private void CopyCanExecute(object sender, CanExecuteRoutedEventArgs commandArgs)
    {
        commandArgs.CanExecute = true;
    }

    /// <summary>
    /// Sends SelectedText through ClipboardHelper instead of calling the editor's Copy, which is
    /// what CopyExecuted uses.
    /// </summary>
    private void CopySelectionExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        if (!(_textEditor is null))
            ClipboardHelper.CopyText(_textEditor.SelectedText);
    }

    private void CopyExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Copy();
    }

    private void PasteExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Paste();
    }

    /// <summary>
    /// Cut and Delete report themselves as always enabled, like Copy.
    /// </summary>
    private void CutCanExecute(object sender, CanExecuteRoutedEventArgs commandArgs)
    {
        commandArgs.CanExecute = true;
    }

    private void CutExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Cut();
    }

    private void DeleteCanExecute(object sender, CanExecuteRoutedEventArgs commandArgs)
    {
        commandArgs.CanExecute = true;
    }

    private void DeleteExecuted(object sender, RoutedEventArgs executedRoutedEventArgs)
    {
        _textEditor?.Delete();
    }

    /// <summary>
    /// Binds each descriptor on the window with its handlers and key gesture, then builds the
    /// editor's context menu from the same descriptors.
    /// </summary>
    public void AttachCommands(System.Windows.Window receivingObject)
    {
        FieldFormWindow.BindCommand(receivingObject, _undoCommand,
                                    UndoExecuted, UndoCanExecute, Key.Z, ModifierKeys.Control);
        FieldFormWindow.BindCommand(receivingObject, _redoCommand,
                                    RedoExecuted, RedoCanExecute, Key.Y, ModifierKeys.Control);
        // Key.None with no modifiers gives this command no shortcut; it is reachable only through
        // the context menu.
        FieldFormWindow.BindCommand(receivingObject, _copySelectionCommand,
                                    CopySelectionExecuted, CopyCanExecute, Key.None, ModifierKeys.None);
        FieldFormWindow.BindCommand(receivingObject, _copyCommand,
                                    CopyExecuted, CopyCanExecute, Key.C, ModifierKeys.Control);
        FieldFormWindow.BindCommand(receivingObject, _cutCommand,
                                    CutExecuted, CutCanExecute, Key.X, ModifierKeys.Control);
        // Paste is always enabled through an inline handler rather than a named CanExecute method.
        FieldFormWindow.BindCommand(receivingObject, _pasteCommand,
                                    PasteExecuted, (sender, commandArgs) => { commandArgs.CanExecute = true; }, Key.V, ModifierKeys.Control);
        FieldFormWindow.BindCommand(receivingObject, _deleteCommand,
                                    DeleteExecuted, DeleteCanExecute, Key.Delete, ModifierKeys.None);
        // Menu order: undo, redo, a separator, cut, copy selection, copy, paste and delete. The
        // headers come from ExceptionMessages.
        var contextMenu = new ContextMenu();
        MenuItem menuItem1 = new MenuItem { Header = ExceptionMessages.GetMessage09(), Command = _undoCommand };
        contextMenu.Items.Add(menuItem1);
        MenuItem menuItem2 = new MenuItem { Header = ExceptionMessages.GetMessage07(), Command = _redoCommand };
        contextMenu.Items.Add(menuItem2);
        contextMenu.Items.Add(new Separator());
        MenuItem menuItem3 = new MenuItem { Header = ExceptionMessages.GetMessage04(), Command = _cutCommand };
        contextMenu.Items.Add(menuItem3);
        MenuItem menuItem4 = new MenuItem { Header = ExceptionMessages.GetMessage03(), Command = _copySelectionCommand };
        contextMenu.Items.Add(menuItem4);
        MenuItem menuItem5 = new MenuItem { Header = ExceptionMessages.GetMessage01(), Command = _copyCommand };
        contextMenu.Items.Add(menuItem5);
        MenuItem menuItem6 = new MenuItem { Header = ExceptionMessages.GetMessage06(), Command = _pasteCommand };
        contextMenu.Items.Add(menuItem6);
        MenuItem menuItem7 = new MenuItem { Header = ExceptionMessages.GetMessage05(), Command = _deleteCommand };
        contextMenu.Items.Add(menuItem7);
        // The menu goes on the editor, not the window, and replaces any context menu the editor
        // already had.
        _textEditor.ContextMenu = contextMenu;
    }
}
