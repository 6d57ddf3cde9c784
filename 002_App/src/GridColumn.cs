using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Describes one column of a point list: what it shows (its ColumnKind, or an index for Indexed
/// columns), its header and width, its display flags and its sort order. The list view builds its
/// grid view columns and cell bindings from it.
/// </summary>
public class GridColumn
{
    /// <summary>
    /// Display flags of a column: alignment, font, fill and the kind of value shown.
    /// </summary>
    [Flags]
    public enum BindingMode
    {
        None = 0,
        Default = None,
        AlignLeft = 1,
        AlignRight = 2,
        AlignCenter = 4,
        FontWeightBold = 8,
        Emphasized = FontWeightBold,
        FontBrushRed = 16,
        Fill = 32,
        Numeric = 64,
        Text = 128,
        Key = 256,
        DateTime = 512,
        Measure = 1024,
        PointNumber = 2048,
        Remark = 4096,
        ASC = 8192,
        xwt = 16384
    }

    /// <summary>
    /// Value format of a column made from its kind alone.
    /// </summary>
    public enum ColumnFormat
    {
        Text,
        Coordinate,
        Measure,
        Status
    }

    /// <summary>
    /// Value type of an indexed column.
    /// </summary>
    public enum ValueKind
    {
        String,
        Integer
    }

    private readonly ColumnKind kind;
    private string header;
    private int width;
    private BindingMode flags;
    private ColumnDataType sortOrder;

    public GridColumn(ColumnKind kind)
        : this(kind, null, -1, BindingMode.Default)
    {
    }

    /// <summary>
    /// Width -1 lets the column size itself; width 0 hides it.
    /// </summary>
    public GridColumn(ColumnKind kind, string header, int width, BindingMode flags)
    {
        this.kind = kind;
        this.header = header;
        this.width = width;
        this.flags = flags;
    }

    public GridColumn(ColumnKind kind, BindingMode flags)
        : this(kind, null, -1, flags)
    {
    }

    public GridColumn(ColumnKind kind, ColumnFormat format)
        : this(kind, null, -1, format == ColumnFormat.Text ? BindingMode.Text : format == ColumnFormat.Measure ? BindingMode.Measure : format == ColumnFormat.Coordinate ? BindingMode.Numeric | BindingMode.AlignRight : BindingMode.Default)
    {
    }

    public GridColumn(ColumnKind kind, string header, int width, ValueKind valueKind)
        : this(kind, header, width, valueKind == ValueKind.Integer ? BindingMode.Numeric | BindingMode.AlignRight : BindingMode.Text)
    {
    }

    public ColumnKind GetKind()
    {
        return kind;
    }

    public string GetHeader()
    {
        return header;
    }

    public void SetHeader(string value)
    {
        header = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public bool IsHidden()
    {
        return width == 0;
    }

    /// <summary>
    /// Hiding sets width 0; showing again gives the column back its own size (width -1).
    /// </summary>
    public void SetHidden(bool hidden)
    {
        width = hidden ? 0 : -1;
    }

    public BindingMode GetFlags()
    {
        return flags;
    }

    public void SetMode(BindingMode value)
    {
        flags = value;
    }

    public ColumnDataType GetSortOrder()
    {
        return sortOrder;
    }

    public void SetSortOrder(ColumnDataType value)
    {
        sortOrder = value;
    }

    public ColumnDataType GetSortState()
    {
        return GetSortOrder();
    }

    /// <summary>
    /// Text for text and key columns, Numeric for numeric ones, None for the rest (checkboxes,
    /// buttons and columns formatted by their kind).
    /// </summary>
    public ColumnDataType GetDataType()
    {
        if ((flags & (BindingMode.Text | BindingMode.Key | BindingMode.Remark)) != 0)
        {
            return ColumnDataType.Text;
        }
        if ((flags & (BindingMode.Numeric | BindingMode.Measure | BindingMode.PointNumber)) != 0)
        {
            return ColumnDataType.Numeric;
        }
        return ColumnDataType.None;
    }

    /// <summary>
    /// Path of the row property that shows or hides a checkbox of this column.
    /// </summary>
    public string GetVisibilityPath()
    {
        return nameof(NodeViewModel.PointsVisibility);
    }

    /// <summary>
    /// Binds a cell to the value that its row reads for this column's kind.
    /// </summary>
    public Binding GetBinding()
    {
        return new Binding { Converter = new CellReader(), ConverterParameter = kind };
    }

    /// <summary>
    /// Binds a cell of an Indexed column to the row's value at the given index.
    /// </summary>
    public Binding GetIndexedBinding(int index)
    {
        return new Binding { Converter = new CellReader(), ConverterParameter = index };
    }

    /// <summary>
    /// Reads a row's value through NodeViewModel.ReadValue, by kind or by index.
    /// </summary>
    private sealed class CellReader : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            NodeViewModel row = value as NodeViewModel;
            if (row == null)
            {
                return null;
            }
            object cell = parameter is int index ? row.ReadValue(index) : row.ReadValue((ColumnKind)parameter);
            if (targetType == typeof(string))
            {
                return cell?.ToString() ?? string.Empty;
            }
            return cell;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
