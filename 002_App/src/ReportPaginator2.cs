/// <summary>
/// Paginates a DataGrid for WPF printing. Callers set styles, title and margin through accessors,
/// and the helpers then build the parts of a page: a title block, a header grid with star-sized
/// columns scaled from the grid's visible columns, and a footer with a timestamp and page
/// numbering. CreatePage measures and arranges finished content inside the margins and wraps it as
/// a DocumentPage. ResolvePageSize derives the page size from printer settings and a print ticket.
/// </summary>
public class ReportPaginator2 : global::System.Windows.Documents.DocumentPaginator
{
	/// <summary>
	/// The DataGrid whose visible columns CreateTable copies; while it is null, CreateTable returns
	/// null.
	/// </summary>
	private global::System.Windows.Controls.DataGrid sourceGrid;

	/// <summary>
	/// AddColumnHeader appends to this without a null check, so it must hold a collection before
	/// CreateTable reaches a visible column.
	/// </summary>
	private global::System.Collections.ObjectModel.Collection<global::System.Windows.Controls.ColumnDefinition> columnDefinitions;

	/// <summary>
	/// With addRows set, CreateTable adds rowCount + 1 row definitions; for example, 3 gives 4
	/// rows. Row 0 is where the header text blocks land, since they set no row.
	/// </summary>
	private int rowCount;

	private int pageCount;

	private global::System.Windows.Style titleStyle;

	private global::System.Windows.Style cellStyle;

	private global::System.Windows.Style footerStyle;

	private global::System.Windows.Style headerStyle;

	private global::System.Windows.Style columnHeaderStyle;

	private global::System.Windows.Style borderStyle;

	private global::System.Windows.Style footerRowStyle;

	private string title;

	private global::System.Windows.Thickness margin;

	private global::System.Windows.Size pageSize;

	public override global::System.Windows.Size PageSize
	{
		get
		{
			return pageSize;
		}
		set
		{
			pageSize = value;
		}
	}

	/// <summary>
	/// Reporting the count as always valid tells the printing system to take PageCount as final
	/// rather than wait for background pagination.
	/// </summary>
	public override bool IsPageCountValid => true;

	public override int PageCount => pageCount;

	public override global::System.Windows.Documents.IDocumentPaginatorSource Source => null;

	public global::System.Windows.Style GetTitleStyle()
	{
		return titleStyle;
	}

	public void SetTitleStyle(global::System.Windows.Style style)
	{
		titleStyle = style;
	}

	public global::System.Windows.Style GetCellStyle()
	{
		return cellStyle;
	}

	public void SetCellStyle(global::System.Windows.Style style)
	{
		cellStyle = style;
	}

	public global::System.Windows.Style GetFooterStyle()
	{
		return footerStyle;
	}

	public void SetFooterStyle(global::System.Windows.Style style)
	{
		footerStyle = style;
	}

	public global::System.Windows.Style GetHeaderStyle()
	{
		return headerStyle;
	}

	public void SetHeaderStyle(global::System.Windows.Style style)
	{
		headerStyle = style;
	}

	public global::System.Windows.Style GetColumnHeaderStyle()
	{
		return columnHeaderStyle;
	}

	public void SetColumnHeaderStyle(global::System.Windows.Style style)
	{
		columnHeaderStyle = style;
	}

	public global::System.Windows.Style GetBorderStyle()
	{
		return borderStyle;
	}

	public void SetBorderStyle(global::System.Windows.Style style)
	{
		borderStyle = style;
	}

	public global::System.Windows.Style GetFooterRowStyle()
	{
		return footerRowStyle;
	}

	public void SetFooterRowStyle(global::System.Windows.Style style)
	{
		footerRowStyle = style;
	}

	public string GetTitle()
	{
		return title;
	}

	public void SetTitle(string text)
	{
		title = text;
	}

	public global::System.Windows.Thickness GetMargin()
	{
		return margin;
	}

	public void SetMargin(global::System.Windows.Thickness value)
	{
		margin = value;
	}

	/// <summary>
	/// Divides by 0.254; for example, 2.54 becomes 10.
	/// </summary>
	protected static double ConvertUnits(double value)
	{
		return value / 0.254;
	}

	public override global::System.Windows.Documents.DocumentPage GetPage(int pageNumber)
	{
		// Logs and returns null for every page number; pages come from CreatePage instead.
		global::Logger.Log(global::CacheDecoder.LookupString(1405750147));
		return null;
	}

	/// <summary>
	/// layout and its FontSettings must be non-null, since the label copies its font family and
	/// size from them.
	/// </summary>
	public global::System.Windows.FrameworkElement CreateHeaderLabel(global::TableLayout layout, string text)
	{
		return new global::System.Windows.Controls.Label
		{
			Content = text,
			FontFamily = layout.FontSettings.GetFontFamily(),
			FontSize = layout.FontSettings.GetFontSize()
		};
	}

