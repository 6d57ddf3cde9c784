// Stand-in for the Telerik spreadsheet document model (Telerik.Windows.Documents.Spreadsheet, not
// served here). Only what SpreadsheetView calls: a workbook of worksheets whose cells keep a value
// and their formatting, the column widths and row heights, and the named cell styles.
using System.Collections.Generic;

namespace Telerik.Documents.Common.Model
{
	public sealed class ThemableColor
	{
		public ThemableColor(System.Windows.Media.Color color)
		{
			Color = color;
		}

		public System.Windows.Media.Color Color { get; }
	}
}

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
	using Telerik.Documents.Common.Model;
	using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

	public enum RadHorizontalAlignment { General, Left, Center, Right }

	public enum RadVerticalAlignment { Top, Center, Bottom }

	public enum CellBorderStyle { None, Thin, Medium }

	public struct SizeI
	{
		public SizeI(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; }
		public int Height { get; }
	}

	public sealed class CellBorder
	{
		public CellBorder(CellBorderStyle style, ThemableColor color)
		{
			Style = style;
			Color = color;
		}

		public CellBorderStyle Style { get; }
		public ThemableColor Color { get; }
	}

	public sealed class CellBorders
	{
		public CellBorders(CellBorder left, CellBorder top, CellBorder right, CellBorder bottom, CellBorder insideHorizontal, CellBorder insideVertical, CellBorder diagonalUp, CellBorder diagonalDown)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public CellBorder Left { get; }
		public CellBorder Top { get; }
		public CellBorder Right { get; }
		public CellBorder Bottom { get; }
	}

	public sealed class CellValueFormat
	{
		public CellValueFormat(string formatString)
		{
			FormatString = formatString;
		}

		public string FormatString { get; }
	}

	public sealed class ColumnWidth
	{
		public ColumnWidth(double value, bool isCustom)
		{
			Value = value;
		}

		public double Value { get; }
	}

	public sealed class RowHeight
	{
		public RowHeight(double value, bool isCustom)
		{
			Value = value;
		}

		public double Value { get; }
	}

	/// <summary>A rectangle of cells, from the top-left to the bottom-right row and column.</summary>
	public sealed class CellRange
	{
		public CellRange(int fromRow, int fromColumn, int toRow, int toColumn)
		{
			FromRow = fromRow;
			FromColumn = fromColumn;
			ToRow = toRow;
			ToColumn = toColumn;
		}

		public int FromRow { get; }
		public int FromColumn { get; }
		public int ToRow { get; }
		public int ToColumn { get; }
	}

	public sealed class CellStyle
	{
		public double FontSize { get; set; }
		public RadVerticalAlignment VerticalAlignment { get; set; }
	}

	public sealed class CellStyleCollection
	{
		readonly Dictionary<string, CellStyle> styles = new Dictionary<string, CellStyle>();

		/// <summary>The named style, or null when the workbook has none of that name.</summary>
		public CellStyle this[string name]
		{
			get
			{
				CellStyle style;
				return name != null && styles.TryGetValue(name, out style) ? style : null;
			}
		}

		public void Add(string name, CellStyle style)
		{
			styles[name] = style;
		}
	}

	/// <summary>What one cell holds: its value and its formatting.</summary>
	public sealed class Cell
	{
		public object Value;
		public double? FontSize;
		public bool IsBold;
		public RadHorizontalAlignment? HorizontalAlignment;
		public RadVerticalAlignment? VerticalAlignment;
		public CellValueFormat Format;
		public CellBorders Borders;
	}

	/// <summary>The cells of a range of a worksheet; each setter applies to every cell of it.</summary>
	public sealed class CellSelection
	{
		readonly Worksheet sheet;
		readonly CellRange range;

		internal CellSelection(Worksheet sheet, CellRange range)
		{
			this.sheet = sheet;
			this.range = range;
		}

		IEnumerable<Cell> Each()
		{
			for (int row = range.FromRow; row <= range.ToRow; row++)
				for (int column = range.FromColumn; column <= range.ToColumn; column++)
					yield return sheet.GetOrAdd(row, column);
		}

		public void SetValue(string value)
		{
			double number;
			object parsed = double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out number) ? (object)number : value;
			foreach (Cell cell in Each()) cell.Value = parsed;
		}

		public void SetValue(double value)
		{
			foreach (Cell cell in Each()) cell.Value = value;
		}

		public void SetValueAsText(string text)
		{
			foreach (Cell cell in Each()) cell.Value = text;
		}

		/// <summary>The value of the top-left cell.</summary>
		public CellValue GetValue()
		{
			Cell cell = sheet.Find(range.FromRow, range.FromColumn);
			return new CellValue(cell == null ? null : cell.Value);
		}

		public void SetFontSize(double size)
		{
			foreach (Cell cell in Each()) cell.FontSize = size;
		}

		public void SetIsBold(bool bold)
		{
			foreach (Cell cell in Each()) cell.IsBold = bold;
		}

		public void SetHorizontalAlignment(RadHorizontalAlignment alignment)
		{
			foreach (Cell cell in Each()) cell.HorizontalAlignment = alignment;
		}

		public void SetVerticalAlignment(RadVerticalAlignment alignment)
		{
			foreach (Cell cell in Each()) cell.VerticalAlignment = alignment;
		}

		public void SetFormat(CellValueFormat format)
		{
			foreach (Cell cell in Each()) cell.Format = format;
		}

		public void SetBorders(CellBorders borders)
		{
			foreach (Cell cell in Each()) cell.Borders = borders;
		}

		public void Merge()
		{
			sheet.MergedRanges.Add(range);
		}
	}

	public sealed class CellCollection
	{
		readonly Worksheet sheet;

		internal CellCollection(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public CellSelection this[int row, int column]
		{
			get { return new CellSelection(sheet, new CellRange(row, column, row, column)); }
		}

		public CellSelection this[CellRange range]
		{
			get { return new CellSelection(sheet, range); }
		}
	}

	public sealed class ColumnSelection
	{
		readonly Worksheet sheet;
		readonly int column;

		internal ColumnSelection(Worksheet sheet, int column)
		{
			this.sheet = sheet;
			this.column = column;
		}

		public void SetWidth(ColumnWidth width)
		{
			sheet.ColumnWidths[column] = width.Value;
		}
	}

	public sealed class RowSelection
	{
		readonly Worksheet sheet;
		readonly int row;

		internal RowSelection(Worksheet sheet, int row)
		{
			this.sheet = sheet;
			this.row = row;
		}

		public void SetHeight(RowHeight height)
		{
			sheet.RowHeights[row] = height.Value;
		}
	}

	public sealed class ColumnCollection
	{
		readonly Worksheet sheet;

		internal ColumnCollection(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public ColumnSelection this[int column]
		{
			get { return new ColumnSelection(sheet, column); }
		}
	}

	public sealed class RowCollection
	{
		readonly Worksheet sheet;

		internal RowCollection(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public RowSelection this[int row]
		{
			get { return new RowSelection(sheet, row); }
		}
	}

	public sealed class Worksheet
	{
		internal readonly Dictionary<(int, int), Cell> CellMap = new Dictionary<(int, int), Cell>();
		public readonly List<CellRange> MergedRanges = new List<CellRange>();
		public readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
		public readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();

		public Worksheet(string name)
		{
			Name = name;
			Cells = new CellCollection(this);
			Columns = new ColumnCollection(this);
			Rows = new RowCollection(this);
		}

		public string Name { get; }
		public CellCollection Cells { get; }
		public ColumnCollection Columns { get; }
		public RowCollection Rows { get; }

		/// <summary>The cells that hold something, by row and column.</summary>
		public IEnumerable<KeyValuePair<(int, int), Cell>> UsedCells
		{
			get { return CellMap; }
		}

		internal Cell Find(int row, int column)
		{
			Cell cell;
			return CellMap.TryGetValue((row, column), out cell) ? cell : null;
		}

		internal Cell GetOrAdd(int row, int column)
		{
			Cell cell = Find(row, column);
			if (cell == null)
			{
				cell = new Cell();
				CellMap[(row, column)] = cell;
			}
			return cell;
		}
	}

	public sealed class WorksheetCollection : List<Worksheet>
	{
		public Worksheet Add(string name)
		{
			Worksheet sheet = new Worksheet(name);
			Add(sheet);
			return sheet;
		}
	}

	/// <summary>A workbook; a new one holds one empty worksheet, as the control shows it.</summary>
	public sealed class Workbook
	{
		public Workbook()
		{
			Worksheets = new WorksheetCollection();
			Worksheets.Add("Sheet1");
			Styles = new CellStyleCollection();
		}

		public WorksheetCollection Worksheets { get; }
		public CellStyleCollection Styles { get; }
	}
}

namespace Telerik.Windows.Documents.Spreadsheet.PropertySystem
{
	/// <summary>The value of a cell as the selection reads it.</summary>
	public sealed class CellValue
	{
		public CellValue(object value)
		{
			Value = new CellContent(value);
		}

		public CellContent Value { get; }
	}

	/// <summary>A cell's content; its raw value is the value's text.</summary>
	public sealed class CellContent
	{
		private readonly object value;

		public CellContent(object value)
		{
			this.value = value;
		}

		public string RawValue
		{
			get { return value == null ? string.Empty : System.Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture); }
		}
	}
}
