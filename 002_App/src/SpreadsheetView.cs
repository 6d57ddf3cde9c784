/*
 * Hosts a Telerik RadSpreadsheet control and exposes it as a grid editor through ISurveyEvents and
 * ISpreadsheetEditor, whose explicit members at the end forward to the public methods. Every cell
 * write looks up worksheet 0 of the control's current workbook through GetSheet, so a workbook
 * replaced by ResetWorkbook or CanOpenPath is used by the next write. Range calls convert
 * CellRange2 corners through ToCellRange, adding OffsetX and OffsetY, while single-cell calls
 * index rows and columns directly. Handlers are kept in event fields through Add/Remove method
 * pairs, and many members only log through Logger.LogObject and return a default.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalsatra.Core.Io;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet.Controls;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

/// <summary>
/// Callers through either interface reach the same cell logic as direct callers, because each
/// explicit member below is a one-line forward to a public method or property.
/// </summary>
public class SpreadsheetView
			:
			ElementHandlerBase,
			ISurveyEvents,
			ISpreadsheetEditor
{
	/// <summary>
	/// Only stored by SetHandle and returned by GetNativeHandle and ISurveyEvents.GetNativeHandle.
	/// </summary>
	IntPtr handle;

	/// <summary>
	/// Adding to or removing from a null event field is allowed in C#, so no setup is needed before
	/// the first Add... call.
	/// </summary>
	event ObjectChangedHandler? measureChanged;
	event ViewChangedHandler? viewChanged;
	event ModelChangedHandler? modelChanged;
	event NotifyEventHandler? selectionChanged;
	event StatusEventHandler? layerChanged;
	event ObjectEventHandler? dataChanged;
	event DataEventHandler? updated;
	event StateChangedHandler? stateChanged;

	readonly RadSpreadsheet spreadsheet;
	/// <summary>
	/// Overwritten by every GetSheet call and cleared by ResetWorkbook, so it holds at most the
	/// last worksheet fetched.
	/// </summary>
	Worksheet? sheet;
	object? tag;
	bool initialized;

	/// <summary>
	/// Row and column offsets set by SetOffsets; the constructor sets both to 1, replacing mcol's
	/// default of 0.
	/// </summary>
	int mrow = 1;
	int mcol;

	/// <summary>
	/// Column and row shifts added by ToCellRange to every range-based call; with both at 0, ranges
	/// map one to one onto Telerik cells.
	/// </summary>
	int OffsetX;
	int OffsetY;

	int zoom;

	public SpreadsheetView(EventArgsBase gui) : base(gui)
	{
		if (!initialized)
		{
			initialized = true;
		}

		mrow = 1;
		mcol = 1;
		// Created before the handler, theme and style steps below, which all act on this instance.
		spreadsheet = new RadSpreadsheet();

		// Row and column headings belong to the active worksheet editor, so they are hidden again
		// each time the control switches to a new editor.
		spreadsheet.ActiveSheetEditorChanged +=
			(sender, e) =>
			{
				// The property pattern skips the change when no editor is active.
				if (spreadsheet.ActiveWorksheetEditor is { })
				{
					spreadsheet.ActiveWorksheetEditor.ShowRowColumnHeadings = false;
				}
			};

		// The theme is set on this control alone, not application-wide.
		Telerik.Windows.Controls.StyleManager.SetTheme(spreadsheet, new Telerik.Windows.Controls.Office2019Theme());

		// Hiding the add button and the sheet tabs leaves the user on one sheet, which matches
		// GetSheet always writing to worksheet 0.
		RadSpreadsheetSheetSelector.SetIsAddButtonVisible(spreadsheet, false);
		RadSpreadsheetSheetSelector.SetIsSheetSelectorVisible(spreadsheet, false);

		// The style name comes from CacheDecoder; when the lookup yields null, font size and
		// alignment stay as the library set them.
		CellStyle? cs = spreadsheet.Workbook.Styles[CacheDecoder.LookupString(1405975036)];

		if (cs is not null)
		{
			// The change lives in the current workbook's style collection, so a workbook swapped
			// in later by ResetWorkbook or CanOpenPath does not carry it.
			cs.FontSize = 13;
			cs.VerticalAlignment = RadVerticalAlignment.Center;
		}
	}

	public IntPtr GetNativeHandle
	{
		get
		{
			return handle;
		}
	}

	public void SetHandle(IntPtr value)
	{
		handle = value;
	}

	public void AddMeasureHandler(ObjectChangedHandler handler)
	{
		measureChanged += handler;
	}

	public void RemoveMeasureHandler(ObjectChangedHandler handler)
	{
		measureChanged -= handler;
	}

	public void AddViewChangedHandler(ViewChangedHandler handler)
	{
		viewChanged += handler;
	}

	public void RemoveViewChangedHandler(ViewChangedHandler handler)
	{
		viewChanged -= handler;
	}

	public void AddModelHandler(ModelChangedHandler handler)
	{
		modelChanged += handler;
	}

	public void RemoveModelHandler(ModelChangedHandler handler)
	{
		modelChanged -= handler;
	}

	public void AddSelectionHandler(NotifyEventHandler handler)
	{
		selectionChanged += handler;
	}

	public void RemoveSelectionHandler(NotifyEventHandler handler)
	{
		selectionChanged -= handler;
	}

	public void AddLayerHandler(StatusEventHandler handler)
	{
		layerChanged += handler;
	}

	public void RemoveLayerHandler(StatusEventHandler handler)
	{
		layerChanged -= handler;
	}

	public void AddDataHandler(ObjectEventHandler handler)
	{
		dataChanged += handler;
	}

	public void RemoveDataHandler(ObjectEventHandler handler)
	{
		dataChanged -= handler;
	}

	public void AddUpdateHandler(DataEventHandler handler)
	{
		updated += handler;
	}

	public void RemoveUpdateHandler(DataEventHandler handler)
	{
		updated -= handler;
	}

	public void AddStateHandler(StateChangedHandler handler)
	{
		stateChanged += handler;
	}

	public void RemoveStateHandler(StateChangedHandler handler)
	{
		stateChanged -= handler;
	}

	public bool IsLocked { get; set; }

	public bool IsDirty { get; set; }

	public void SetCaption(Border border, string caption)
	{
	}

	public void AddEntry(IntValue column, RowIndex row, AlignmentFlags alignment)
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// Reads index 0 from the live workbook on every call instead of reusing the cached field, so
	/// writes follow a workbook swap. The null-forgiving operators only silence compiler warnings;
	/// they perform no checks.
	/// </summary>
	Worksheet GetSheet()
	{
		sheet = spreadsheet!.Workbook!.Worksheets[0];

		return sheet;
	}

	public int Zoom
	{
		get
		{
			return zoom;
		}
		set
		{
			zoom = value;
		}
	}

	public object? GetTag()
	{
		return tag;
	}

	public void SetTag(object? value)
	{
		tag = value;
	}

	/// <summary>
	/// Reads as column 0, row 0 every time; an assigned value is not stored.
	/// </summary>
	public GridCell Anchor
	{
		get
		{
			return new GridCell((IntValue)0, (RowIndex)0);
		}
		set
		{
		}
	}

	/// <summary>
	/// Builds a Telerik CellRange as (fromRow, fromColumn, toRow, toColumn) from the two corners,
	/// adding OffsetY to rows and OffsetX to columns. Example: corners (row 1, column 2) and (row
	/// 3, column 4) with OffsetX 1 and OffsetY 0 give rows 1 to 3 and columns 3 to 5.
	/// </summary>
	CellRange ToCellRange(CellRange2 range)
	{
		return new CellRange((int)(range.GetTopLeft().Row + OffsetY), (int)(range.GetTopLeft().GetColumn() + OffsetX), (int)(range.GetBottomRight().Row
								+ OffsetY), (int)(range.GetBottomRight().GetColumn() + OffsetX));
	}

	public void ResetView()
	{
		Logger.LogObject(this);
	}

	public void RefreshView()
	{
		Logger.LogObject(this);
	}

	public void SaveView()
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// Drops the cached sheet before the swap so no reference into the old workbook is kept; the
	/// next GetSheet reads from the new workbook.
	/// </summary>
	public void ResetWorkbook()
	{
		sheet = null;
		spreadsheet.Workbook = new Workbook();
	}

	public void SetItemSize(CellRange2 range, double font_size)
	{
		CellRange cr = ToCellRange(range);

		GetSheet().Cells[cr].SetFontSize(font_size);
	}

	/// <summary>
	/// Only the Bold bit is read; when it is clear, the cells keep their current boldness, so this
	/// call can set bold but does not clear it.
	/// </summary>
	public void SetCellFontStyle(CellRange2 range, CellStyle3 font_style)
	{
		CellRange cr = ToCellRange(range);

		if ((font_style & CellStyle3.Bold) != 0)
		{
			GetSheet().Cells[cr].SetIsBold(true);
		}
	}

	public void SetItemMeasure(CellRange2 range, IPointMeasure measure)
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// Height is the row half of the control's VisibleSize; the setter rebuilds the whole SizeI and
	/// keeps the current width.
	/// </summary>
	public int VisibleHeight
	{
		get
		{
			return spreadsheet.VisibleSize.Height;
		}
		set
		{
			spreadsheet.VisibleSize = new SizeI(VisibleWidth, value);
		}
	}

	/// <summary>
	/// The setter rebuilds VisibleSize with the new width and the current height.
	/// </summary>
	public int VisibleWidth
	{
		get
		{
			return spreadsheet.VisibleSize.Width;
		}
		set
		{
			spreadsheet.VisibleSize = new SizeI(value, VisibleHeight);
		}
	}

	/// <summary>
	/// Width goes into the column slot and height into the row slot: width 10 and height 20 read as
	/// GridCell(column 10, row 20), and the setter reads them back the same way.
	/// </summary>
	public GridCell VisibleSize
	{
		get
		{
			return new GridCell(new IntValue(VisibleWidth), new RowIndex(VisibleHeight));
		}
		set
		{
			spreadsheet.VisibleSize = new SizeI(value.GetColumn().GetValue(), value.Row.GetValue());
		}
	}

	public RowIndex DefaultHeight(RowIndex? size)
	{
		return default(RowIndex);
	}

	public void SetDefaultHeight(RowIndex height)
	{
		Logger.LogObject(this);
	}

	public void SetItemIcon(CellRange2 range, GridCell cell)
	{
		Logger.LogObject(this);
	}

	public FrameworkElement GetVisualElement()
	{
		return spreadsheet;
	}

	/// <summary>
	/// MoveCursor on ISpreadsheetEditor forwards here with the row first, the same order as this
	/// signature.
	/// </summary>
	public void SetOffsets(int row, int column)
	{
		mrow = row;
		mcol = column;
	}

	public void SetGridSpacing(int spacing)
	{
	}

	public SelectionInfo2? GetHost()
	{
		Logger.LogObject(this);
		return null;
	}

	public void RequestUpdate(ViewEvents.UpdateRequest request)
	{
	}

	public void Tick()
	{
	}

	public int SearchValue(IntValue column, RowIndex row, string text, int start)
	{
		Logger.LogObject(this);
		return 0;
	}

	public bool ValidateValue(IntValue column, RowIndex row, int value)
	{
		Logger.LogObject(this);
		return true;
	}

	/// <summary>
	/// The Cells indexer takes (row, column), the reverse of this method's argument order. SetValue
	/// lets the library infer the value type from the text, so numeric text becomes a number,
	/// unlike SetValueAsText below, which stores the text as is.
	/// </summary>
	public void SetCellValue(IntValue column, RowIndex row, string value)
	{
		GetSheet().Cells[(int)row, (int)column].SetValue(value);
	}

	public void SetCellText(IntValue column, RowIndex row, string text)
	{
		GetSheet().Cells[(int)row, (int)column].SetValueAsText(text);
	}

	/// <summary>
	/// int.ToString uses the current culture, and SetValue then parses the string back into a
	/// number.
	/// </summary>
	public void SetCellInteger(IntValue column, RowIndex row, int value)
	{
		SetCellValue(column, row, value.ToString());
	}

	public void SetCellData(IntValue column, RowIndex row, CellMode mode)
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// RawValue is the value as stored, not the display text produced by the cell format, so the
	/// formats set by AddEntryAt and AddEntryWithGeometry do not change what is returned.
	/// </summary>
	public string GetCellText(IntValue column, RowIndex row)
	{
		return GetSheet().Cells[(int)row, (int)column].GetValue().Value.RawValue;
	}

	public bool TryGetInteger(IntValue column, RowIndex row, out int value)
	{
		// Parses the cell's value text with the current culture; an empty or non-numeric cell
		// returns false.
		return int.TryParse(GetCellText(column, row), out value);
	}

	/// <summary>
	/// Like TryGetInteger, it parses RawValue with the current culture and returns false for an
	/// empty or non-numeric cell.
	/// </summary>
	public bool TryGetNumber(IntValue column, RowIndex row, out double value)
	{
		return double.TryParse(GetCellText(column, row), out value);
	}

	public void SetCellNumber(IntValue column, RowIndex row, double value)
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// The true argument marks the width as custom in the library's model; the same flag is used
	/// for row heights in SetMeasure.
	/// </summary>
	public void SetColumnWidth(IntValue column, double width)
	{
		GetSheet().Columns[(int)column].SetWidth(new ColumnWidth(width, true));
	}

	public void SetMeasure(RowIndex row, double height)
	{
		GetSheet().Rows[(int)row].SetHeight(new RowHeight(height, true));
	}

	public void OffsetCell(IntValue column, RowIndex row, string text)
	{
		column += mcol;
		row += mrow;
	}

	/// <summary>
	/// A Column kind passes index as the column with row -1; any other kind passes it as the row
	/// with column -1. With the constructor's offsets of 1, OffsetCell turns the -1 into 0, so
	/// column index 4 becomes column 5, row 0.
	/// </summary>
	public void SetRelativeCell(ChangeKind2 kind, int index, string text)
	{
		if (kind == ChangeKind2.Column)
		{
			OffsetCell((IntValue)index, (RowIndex)(-1), text);
			return;
		}

		OffsetCell((IntValue)(-1), (RowIndex)index, text);
	}

	public void ScrollCell(IntValue column, RowIndex row, CellKind kind)
	{
		row += mrow;
		column += mcol;
		Logger.LogObject(this);
	}

	public CellKind GetEntryOptions(IntValue column, RowIndex row)
	{
		row += mrow;
		column += mcol;
		Logger.LogObject(this);
		return default(CellKind);
	}

	public void HookMouseButton(MouseButtonEventHandler handler)
	{
	}

	public void HookClick(RoutedEventHandler handler)
	{
	}

	/// <summary>
	/// Fine solid lines map to Thin, thick lines to Medium, and any other line type to None. The
	/// color is always black.
	/// </summary>
	CellBorder GetBorder(Side side, CellBorderStyle2 line_type)
	{
		CellBorderStyle cellborderstyle;

		switch (line_type)
		{
			case CellBorderStyle2.SS_BORDERSTYLE_FINE_SOLID:
				cellborderstyle = CellBorderStyle.Thin;
				break;
			case CellBorderStyle2.SS_BORDERSTYLE_THICK:
				cellborderstyle = CellBorderStyle.Medium;
				break;
			default:
				cellborderstyle = CellBorderStyle.None;
				break;
		}

		return new CellBorder(cellborderstyle, new Telerik.Documents.Common.Model.ThemableColor(System.Windows.Media.Colors.Black));
	}

	/// <summary>
	/// Only the slot for the requested side gets a border; the other three edges and the four
	/// remaining CellBorders slots are passed as null.
	/// </summary>
	public void AlignItem(CellRange2 range, Side side, CellBorderStyle2 line_type)
	{
		CellRange cr = ToCellRange(range);

		CellBorder? L = null;
		CellBorder? T = null;
		CellBorder? R = null;
		CellBorder? B = null;

		if (side == Side.Left) L = GetBorder(side, line_type);
		if (side == Side.Top) T = GetBorder(side, line_type);
		if (side == Side.Right) R = GetBorder(side, line_type);
		if (side == Side.Bottom) B = GetBorder(side, line_type);

		var hh = new CellBorders(L, T, R, B, null, null, null, null);
		GetSheet().Cells[cr].SetBorders(hh);
	}

	/// <summary>
	/// Merges all cells of the converted range into one cell.
	/// </summary>
	public void RemoveItem(CellRange2 range)
	{
		CellRange cr = ToCellRange(range);

		GetSheet().Cells[cr].Merge();
	}

	/// <summary>
	/// The checks run in a fixed order, so when several horizontal bits are set, Left beats Right
	/// and Right beats Center; for example, Left|Center yields Left. With no horizontal bit, the
	/// result is null.
	/// </summary>
	RadHorizontalAlignment? GetHorizontalAlignment(AlignmentFlags alignment)
	{
		if ((alignment & AlignmentFlags.HorizontalLeft) != 0)
		{
			return RadHorizontalAlignment.Left;
		}

		if ((alignment & AlignmentFlags.HorizontalRight) != 0)
		{
			return RadHorizontalAlignment.Right;
		}

		if ((alignment & AlignmentFlags.HorizontalCenter) != 0)
		{
			return RadHorizontalAlignment.Center;
		}

		return null;
	}

	/// <summary>
	/// Precedence is Bottom, then Center, then Top; with no vertical bit, the result is null.
	/// </summary>
	RadVerticalAlignment? GetVerticalAlignment(AlignmentFlags alignment)
	{
		if ((alignment & AlignmentFlags.VerticalBottom) != 0)
		{
			return RadVerticalAlignment.Bottom;
		}

		if ((alignment & AlignmentFlags.VerticalCenter) != 0)
		{
			return RadVerticalAlignment.Center;
		}

		if ((alignment & AlignmentFlags.VerticalTop) != 0)
		{
			return RadVerticalAlignment.Top;
		}

		return null;
	}

	/// <summary>
	/// Missing bits fall back to Left and Center: a value with only VerticalTop set gives Left
	/// horizontally and Top vertically.
	/// </summary>
	public void SetCellAlignment(IntValue column, RowIndex row, AlignmentFlags alignment)
	{
		RadHorizontalAlignment? horizontal = GetHorizontalAlignment(alignment);

		if (!horizontal.HasValue)
		{
			horizontal = RadHorizontalAlignment.Left;
		}

		GetSheet().Cells[(int)row, (int)column].SetHorizontalAlignment(horizontal.Value);

		RadVerticalAlignment? vertical = GetVerticalAlignment(alignment);

		if (!vertical.HasValue)
		{
			vertical = RadVerticalAlignment.Center;
		}

		GetSheet().Cells[(int)row, (int)column].SetVerticalAlignment(vertical.Value);
	}

	/// <summary>
	/// The cell's value is not written here; only alignment and number format are set. The final
	/// horizontal alignment comes from the flags, or Left when none is set, and it replaces the
	/// Right set on the first line, while vertical stays Center.
	/// </summary>
	public void AddEntryWithGeometry(IntValue column, RowIndex row, double value, double size, int decimals, AlignmentFlags alignment)
	{
		GetSheet().Cells[(int)row, (int)column].SetHorizontalAlignment(RadHorizontalAlignment.Right);
		GetSheet().Cells[(int)row, (int)column].SetVerticalAlignment(RadVerticalAlignment.Center);

		// The format is the decoded prefix followed by one '0' per decimal, so decimals 2 appends
		// "00" and decimals 0 leaves the prefix alone. A negative count makes the string
		// constructor throw ArgumentOutOfRangeException.
		CellValueFormat format = new CellValueFormat(CacheDecoder.LookupString(1405721121) + new string('0', decimals));
		GetSheet().Cells[(int)row, (int)column].SetFormat(format);

		RadHorizontalAlignment? horizontal = GetHorizontalAlignment(alignment);

		if (!horizontal.HasValue)
		{
			horizontal = RadHorizontalAlignment.Left;
		}

		GetSheet().Cells[(int)row, (int)column].SetHorizontalAlignment(horizontal.Value);
	}

	/// <summary>
	/// Same sequence as AddEntryWithGeometry, but with one fixed format and no decimals. The value
	/// and size are not written to the cell.
	/// </summary>
	public void AddEntryAt(IntValue column, RowIndex row, int value, int size, AlignmentFlags alignment)
	{
		GetSheet().Cells[(int)row, (int)column].SetHorizontalAlignment(RadHorizontalAlignment.Right);
		GetSheet().Cells[(int)row, (int)column].SetVerticalAlignment(RadVerticalAlignment.Center);

		CellValueFormat format = new CellValueFormat(CacheDecoder.LookupString(1405707109));
		GetSheet().Cells[(int)row, (int)column].SetFormat(format);

		RadHorizontalAlignment? horizontal = GetHorizontalAlignment(alignment);

		if (!horizontal.HasValue)
		{
			horizontal = RadHorizontalAlignment.Left;
		}

		GetSheet().Cells[(int)row, (int)column].SetHorizontalAlignment(horizontal.Value);
	}

	public void SetCellStyle(IntValue column, RowIndex row, StyleOptions options = default)
	{
		Logger.LogObject(this);
	}

	/// <summary>
	/// Opens the file read-only and replaces the control's workbook with the imported XLSX content.
	/// The using block closes the stream even if Import throws, and exceptions from FileStream or
	/// Import reach the caller, so true is returned only after a successful import.
	/// </summary>
	public bool CanOpenPath(GPathName file_name)
	{
		spreadsheet.FormatProviders.Add(new XlsxFormatProvider());
		XlsxFormatProvider provider = new XlsxFormatProvider();

		using (Stream stream = new FileStream(file_name.ToString(), FileMode.Open, FileAccess.Read))
		{
			spreadsheet.Workbook = provider.Import(stream);
		}

		return true;
	}

	public bool CanSavePath(GPathName file_name)
	{
		Logger.LogObject(this);
		return false;
	}

	public bool CanExportPath(GPathName file_name)
	{
		Logger.LogObject(this);
		return false;
	}

	/// <summary>
	/// Writes the current workbook to the path as XLSX. FileMode.Create truncates an existing file
	/// or creates a new one.
	/// </summary>
	public bool CanImportPath(GPathName file_name)
	{
		spreadsheet.FormatProviders.Add(new XlsxFormatProvider());
		XlsxFormatProvider provider = new XlsxFormatProvider();

		using (Stream stream = new FileStream(file_name.ToString(), FileMode.Create))
		{
			provider.Export(spreadsheet.Workbook, stream);
		}

		return true;
	}

	public CellStyle2? GetEntryInfo(IntValue column, RowIndex row)
	{
		Logger.LogObject(this);
		return null;
	}

	public double MeasureValue(RowIndex row)
	{
		Logger.LogObject(this);
		return 0;
	}

	public double MeasureRatio(IntValue column)
	{
		Logger.LogObject(this);
		return 0;
	}

	public ItemOwnerPair? GetEntryState(IntValue column, RowIndex row)
	{
		Logger.LogObject(this);
		return null;
	}

	public CellStyleInfo? GetEntryData(IntValue column, RowIndex row)
	{
		Logger.LogObject(this);
		return null;
	}

	public AlignmentFlags GetEntryValue(IntValue column, RowIndex row)
	{
		Logger.LogObject(this);
		return default(AlignmentFlags);
	}

	/// <summary>
	/// Returns a white background and black foreground whatever the cell.
	/// </summary>
	public CellColorScheme GetEntryView(IntValue column, RowIndex row)
	{
		CellColorScheme scheme = new CellColorScheme();
		scheme.SetBackground(System.Windows.Media.Colors.White);
		scheme.SetForeground(System.Windows.Media.Colors.Black);
		Logger.LogObject(this);
		return scheme;
	}

	// The grid control and the survey reader call the view's jobs under these names.
	void ISurveyEvents.SetItemPoint(CellRange2 range, IPointMeasure point) { SetItemMeasure(range, point); }
	void ISurveyEvents.InsertEntry(IntValue column, RowIndex row, AlignmentFlags flags) { SetCellAlignment(column, row, flags); }
	void ISurveyEvents.SetEntryStyle(IntValue column, RowIndex row, StyleOptions options) { SetCellStyle(column, row, options); }
	void ISurveyEvents.SetEntryNote(IntValue column, RowIndex row, string note) { SetCellText(column, row, note); }
	nint ISurveyEvents.GetNativeHandle() { return GetNativeHandle; }
	void ISurveyEvents.SetBorderText(Border border, string text) { SetCaption(border, text); }
	/// <summary>
	/// Row and column counts map onto the control's visible height and width.
	/// </summary>
	int ISpreadsheetEditor.GetRowCount() { return VisibleHeight; }
	void ISpreadsheetEditor.SetRowCount(int value) { VisibleHeight = value; }
	int ISpreadsheetEditor.GetColumnCount() { return VisibleWidth; }
	void ISpreadsheetEditor.SetColumnCount(int value) { VisibleWidth = value; }
	GridCell ISpreadsheetEditor.GetGlyph() { return Anchor; }
	void ISpreadsheetEditor.SetGlyph(GridCell value) { Anchor = value; }
	/// <summary>
	/// The hover glyph reads and writes the VisibleSize pair, with the column slot as width and the
	/// row slot as height.
	/// </summary>
	GridCell ISpreadsheetEditor.GetHoverGlyph() { return VisibleSize; }
	void ISpreadsheetEditor.SetHoverGlyph(GridCell value) { VisibleSize = value; }
	bool ISpreadsheetEditor.GetIsReadOnly() { return IsLocked; }
	void ISpreadsheetEditor.SetIsReadOnly(bool value) { IsLocked = value; }
	/// <summary>
	/// Hidden also reads as not visible. The setter uses Collapsed, so the control takes no layout
	/// space while off.
	/// </summary>
	bool ISpreadsheetEditor.GetIsVisible() { return spreadsheet.Visibility == Visibility.Visible; }
	void ISpreadsheetEditor.SetIsVisible(bool value) { spreadsheet.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
	bool ISpreadsheetEditor.TryGetInt(IntValue column, RowIndex row, out int value) { return TryGetInteger(column, row, out value); }
	bool ISpreadsheetEditor.TryGetDouble(IntValue column, RowIndex row, out double value) { return TryGetNumber(column, row, out value); }
	/// <summary>
	/// The double is applied as a column width through SetColumnWidth.
	/// </summary>
	void ISpreadsheetEditor.SetNumericValue(IntValue column, double value) { SetColumnWidth(column, value); }
	void ISpreadsheetEditor.SetCellFormat(IntValue column, RowIndex row, CellKind kind) { ScrollCell(column, row, kind); }
	void ISpreadsheetEditor.SetHeaderText(IntValue column, RowIndex row, string text) { OffsetCell(column, row, text); }
	void ISpreadsheetEditor.SetCellValue(IntValue column, RowIndex row, double value) { SetCellNumber(column, row, value); }
	void ISpreadsheetEditor.SetCellString(IntValue column, RowIndex row, string text) { SetCellValue(column, row, text); }
	void ISpreadsheetEditor.SetCellInt(IntValue column, RowIndex row, int value) { SetCellInteger(column, row, value); }
	/// <summary>
	/// Writes an empty string through SetValue instead of removing the cell's value.
	/// </summary>
	void ISpreadsheetEditor.ClearCell(IntValue column, RowIndex row) { SetCellValue(column, row, string.Empty); }
	int ISpreadsheetEditor.GetCellIntWithDefault(IntValue column, RowIndex row, string text, int defaultValue) { return SearchValue(column, row, text, defaultValue); }
	bool ISpreadsheetEditor.IsCellEqual(IntValue column, RowIndex row, int value) { return ValidateValue(column, row, value); }
	void ISpreadsheetEditor.MoveCursor(int row, int column) { SetOffsets(row, column); }
	void ISpreadsheetEditor.SetRowText(ChangeKind2 kind, int index, string text) { SetRelativeCell(kind, index, text); }
	void ISpreadsheetEditor.ClearSelection() { Tick(); }
	void ISpreadsheetEditor.ResetLayout() { ResetWorkbook(); }
	RowIndex ISpreadsheetEditor.ResolveIndex(RowIndex? index) { return DefaultHeight(index); }
	void ISpreadsheetEditor.SelectColumn(RowIndex column) { SetDefaultHeight(column); }
	void ISpreadsheetEditor.SetCellState(IntValue column, RowIndex row, CellMode mode) { SetCellData(column, row, mode); }
	void ISpreadsheetEditor.SetCellStyle(CellRange2 range, CellStyle3 style) { SetCellFontStyle(range, style); }
	void ISpreadsheetEditor.ResetColumn(RowIndex column) { SetDefaultHeight(column); }
	/// <summary>
	/// -1 means no selection; GetValue checks for any negative index.
	/// </summary>
	int selectedIndex = -1;
	int ISpreadsheetEditor.GetSelectedIndex() { return selectedIndex; }
	void ISpreadsheetEditor.SetSelectedIndex(int value) { selectedIndex = value; }
	/// <summary>
	/// With selectedIndex 3, this returns the raw stored value of row 3, column 0; with any
	/// negative index, it returns null without touching the sheet.
	/// </summary>
	object ISpreadsheetEditor.GetValue() { return selectedIndex < 0 ? null : GetCellText(0, selectedIndex); }
}