	/// <summary>
	/// Null content gives a null page. Content is measured and arranged in the page minus its
	/// margins. For example, an 816 x 1056 page with 48 on every side is measured at 720 x 960 and
	/// placed at (48, 48).
	/// </summary>
	protected global::System.Windows.Documents.DocumentPage CreatePage(global::System.Windows.FrameworkElement content, int pageNumber)
	{
		if (content == null)
		{
			return null;
		}
		double width = PageSize.Width - (GetMargin().Left + GetMargin().Right);
		double height = PageSize.Height - (GetMargin().Top + GetMargin().Bottom);
		content.Measure(new global::System.Windows.Size(width, height));
		global::System.Windows.Thickness pageMargin = GetMargin();
		double left = pageMargin.Left;
		pageMargin = GetMargin();
		content.Arrange(new global::System.Windows.Rect(left, pageMargin.Top, width, height));
		global::System.Windows.Size size = new global::System.Windows.Size(PageSize.Width, PageSize.Height);
		// The bleed box and the content box both cover the whole page from the origin.
		global::System.Windows.Rect rect = new global::System.Windows.Rect(0.0, 0.0, PageSize.Width, PageSize.Height);
		return new global::System.Windows.Documents.DocumentPage(content, size, rect, rect);
	}

	/// <summary>
	/// The title is centred and cut with an ellipsis when too long; the Border around it gets no
	/// style of its own.
	/// </summary>
	protected object CreateTitleBlock()
	{
		return new global::System.Windows.Controls.Border
		{
			Child = new global::System.Windows.Controls.TextBlock
			{
				Style = GetTitleStyle(),
				TextTrimming = global::System.Windows.TextTrimming.CharacterEllipsis,
				Text = GetTitle(),
				HorizontalAlignment = global::System.Windows.HorizontalAlignment.Center
			}
		};
	}

	/// <summary>
	/// A grid with a 10-unit top margin: the current date and time, formatted from a looked-up
	/// pattern, sits in column 0. The page text, built from pageNumber and PageCount, is set
	/// right-aligned in column 1.
	/// </summary>
	protected object CreateFooter(int pageNumber)
	{
		global::System.Windows.Controls.Grid grid = new global::System.Windows.Controls.Grid();
		grid.Margin = new global::System.Windows.Thickness(0.0, 10.0, 0.0, 0.0);
		new global::System.Windows.Controls.ColumnDefinition().Width = new global::System.Windows.GridLength(0.5, global::System.Windows.GridUnitType.Star);
		grid.Children.Add(new global::System.Windows.Controls.TextBlock
		{
			Style = GetFooterStyle(),
			Text = global::System.DateTime.Now.ToString(global::CacheDecoder.LookupString(1405750216))
		});
		global::System.Windows.Controls.TextBlock pageText = new global::System.Windows.Controls.TextBlock
		{
			Style = GetFooterStyle(),
			Text = global::CacheDecoder.LookupString(1405750231) + pageNumber + global::CacheDecoder.LookupString(1405750059) + PageCount
		};
		pageText.SetValue(global::System.Windows.Controls.Grid.ColumnProperty, 1);
		pageText.HorizontalAlignment = global::System.Windows.HorizontalAlignment.Right;
		grid.Children.Add(pageText);
		return grid;
	}

	/// <summary>
	/// Starts from the printer's default paper size and switches to the ticket's media size only
	/// when both its width and height are known. A landscape ticket then swaps the two, so 816 x
	/// 1056 becomes 1056 x 816.
	/// </summary>
	protected global::System.Windows.Size ResolvePageSize(global::System.Drawing.Printing.PrinterSettings printerSettings, global::System.Printing.PrintTicket ticket)
	{
		global::System.Windows.Size size = new global::System.Windows.Size(printerSettings.DefaultPageSettings.PaperSize.Width, printerSettings.DefaultPageSettings.PaperSize.Height);
		if (ticket.PageMediaSize != null && ticket.PageMediaSize.Width.HasValue && ticket.PageMediaSize.Height.HasValue)
		{
			size = new global::System.Windows.Size(ticket.PageMediaSize.Width.Value, ticket.PageMediaSize.Height.Value);
		}
		// An unset orientation reads as the default value but fails HasValue, so it leaves the
		// size unchanged.
		if (ticket.PageOrientation.GetValueOrDefault() == global::System.Printing.PageOrientation.Landscape && ticket.PageOrientation.HasValue)
		{
			size = new global::System.Windows.Size(size.Height, size.Width);
		}
		return size;
	}

	private global::System.Windows.FrameworkElement CreateEmptyLabel()
	{
		return new global::System.Windows.Controls.Label
		{
			Content = global::CacheDecoder.LookupString(1405750078)
		};
	}

