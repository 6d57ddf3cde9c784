/*
 * Drives a scrollable data grid over a GDataSource by tracking two positions: the first row shown
 * (CurrentCursor) and the current row (fCursorIndex, read and set through GetCursor and
 * SetCursor). Keyboard, scrollbar and mouse handlers turn input into cursor moves, edits, deletes,
 * clipboard copies and selection changes. Most moves end in MoveCursor or MoveCursorAndScroll,
 * which clamp the top row, sync the scrollbar and invalidate the grid control. Cursor indices
 * become storage indices through a DataSourceIndex built from the table ordering when the source
 * is a CacheableSource; otherwise the numbers pass through unchanged. A mouse drag shares the
 * _msSpan fields set in OnMouseDown, and a 50 ms timer keeps extending it while the pointer is
 * outside the rows, until OnMouseUp disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Timers;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.Index;
using System.Linq.Expressions;

public sealed class GridViewer : IDisposable
{
    private System.Drawing.Font fFrames;  // the fonts used in paint of data
    private DataSourceViewModel fRowFilter;

    private GDataSource fSource;
    /// <summary>
    /// Raw index of the row drawn at the top of the grid. UpdateScrollValue turns it into the
    /// scrollbar value, and mouse Y positions are counted from it. It is separate from
    /// fCursorIndex, the row that edit, delete, copy and Space act on.
    /// </summary>
    public CursorIndex CurrentCursor;
    /// <summary>
    /// The current row in cursor (display) order. GetStorageCursor converts it whenever the data
    /// source needs a storage position.
    /// </summary>
    private CursorIndex fCursorIndex;
    private TableOrderingInfo fTableInfo;
    /// <summary>
    /// Pixel height of one row. Mouse Y positions are divided by it to find the pointed row, so a
    /// value of zero would make those divisions meaningless.
    /// </summary>
    private double fCellHeight;
    /// <summary>
    /// Stored viewport size, used as the page size by MoveCursor and the scroll handler and as the
    /// scrollbar's ViewportSize. MoveCursorAndScroll and SelectCursor ask the grid control for its
    /// visible row count instead.
    /// </summary>
    private int fCellCount;
    /// <summary>
    /// Vertical bar whose Value counts visible rows above the top row, not raw indices. The
    /// constructor hooks fNumeric_Scroll to the bar it creates.
    /// </summary>
    private ScrollBar fNumericInternal;
    private App.Views.DataSourceView fSelfPanel;

    /// <summary>
    /// Ends of a mouse drag selection, in cursor indices. OnMouseDown sets the start as the anchor,
    /// UpdateDragSelection moves the stop as the pointer travels, and OnMouseUp uses the start for
    /// Shift ranges.
    /// </summary>
    private CursorIndex _msSpanStart, _msSpanStop;

    /// <summary>
    /// Null while no auto-scroll runs. StartAutoScroll creates it, and OnMouseUp and Dispose
    /// dispose it.
    /// </summary>
    private Timer fMouseMoveTimer;
    /// <summary>
    /// Last pointer position inside the grid control. The timer replays it so a drag keeps
    /// scrolling while the mouse stands still.
    /// </summary>
    private Point fMouseLastMove;
    /// <summary>
    /// Selection state returned when a right click toggles the anchor row. The drag applies this
    /// state to rows that join the span and the opposite state to rows that leave it.
    /// </summary>
    private GDataObject.ElementSelectionStates _msSpanMode;

    /// <summary>
    /// Creates the scrollbar and hooks its Scroll event. The data source, row filter and grid
    /// control are still unset here, so they must be assigned before any input handler or scroll
    /// event runs.
    /// </summary>
    public GridViewer()
    {
        fNumericInternal = new ScrollBar() { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Stretch };
        BindEventHandlers();
    }

    /// <summary>
    /// Visual font.
    /// </summary>
    public System.Drawing.Font GetFont() { return fFrames; }
    public void SetFont(System.Drawing.Font value) { fFrames = value; }

    /// <summary>
    /// Decides which rows are shown.
    /// </summary>
    public DataSourceViewModel GetRowFilter() { return fRowFilter; }
    public void SetRowFilter(DataSourceViewModel value) { fRowFilter = value; }

    /// <summary>
    /// The underlying data source instance!
    /// </summary>
    public GDataSource GetDataSource() { return fSource; }
    public void SetDataSource(GDataSource value) { fSource = value; }

    /// <summary>
    /// The current cursor currently pointing into the data.
    /// </summary>
    public CursorIndex GetCursor() { return fCursorIndex; }
    public void SetCursor(CursorIndex value) { fCursorIndex = value; }

    /// <summary>
    /// Calls GetDataSourceIndex, which asks the source for an index on each call, so callers that
    /// need the value several times pay for that each time.
    /// </summary>
    public StorageIndex GetStorageCursor()
    {
        return ToStorageIndex(fCursorIndex);
    }

    /// <summary>
    /// Gets whether hidden rows must be skipped when counting rows.
    /// </summary>
    private bool _useComparers
    {
        // True when the source holds MeasClass contents or the row filter has filtering switched
        // on. Only then must row counts scan IsHidden; otherwise every row counts as visible.
        get { return GetDataSource().HasContentsFlag(GDataSource.DataContentsTypes.MeasClass) || GetRowFilter().GetSelectionModel().FilterEnabled(); }
    }

    public TableOrderingInfo GetOrdering() { return fTableInfo; }
    public void SetOrdering(TableOrderingInfo value) { fTableInfo = value; }
    public double GetRowHeight() { return fCellHeight; }
    public void SetRowHeight(double value) { fCellHeight = value; }

    /// <summary>
    /// The number of rows that can be displayed simultaneously.
    /// </summary>
    public int GetViewportRows() { return fCellCount; }
    public void SetViewportRows(int value) { fCellCount = value; }
    public ScrollBar GetScrollBar() { return fNumericInternal; }
    public void SetScrollBar(ScrollBar value) { fNumericInternal = value; }
    public App.Views.DataSourceView GetGridControl() { return fSelfPanel; }
    public void SetGridControl(App.Views.DataSourceView value) { fSelfPanel = value; }

    /// <summary>
    /// With an ordering index the displayed position is mapped to the item's place in storage.
    /// Without one the number is kept, so cursor 7 gives storage 7 and display order equals storage
    /// order.
    /// </summary>
    public StorageIndex ToStorageIndex(CursorIndex aIndex)
    {
        DataSourceIndex lIndex = GetDataSourceIndex();
        if (lIndex != null)
            return lIndex.FromCursorToStorageIndex(aIndex);
        return new StorageIndex(aIndex.GetValue());
    }

    /// <summary>
    /// Inverse of ToStorageIndex. It uses the same index choice, so both directions agree for a
    /// given ordering.
    /// </summary>
    public CursorIndex ToCursorIndex(StorageIndex aIndex)
    {
        DataSourceIndex lIndex = GetDataSourceIndex();
        if (lIndex != null)
            return lIndex.getCursor(aIndex);
        return new CursorIndex(aIndex.GetValue());
    }

    /// <summary>
    /// Paired with DisconnectEventHandlers; the same handler is added here and removed there.
    /// </summary>
    private void BindEventHandlers()
    {
        fNumericInternal.Scroll += fNumeric_Scroll;
    }

    private void DisconnectEventHandlers()
    {
        fNumericInternal.Scroll -= fNumeric_Scroll;
    }

    /// <summary>
    /// Unhooks the scroll handler from the bar currently held and disposes any running auto-scroll
    /// timer.
    /// </summary>
    public void Dispose()
    {
        DisconnectEventHandlers();
        if (fMouseMoveTimer != null)
            fMouseMoveTimer.Dispose();
    }

    /// <summary>
    /// Returns the number of visible rows among the first items.
    /// </summary>
    /// <param name="totalCount">The number of items to look at.  May be -1 for all items.</param>
    public int CountVisibleRows(int totalCount)
    {
        // An argument of -1 means all items. Example: 10 items, totalCount 4, rows 1 and 3 hidden:
        // the loop checks rows 0 to 3 and returns 2.
        int total = GetDataSource().CountItems(DataScope.All);
        if (totalCount < 0)
            totalCount = total;
        // Without filtering or MeasClass contents the requested count comes back as given, with no
        // cap at the item total and no IsHidden scan.
        if (!_useComparers)
            return totalCount;
        int h = 0;
        // Math.Min keeps the scan inside the source when totalCount exceeds the number of items.
        for (int i = 0; i < Math.Min(totalCount, total); i++)
        {
            if (!GetDataSource().IsHidden(i))
                ++h;
        }
        return h;
    }
    /// <summary>
    /// Re-evaluates Value and viewport size of our scrollbar.
    /// </summary>
    public void UpdateScrollValue()
    {
        // The value counts visible rows before the top row, matching the Maximum set by
        // InitializeScrollRange, so the thumb position ignores hidden rows. ViewportSize is left
        // unchanged while no viewport size is known.
        GetScrollBar().Value = CountVisibleRows(CurrentCursor.GetValue());
        if (GetViewportRows() > 0)
            GetScrollBar().ViewportSize = GetViewportRows();
    }

    /// <summary>
    /// Call after the data or the filter changes. The range becomes 0 to the number of visible
    /// rows, then the value is re-synced from the top row.
    /// </summary>
    public void InitializeScrollRange()
    {
        GetScrollBar().Minimum = 0;
        GetScrollBar().Maximum = CountVisibleRows(-1);
        UpdateScrollValue();
    }

    /// <summary>
    /// ScrollLines and ScrollPages are relative steps. Scroll is an absolute position counted in
    /// visible rows from the start in MoveCursor, but a raw offset of the top row in
    /// MoveCursorAndScroll.
    /// </summary>
    public enum CursorMoveKind { ScrollLines = 1, ScrollPages = 2, MoveToBegin = 3, MoveToEnd = 4, Scroll = 5 }

    /// <summary>
    /// Moves only the top row; the current row stays where it is. Steps count visible rows through
    /// AddCursor. MoveToEnd uses the visible-row count as a raw index. Scroll starts from index 0,
    /// which turns a thumb value counted in visible rows back into an index. Example: top 10, 20
    /// viewport rows, ScrollPages -1: AddCursor goes below zero and returns 0.
    /// </summary>
    public void MoveCursor(CursorMoveKind type, int amount) {
        CursorIndex lProposedCursorIndex = this.CurrentCursor;
        if (type == CursorMoveKind.ScrollLines) {
            lProposedCursorIndex = AddCursor(lProposedCursorIndex, amount);
        } else if (type == CursorMoveKind.ScrollPages) {
            lProposedCursorIndex = AddCursor(lProposedCursorIndex, amount * this.GetViewportRows());

        } else if (type == CursorMoveKind.MoveToBegin) {
            lProposedCursorIndex = new CursorIndex(0);

        } else if (type == CursorMoveKind.MoveToEnd) {
            lProposedCursorIndex = new CursorIndex(CountVisibleRows(-1));

        } else if (type == CursorMoveKind.Scroll) {
            lProposedCursorIndex = AddCursor(new CursorIndex(0), amount);
        }
        // Clamps the top row to the range 0 to the item count, one past the last row. AddCursor
        // already clamps, but MoveToEnd builds its index directly.
        if (lProposedCursorIndex.GetValue() < 0) {
            lProposedCursorIndex = new CursorIndex(0);
        }
        if (lProposedCursorIndex.GetValue() > GetDataSource().CountItems(DataScope.All)) {
            lProposedCursorIndex = new CursorIndex(GetDataSource().CountItems(DataScope.All));
        }
        // The top row must be set before UpdateScrollValue reads it, and the repaint comes last so
        // it draws the new position.
        CurrentCursor = lProposedCursorIndex;
        UpdateScrollValue();
        RefreshGrid();
    }

    /// <summary>
    /// Row count that fits according to the grid control itself, unlike GetViewportRows, which
    /// returns the stored field. SelectCursor uses this one.
    /// </summary>
    private int GetCellCount()
    {
        return GetGridControl().GetVisibleRowCount();
    }

    /// <summary>
    /// Maps scrollbar events onto top-row moves. Large steps move by the stored viewport rows as
    /// line steps. ThumbTrack reads Value, which the bar has already moved and which counts visible
    /// rows. Event types not listed here are ignored. MoveCursor then rewrites Value from the new
    /// top row.
    /// </summary>
    private void fNumeric_Scroll(object sender, ScrollEventArgs e)
    {
        if (e.ScrollEventType == ScrollEventType.SmallIncrement)
        {
            this.MoveCursor(CursorMoveKind.ScrollLines, +1);
        }
        else if (e.ScrollEventType == ScrollEventType.SmallDecrement)
        {
            this.MoveCursor(CursorMoveKind.ScrollLines, -1);
        }
        else if (e.ScrollEventType == ScrollEventType.LargeIncrement)
        {
            this.MoveCursor(CursorMoveKind.ScrollLines, GetViewportRows());
        }
        else if (e.ScrollEventType == ScrollEventType.LargeDecrement)
        {
            this.MoveCursor(CursorMoveKind.ScrollLines, -GetViewportRows());
        }
        else if (e.ScrollEventType == ScrollEventType.First)
        {
            this.MoveCursor(CursorMoveKind.MoveToBegin, 0);
        }
        else if (e.ScrollEventType == ScrollEventType.Last)
        {
            this.MoveCursor(CursorMoveKind.MoveToEnd, 0);
        }
        else if (e.ScrollEventType == ScrollEventType.ThumbTrack)
        {
            this.MoveCursor(CursorMoveKind.Scroll, (int)GetScrollBar().Value);
        }
    }

    /// <summary>
    /// Only a CacheableSource gets an index. Without a grid-level ordering the application-wide
    /// ordering is used, so sorting still applies when none was set here. CreateIndex runs on every
    /// call.
    /// </summary>
    public DataSourceIndex GetDataSourceIndex()
    {
        if (GetDataSource() is CacheableSource)
        {
            TableOrderingInfo lTableOrderingInfo = this.GetOrdering();
            if (lTableOrderingInfo == null)
                lTableOrderingInfo = AppHost.GetTableOrdering();
            return (GetDataSource() as CacheableSource).CreateIndex(lTableOrderingInfo);
        }
        return null;
    }

    /// <summary>
    /// Without any ordering every column reports Normal, so ToggleSortOrder starts from ascending.
    /// </summary>
    public TableOrderingInfo.OrderingState GetSortState(DataType dt)
    {
        if (this.GetOrdering() == null)
            return TableOrderingInfo.OrderingState.Normal;
        return this.GetOrdering().FindState(dt);
    }

    /// <summary>
    /// Only invalidates the control; painting happens in its next render pass. Nothing happens
    /// while no control is attached.
    /// </summary>
    public void RefreshGrid()
    {
        if (this.GetGridControl() != null) {
            this.GetGridControl().InvalidateVisual();
        }
    }

    /// <summary>
    /// Edits the coordinate under aCursor in PointEditDialog and stores the result by deleting the
    /// old row and adding the edited point. Returns true only when the edited point was added.
    /// Returns false when the cursor is out of range, the record has no point, the dialog is
    /// cancelled, the delete fails or the add fails.
    /// </summary>
    private bool _insertCoord(GDataSourceCursor aCursor) {
        // The cursor must point at a real row; the position one past the last row is rejected
        // here.
        if (!aCursor.GetCursorIndex().IsWithin(aCursor.GetSource().CountItems(DataScope.All))){
            return false;
        }
        GPoint lCoordinate = aCursor.GetFullRecord().GetTypedItem();
        // A record without a typed point is logged and left unchanged.
        if (lCoordinate == null) {
            Logger.Log(CacheDecoder.LookupString(1405748498));
            return false;
        }
        App.Views.PointEditDialog lWindow;
        // The selection state is read before the dialog and the delete, so the re-added row keeps
        // it through the CreatedMovedObjectSelected flag.
        GDataSource.SourceKind lFlags = 0;
        if (aCursor.GetCurrentObject().IsSelected) {
            lFlags |= GDataSource.SourceKind.CreatedMovedObjectSelected;
        }
        // Taken before the dialog runs; it is the object added back when storing the edited point
        // fails.
        GPoint lCoordinateOriginal = lCoordinate.GetTypedItem();
        lWindow = new App.Views.PointEditDialog();
        lWindow.SetCurrentPoint(lCoordinate);
        lWindow.SetInfoEnabled(aCursor.GetSource().IsLoaded());
        lWindow.ShowDialog();
        // DialogResult is nullable, so closing the dialog without OK gives null or false and
        // nothing is changed.
        if (lWindow.DialogResult == true) {
            lCoordinate = lWindow.GetCurrentPoint();

            // The edited point replaces the old one: the old row is deleted first, then the new
            // one is added. The delete runs with the default options.
            if (aCursor.Delete(null, 0, DeleteOptions.None)) {
                lCoordinate.MarkChanged();
                // SkipTableOrderingResort keeps the table order from being re-sorted by this add.
                StorageIndex lRes = aCursor.GetSource().AddObjectInternal(lCoordinate, null, lFlags | GDataSource.SourceKind.SkipTableOrderingResort, null);
                if (lRes.IsValid()) {
                    return true;
                }
                // The edited point could not be stored, so the earlier point is added back in
                // place of the deleted row, and the method still returns false.
                lRes = aCursor.GetSource().AddObjectInternal(lCoordinateOriginal, null, lFlags | GDataSource.SourceKind.SkipTableOrderingResort, null);
                lRes.IsValid();
            }
        }
        return false;
    }

    /// <summary>
    /// Coordinate sources go through _insertCoord; measurement sources open an editor matched to
    /// the contents type and write back with Update on OK. Unknown contents types are only logged.
    /// A confirmed edit moves the current row down one, so Enter edits rows in sequence.
    /// </summary>
    public void EditCurrentItem()
    {
        if (GetDataSource().GetContentsType() == GDataSource.DataContentsTypes.Coords)
        {
            // The cursor is built on the current row with the current ordering index, so it
            // addresses the row as displayed.
            GDataSourceCursor lCursor = new GDataSourceCursor(GetDataSource(), this.GetCursor(), GetDataSourceIndex(), 0);
            _insertCoord(lCursor);
            // The move down happens whether or not the coordinate dialog was confirmed.
            MoveCursorAndScroll(CursorMoveKind.ScrollLines, 1);
            return;
        }
        // The rest works on a real row only; indices below 0 or at the end are ignored.
        if (this.GetCursor().GetValue() < 0 || this.GetCursor().GetValue() >= GetDataSource().CountItems(DataScope.All))
        {
            return;
        }
        GMeasData lPoint = (GetDataSource().CreateCursorObject(GetStorageCursor(), null) as GMeasData).GetTypedItem();
        if (lPoint == null) {
            Logger.Log(CacheDecoder.LookupString(1405748558), this, null, Logger.LogOptions.None);
            return;
        }
        ComponentBase lForm = null;
        // Each editor gets an edit mode and the same measurement object, which Update later
        // stores.
        switch (GetDataSource().GetContentsType()) {
        case GDataSource.DataContentsTypes.Polar:
            lForm = new App.Views.MeasurementEditor();
            (lForm as App.Views.MeasurementEditor).SetEditMode(App.Views.MeasurementEditor.EditMode.Polar);
            (lForm as App.Views.MeasurementEditor).SetMeasurement(lPoint);
            break;

        case GDataSource.DataContentsTypes.Levelling:
            lForm = new App.Views.LevellingWindow();
            (lForm as App.Views.LevellingWindow).SetMode(App.Views.LevellingWindow.LevellingMode.Edit);
            (lForm as App.Views.LevellingWindow).SetMeasurement(lPoint);
            break;

        case GDataSource.DataContentsTypes.Orthogonal:
            lForm = new App.Views.OrthogonalEditDialog();
            (lForm as App.Views.OrthogonalEditDialog).SetMode(App.Views.OrthogonalEditDialog.OrthogonalMode.Edit);
            (lForm as App.Views.OrthogonalEditDialog).SetMeasurement(lPoint);
            break;

        default:
            Logger.Log(CacheDecoder.LookupString(1405748366), this, null, Logger.LogOptions.None);
            break;
        }
        // lForm stays null for the default branch, so no dialog shows and nothing is stored.
        if (lForm != null) {
            lForm.ShowDialog();
            if (lForm.DialogResult == true) {
                GetDataSource().Update(lPoint, null, 0, 0);
                MoveCursorAndScroll(CursorMoveKind.ScrollLines, 1);
            }
        }
    }

    /// <summary>
    /// Kind 0 works on the current row: confirm, copy first for Cut, refuse locked rows, delete at
    /// the storage position, then renumber measurement rows from the current row. Any other kind
    /// asks about all items, asks again when selected or locked items exist, copies the selection
    /// for Cut, calls ClearSelection and renumbers from 0.
    /// </summary>
    public void DeleteOrSelectItem(ClipboardHelper.ClipboardAction mode) {
        if (GetDataSource().GetKind() == 0)
        {
            if (this.GetCursor().GetValue() < 0 || this.GetCursor().GetValue() >= GetDataSource().CountItems(DataScope.All))
            {
                return;
            }
            if (GDataSource.GetDefaultSettings().ShowMessage(LogLevel3.Question, MessageResources2.ConfirmDeleteItem(), null, null, MessageOptions.YesNo) == DialogResult.Yes)
            {
                // A Cut stops here when the copy fails, for example on source types CopySelection
                // does not handle.
                if (mode == ClipboardHelper.ClipboardAction.Cut && !CopySelection(ClipboardHelper.ClipboardOperation.Current))
                {
                    return;
                }
                // The lock check comes after the confirmation and after a Cut's copy, so a refused
                // Cut still leaves the row on the clipboard.
                if (GetDataSource().CreateCursorObject(GetStorageCursor(), null).HasAttribute(DataObjectAttributes.Locked))
                {
                    GDataSource.GetDefaultSettings().ShowMessage(LogLevel3.Information, MessageResources2.ItemIsLocked(), null, null, MessageOptions.None);
                    return;
                }
                GetDataSource().DeleteAt(GetStorageCursor(), null, 0, 0);
                // Polar, orthogonal and levelling rows are renumbered from the current row after
                // the delete.
                if (GetDataSource().IsPolarOrOrthogonalOrLevelling())
                {
                    GetDataSource().RenumberFrom(GetCursor());
                    return;
                }
            }
        }
        else if (GDataSource.GetDefaultSettings().ShowMessage(LogLevel3.Question, MessageResources2.ConfirmDeleteAll(), GetDataSource().GetKind().ToString(), null, MessageOptions.YesNo) == DialogResult.Yes)
        {
            if (GetDataSource().HasAttribute(DataObjectAttributes.Selected | DataObjectAttributes.Locked)
                && GDataSource.GetDefaultSettings().ShowMessage(LogLevel3.Question, MessageResources2.ConfirmDeleteLocked(), null, null, MessageOptions.YesNo) != DialogResult.Yes) {
                return;
            }
            if (mode == ClipboardHelper.ClipboardAction.Cut && !CopySelection(ClipboardHelper.ClipboardOperation.Selected)) {
                return;
            }
            GetDataSource().ClearSelection();
            if (GetDataSource().IsPolarOrOrthogonalOrLevelling()) {
                GetDataSource().RenumberFrom(new CursorIndex(0));
            }
        }
    }

    /// <summary>
    /// Counts visible rows from the top row up to, but not including, aIndex, using the row filter.
    /// Example: top 10, aIndex 14, row 12 hidden: rows 10, 11 and 13 count, giving 3. It returns 0
    /// when aIndex is above the top row or the top row is invalid.
    /// </summary>
    public int CountRowsBefore(CursorIndex aIndex)
    {
        CursorIndex lSelectedIndex = aIndex;
        if (lSelectedIndex < CurrentCursor)
            return 0;

        GDataSourceCursor lCousor = new GDataSourceCursor(GetDataSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        int lOffset = 0;
        if (!this.CurrentCursor.IsValid())
            return 0;
        lCousor.TrySetCursor(this.CurrentCursor);
        while (lCousor.GetCursorIndex() < lSelectedIndex)
        {
            // Stops at the end of the data even when aIndex lies beyond it.
            if (lCousor.IsAtEnd())
                break;
            if (GetRowFilter().IsRowVisible(lCousor))
                lOffset++;
            lCousor.MoveNext();
        }
        return lOffset;
    }

    /// <summary>
    /// Despite its name it sets the top row, not the current row, clamping it to the item range.
    /// The scrollbar is updated only when the top row actually changed.
    /// </summary>
    private void SetCursorIndex(CursorIndex aNewIndex)
    {
        int lTotalItemCount = GetDataSource().CountItems(DataScope.All);
        if (!aNewIndex.IsWithin(lTotalItemCount))
            // out of grid
            aNewIndex = aNewIndex.Clamp(lTotalItemCount);
        CursorIndex lOldBegin = CurrentCursor;
        this.CurrentCursor = aNewIndex;
        if (this.CurrentCursor != lOldBegin)
            UpdateScrollValue();
    }

    /// <summary>
    /// Walks one raw index at a time and counts only rows that are not hidden. Going below 0
    /// returns 0, and reaching the end returns the item count, one past the last row. Example:
    /// index 5, +2, row 6 hidden: 6 is skipped and 7 and 8 count, giving 8. The cost grows with the
    /// distance.
    /// </summary>
    private CursorIndex AddCursor(CursorIndex aIndex, int aSteps)
    {
        if (aSteps == 0)
            return aIndex;
        int lDirection = aSteps > 0 ? 1 : -1;
        aSteps = Math.Abs(aSteps);
        while (aSteps > 0)
        {
            aIndex = new CursorIndex(aIndex.GetValue() + lDirection);
            if (aIndex.GetValue() < 0)
                return new CursorIndex(0);
            if (aIndex.GetValue() >= GetDataSource().CountItems(DataScope.All))
                return new CursorIndex(GetDataSource().CountItems(DataScope.All));
            // hidden rows are skipped without counting
            if (!GetDataSource().IsHidden(aIndex.GetValue()))
                aSteps--;
        }
        return aIndex;
    }

    /// <summary>
    /// Auto becomes Selected when anything is selected, otherwise Current. Coordinate and
    /// measurement sources collect their items and hand them, with the selection model, to
    /// ClipboardHelper, returning true even for an empty list. Any other source is logged and
    /// returns false, which cancels a Cut in DeleteOrSelectItem.
    /// </summary>
    public bool CopySelection(ClipboardHelper.ClipboardOperation aOperation)
    {
        using (new ExecutionScope())
        {
            if (aOperation == ClipboardHelper.ClipboardOperation.Auto)
            {
                if (GetDataSource().HasSelection())
                    aOperation = ClipboardHelper.ClipboardOperation.Selected;
                else
                    aOperation = ClipboardHelper.ClipboardOperation.Current;
            }
            if (GetDataSource().IsCoordinates())
            {
                List<GPoint> lPoints = new List<GPoint>();
                if (aOperation == ClipboardHelper.ClipboardOperation.Selected)
                {
                    GDataSourceCursor lCursor = new GDataSourceCursor(GetDataSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
                    lCursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
                    // The search cursor with SkipUnselected visits only selected rows; each
                    // MoveNext advances to the next one until it returns false.
                    while (lCursor.MoveNext())
                    {
                        IFullPointRecord lRecord = lCursor.GetFullRecord();
                        if (lRecord != null)
                        {
                            GPoint lPoint = lRecord.GetTypedItem();
                            // The storage engine id is set to invalid on every collected point, so
                            // the clipboard items carry no storage id.
                            lPoint.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);
                            lPoints.Add(lPoint);
                        }
                    }
                }
                else if (GetStorageCursor().IsBelow(GetDataSource().CountItems(DataScope.All)))
                {
                    GPoint lPoint = (GPoint)GetDataSource().CreateCursorObject(GetStorageCursor(), null);
                    if (lPoint != null)
                        lPoints.Add(lPoint.GetTypedItem());
                }
                ClipboardHelper.CopyDataObjects(lPoints, GetDataSource(), GetRowFilter().GetSelectionModel());
                return true;
            }
            if (GetDataSource().IsPolarOrOrthogonalOrLevelling())
            {
                List<GDataObject> lItems = new List<GDataObject>();
                if (aOperation == ClipboardHelper.ClipboardOperation.Selected)
                {
                    GDataSourceCursor lCursor = new GDataSourceCursor(GetDataSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
                    lCursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
                    while (lCursor.MoveNext())
                    {
                        GMeasData lMeasData = lCursor.GetMeasData();
                        if (lMeasData != null)
                        {
                            lMeasData.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);
                            // Measurement items also lose their geometry before being collected,
                            // besides their storage id.
                            lMeasData.SetGeometry(null);
                            lItems.Add(lMeasData.GetTypedItem());
                        }
                    }
                }
                else if (GetStorageCursor().IsBelow(GetDataSource().CountItems(DataScope.All)))
                {
                    GMeasData lMeasData = (GMeasData)GetDataSource().CreateCursorObject(GetStorageCursor(), null);
                    if (lMeasData != null)
                        lItems.Add(lMeasData.GetTypedItem());
                }
                ClipboardHelper.CopyDataObjects(lItems, GetDataSource(), GetRowFilter().GetSelectionModel());
                return true;
            }
            Logger.LogObject(this);
            return false;
        }
    }

    /// <summary>
    /// Pastes at the storage position of the current row; the paste service decides how the
    /// clipboard data is inserted.
    /// </summary>
    public void PasteSelection()
    {
        PasteService.Paste(GetDataSource(), GetStorageCursor());
    }

    /// <summary>
    /// Moves the current row and then the top row so that the current row stays visible. Moving
    /// down, the top advances once the visible rows from top to cursor fill the control; moving up,
    /// it follows when the cursor passes above it. Pages move both by the visible row count, and
    /// Begin puts both at 0. SetCursorIndex finally clamps the top row and syncs the scrollbar.
    /// </summary>
    public void MoveCursorAndScroll(CursorMoveKind type, int amount)
    {
        GetDataSource().CountItems(DataScope.All);
        CursorIndex lTop = CurrentCursor;
        if (type == CursorMoveKind.ScrollLines)
        {
            SetCursor(AddCursor(GetCursor(), amount));
            if (amount > 0)
            {
                // Example: top 0, 10 visible rows, cursor 9, Down: the cursor becomes 10,
                // CountRowsBefore(10) is 10, which is at least 10, so the top moves to 1.
                if (CountRowsBefore(GetCursor()) >= GetGridControl().GetVisibleRowCount())
                    lTop = AddCursor(lTop, amount);
            }
            else if (GetCursor() < CurrentCursor)
            {
                lTop = AddCursor(lTop, amount);
            }
        }
        else if (type == CursorMoveKind.ScrollPages)
        {
            lTop = AddCursor(lTop, amount * GetGridControl().GetVisibleRowCount());
            SetCursor(AddCursor(GetCursor(), amount * GetGridControl().GetVisibleRowCount()));
        }
        else if (type == CursorMoveKind.MoveToBegin)
        {
            lTop = new CursorIndex(0);
            SetCursor(new CursorIndex(0));
        }
        else if (type == CursorMoveKind.MoveToEnd)
        {
            SetCursor(new CursorIndex(GetDataSource().CountItems(DataScope.All)));
            // The top jumps to the end only when more rows than fit lie between it and the new
            // cursor; shorter data keeps its top row.
            if (CountRowsBefore(GetCursor()) > GetGridControl().GetVisibleRowCount())
                lTop = new CursorIndex(GetDataSource().CountItems(DataScope.All));
        }
        else if (type == CursorMoveKind.Scroll)
        {
            // Offset moves the raw index and does not skip hidden rows, unlike AddCursor.
            lTop = lTop.Offset(amount);
        }
        // All branches end here, so the new top row is clamped and the scrollbar synced in one
        // place.
        SetCursorIndex(lTop);
        RefreshGrid();
    }

    /// <summary>
    /// Accepts letters, top-row digits and keypad digits while Alt, Control and Windows are up;
    /// Shift is allowed. OnKeyDown hands these keys to the data store instead of acting on them
    /// itself.
    /// </summary>
    public bool IsNavigationKey(Key aKey)
    {
        // The modifiers come from the global Keyboard state, not from the event arguments.
        if ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Windows)) != 0)
            return false;
        if (aKey >= Key.NumPad0 && aKey <= Key.NumPad9)
            return true;
        if (aKey >= Key.D0 && aKey <= Key.D9)
            return true;
        if (aKey >= Key.A && aKey <= Key.Z)
            return true;
        return false;
    }

    public void OnKeyDown(object sender, KeyEventArgs e)
    {
        // The command hook runs for every key, before any grid handling.
        AppHost.OnExecutedCommand(sender, e);
        try
        {
            // Character keys trigger a data-store view update with KeyInput and leave e.Handled as
            // it was.
            if (IsNavigationKey(e.Key))
            {
                AppHost.GetDataStore().UpdateView(GDataSource.RefreshMode.KeyInput);
                return;
            }
            GetDataSource().CountItems(DataScope.All);
            // Handled is set up front and cleared in the final else, so only keys the grid acts on
            // are kept from other handlers.
            e.Handled = true;
            CursorIndex lOldCursor = GetCursor();
            bool lExtendSelection = false;
            if (e.Key == Key.Down)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.ScrollLines, 1);
            }
            else if (e.Key == Key.Up)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.ScrollLines, -1);
            }
            else if (e.Key == Key.PageDown)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.ScrollPages, 1);
            }
            else if (e.Key == Key.PageUp)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.ScrollPages, -1);
            }
            else if (e.Key == Key.Home)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.MoveToBegin, 0);
            }
            else if (e.Key == Key.End)
            {
                lExtendSelection = true;
                MoveCursorAndScroll(CursorMoveKind.MoveToEnd, 0);
            }
            else if (e.Key == Key.Enter)
            {
                EditCurrentItem();
            }
            else if (e.Key == Key.Delete)
            {
                // Shift+Delete cuts (copy, then delete); plain Delete only deletes.
                if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                    DeleteOrSelectItem(ClipboardHelper.ClipboardAction.Cut);
                else
                    DeleteOrSelectItem(ClipboardHelper.ClipboardAction.Delete);
            }
            else if (e.Key == Key.C && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                CopySelection(ClipboardHelper.ClipboardOperation.Auto);
            }
            else if (e.Key == Key.V && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                PasteSelection();
            }
            else if (e.Key == Key.Space)
            {
                // Space toggles the current row's selection and steps down one row, so repeated
                // presses mark rows in sequence. Nothing happens past the last row.
                if (GetStorageCursor().IsBelow(GetDataSource().CountItems(DataScope.All)))
                {
                    GetDataSource().ToggleSelection(GetStorageCursor(), GDataObject.ElementSelectionStates.Toggle, 0);
                    MoveCursorAndScroll(CursorMoveKind.ScrollLines, 1);
                }
            }
            else if (e.Key == Key.Add)
            {
                GetDataSource().SelectAll(GDataObject.ElementSelectionStates.Select);
            }
            else if (e.Key == Key.Subtract)
            {
                GetDataSource().SelectAll(GDataObject.ElementSelectionStates.Deselect);
            }
            else if (e.Key == Key.A && (e.KeyboardDevice.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                GetDataSource().SelectAll(GDataObject.ElementSelectionStates.Select);
            }
            else if (e.Key == Key.Multiply)
            {
                GetDataSource().SelectAll(GDataObject.ElementSelectionStates.Toggle);
            }
            else
            {
                e.Handled = false;
            }
            // Shift is checked after the move. Only movement keys set the flag, so Shift with
            // Enter or Delete never extends the selection.
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
                lExtendSelection = false;
            // Selects from the row before the key to the row after it, in cursor order. Example:
            // Shift+Down on row 4 selects rows 4 to 5.
            if (lExtendSelection && lOldCursor != GetCursor())
                GetDataSource().SelectRange(lOldCursor, GetCursor(), GetDataSourceIndex(), GDataObject.ElementSelectionStates.Select);
        }
        catch (Exception ex)
        {
            // Exceptions are logged with the key name and not rethrown, so a failing key leaves
            // the grid usable.
            Logger.Log(CacheDecoder.LookupString(1405748428), e.Key.ToString(CacheDecoder.LookupString(1405707067)), GetDataSource(), ex, Logger.LogOptions.None);
        }
    }

    public void OnTextInput(object sender, TextCompositionEventArgs e)
    {
    }

    /// <summary>
    /// System.Timers raises Elapsed on a pool thread, so Dispatcher.Invoke runs TimeChange
    /// synchronously on the control's UI thread before any control is touched.
    /// </summary>
    private void RegularTimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
    {
        GetGridControl().Dispatcher.Invoke(new System.Action(TimeChange));
    }

    /// <summary>
    /// Scrolls one line when the pointer is below the control or above the rows, then moves the
    /// current row to the pointed row and updates the selection relative to the anchor S, the
    /// previous stop P and the new cursor C. The span mode applies to rows joining the span and its
    /// opposite to rows leaving it. Example with S 10, P 12: C 14 marks 12 to 14, C 11 unmarks 12
    /// to 11, and C 8 crosses S, so 12 to 10 is unmarked and 8 to 10 marked.
    /// </summary>
    public void UpdateDragSelection(Point aMousePosition)
    {
        bool mustRestartTimer = false;
        if (aMousePosition.Y > GetGridControl().ActualHeight)
        {
            MoveCursorAndScroll(CursorMoveKind.ScrollLines, 1);
            mustRestartTimer = true;
        }
        // RowBottom is where the header ends and the data rows begin, so a pointer above it
        // scrolls back by one row.
        if (aMousePosition.Y < GetGridControl().GetRenderer().RowBottom)
        {
            MoveCursorAndScroll(CursorMoveKind.ScrollLines, -1);
            mustRestartTimer = true;
        }
        // Converts the mouse Y into a row number counted from the first shown row. With RowBottom
        // 30, row height 20, Y 95 and CurrentCursor 40, this gives (95 - 30) / 20 = 3 (truncated),
        // so row 43. Hidden rows are not skipped here.
        int lPointedIndex = (int)((aMousePosition.Y - GetGridControl().GetRenderer().RowBottom) / GetRowHeight()) + this.CurrentCursor.GetValue();
        // Capped at the item count, so dragging below the data stops at the position one past the
        // last row.
        if (lPointedIndex > GetDataSource().CountItems(DataScope.All))
            lPointedIndex = GetDataSource().CountItems(DataScope.All);

        // An unchanged row is skipped unless the grid just scrolled, in which case the same pixel
        // now points at a different row.
        if (lPointedIndex == GetCursor().GetValue() && !mustRestartTimer)
            // no change..
            return;
        if (lPointedIndex >= 0 && lPointedIndex <= GetDataSource().CountItems(DataScope.All))
        {
            SetCursor(new CursorIndex(lPointedIndex));
            // Distances from the anchor decide whether the span grew or shrank: the new cursor
            // compared with the previous stop.
            long difEnd = Math.Abs(GetCursor().GetValue() - _msSpanStart.GetValue());
            long difStop = Math.Abs(_msSpanStop.GetValue() - _msSpanStart.GetValue());
            // The opposite state is used to undo rows that leave the span.
            GDataObject.ElementSelectionStates lMarkMode = ((_msSpanMode == GDataObject.ElementSelectionStates.Select) ? GDataObject.ElementSelectionStates.Deselect : GDataObject.ElementSelectionStates.Select);
            // True when the anchor lies strictly between the previous stop and the new cursor,
            // meaning the drag crossed it.
            if (Math.Min(_msSpanStop.GetValue(), GetCursor().GetValue()) < _msSpanStart.GetValue() && Math.Max(_msSpanStop.GetValue(), GetCursor().GetValue()) > _msSpanStart.GetValue())
            {
                // The span crosses its start: undo the old part, then mark the new one
                DataSourceIndex lIndex = GetDataSourceIndex();
                GetDataSource().SelectRange(_msSpanStop, _msSpanStart, lIndex, lMarkMode);
                GetDataSource().SelectRange(GetCursor(), _msSpanStart, lIndex, _msSpanMode);
            }
            else
            {
                CursorIndex lMakeIndexInRange = GetCursor();
                // The position one past the last row is pulled back to the last row before
                // SelectRange. Example: 50 items, cursor 50 gives 49.
                if (lMakeIndexInRange.GetValue() >= GetDataSource().CountItems(DataScope.All))
                    lMakeIndexInRange = new CursorIndex(GetDataSource().CountItems(DataScope.All) - 1);
                if (difEnd > difStop) {
                    GetDataSource().SelectRange(_msSpanStop, lMakeIndexInRange, GetDataSourceIndex(), _msSpanMode);
                } else if (difEnd < difStop) {
                    GetDataSource().SelectRange(_msSpanStop, lMakeIndexInRange, GetDataSourceIndex(), lMarkMode);
                }
            }
            // The new stop is the pointed row, even though lMakeIndexInRange may have been pulled
            // back for the selection.
            this._msSpanStop = (CursorIndex)lPointedIndex;
        }
    }

    /// <summary>
    /// Returns a search cursor on the row under pixel aY, counting visible rows from the top row.
    /// With no items, or with aY in the header, the cursor keeps its initial position. The position
    /// one past the last row counts as a row without a visibility check, so clicks below the data
    /// can land there.
    /// </summary>
    private GDataSourceCursor GetCursorAtPoint(Double aY)
    {
        var lCursor = new GDataSourceCursor(GetDataSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        if (GetDataSource().CountItems(DataScope.All) <= 0)
            return lCursor;
        if (aY < GetGridControl().GetRenderer().RowBottom)
            return lCursor;

        // We start from the first shown row
        int lNewIndex = CurrentCursor.GetValue();
        // Example: top 20, RowBottom 30, height 20, aY 75: count is 2. Row 20 counts, 21 is hidden
        // and skipped, 22 and 23 count, and the loop leaves lNewIndex at 24.
        int count = (int)((aY - GetGridControl().GetRenderer().RowBottom) / GetRowHeight());
        int lTotalCount = GetDataSource().CountItems(DataScope.All);
        while (lNewIndex <= lTotalCount && count >= 0)
        {
            if (lNewIndex < lTotalCount)
            {
                lCursor.TrySetCursor(new CursorIndex(lNewIndex));
                if (!GetRowFilter().IsRowVisible(lCursor))
                {
                    ++lNewIndex;
                    continue;
                }
            }
            ++lNewIndex;
            --count;
        }

        // The loop stops one past the target row, so one is taken back: 24 becomes 23, the third
        // visible row.
        --lNewIndex;
        if (lNewIndex > lTotalCount)
            lNewIndex = lTotalCount;
        lCursor.TrySetCursor(new CursorIndex(lNewIndex));
        // Attaching the ordering index lets later storage lookups through this cursor follow the
        // displayed order.
        lCursor.SetDataSourceIndex(GetDataSourceIndex());
        return lCursor;
    }

    /// <summary>
    /// Finds the layout section whose pixel span runs from MinScale to MinScale plus MaxScale and
    /// calls its action with the cursor. Returns true whenever a section matched, even one with no
    /// action.
    /// </summary>
    public bool InvokeColumnHandler(GDataSourceCursor aCursor, double aPixelX)
    {
        foreach (BrushFilter lPos in GetGridControl().GetLayout().Sections)
        {
            if (aPixelX >= lPos.MinScale && aPixelX <= lPos.MinScale + lPos.MaxScale)
            {
                if (lPos.Filter != null)
                    lPos.Filter.Invoke(aCursor);
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Only coordinate sources that are not frozen can change their lock. The Locked attribute is
    /// flipped on the typed item and written back through the cursor.
    /// </summary>
    public bool ToggleLock(GDataSourceCursor aCursor)
    {
        if (GetDataSource().IsCoordinates() && !GetDataSource().IsFrozen())
        {
            GDataObject lItem = aCursor.GetCurrentObject().GetTypedItem();
            if (lItem.HasAttribute(DataObjectAttributes.Locked))
            {
                lItem.RemoveAttribute(DataObjectAttributes.Locked);
            }
            else
            {
                lItem.AddAttribute(DataObjectAttributes.Locked);
            }
            // The row is written back quietly (StoreOptions.Quiet).
            aCursor.Update(lItem, null, 0, GDataSource.StoreOptions.Quiet);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Works on any source that is not frozen. Deactivated is flipped and written back quietly, the
    /// same way ToggleLock does it.
    /// </summary>
    public bool ToggleDeactivated(GDataSourceCursor aCursor)
    {
        if (!GetDataSource().IsFrozen())
        {
            GDataObject lItem = aCursor.GetCurrentObject().GetTypedItem();
            if (lItem.HasAttribute(DataObjectAttributes.Deactivated))
            {
                lItem.RemoveAttribute(DataObjectAttributes.Deactivated);
            }
            else
            {
                lItem.AddAttribute(DataObjectAttributes.Deactivated);
            }
            aCursor.Update(lItem, null, 0, GDataSource.StoreOptions.Quiet);
            return true;
        }
        return false;
    }

    /// <summary>
    /// For polar, orthogonal and levelling sources it re-applies the hidden flags from the cursor's
    /// row and raises DataSourceContentsChanged. It returns false in every case.
    /// </summary>
    public bool NotifyContentsChanged(GDataSourceCursor aCursor)
    {
        if (GetDataSource().IsPolarOrOrthogonalOrLevelling())
        {
            (GetDataSource() as GDataSource_MeasData).ApplyHiddenFlags(aCursor);
            EventBus.Raise(NotificationKind.DataSourceContentsChanged, GetDataSource());
        }
        return false;
    }

    /// <summary>
    /// Finds the column on current screen that contains a given point.
    /// </summary>
    /// <param name="lPoint">The point in the window. Will test X coordinates only.</param>
    /// <returns>The column, or null if there is none.</returns>
    public ColumnFormat FindColumnAt(Point lPoint)
    {
        // The edges are strict, so an X exactly on a column edge matches no column, and the first
        // column in renderer order wins.
        foreach (ColumnFormat lCell in GetGridControl().GetRenderer().Columns.GetItems()) {
            if (lPoint.X > lCell.GetLeftPadding() && lPoint.X < lCell.GetRightPadding()) {
                return lCell;
            }
        }
        return null;  // no cell found (area is not a data area).
    }

    /// <summary>
    /// Cycles the column's ordering: none or another column gives ascending, ascending gives
    /// descending, and descending removes the ordering. Only one column orders at a time. Sources
    /// other than CacheableSource and columns with no ordering are ignored. The next
    /// GetDataSourceIndex call picks up the change.
    /// </summary>
    public void ToggleSortOrder(ColumnFormat lCell)
    {
        if (!(this.GetDataSource() is CacheableSource)) {
            return;
        }
        if (!DataComparer.IsOrderable(lCell.GetDataType())) {
            return;
        }
        ComparerSettings lVisMode;
        DataType lInsertType = TableOrderingInfo.FindOrderingDataType(lCell.GetDataType());
        lVisMode = ComparerSettings.None;
        // With the view option on, highlighted rows sort first in either direction.
        if (AppHost.GetUserSettings().GetViewOptions().HighlightFirstSelected) {
            lVisMode |= ComparerSettings.SortHighlightedFirst;
        }
        TableOrderingInfo.OrderingState lState = GetSortState(lInsertType);
        if ((lState & TableOrderingInfo.OrderingState.Ascending) != 0) {
            lVisMode |= ComparerSettings.SortDescending;
        } else if ((lState & TableOrderingInfo.OrderingState.Descending) != 0) {
            SetOrdering(null);
            return;
        }
        ComparerSettings lMeasMode;
        // The secondary CompleteNum key shares the primary flags only when the primary type is
        // Num; otherwise it uses no flags.
        DataType lMeasInsertType = DataType.CompleteNum;
        lMeasMode = ComparerSettings.None;
        if (lInsertType == DataType.Num) {
            lMeasMode = lVisMode;
        }
        this.SetOrdering(new TableOrderingInfo(lInsertType, lVisMode, lMeasInsertType, lMeasMode));

    }

    /// <summary>
    /// Marks a journal boundary, takes the current row as the drag anchor and moves the current row
    /// to the row under the pointer. Left button: a header double-click re-sorts, a click in the
    /// button area runs the section's action, and a double-click elsewhere edits. Right button:
    /// toggles the row and starts a drag selection that OnMouseMove extends. Failures are logged
    /// with the button name, and the event is always handled.
    /// </summary>
    public void OnMouseDown(Object sender, MouseButtonEventArgs e)
    {
        GDataSourceCursor lCursor;
        CursorIndex lSelectedIndex;
        string lButton;
        try {
            ChangeJournal.MarkBoundary(GetDataSource());

            // The anchor is the current row before this click moves it, so Shift+click in
            // OnMouseUp selects from the old row. Example: current row 5, Shift-click on row 9
            // selects 5 to 9.
            this._msSpanStart = GetCursor();

            Point lMousePosition = e.GetPosition(this.GetGridControl());
            lCursor = GetCursorAtPoint(lMousePosition.Y);
            CursorIndex lClickedIndex = lCursor.GetCursorIndex();
            lSelectedIndex = lCursor.GetCursorIndex();
            if (lSelectedIndex.GetValue() >= 0 && lSelectedIndex.GetValue() <= GetDataSource().CountItems(DataScope.All))
            {
                SetCursor(lCursor.GetCursorIndex());
                RefreshGrid();
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Do we have a "header" click?
                if (lMousePosition.Y > 0 && lMousePosition.Y < this.GetGridControl().GetRenderer().RowBottom && e.ClickCount == 2) {
                    ColumnFormat lCell = FindColumnAt(lMousePosition);
                    if (lCell != null) {
                        ToggleSortOrder(lCell);
                        return;
                    }
                }
                if (lCursor.GetCursorIndex() < (CursorIndex)0)
                    // we clicked somewhere in the empty part of the grid:
                    return;

                // Does a click happen somewhere in the buttons region?
                if (lMousePosition.X <= this.GetGridControl().GetLayout().GetWidth())
                {
                    lSelectedIndex = lCursor.GetCursorIndex();
                    if (lSelectedIndex.IsWithin(lCursor.GetSource().CountItems(DataScope.All))) {
                        InvokeColumnHandler(lCursor, lMousePosition.X);
                    }
                }
                else
                {
                    if (e.ClickCount == 2) {
                        EditCurrentItem();
                    }
                }
            }
            if ((e.RightButton == MouseButtonState.Pressed) && !(lMousePosition.Y < this.GetGridControl().GetRenderer().RowBottom))
            {
                int totalItemCount = GetDataSource().CountItems(DataScope.All);
                // The clicked row must be a real row. The toggle result becomes the drag mode, and
                // both span ends start on this row.
                if (totalItemCount > 0 && MathUtil.IsBetween(lClickedIndex.GetValue(), 0, totalItemCount - 1)) {
                    _msSpanMode = GetDataSource().ToggleSelection(this.ToStorageIndex(lClickedIndex), GDataObject.ElementSelectionStates.Toggle, 0);
                    fMouseLastMove = lMousePosition;
                    this._msSpanStop = lClickedIndex;
                    this._msSpanStart = lClickedIndex;
                }
            }
        } catch (Exception ex) {
            if (e.LeftButton == MouseButtonState.Pressed)
                lButton = CacheDecoder.LookupString(1405748258);
            else if (e.RightButton == MouseButtonState.Pressed)
                lButton = CacheDecoder.LookupString(1405748277);
            else
                lButton = CacheDecoder.LookupString(1405748233);
            Logger.Log(CacheDecoder.LookupString(1405748255), lButton, GetDataSource(), ex, Logger.LogOptions.None);

        }
        e.Handled = true;

    }

    /// <summary>
    /// Creates the 50 ms timer only once; calls while it runs change nothing. It keeps firing until
    /// OnMouseUp disposes it.
    /// </summary>
    public void StartAutoScroll()
    {
        if (fMouseMoveTimer == null)
        {
            fMouseMoveTimer = new Timer(50d);
            fMouseMoveTimer.Elapsed += RegularTimer_Elapsed;
            fMouseMoveTimer.Enabled = true;
        }
    }

    /// <summary>
    /// The position is saved before any early return so the timer replays the latest point. The row
    /// check uses the same formula as UpdateDragSelection, so small moves within a row do nothing.
    /// Leaving the row area starts auto-scroll.
    /// </summary>
    public void OnMouseMove(object sender, MouseEventArgs e)
    {
        Point lMousePosition = e.GetPosition(GetGridControl());
        fMouseLastMove = lMousePosition;
        if ((long)((lMousePosition.Y - GetGridControl().GetRenderer().RowBottom) / GetRowHeight()) + CurrentCursor.GetValue() == GetCursor().GetValue())
            return;
        if (lMousePosition.Y > GetGridControl().ActualHeight)
            StartAutoScroll();
        if (lMousePosition.Y < GetGridControl().GetRenderer().RowBottom)
            StartAutoScroll();
        UpdateDragSelection(lMousePosition);
    }

    public void OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        // Ends auto-scroll and the drag on every release, also over the header and with no items.
        // Stop, disable and Dispose run in that order, and the field is cleared so
        // StartAutoScroll can create a new timer.
        fMouseLastMove = default(Point);
        if (fMouseMoveTimer != null)
        {
            fMouseMoveTimer.Stop();
            fMouseMoveTimer.Enabled = false;
            fMouseMoveTimer.Dispose();
            fMouseMoveTimer = null;
        }
        // A right release over the header releases mouse capture, re-runs the main window's
        // command handling and re-lays-out the columns, without any selection change.
        if (e.ChangedButton == MouseButton.Right) {
            // Point might be over our header:
            if (e.GetPosition(this.GetGridControl()).Y < this.GetGridControl().GetRenderer().RowBottom) {
                // Release mouse capture:
                Mouse.Capture(null);
                App.Views.MainWindow8.GetInstance().HandleExecuted(null, null);
                GetGridControl().LayoutColumns(GetGridControl().GetRenderer());
                e.Handled = true;
                return;
            }
        }
        try {
            int lTotalCount = GetDataSource().CountItems(DataScope.All);
            // Selection changes happen only when the source has items.
            if (lTotalCount > 0)
            {

                // With the option on, a plain left release clears all selections first, so only
                // Shift or Control clicks add to earlier selections.
                if (AppHost.GetUserSettings().GetViewOptions().AutoDeselectAtMouseSelects && (e.ChangedButton == MouseButton.Left) && (Keyboard.Modifiers == ModifierKeys.None))
                {
                    GetDataSource().SelectAll(GDataObject.ElementSelectionStates.Deselect);
                }
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    // The range runs from the anchor set on mouse down to the current row, capped
                    // at the item count.
                    CursorIndex lThatCursorIndex = (GetCursor() < (CursorIndex)lTotalCount) ? GetCursor() : (CursorIndex)lTotalCount;
                    GetDataSource().SelectRange(_msSpanStart, lThatCursorIndex, GetDataSourceIndex(), GDataObject.ElementSelectionStates.Select);
                }
                if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                    // Control toggles the current row, checked as a storage position inside the
                    // item range.
                    if (MathUtil.IsBetween(GetStorageCursor().GetValue(), 0, lTotalCount - 1)) {
                        GetDataSource().ToggleSelection(GetStorageCursor(), GDataObject.ElementSelectionStates.Toggle, 0);
                    }
                }
            }

        } catch (Exception lTrouble) {
            // The log names the modifiers held, using the global keyboard state, the same one the
            // branches above read.
            string lKeys = String.Empty;
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                lKeys += CacheDecoder.LookupString(1405748303);
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                lKeys += CacheDecoder.LookupString(1405748316);
            Logger.Log(CacheDecoder.LookupString(1405748307), lKeys, GetDataSource(), lTrouble, Logger.LogOptions.None);
        }
        e.Handled = true;
    }
    /// <summary>
    /// Moves the cursor position (range 0...totalitems).
    /// Will reposition the first shown row accordingly.
    /// </summary>
    /// <param name="lNewIndex"></param>
    public void SelectCursor(CursorIndex lNewIndex)
    {
        // Sets the current row to the request and moves the top row only as far as needed to show
        // it. A request above the top becomes the top. A request GetCellCount or more raw rows
        // below the top also becomes the top, placing it first, not last. Example: top 10, 15
        // cells, request 30 gives top 30; request 18 leaves the top at 10. Invalid requests change
        // nothing.
        if (lNewIndex.IsValid())
        {
            int lTotalItemCount = GetDataSource().CountItems(DataScope.All);
            CursorIndex lReqIndex = lNewIndex;
            // The top row is clamped to the last real row before and after the adjustments, so
            // removed rows cannot leave it past the end.
            if (!CurrentCursor.IsWithin(lTotalItemCount-1))
                // we are out of grid..
                CurrentCursor = CurrentCursor.Clamp(lTotalItemCount-1);
            if (CurrentCursor >= lReqIndex)
                CurrentCursor = lReqIndex;
            if (lReqIndex.GetValue() - CurrentCursor.GetValue() >= GetCellCount())
                CurrentCursor = lReqIndex;
            if (!CurrentCursor.IsWithin(lTotalItemCount-1))
                CurrentCursor = CurrentCursor.Clamp(lTotalItemCount-1);
            SetCursor(lReqIndex);
            RefreshGrid();
            UpdateScrollValue();
        }
    }

    public void SelectCursor(StorageIndex aIndex)
    {
        // Converts with the current ordering index, so the storage position is shown at its
        // displayed place.
        SelectCursor(ToCursorIndex(aIndex));
    }

    /// <summary>
    /// Runs on the UI thread through the dispatcher and replays the last pointer position, so the
    /// drag keeps scrolling one row per tick.
    /// </summary>
    private void TimeChange()
    {
        UpdateDragSelection(fMouseLastMove);
    }
}
