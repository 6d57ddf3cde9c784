/// <summary>
/// Spreadsheet editor that also publishes change events and addresses cells by an IntValue column
/// and a RowIndex row, with ranges given as CellRange2. Handlers for view, selection, model, layer,
/// data, measure, update and state changes are added and removed in matching pairs. Besides that it
/// sizes rows and columns, places, styles and annotates entries, reads back per-cell style
/// information, and checks whether a path may be opened, saved, exported or imported.
/// </summary>
public interface ISurveyEvents : ISpreadsheetEditor {
    /// <summary>
    /// Every Add call here has a Remove partner that takes the same delegate type, so a subscriber
    /// removes the same handler instance it added.
    /// </summary>
    void AddViewChangedHandler(ViewChangedHandler handler);
    void RemoveViewChangedHandler(ViewChangedHandler handler);
    void AddSelectionHandler(NotifyEventHandler handler);
    void RemoveSelectionHandler(NotifyEventHandler handler);
    void AddModelHandler(ModelChangedHandler handler);
    void RemoveModelHandler(ModelChangedHandler handler);
    void AddLayerHandler(StatusEventHandler handler);
    void RemoveLayerHandler(StatusEventHandler handler);
    void AddDataHandler(ObjectEventHandler handler);
    void RemoveDataHandler(ObjectEventHandler handler);
    void AddMeasureHandler(ObjectChangedHandler handler);
    void RemoveMeasureHandler(ObjectChangedHandler handler);
    void AddUpdateHandler(DataEventHandler handler);
    void RemoveUpdateHandler(DataEventHandler handler);
    void AddStateHandler(StateChangedHandler handler);
    void RemoveStateHandler(StateChangedHandler handler);
    /// <summary>
    /// Returns another ISurveyEvents built from the given event arguments.
    /// </summary>
    ISurveyEvents CreateView(EventArgsBase args);
    void RequestUpdate(ViewEvents.UpdateRequest request);
    /// <summary>
    /// Reads a row's measure and a column's ratio; SetMeasure and SetColumnWidth set a row measure
    /// and a column width by value.
    /// </summary>
    double MeasureValue(RowIndex row);
    double MeasureRatio(IntValue column);
    void SetMeasure(RowIndex row, double value);
    void SetColumnWidth(IntValue column, double width);
    /// <summary>
    /// Range-based edits: align to a side with a border style, set size, attach a measured point,
    /// or remove.
    /// </summary>
    void AlignItem(CellRange2 range, Side side, CellBorderStyle2 style);
    void SetItemSize(CellRange2 range, double size);
    void SetItemPoint(CellRange2 range, IPointMeasure point);
    void RemoveItem(CellRange2 range);
    /// <summary>
    /// Four ways to add an entry at a cell: plain, inserted, with width, height and count, or with
    /// two extra integers; all of them take alignment flags.
    /// </summary>
    void AddEntry(IntValue column, RowIndex row, AlignmentFlags flags);
    void InsertEntry(IntValue column, RowIndex row, AlignmentFlags flags);
    void AddEntryWithGeometry(IntValue column, RowIndex row, double width, double height, int count, AlignmentFlags flags);
    void AddEntryAt(IntValue column, RowIndex row, int first, int second, AlignmentFlags flags);
    void SetEntryStyle(IntValue column, RowIndex row, StyleOptions options);
    void SetEntryNote(IntValue column, RowIndex row, string note);
    void Process(IntValue column, RowIndex row, ContentKind content, TabSeparatedLines lines);
    void Validate(IntValue column, RowIndex row);
    /// <summary>
    /// The item list of one cell: count its items, read an item's text by index, or set text.
    /// </summary>
    int CountItems(IntValue column, RowIndex row);
    string GetItemText(IntValue column, RowIndex row, int index);
    void SetItemText(IntValue column, RowIndex row, string text);
    void Bind(CellRange2 range, CellBinding binding);
    /// <summary>
    /// View lifecycle calls: reset, refresh and save.
    /// </summary>
    void ResetView();
    void RefreshView();
    void SaveView();
    void SetItemIcon(CellRange2 range, GridCell cell);
    /// <summary>
    /// One path check for each operation, each taking a GPathName.
    /// </summary>
    bool CanOpenPath(Zalsatra.Core.Io.GPathName path);
    bool CanSavePath(Zalsatra.Core.Io.GPathName path);
    bool CanExportPath(Zalsatra.Core.Io.GPathName path);
    bool CanImportPath(Zalsatra.Core.Io.GPathName path);
    /// <summary>
    /// Reads back, for one cell, its style, colour scheme, owner pair, style information, alignment
    /// and cell kind.
    /// </summary>
    CellStyle2 GetEntryInfo(IntValue column, RowIndex row);
    CellColorScheme GetEntryView(IntValue column, RowIndex row);
    void Update(CellRange2 range, CellColorScheme scheme);
    ItemOwnerPair GetEntryState(IntValue column, RowIndex row);
    CellStyleInfo GetEntryData(IntValue column, RowIndex row);
    AlignmentFlags GetEntryValue(IntValue column, RowIndex row);
    /// <summary>
    /// nint is a native-sized integer, so the handle has the width of a pointer on the running
    /// platform.
    /// </summary>
    nint GetNativeHandle();
    void SetBorderText(System.Windows.Controls.Border border, string text);
    SelectionInfo2 GetHost();
    CellKind GetEntryOptions(IntValue column, RowIndex row);
}