	/// <summary>
	/// Each visible column adds one star column and a header text block, numbered 0, 1, 2 in order;
	/// hidden columns add nothing and leave no gap.
	/// </summary>
	protected object CreateTable(bool addRows)
	{
		if (sourceGrid == null)
		{
			return null;
		}
		global::System.Windows.Controls.Grid grid = new global::System.Windows.Controls.Grid();
		grid.Style = GetFooterRowStyle();
		int columnCount = 0;
		if (sourceGrid.Columns != null)
		{
			// Sums Width.Value over visible columns only, counting hidden ones as 0.
			double totalWidth = global::System.Linq.Enumerable.Sum<global::System.Windows.Controls.DataGridColumn>(sourceGrid.Columns, (global::System.Windows.Controls.DataGridColumn col) => (col.Visibility == global::System.Windows.Visibility.Visible) ? col.Width.Value : 0.0);
			global::System.Windows.Controls.DataGrid dataGrid = sourceGrid;
			foreach (global::System.Windows.Controls.DataGridColumn column in dataGrid.Columns)
			{
				if (column.Visibility == global::System.Windows.Visibility.Visible)
				{
					AddColumnHeader(grid, totalWidth, columnCount, column);
					columnCount++;
				}
			}
		}
		// The optional border spans every header column.
		if (GetBorderStyle() != null)
		{
			global::System.Windows.Controls.Border border = new global::System.Windows.Controls.Border
			{
				Style = GetBorderStyle()
			};
			border.SetValue(global::System.Windows.Controls.Grid.ColumnSpanProperty, columnCount);
			// A ZIndex of -1 draws the border behind the header text blocks that were added before
			// it.
			border.SetValue(global::System.Windows.Controls.Panel.ZIndexProperty, -1);
			grid.Children.Add(border);
		}
		if (addRows)
		{
			for (int i = 0; i <= rowCount; i++)
			{
				grid.RowDefinitions.Add(new global::System.Windows.Controls.RowDefinition());
			}
		}
		return grid;
	}

	/// <summary>
	/// Measures against the whole page size, not the size inside the margins, and returns the
	/// desired size; a null element throws ArgumentNullException.
	/// </summary>
	protected global::System.Windows.Size MeasureSize(global::System.Windows.FrameworkElement element)
	{
		if (element == null)
		{
			throw new global::System.ArgumentNullException(global::CacheDecoder.LookupString(1405750030));
		}
		element.Measure(PageSize);
		return element.DesiredSize;
	}

	/// <summary>
	/// Same measurement as MeasureSize, but returns only the desired height.
	/// </summary>
	protected double MeasureHeight(global::System.Windows.FrameworkElement element)
	{
		if (element == null)
		{
			throw new global::System.ArgumentNullException(global::CacheDecoder.LookupString(1405750017));
		}
		element.Measure(PageSize);
		return element.DesiredSize.Height;
	}

	/// <summary>
	/// The star weight is the column's width over the printable width. For example, widths 100 and
	/// 200 on a 720-wide area give 0.139* and 0.278*, so the 1:2 ratio is kept while the grid
	/// shares out the space. The new definition goes both into the grid and into columnDefinitions.
	/// </summary>
	private void AddColumnHeader(global::System.Windows.Controls.Grid grid, double totalWidth, int columnIndex, global::System.Windows.Controls.DataGridColumn column)
	{
		double value = column.Width.Value;
		double width = PageSize.Width;
		double widthRatio = value / (width - (GetMargin().Left + GetMargin().Right));
		global::System.Windows.Controls.ColumnDefinition columnDefinition = new global::System.Windows.Controls.ColumnDefinition();
		columnDefinition.Width = new global::System.Windows.GridLength(widthRatio, global::System.Windows.GridUnitType.Star);
		grid.ColumnDefinitions.Add(columnDefinition);
		global::System.Windows.Controls.TextBlock textBlock = new global::System.Windows.Controls.TextBlock();
		textBlock.Style = GetColumnHeaderStyle();
		textBlock.TextTrimming = global::System.Windows.TextTrimming.CharacterEllipsis;
		textBlock.Text = column.Header.ToString();
		textBlock.SetValue(global::System.Windows.Controls.Grid.ColumnProperty, columnIndex);
		grid.Children.Add(textBlock);
		columnDefinitions.Add(columnDefinition);
	}

	/// <summary>
	/// Places one trimmed, styled text block at the given column and row; its DataContext is the
	/// text itself.
	/// </summary>
	private void AddCell(global::System.Windows.Controls.Grid grid, string text, int columnIndex, int rowIndex)
	{
		global::System.Windows.Controls.TextBlock textBlock = new global::System.Windows.Controls.TextBlock
		{
			Text = text
		};
		textBlock.Style = GetCellStyle();
		textBlock.TextTrimming = global::System.Windows.TextTrimming.CharacterEllipsis;
		textBlock.DataContext = text;
		textBlock.SetValue(global::System.Windows.Controls.Grid.ColumnProperty, columnIndex);
		textBlock.SetValue(global::System.Windows.Controls.Grid.RowProperty, rowIndex);
		grid.Children.Add(textBlock);
	}

	/// <summary>
	/// A null grid is ignored; otherwise one row of the given height is appended.
	/// </summary>
	private void AddRow(global::System.Windows.Controls.Grid grid, global::System.Windows.GridLength height)
	{
		if (grid == null)
		{
			return;
		}
		global::System.Windows.Controls.RowDefinition item = new global::System.Windows.Controls.RowDefinition
		{
			Height = height
		};
		grid.RowDefinitions.Add(item);
	}
}
