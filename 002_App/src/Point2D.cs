/// <summary>
/// Point with an optional grid cell context.
/// </summary>
public sealed class Point2D
{
    /// <summary>
    /// Stays null when a point is built from coordinates only.
    /// </summary>
    private GridCell? context;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="top">The top.</param>
    public Point2D(double left, double top)
    {
        this.Left = left;
        this.Top = top;
    }

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="top">The top.</param>
    /// <param name="value">The value of the cell.</param>
    /// <param name="row">The row of the cell.</param>
    public Point2D(double left, double top, IntValue value, RowIndex row)
    {
        this.Left = left;
        this.Top = top;
        // Wraps the value and row in a new cell for this point.
        this.SetContext(new GridCell(value, row));
    }

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="top">The top.</param>
    /// <param name="context">The cell.</param>
    public Point2D(double left, double top, GridCell context)
    {
        this.Left = left;
        this.Top = top;
        this.SetContext(context);
    }

    /// <summary>
    /// The left.
    /// </summary>
    public double Left { get; set; }

    /// <summary>
    /// The top.
    /// </summary>
    public double Top { get; set; }

    /// <summary>
    /// Gets the cell.
    /// </summary>
    /// <returns>The cell.</returns>
    public GridCell? GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// Sets the cell.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetContext(GridCell? value)
    {
        this.context = value;
    }

    /// <summary>
    /// Describes the point.
    /// </summary>
    /// <returns>The description.</returns>
    public string Describe()
    {
        // Formats left before top, in that order, with the looked-up format.
        return string.Format(CacheDecoder.LookupString(1405973668), this.Left, this.Top);
    }
}
