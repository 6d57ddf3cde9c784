/*
 * Writes survey values into the first worksheet of an existing Excel workbook through ClosedXML.
 * The constructor opens the file and derives four number formats once, from the display
 * precisions. Each typed write sets the cell's format and stores the value only when the value is
 * present or valid. Changes stay in memory until Flush saves the workbook, and Dispose releases
 * it.
 */
using ClosedXML.Excel;
using Zalsatra.Core.BaseTypes;
using System;

public sealed class ExcelSheetWriter : IDataWriter, IDisposable
{
    private XLWorkbook workbook;
    private IXLWorksheet worksheet;
    /// <summary>
    /// These formats are fixed at construction, so later changes to the display precision don't
    /// reach this writer.
    /// </summary>
    private readonly string coordinateFormat;
    private readonly string heightFormat;
    private readonly string angleFormat;
    private readonly string distanceFormat;
    private readonly ValueFormatter formatter = GeometryFactory.GetFormatter();

    public ExcelSheetWriter(string excelPath)
    {
        this.workbook = new XLWorkbook(excelPath);
        // ClosedXML numbers worksheets from 1, so this is the first sheet.
        this.worksheet = this.workbook.Worksheet(1);
        coordinateFormat = GetGridFormat(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.X));
        heightFormat = GetGridFormat(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.Z));
        angleFormat = GetGridFormat(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.HzAngle));
        distanceFormat = GetGridFormat(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.Distance));
    }

    public void Dispose()
    {
        if (this.workbook != null)
        {
            this.workbook.Dispose();
            this.workbook = null;
        }
    }

    /// <summary>
    /// Builds an Excel number format with n decimal places: n = 3 gives "0.000".
    /// </summary>
    private static string GetGridFormat(int n)
    {
        return "0." + new string('0', n);
    }

    public CellRange2 GetRange()
    {
        // Bounds of the used cells, from the first column and row to the last.
        var used = worksheet.RangeUsed();
        return new CellRange2(
            (IntValue)used.FirstColumn().ColumnNumber(),
            (RowIndex)used.FirstRow().RowNumber(),
            (IntValue)used.LastColumn().ColumnNumber(),
            (RowIndex)used.LastRow().RowNumber());
    }

    public void WriteIndex(RowIndex beforeRow, int rowsCount)
    {
        // Inserts rowsCount empty rows above beforeRow, pushing that row and the rows below it
        // down.
        worksheet.Row((int)beforeRow).InsertRowsAbove(rowsCount);
    }

    public void ClearRow(RowIndex beforeRow)
    {
        // Deleting the row moves every row below it up by one.
        worksheet.Row((int)beforeRow).Delete();
    }

    public void Flush()
    {
        this.workbook.Save();
    }

    public string FormatValue(RowIndex row, IntValue col)
    {
        return worksheet.Cell((int)row, (int)col).Value.ToString();
    }

    public void WriteText(RowIndex row, IntValue col, string val)
    {
        worksheet.Cell((int)row, (int)col).Value = val;
    }

    public void WriteCoordinate(RowIndex row, IntValue col, GCoordinate val)
    {
        // Height coordinates use the height precision; X and Y use the coordinate precision.
        if (val.CoordinateKind() == GCoordinate.CoordinateType.TypeZ)
        {
            worksheet.Cell((int)row, (int)col).Style.NumberFormat.Format = heightFormat;
        }
        else
        {
            worksheet.Cell((int)row, (int)col).Style.NumberFormat.Format = coordinateFormat;
        }

        // The format is applied even when there is no value, so a value entered later shows the
        // same number of decimals.
        if (val.HasValue())
        {
            worksheet.Cell((int)row, (int)col).Value = val.RequireValue();
        }
    }

    public void WriteHeight(RowIndex row, IntValue col, GHeight val)
    {
        worksheet.Cell((int)row, (int)col).Style.NumberFormat.Format = heightFormat;
        // As with coordinates, the format is set first and the value is written only when it is
        // ready.
        if (val.IsReady())
        {
            worksheet.Cell((int)row, (int)col).Value = val.GetValue();
        }
    }

    public void WriteAngle(RowIndex row, IntValue col, GAngle val)
    {
        worksheet.Cell((int)row, (int)col).Style.NumberFormat.Format = angleFormat;
        if (val.IsValid())
        {
            // The angle is converted to the display angle unit before it is stored, so the cell
            // holds the number in that unit.
            worksheet.Cell((int)row, (int)col).Value = val.ToUnit(formatter.GetDisplaySettings().AngleFormat);
        }
    }

    public void WriteDistance(RowIndex row, IntValue col, GDistance val)
    {
        worksheet.Cell((int)row, (int)col).Style.NumberFormat.Format = distanceFormat;
        if (val.IsReady())
        {
            worksheet.Cell((int)row, (int)col).Value = val.GetValue();
        }
    }

    public void WriteNumber(RowIndex row, IntValue col, double val)
    {
        worksheet.Cell((int)row, (int)col).Value = val;
    }

    /// <summary>
    /// Each flag is applied on its own. With a valid row and column it styles one cell, with only a
    /// valid column the whole column, with only a valid row the whole row, and with neither
    /// nothing.
    /// </summary>
    public void WriteValue(RowIndex row, IntValue col, FontStyle styles)
    {
        if ((styles & FontStyle.Bold) != 0)
        {
            if (col.IsValid() && row.IsValid())
                worksheet.Cell((int)row, (int)col).Style.Font.Bold = true;
            else if (col.IsValid())
                worksheet.Column((int)col).Style.Font.Bold = true;
            else if (row.IsValid())
                worksheet.Row((int)row).Style.Font.Bold = true;
        }
        if ((styles & FontStyle.Italics) != 0)
        {
            if (col.IsValid() && row.IsValid())
                worksheet.Cell((int)row, (int)col).Style.Font.Italic = true;
            else if (col.IsValid())
                worksheet.Column((int)col).Style.Font.Italic = true;
            else if (row.IsValid())
                worksheet.Row((int)row).Style.Font.Italic = true;
        }
        if ((styles & FontStyle.Red) != 0)
        {
            XLColor color = XLColor.NoColor;
            if ((styles & FontStyle.Red) != 0) color = XLColor.Red;

            if (col.IsValid() && row.IsValid())
                worksheet.Cell((int)row, (int)col).Style.Font.FontColor = color;
            else if (col.IsValid())
                worksheet.Column((int)col).Style.Font.FontColor = color;
            else if (row.IsValid())
                worksheet.Row((int)row).Style.Font.FontColor = color;
        }
    }

    public void MoveItem(CellRange2 first, CellRange2 second)
    {
        Logger.LogObject(this);
    }
}
