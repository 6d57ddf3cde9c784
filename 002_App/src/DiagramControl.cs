/*
 * A grid control that holds its own layout, scale, format, lock and tolerance state and forwards
 * most cell, styling, handler and file queries to an engine that ReaderFactory creates for this
 * control. Typed SetValue overloads first give a cell a value range, precision and alignment
 * through AddEntryWithGeometry or InsertEntry, then write the formatted text. ComputeScale and
 * GetScaledRowSize turn engine measurements into scaled sizes and drop any value of 1 or less.
 * Paginate clones the control and uses the scaled row heights to split rows into pages, which it
 * stores in the clone's format. A lazily allocated cell-flag array records flags per cell, and
 * SetDimensions and ResetCells discard it.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public class DiagramControl : BaseParameterControl, EventArgsBase
{
    /// <summary>
    /// Target total that ComputeScale spreads over the measured sizes; it is read through Scale().
    /// </summary>
    private double scale;
    /// <summary>
    /// Receives the pages that Paginate builds; Paginate gives each copy a new instance, so the
    /// source control's format is left untouched.
    /// </summary>
    private ItemHolder2 format;
    /// <summary>
    /// InsertRow and InsertColumn set this to true after raising their change events.
    /// </summary>
    private bool locked;
    protected ISurveyEvents engine;
    /// <summary>
    /// Per-cell flags; null until EnsureCellFlags allocates the array, and reset to null by
    /// ResetCells so the next flag access allocates it again at the current counts.
    /// </summary>
    private CellFlag[,] cellFlags;
    private Border parentBorder;
    /// <summary>
    /// Read by Paginate: its Count gives how many ResolveIndex calls follow each page break, and
    /// its start and end bound the range applied at the break. Clone shares this instance with the
    /// copy.
    /// </summary>
    private LineRange layout = new LineRange();
    /// <summary>
    /// Multiplier that GetScaledRowSize applies to the engine's row sizes.
    /// </summary>
    private double tolerance = 0.02351851851851852;

    public event EventHandler<EventArgs> Refreshed;

    public event EventHandler<EventArgs> Selected;

    #region Class methods

    /// <summary>
    /// Stores the engine both in the field and in the base Engine property, so the direct engine
    /// calls and Refresh, which goes through Engine, reach the same object.
    /// </summary>
    public DiagramControl(ReaderKind kind = ReaderKind.Standard)
    {
        engine = ReaderFactory.CreateReader(this, kind);
        Engine = engine;
    }

    /// <summary>
    /// Chaining to the Hosted constructor runs first, so engine exists before SetBorderText and
    /// BuildHeader use it; keeping parentBorder is what lets GetVisual return it.
    /// </summary>
    public DiagramControl(Border parentBorder, string label) : this(ReaderKind.Hosted)
    {
        this.parentBorder = parentBorder;
        SetLabel(label);

        engine.SetBorderText(parentBorder, label);
        BuildHeader();
    }

    public LineRange Layout()
    {
        return layout;
    }

    public void SetLayout(LineRange l)
    {
        layout = l;
    }

    public double Scale()
    {
        return scale;
    }

    public void SetScale3(double l)
    {
        scale = l;
    }

    public ItemHolder2 Format()
    {
        return format;
    }

    public void SetFormat(ItemHolder2 l)
    {
        format = l;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public void SetLocked(bool l)
    {
        locked = l;
    }

    public IntPtr NativeHandle()
    {
        return engine.GetNativeHandle();
    }

    public double Tolerance()
    {
        return tolerance;
    }

    public void SetTolerance(double l)
    {
        tolerance = l;
    }

    /// <summary>
    /// Each Add/Remove pair from here to RemoveNote registers or unregisters the handler with the
    /// engine's matching handler list: measure, view changed, selection, model, state, layer and
    /// update.
    /// </summary>
    public void AddLayer(ObjectChangedHandler l)
    {
        engine.AddMeasureHandler(l);
    }

    public void RemoveLayer(ObjectChangedHandler l)
    {
        engine.RemoveMeasureHandler(l);
    }

    public void AddBand(ViewChangedHandler l)
    {
        engine.AddViewChangedHandler(l);
    }

    public void RemoveBand(ViewChangedHandler l)
    {
        engine.RemoveViewChangedHandler(l);
    }

    public void AddMarker(NotifyEventHandler l)
    {
        engine.AddSelectionHandler(l);
    }

    public void RemoveMarker(NotifyEventHandler l)
    {
        engine.RemoveSelectionHandler(l);
    }

    public void AddRule(ModelChangedHandler l)
    {
        engine.AddModelHandler(l);
    }

    public void RemoveRule(ModelChangedHandler l)
    {
        engine.RemoveModelHandler(l);
    }

    public void AddDecor(StateChangedHandler l)
    {
        engine.AddStateHandler(l);
    }

    public void RemoveDecor(StateChangedHandler l)
    {
        engine.RemoveStateHandler(l);
    }

    public void AddGuide(StatusEventHandler l)
    {
        engine.AddLayerHandler(l);
    }

    public void RemoveGuide(StatusEventHandler l)
    {
        engine.RemoveLayerHandler(l);
    }

    public void AddNote(DataEventHandler l)
    {
        engine.AddUpdateHandler(l);
    }

    public void RemoveNote(DataEventHandler l)
    {
        engine.RemoveUpdateHandler(l);
    }

    public Visual GetVisual()
    {
        return parentBorder;
    }

    /// <summary>
    /// Produces an independent control that shares data with this one, as Paginate needs.
    /// </summary>
    public DiagramControl Clone()
    {
        // MemberwiseClone copies fields shallowly, so layout, format and cellFlags stay shared
        // with the original until they are replaced.
        DiagramControl copy = MemberwiseClone() as DiagramControl;
        // The copy gets its own engine view bound to itself; without this both controls would
        // drive the same engine.
        copy.engine = engine.CreateView(copy);
        copy.Engine = copy.engine;
        return copy;
    }

    /// <summary>
    /// Values of 1 or less, including zero and negatives, count as negligible; ComputeScale,
    /// NonNegligible and GetScaledRowSize all use this threshold.
    /// </summary>
    public bool IsNegligible(double d)
    {
        return d <= 1d;
    }

    public double ComputeScale()
    {
        // Indices run from 1 through GetRowCount(), and each one is passed to GetColumnSize.
        int count = GetRowCount();
        double sum = 0;
        for (IntValue i = (IntValue)1; (int)i <= count; i++)
            sum += GetColumnSize(i);
        // A total of zero or less is logged and returns 1, so the division below never divides by
        // a zero first sum.
        if (sum <= 0)
        {
            Logger.Log("The width of the good is zero. Length unit is set to 1 mm.");
            return 1;
        }

        // The sizes are rescaled so they add up to Scale(), and any rescaled size of 1 or less is
        // then dropped. Example: Scale() 100 with sizes 1 and 99 gives factor 1 and rescaled sizes
        // 1 (dropped) and 99, for a second sum of 99.
        double factor = Scale() / sum;
        sum = 0;
        for (IntValue i = (IntValue)1; (int)i <= count; i++)
        {
            double width = GetColumnSize(i) * factor;
            if (IsNegligible(width))
                width = 0;
            sum += width;
        }
        // The result corrects the factor for the dropped share; in the example above it is 1 × 100
        // / 99 ≈ 1.0101.
        return factor * Scale() / sum;
    }

    public void Refresh()
    {
        // Goes through the base Engine property; CommitEdits makes the same RefreshView call
        // through the field.
        Engine.RefreshView();
    }

    public void ApplyPalette(ViewEvents.UpdateRequest l)
    {
        engine.RequestUpdate(l);
    }

    public void AddSpan(CellRange2 range, IPointMeasure measure)
    {
        engine.SetItemPoint(range, measure);
    }

    private void EnsureCellFlags()
    {
        // Leaves cellFlags unchanged when either count is below 1. It only allocates when the
        // array is null, so an existing array is kept after the counts change unless ResetCells
        // ran first.
        if (GetColumnCount() < 1 || GetRowCount() < 1)
            return;
        if (cellFlags == null)
            cellFlags = new CellFlag[GetColumnCount(), GetRowCount()];
    }

    public bool IsHidden(RowIndex row)
    {
        return false;
    }

    public void ResetCells()
    {
        cellFlags = null;
    }

    /// <summary>
    /// Column and row are 1-based here; both are reduced by one to index the array.
    /// </summary>
    public CellFlag GetCell(IntValue column, RowIndex row)
    {
        EnsureCellFlags();
        return cellFlags[(int)row - 1, (int)column - 1];
    }

    public bool HasCellFlag(IntValue column, RowIndex row, CellFlag flag)
    {
        // True only when every bit of flag is set, so a combined flag needs all of its parts.
        return (GetCell(column, row) & flag) == flag;
    }

    public void SetCellFlag(IntValue column, RowIndex row, CellFlag flag)
    {
        EnsureCellFlags();
        // The flag is ORed into the cell, so flags that are already set remain.
        cellFlags[(int)row - 1, (int)column - 1] |= flag;
    }

    public void SetCellStyle(RowIndex row, IntValue column, AlignmentFlags alignment)
    {
        engine.AddEntry(column, row, alignment);
    }

    public CellKind GetCellInfo(IntValue column, RowIndex row)
    {
        return engine.GetEntryOptions(column, row);
    }

    private void BuildHeader()
    {
        // Without extra items the header is left as it is.
        if (GetExtraItems() == null)
            return;

        // The item count is stored through SetRowCount and then used as the last column index of a
        // span that runs from column 0 and covers rows 0 to 2.
        SetRowCount(GetExtraItems().Count);
        AddSpan(new CellRange2((IntValue)0, (RowIndex)0, (IntValue)GetRowCount(), (RowIndex)2), null);
        for (int i = 0; i < GetExtraItems().Count; i++)
        {
            ExportLabel label = GetExtraItems()[i];
            // Item i goes to column i + 1, and its count is stored as an absolute value, so -5 and
            // 5 both store 5.
            SetNumericValue((IntValue)(i + 1), Math.Abs(label.GetCount()));
            // Null or whitespace labels leave the header text of that column unset.
            if (!string.IsNullOrWhiteSpace(label.GetLabel()))
            {
                // A leading 'l', 'r' or 'c' sets left, right or center alignment on the row-0 cell
                // and is stripped, so "rTotal" shows "Total" right-aligned. Any other first
                // character keeps the whole text and sets no alignment.
                char prefix = label.GetLabel()[0];
                string text;
                if (prefix == 'l')
                {
                    SetCellStyle((RowIndex)0, (IntValue)(i + 1), AlignmentFlags.Left);
                    text = label.GetLabel().Substring(1);
                }
                else if (prefix == 'r')
                {
                    SetCellStyle((RowIndex)0, (IntValue)(i + 1), AlignmentFlags.Right);
                    text = label.GetLabel().Substring(1);
                }
                else if (prefix == 'c')
                {
                    SetCellStyle((RowIndex)0, (IntValue)(i + 1), AlignmentFlags.Center);
                    text = label.GetLabel().Substring(1);
                }
                else
                {
                    text = label.GetLabel();
                }
                SetCellString((IntValue)(i + 1), (RowIndex)0, text);
            }
        }
    }

    /// <summary>
    /// Sets up the label and border text like the two-argument constructor, but does not store
    /// parentBorder, so GetVisual returns null, and does not run BuildHeader.
    /// </summary>
    public static DiagramControl Create(Border parentBorder, string label)
    {
        DiagramControl control = new DiagramControl(ReaderKind.Hosted);
        control.SetLabel(label);
        control.engine.SetBorderText(parentBorder, label);
        return control;
    }

    public void FlushPending()
    {
        // Forwards to the engine's ResetView; DiscardEdits forwards to SaveView.
        engine.ResetView();
    }

    public void CommitEdits()
    {
        engine.RefreshView();
    }

    public void DiscardEdits()
    {
        engine.SaveView();
    }

    public void InsertRow(SelectionInfo selection, int count)
    {
        // The row comes from the hover cell resolved against the selection. The event carries that
        // row and the selection, and the control is locked after it is raised.
        GridCell cell = GetHoverGlyph();
        RowIndex row = ResolveIndex(cell.Row, selection);
        // The further rows of count are inserted at the same place, as Paginate inserts its layout.
        for (int i = 1; i < count; i++)
            ResolveIndex(cell.Row, selection);
        RaiseParameterChanged(new RowEventArgs(this, row, selection));
        SetLocked(true);
    }

    public void InsertColumn(RowOwner mode)
    {
        // Uses the hover cell's row, resolves it with no selection and raises the state-changed
        // event with that row and mode before locking.
        GridCell cell = GetHoverGlyph();
        RowIndex row = cell.Row;
        ResolveIndex(row, SelectionInfo.None);
        RaiseStateChanged(new RowContext(this, row, mode));
        SetLocked(true);
    }

    /// <summary>
    /// The table's size in columns and rows (views-c-2); the cell flags are re-allocated at the
    /// new size on next use.
    /// </summary>
    public void SetDimensions(GridCell size)
    {
        SetColumnCount((int)size.GetColumn());
        SetRowCount((int)size.Row);
        ResetCells();
    }

    public void SetColumnWidth(IntValue column, double width)
    {
        engine.SetColumnWidth(column, width);
    }

    public void ApplyRange(CellRange2 range, GridCell cell)
    {
        engine.SetItemIcon(range, cell);
    }

    public SelectionInfo2 GetHeader()
    {
        return engine.GetHost();
    }

    public void SetMeasure(RowIndex row, double value)
    {
        engine.SetMeasure(row, value);
    }

    public void AddCaption(CellRange2 range, Side side, CellBorderStyle2 style)
    {
        engine.AlignItem(range, side, style);
    }

    public void RemoveSpan(CellRange2 range)
    {
        engine.RemoveItem(range);
    }

    public void SetStyle(IntValue column, RowIndex row, AlignmentFlags alignment)
    {
        engine.AddEntry(column, row, alignment);
    }

    public void SetStyleAt(IntValue column, RowIndex row, AlignmentFlags alignment)
    {
        engine.InsertEntry(column, row, alignment);
    }

    public void SetHeightRange(IntValue column, RowIndex row, AlignmentFlags alignment)
    {
        // Height cells accept -9999 to 9999 at the context's height display precision.
        engine.AddEntryWithGeometry(column, row, -9999d, 9999d, GetContext().GetDisplaySettings().GetDisplayPrecision(DataType.Height), alignment);
    }

    public void SetAngleRange(IntValue column, RowIndex row)
    {
        // Angle cells accept -400 to 400, right-aligned, at the angle display precision.
        engine.AddEntryWithGeometry(column, row, -400d, 400d, GetContext().GetDisplaySettings().GetDisplayPrecision(DataType.Angle), AlignmentFlags.Right);
    }

    public void SetCoordinateRange(IntValue column, RowIndex row, GCoordinate.CoordinateType type)
    {
        // Coordinate cells accept ±999999999 at the display precision of the data type that the
        // coordinate kind maps to.
        engine.AddEntryWithGeometry(column, row, -999999999d, 999999999d, GetContext().GetDisplaySettings().GetDisplayPrecision(GCoordinate.ToDataType(type)), AlignmentFlags.Right);
    }

    public void SetDistanceRange(IntValue column, RowIndex row)
    {
        // Distance cells accept 0 to 9999 and no negative values.
        engine.AddEntryWithGeometry(column, row, 0d, 9999d, GetContext().GetDisplaySettings().GetDisplayPrecision(DataType.Distance), AlignmentFlags.Right);
    }

    public void SetTextStyle(IntValue column, RowIndex row)
    {
        engine.AddEntry(column, row, AlignmentFlags.Left);
    }

    public void SetAreaRange(IntValue column, RowIndex row, int decimals)
    {
        // A negative decimals value means the area display precision is used; 0 or more is used as
        // given. The accepted range is 0 to 1e9.
        if (decimals < 0)
            decimals = GetContext().GetDisplaySettings().GetDisplayPrecision(DataType.Area);
        engine.AddEntryWithGeometry(column, row, 0d, 1e9, decimals, AlignmentFlags.Right);
    }

    public void SetRange(IntValue column, RowIndex row, double min, double max, int decimals, AlignmentFlags alignment)
    {
        engine.AddEntryWithGeometry(column, row, min, max, decimals, alignment);
    }

    public void SetIndices(IntValue column, RowIndex row, int first, int last, AlignmentFlags alignment)
    {
        engine.AddEntryAt(column, row, first, last, alignment);
    }

    public void SetFormatting(IntValue column, RowIndex row, StyleOptions options)
    {
        engine.SetEntryStyle(column, row, options);
    }

    public void SetContent(IntValue column, RowIndex row, ContentKind kind, TabSeparatedLines lines)
    {
        engine.Process(column, row, kind, lines);
    }

    public void SetLabel(IntValue column, RowIndex row, string text)
    {
        engine.SetItemText(column, row, text);
    }

    public void ClearValue(IntValue column, RowIndex row)
    {
        engine.Validate(column, row);
    }

    public int GetFlag(IntValue column, RowIndex row)
    {
        return engine.CountItems(column, row);
    }

    public string GetLabel(IntValue column, RowIndex row, int index)
    {
        return engine.GetItemText(column, row, index);
    }

    public void SetNote(IntValue column, RowIndex row, string text)
    {
        // Makes the same engine call as SetLabel(column, row, text).
        engine.SetItemText(column, row, text);
    }

    public void SetBrush(IntValue column, RowIndex row, TabSeparatedLines lines)
    {
        SetContent(column, row, ContentKind.Default, lines);
    }

    public void SetValue(IntValue column, RowIndex row, GPntId value, AlignmentFlags alignment)
    {
        // Uses InsertEntry rather than AddEntry before writing the short-format id.
        SetStyleAt(column, row, alignment);
        SetCellString(column, row, GetContext().Format(value, ValueFormatter.FormatOptions.Short));
    }

    public void SetValue(IntValue column, RowIndex row, GDistance value)
    {
        SetDistanceRange(column, row);
        SetCellText(column, row, GetContext().Format(value));
    }

    public void SetValue(IntValue column, RowIndex row, GCoordinate value)
    {
        // An undefined coordinate only clears the text; no range is set for it.
        if (value.HasValue())
        {
            SetCoordinateRange(column, row, value.CoordinateKind());
            SetCellText(column, row, GetContext().Format(value));
            return;
        }
        SetCellText(column, row, string.Empty);
    }

    public void SetValue(IntValue column, RowIndex row, GHeight value)
    {
        SetHeightRange(column, row, AlignmentFlags.Right);
        // Passes the height value itself to SetCellValue rather than formatted text.
        SetCellValue(column, row, value);
    }

    public void SetValue(IntValue column, RowIndex row, GAngle value)
    {
        SetAngleRange(column, row);
        SetCellText(column, row, GetContext().Format(value));
    }

    public void SetAnnotation(CellRange2 range, CellBinding annotation)
    {
        engine.Bind(range, annotation);
    }

    public void SetAnnotation(IntValue column, RowIndex row, CellBinding annotation)
    {
        // The single-cell form wraps the cell in a one-cell range.
        CellRange2 range = new CellRange2(column, row);
        SetAnnotation(range, annotation);
    }

    public virtual bool IsReadOnlyFile(GPathName path)
    {
        // Returns the engine's CanOpenPath result; subclasses may override it.
        return engine.CanOpenPath(path);
    }

    public virtual bool IsWritableFile(GPathName path)
    {
        return engine.CanSavePath(path);
    }

    public bool CanOpen(GPathName path)
    {
        return engine.CanImportPath(path);
    }

    public bool CanSave(GPathName path)
    {
        return engine.CanExportPath(path);
    }

    public CellStyle2 GetCellDetail(IntValue column, RowIndex row)
    {
        return engine.GetEntryInfo(column, row);
    }

    public double GetRowSize(RowIndex row)
    {
        return engine.MeasureValue(row);
    }

    public double GetColumnSize(IntValue column)
    {
        return engine.MeasureRatio(column);
    }

    public double NonNegligible(double d)
    {
        if (!IsNegligible(d))
            return d;
        return 0d;
    }

    /// <summary>
    /// Example: with a tolerance of 0.02, a row size of 40 scales to 0.8 and returns 0, while a
    /// size of 100 returns 2.
    /// </summary>
    public double GetScaledRowSize(RowIndex row)
    {
        double size = GetRowSize(row) * Tolerance();
        return NonNegligible(size);
    }

    public CellColorScheme GetBorder(IntValue column, RowIndex row)
    {
        return engine.GetEntryView(column, row);
    }

    public ItemOwnerPair GetCellImage(IntValue column, RowIndex row)
    {
        return engine.GetEntryState(column, row);
    }

    public CellStyleInfo GetCellStyle(IntValue column, RowIndex row)
    {
        return engine.GetEntryData(column, row);
    }

    public void SetBorder(CellRange2 range, CellColorScheme scheme)
    {
        engine.Update(range, scheme);
    }

    public void SetBorder(IntValue column, RowIndex row, CellColorScheme scheme)
    {
        SetBorder(new CellRange2(column, row), scheme);
    }

    public AlignmentFlags GetCellFlags(IntValue column, RowIndex row)
    {
        return engine.GetEntryValue(column, row);
    }

    public void AddSpanRange(IntValue firstColumn, IntValue lastColumn, RowIndex row, CellBorderStyle2 style)
    {
        // The range runs from firstColumn to lastColumn on a single row, and the style is set on
        // its bottom side.
        CellRange2 range = new CellRange2(firstColumn, row, lastColumn, row);
        engine.AlignItem(range, Side.Bottom, style);
    }

    public DiagramControl Paginate(CanvasView view)
    {
        DiagramControl copy = Clone();
        copy.ClearSelection();
        // A new format means the pages are collected on the copy only.
        copy.SetFormat(new ItemHolder2());
        RowIndex row = copy.GetActiveColumn();
        // The used height of each page starts at the top margin.
        double height = view.GetTransform().GetMargins().GetTop();
        Item page = new Item();
        page.SetFirstRow(row);
        // Rows are walked in order from the active one up to GetColumnCount().
        for (; (int)row <= copy.GetColumnCount(); row++)
        {
            height += copy.GetScaledRowSize(row);
            // The page is full once the running height passes the page height minus the bottom
            // margin. Example: top 10, height 100, bottom 10 and rows of 30 give 40, 70, then 100
            // > 90, so the page keeps the first two rows and the third row opens the next page.
            if (height > view.GetTransform().GetMargins().GetSize().Height - view.GetTransform().GetMargins().GetBottom())
            {
                page.SetLastRow(row - 1);
                copy.Format().GetItems().Add(page);
                // ResolveIndex is called Layout().Count() times at the break row. The layout's
                // rows, across columns 1 to GetRowCount(), are then passed to ApplyRange with
                // column 1 of the break row.
                for (int i = 0; i < copy.Layout().Count(); i++)
                    copy.ResolveIndex(row, SelectionInfo.None);
                CellRange2 range = new CellRange2((IntValue)1, copy.Layout().GetStart(), (IntValue)copy.GetRowCount(), copy.Layout().GetEnd());
                GridCell cell = new GridCell((IntValue)1, row);
                copy.ApplyRange(range, cell);
                page = new Item();
                page.SetFirstRow(row);
                // The new page restarts at the top margin plus the height of the row that did not
                // fit.
                height = view.GetTransform().GetMargins().GetTop();
                height += copy.GetScaledRowSize(row);
            }
        }
        // The open page ends at the row before the one that stopped the loop, and it is added in
        // every case.
        page.SetLastRow(row - 1);
        copy.Format().GetItems().Add(page);
        return copy;
    }

    #endregion
}
