/*
 * Fills a spreadsheet report by editing a copy of a template workbook through the Open XML SDK.
 * OpenTemplate must run first: it copies the template to a working path, opens that copy for
 * editing and points _sheetData at the first worksheet's data. Cells are addressed by a 1-based
 * column number and a row index. AppendCells creates a row's cells, SelectCell picks one into
 * _currentCell, and SetCellValue writes to it. AddSheet moves _sheetData to a new worksheet, so
 * later calls write there. CloseWorkbook removes one named sheet and disposes the document, and
 * most formatting members do nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

public sealed class ExcelReportWriter : IDocumentSink
{
    private SpreadsheetDocument _document;
    private SheetData _sheetData;
    private Cell _currentCell;

    public ExcelReportWriter()
    {
    }

    public override void OpenTemplate()
    {
        File.Copy(CacheDecoder.LookupString(1405974691), CacheDecoder.LookupString(1405974659), true);
        _document = SpreadsheetDocument.Open(CacheDecoder.LookupString(1405974659), true);
        var worksheetPart = _document.WorkbookPart.WorksheetParts.First();
        _sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();
    }

    public override void CloseWorkbook()
    {
        try
        {
            // First throws when no sheet has this name, and the empty catch swallows that, so the
            // document is still disposed below.
            var sheet = _document.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Where(cur => cur.Name == CacheDecoder.LookupString(1405974703)).First();
            if (sheet != null)
            {
                sheet.Remove();
            }
        }
        catch
        {
        }
        // The document was opened for editing, so disposing it saves pending changes to the
        // working copy.
        _document.Dispose();
    }

    public override void SetFlag(bool a1)
    {

    }

    public override void SetIndex(int a1)
    {

    }

    public override void SelectCell(int a0, int a1)
    {
        // a0 is the column number and a1 the row; the cell must already exist, normally from
        // AppendCells.
        _currentCell = GetCell(a0, a1);
    }

    public override void AddSheet(string a0)
    {
        // Replacing _sheetData means every later row and cell call targets this new sheet, not the
        // template's first sheet.
        WorksheetPart newWorksheetPart = _document.WorkbookPart.AddNewPart<WorksheetPart>();
        _sheetData = new SheetData();
        newWorksheetPart.Worksheet = new Worksheet(_sheetData);
        // get the sheets in the workbook

        Sheets sheets = _document.WorkbookPart.Workbook.GetFirstChild<Sheets>();

        string relationshipId = _document.WorkbookPart.GetIdOfPart(newWorksheetPart);

        // get a unique ID for the new worksheet.
        uint sheetId = 1;
        // The new SheetId is one above the highest existing id, so existing sheets with ids 1 and
        // 3 give 4.
        if (sheets.Elements<Sheet>().Count() > 0)
        {
            sheetId =
                sheets.Elements<Sheet>().Select(s => s.SheetId.Value).Max() +1;
        }

        // create the new worksheet and add it to the workbook.
        Sheet sheet = new Sheet()
        {
            Id = relationshipId,
            SheetId = sheetId,
            Name = a0
        };
        sheets.Append(sheet);
        _document.WorkbookPart.Workbook.Save();
    }

    public override void SetMargins(double a2, double a3, double a4, double a5)
    {
        
    }

    public override void SetScale(double a0)
    {

    }

    /// <summary>
    /// Converts a 1-based column number to letters, so 28 gives modulo 1 and "B", then dividend 1
    /// gives "A", producing "AB"; zero or negative input returns an empty string.
    /// </summary>
    public static string ColumnName(int xa)
    {
        var dividend = xa;
        var columnName = string.Empty;
        while (dividend > 0)
        {
            var modulo = (dividend - 1) % 26;
            columnName = Convert.ToChar('A' + modulo).ToString() + columnName;
            dividend = (dividend - modulo) / 26;
        }
        return columnName;
    }

    private Cell GetCell(int xa, int ya)
    {
        string column = ExcelReportWriter.ColumnName(xa);
        int row = ya;
        // The reference match ignores case, and First throws if the row lacks a cell with that
        // reference.
        return GetRow(row).Elements<Cell>().Where(c => string.Compare(c.CellReference, column + row, true) == 0).First();
    }

    public override void AppendCells(int a0, int a1)
    {
        Row row = GetRow(a0);
        // Cells are appended after any cells the row already has, and existing references are not
        // checked.
        for (int i = 1; i <= a1; i++)
        {
            string column = ExcelReportWriter.ColumnName(i);
            Cell col = new Cell() { CellReference = column + a0 };
            row.Append(col);
        }
    }

    private Row GetRow(int a0)
    {
        int r = a0;
        try
        {
            // First throws when no row has this index, which sends control to the catch that
            // creates the row.
            return _sheetData.Elements<Row>().Where(x => x.RowIndex == r).First();
        }
        catch
        {
            Row row = new Row() { RowIndex = (uint)r };
            // New rows go at the end of the sheet data, so rows keep the order in which they are
            // first requested.
            _sheetData.Append(row);
            return row;
        }
    }

    public override void SetCellValue(string a0)
    {
        _currentCell.DataType = new EnumValue<CellValues>(CellValues.String);
        var xf = new CellFormats
        {
            Count = 1
        };
        var i = a0.IndexOf('\\');
        // With a backslash, only the text after the first one is stored, and the cell gets a new
        // wrap-text format; "X\\Total" stores "Total".
        if (i >= 0)
        {
            var font = a0.Substring(0, i);
            var format = a0.Substring(i + 1);
            var cellFormat = new CellFormat
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0,
                ApplyAlignment = true
            };
            var alignment = new Alignment
            {
                WrapText = true
            };
            cellFormat.Append(alignment);
            // This needs the template to already contain a stylesheet with a CellFormats list.
            var cellFormats = _document.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
            cellFormats.Append(cellFormat);
            cellFormats.Count = (uint)cellFormats.Elements<CellFormat>().Count();
            // The format just appended is last, so its index is the new count minus one; each such
            // call adds another format.
            _currentCell.StyleIndex = cellFormats.Count.Value - 1;

            _currentCell.CellValue = new CellValue(format);
        }
        else
        {
            _currentCell.CellValue = new CellValue(a0);
        }
    }

    public override void SetColumnWidth(int a0, double a1)
    {

    }

    public override void SetRowHeight(int a0, double a1)
    {

    }

    public override void SetReportValue(AlignmentFlags a0)
    {

    }

    public int GetBorderWidth(CellBorderStyle2 a0)
    {
        // Thick borders give 10, and every other style gives 0.
        if (a0 == CellBorderStyle2.SS_BORDERSTYLE_THICK) return 10;
        return 0;
    }

    public void ApplyBorder(Microsoft.Office.Interop.Excel.Range a0, Microsoft.Office.Interop.Excel.XlBordersIndex a1, short a2)
    {

    }

    public override void SetBorder(int a0, int a1, CellStyle2 a2)
    {
        var borders = new Borders
        {
            Count = 1
        };
        var border = new Border();
        var leftBorder = new LeftBorder();
        var rightBorder = new RightBorder();
        var topBorder = new TopBorder();
        var bottomBorder = new BottomBorder();

        border.Append(leftBorder);
        border.Append(rightBorder);
        border.Append(topBorder);
        border.Append(bottomBorder);
        borders.Append(border);
    }

    public override void SetFontSize(int a0)
    {

    }

    public override void SetTextColor(int a0)
    {

    }

    public override void SetPadding(int a0, int a1, int a2, int a3)
    {

    }

    public override void BindDataRow(CellStyleInfo a0, CellColorScheme a1)
    {

    }
}
