/// <summary>
/// Stores ten layout values: four margins, header and footer heights, a gutter width, column and
/// row counts, and a landscape flag. Each value is a private field with a plain getter and setter.
/// No setter checks its input, so negative margins or zero counts are kept as given. Nothing in the
/// class relates one value to another, and every field keeps its type default (0, 0.0 or false)
/// until set.
/// </summary>
public sealed class PageMetrics
{
	private double marginLeft;

	private double marginTop;

	private int columnCount;

	private int rowCount;

	private bool isLandscape;

	private double marginRight;

	private double marginBottom;

	private double headerHeight;

	private double footerHeight;

	private double gutterWidth;

	public double GetMarginLeft()
	{
		return marginLeft;
	}

	public void SetMarginLeft(double l)
	{
		marginLeft = l;
	}

	public double GetMarginTop()
	{
		return marginTop;
	}

	public void SetMarginTop(double l)
	{
		marginTop = l;
	}

	public int GetColumnCount()
	{
		return columnCount;
	}

	public void SetColumnCount(int l)
	{
		columnCount = l;
	}

	public int GetRowCount()
	{
		return rowCount;
	}

	public void SetRowCount(int l)
	{
		rowCount = l;
	}

	public bool GetIsLandscape()
	{
		return isLandscape;
	}

	public void SetIsLandscape(bool l)
	{
		isLandscape = l;
	}

	public double GetMarginRight()
	{
		return marginRight;
	}

	public void SetMarginRight(double l)
	{
		marginRight = l;
	}

	public double GetMarginBottom()
	{
		return marginBottom;
	}

	public void SetMarginBottom(double l)
	{
		marginBottom = l;
	}

	public double GetHeaderHeight()
	{
		return headerHeight;
	}

	public void SetHeaderHeight(double l)
	{
		headerHeight = l;
	}

	public double GetFooterHeight()
	{
		return footerHeight;
	}

	public void SetFooterHeight(double l)
	{
		footerHeight = l;
	}

	public double GetGutterWidth()
	{
		return gutterWidth;
	}

	public void SetGutterWidth(double l)
	{
		gutterWidth = l;
	}
}
