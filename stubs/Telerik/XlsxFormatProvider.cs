// Stand-in for Telerik's xlsx format provider (not served here): it hands the reading and writing
// of the workbook file on to ClosedXML, which is served.
using System.IO;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
	public sealed class XlsxFormatProvider
	{
		/// <summary>Reads the values of every worksheet; rows and columns count from 0.</summary>
		public Workbook Import(Stream stream)
		{
			Workbook result = new Workbook();
			result.Worksheets.Clear();
			using (XLWorkbook book = new XLWorkbook(stream))
			{
				foreach (IXLWorksheet source in book.Worksheets)
				{
					Worksheet sheet = result.Worksheets.Add(source.Name);
					foreach (IXLCell cell in source.CellsUsed())
					{
						CellSelection target = sheet.Cells[cell.Address.RowNumber - 1, cell.Address.ColumnNumber - 1];
						if (cell.DataType == XLDataType.Number)
							target.SetValue(cell.GetDouble());
						else
							target.SetValueAsText(cell.GetFormattedString());
					}
				}
			}
			if (result.Worksheets.Count == 0)
				result.Worksheets.Add("Sheet1");
			return result;
		}

		/// <summary>Writes the values and the formatting that the model keeps.</summary>
		public void Export(Workbook workbook, Stream stream)
		{
			using (XLWorkbook book = new XLWorkbook())
			{
				foreach (Worksheet sheet in workbook.Worksheets)
				{
					IXLWorksheet target = book.Worksheets.Add(sheet.Name);
					foreach (var entry in sheet.UsedCells)
					{
						IXLCell cell = target.Cell(entry.Key.Item1 + 1, entry.Key.Item2 + 1);
						Cell source = entry.Value;
						if (source.Value is double)
							cell.Value = (double)source.Value;
						else if (source.Value != null)
							cell.Value = source.Value.ToString();
						if (source.FontSize.HasValue)
							cell.Style.Font.FontSize = source.FontSize.Value;
						cell.Style.Font.Bold = source.IsBold;
						if (source.Format != null)
							cell.Style.NumberFormat.Format = source.Format.FormatString;
						if (source.HorizontalAlignment.HasValue)
							cell.Style.Alignment.Horizontal = source.HorizontalAlignment.Value == RadHorizontalAlignment.Left ? XLAlignmentHorizontalValues.Left
								: source.HorizontalAlignment.Value == RadHorizontalAlignment.Right ? XLAlignmentHorizontalValues.Right
								: source.HorizontalAlignment.Value == RadHorizontalAlignment.Center ? XLAlignmentHorizontalValues.Center : XLAlignmentHorizontalValues.General;
						if (source.VerticalAlignment.HasValue)
							cell.Style.Alignment.Vertical = source.VerticalAlignment.Value == RadVerticalAlignment.Top ? XLAlignmentVerticalValues.Top
								: source.VerticalAlignment.Value == RadVerticalAlignment.Bottom ? XLAlignmentVerticalValues.Bottom : XLAlignmentVerticalValues.Center;
						if (source.Borders != null)
						{
							cell.Style.Border.LeftBorder = BorderOf(source.Borders.Left);
							cell.Style.Border.TopBorder = BorderOf(source.Borders.Top);
							cell.Style.Border.RightBorder = BorderOf(source.Borders.Right);
							cell.Style.Border.BottomBorder = BorderOf(source.Borders.Bottom);
						}
					}
					foreach (CellRange range in sheet.MergedRanges)
						target.Range(range.FromRow + 1, range.FromColumn + 1, range.ToRow + 1, range.ToColumn + 1).Merge();
					foreach (var width in sheet.ColumnWidths)
						target.Column(width.Key + 1).Width = width.Value;
					foreach (var height in sheet.RowHeights)
						target.Row(height.Key + 1).Height = height.Value;
				}
				book.SaveAs(stream);
			}
		}

		static XLBorderStyleValues BorderOf(CellBorder border)
		{
			if (border == null)
				return XLBorderStyleValues.None;
			return border.Style == CellBorderStyle.Thin ? XLBorderStyleValues.Thin
				: border.Style == CellBorderStyle.Medium ? XLBorderStyleValues.Medium : XLBorderStyleValues.None;
		}
	}
}
