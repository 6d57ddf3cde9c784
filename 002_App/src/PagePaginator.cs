/*
 * Turns tallied point statistics into a labelled summary table, keeps ordered lists of point
 * records, and prints a data source's rows as pages of a table. ChartLabelBuilder holds counts and
 * squared sums that callers set; WriteLabels derives spreads from them and hands the finished
 * table to a PointRecorder. PointCollection keeps a list of point records that it recreates on
 * demand and can sort by a primary and an optional secondary key. PagePaginator computes its page
 * count once, in its constructor, and then builds each page on request. For each page it walks a
 * cursor to that page's first row and draws frame, row labels, rows and guides onto a fresh Canvas
 * through callbacks it installs on the shared TableLayout.
 */
using System;

/// <summary>
/// Plain holder of tallies filled in through its setters; only WriteLabels reads them together, and
/// it also writes sigmaX, sigmaY and meanLength back into the fields.
/// </summary>
public sealed class ChartLabelBuilder
{
    /// <summary>
    /// Number of points; divisor for the spreads and the percentages in WriteLabels.
    /// </summary>
    private int totalCount;

    private int warningCount;

    private int columnCount;

    private int rowCount;

    /// <summary>
    /// Sums of squared values; WriteLabels divides each by totalCount and scale and takes the
    /// square root.
    /// </summary>
    private double sumSquareX;

    private double sumSquareY;

    private double meanX;

    /// <summary>
    /// Overwritten by each WriteLabels call, so values set here beforehand do not survive it.
    /// </summary>
    private double sigmaX;

    private double sigmaY;

    private double meanLength;

    private double baseX;

    /// <summary>
    /// Tallies shown as counts with their share of totalCount; they are not checked to add up to
    /// totalCount.
    /// </summary>
    private int highCount;

    private int mediumCount;

    private int lowCount;

    private int selectedCount;

    private int skippedCount;

    /// <summary>
    /// Every field starts at zero, so the setters must be called before WriteLabels for the table
    /// to show anything useful.
    /// </summary>
    public ChartLabelBuilder()
    {
    }

    public int GetTotalCount()
    {
        return totalCount;
    }

    public void SetTotalCount(int value)
    {
        totalCount = value;
    }

    public int GetWarningCount()
    {
        return warningCount;
    }

    public void SetWarningCount(int value)
    {
        warningCount = value;
    }

    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int value)
    {
        rowCount = value;
    }

    public double GetSumSquareX()
    {
        return sumSquareX;
    }

    public void SetSumSquareX(double value)
    {
        sumSquareX = value;
    }

    public double GetSumSquareY()
    {
        return sumSquareY;
    }

    public void SetSumSquareY(double value)
    {
        sumSquareY = value;
    }

    public double GetMeanX()
    {
        return meanX;
    }

    public void SetMeanX(double value)
    {
        meanX = value;
    }

    public double GetSigmaX()
    {
        return sigmaX;
    }

    public void SetSigmaX(double value)
    {
        sigmaX = value;
    }

    public double GetSigmaY()
    {
        return sigmaY;
    }

    public void SetSigmaY(double value)
    {
        sigmaY = value;
    }

    public double GetMeanLength()
    {
        return meanLength;
    }

    public void SetMeanLength(double value)
    {
        meanLength = value;
    }

    public double GetBaseX()
    {
        return baseX;
    }

    public void SetBaseX(double value)
    {
        baseX = value;
    }

    public int GetHighCount()
    {
        return highCount;
    }

    public void SetHighCount(int value)
    {
        highCount = value;
    }

    public int GetMediumCount()
    {
        return mediumCount;
    }

    public void SetMediumCount(int value)
    {
        mediumCount = value;
    }

    public int GetLowCount()
    {
        return lowCount;
    }

    public void SetLowCount(int value)
    {
        lowCount = value;
    }

    public int GetSelectedCount()
    {
        return selectedCount;
    }

    public void SetSelectedCount(int value)
    {
        selectedCount = value;
    }

    public int GetSkippedCount()
    {
        return skippedCount;
    }

    public void SetSkippedCount(int value)
    {
        skippedCount = value;
    }

    /// <summary>
    /// Derives the spreads first, writes one blank line, then fills a table in a fixed row order
    /// and passes it to recorder.ApplyLayout. The test, tolerance, count and flag rows each depend
    /// on options, and the per-point rows appear only when totalCount is positive.
    /// </summary>
    public void WriteLabels(PointRecorder recorder, GraphOptions options)
    {
        // For example, sumSquareX 200, totalCount 50 and scale 1 give sqrt(200 / 50 / 1) = 2. The
        // sum is a double, so a zero totalCount yields NaN or infinity here instead of throwing.
        SetSigmaX(Math.Sqrt(GetSumSquareX() / GetTotalCount() / options.GetScale()));
        SetSigmaY(Math.Sqrt(GetSumSquareY() / GetTotalCount() / options.GetScale()));
        // Root of the mean of the two squared spreads: sigmaX 2 and sigmaY 4 give sqrt(0.5 * (4 +
        // 16)) = sqrt(10), about 3.16.
        SetMeanLength(Math.Sqrt(0.5 * (MathUtil.Square(GetSigmaX()) + MathUtil.Square(GetSigmaY()))));
        recorder.WriteBlankLines(1);
        TextTable table = new TextTable(ResourceStrings8.GetStatisticsTitle());
        table.AddEntry(ResourceStrings8.GetModeLabel(), (options.GetFlags() & LabelFlags.AbsoluteMode) != 0 ? ResourceStrings8.GetModeOnText() : ResourceStrings8.GetModeOffText(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        string testText;
        // Each of the three known test modes gets its own text; the fixed mode formats the
        // tolerance as an X coordinate, and the coordinate mode formats the options' tolerance
        // coordinate.
        if (options.GetTestMode() == TestMode.FixedTolerance)
        {
            testText = string.Format(ResourceStrings8.GetFixedTestFormat(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, options.GetTolerance())).Trim());
        }
        else if (options.GetTestMode() == TestMode.CoordinateTolerance)
        {
            testText = string.Format(ResourceStrings8.GetCoordinateTestFormat(), recorder.GetTranslator().Format(options.GetToleranceCoordinate()));
        }
        else if (options.GetTestMode() == TestMode.NoTolerance)
        {
            testText = ResourceStrings8.GetNoTestText();
        }
        else
        {
            // Any other mode leaves the cell empty and logs a message, and the table is still
            // written.
            testText = string.Empty;
            Logger.Log(CacheDecoder.LookupString(1405770747));
        }

        table.AddEntry(ResourceStrings8.GetTestLabel(), testText, Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings8.GetPointCountLabel(), GetTotalCount().ToString(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        // Both tolerance modes add the plain tolerance and the tolerance multiplied by the factor,
        // for example factor 2 and tolerance 0.5 give 1.0; both rows use GetTolerance, also in
        // coordinate mode.
        if (options.GetTestMode() == TestMode.FixedTolerance || options.GetTestMode() == TestMode.CoordinateTolerance)
        {
            table.AddEntry(ResourceStrings8.GetToleranceLabel(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, options.GetTolerance())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            string factorLabel = string.Format(ResourceStrings8.GetFactorToleranceFormat(), options.GetFactor().ToString(CacheDecoder.LookupString(1405702836)));
            table.AddEntry(factorLabel, recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, options.GetFactor() * options.GetTolerance())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        }

        table.AddEntry(ResourceStrings8.GetFactorLabel(), options.GetFactor().ToString(CacheDecoder.LookupString(1405702836)), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        // This guard keeps the percentage divisions below from running with a zero count, and it
        // also hides the spread, base, scale, column and row rows for an empty set.
        if (GetTotalCount() > 0)
        {
            // Share is 100 times the count over the total: 3 of 12 points give 25.
            table.AddEntry(ResourceStrings8.GetHighCountLabel(), string.Format(ResourceStrings8.GetHighCountFormat(), GetHighCount().ToString(), (100d * GetHighCount() / GetTotalCount()).ToString(CacheDecoder.LookupString(1405702836))), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            string countLabel = string.Format(ResourceStrings8.GetMediumCountLabelFormat(), options.GetFactor().ToString(CacheDecoder.LookupString(1405702836)));
            table.AddEntry(countLabel, string.Format(ResourceStrings8.GetMediumCountFormat(), GetMediumCount().ToString(), (100d * GetMediumCount() / GetTotalCount()).ToString(CacheDecoder.LookupString(1405702836))), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            countLabel = string.Format(ResourceStrings8.GetLowCountLabelFormat(), options.GetFactor().ToString(CacheDecoder.LookupString(1405702836)));
            table.AddEntry(countLabel, string.Format(ResourceStrings8.GetLowCountFormat(), GetLowCount().ToString(), (100d * GetLowCount() / GetTotalCount()).ToString(CacheDecoder.LookupString(1405702836))), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetBaseLabel(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, GetBaseX())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetSigmaXLabel(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, GetSigmaX())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            // Only sigmaY is formatted as a Y coordinate; the other lengths go through the
            // translator as X values.
            table.AddEntry(ResourceStrings8.GetSigmaYLabel(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeY, GetSigmaY())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetMeanLengthLabel(), recorder.GetTranslator().Format(new Zalsatra.Core.BaseTypes.GCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, GetMeanLength())), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetScaleLabel(), options.GetScale().ToString(CacheDecoder.LookupString(1405702836)), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetColumnCountLabel(), GetColumnCount().ToString(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.GetRowCountLabel(), GetRowCount().ToString(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        }

        // The skipped and selected counts are shown only when their flag bit is set in the
        // options, independent of totalCount.
        if ((options.GetFlags() & LabelFlags.ShowSkipped) != 0)
        {
            table.AddEntry(ResourceStrings8.GetSkippedCountLabel(), GetSkippedCount().ToString(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        }

        if ((options.GetFlags() & LabelFlags.ShowSelected) != 0)
        {
            table.AddEntry(ResourceStrings8.GetSelectedCountLabel(), GetSelectedCount().ToString(), Zalsatra.Core.BaseTypes.DataType.Unset, CellFlags.None);
        }

        recorder.ApplyLayout(table, FormatOptions.None);
    }
}

public sealed class ItemList2 : System.Collections.Generic.List<IDisplayNamed>
{
    public ItemList2()
    {
    }

    public string GetSummary()
    {
        // Fills the looked-up format string with the current number of items.
        return string.Format(CacheDecoder.LookupString(1405703694), Count);
    }
}

/// <summary>
/// List of point records that is created at construction; GetPoints recreates it if the field is
/// ever null.
/// </summary>
public sealed class PointCollection
{
    private System.Collections.Generic.List<IFullPointRecord> points = new System.Collections.Generic.List<IFullPointRecord>();

    public PointCollection()
    {
    }

    /// <summary>
    /// Every mutating member goes through here, so adding, inserting or removing never meets a null
    /// list.
    /// </summary>
    private System.Collections.Generic.List<IFullPointRecord> GetPoints()
    {
        if (points == null)
        {
            points = new System.Collections.Generic.List<IFullPointRecord>();
        }

        return points;
    }

    /// <summary>
    /// Reads the field directly and reports zero for a null list, without creating one.
    /// </summary>
    public int GetCount()
    {
        if (points == null)
        {
            return 0;
        }

        return points.Count;
    }

    [System.Runtime.CompilerServices.IndexerName("Point")]
    public IFullPointRecord this[int index]
    {
        get
        {
            // With no list, the getter logs and returns a new, empty GPoint that is not stored in
            // the collection.
            if (points == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405711066));
                return new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
            }

            // ElementAt on a list indexes it directly, so an index outside 0 to Count - 1 throws
            // ArgumentOutOfRangeException.
            return System.Linq.Enumerable.ElementAt(points, index);
        }

        set
        {
            if (points == null)
            {
                return;
            }

            // Replacing removes first and then inserts at the same index; assigning null therefore
            // just removes the element and shifts the later ones down by one.
            points.RemoveAt(index);
            if (value != null)
            {
                points.Insert(index, value);
            }
        }
    }

    public void RemoveAt2(int index)
    {
        GetPoints().RemoveAt(index);
    }

    public void InsertPoint(int index, Zalsatra.Core.BaseTypes.GPoint point)
    {
        // Any index outside the list, such as -1 or Count, appends the point to the end instead of
        // throwing.
        if (index < 0 || index >= GetPoints().Count)
        {
            GetPoints().Add(point);
            return;
        }

        GetPoints().Insert(index, point);
    }

    public void AddPoint(IFullPointRecord point)
    {
        GetPoints().Add(point);
    }

    public void SortBy(Zalsatra.Core.Data.Index.TableOrderingInfo ordering)
    {
        PointCollection.SortContext context = new PointCollection.SortContext();
        // The ordering's primary key decides; its secondary key, when set, breaks ties (as
        // DataSourceIndex orders).
        context.comparer = new Zalsatra.Core.Data.DataComparer(ordering.GetPrimaryType(), ordering.GetPrimaryFlags());
        if (ordering.GetSecondaryType() != Zalsatra.Core.BaseTypes.DataType.Unset)
        {
            context.secondary = new Zalsatra.Core.Data.DataComparer(ordering.GetSecondaryType(), ordering.GetSecondaryFlags());
        }
        // List.Sort is not stable, so records that are equal under both keys may change their
        // relative order.
        GetPoints().Sort(context.Compare);
    }

    /// <summary>
    /// Carries the one or two comparers from SortBy into the comparison delegate that List.Sort
    /// calls.
    /// </summary>
    private sealed class SortContext
    {
        public Zalsatra.Core.Data.DataComparer comparer;
        public Zalsatra.Core.Data.DataComparer secondary;

        public SortContext()
        {
        }

        /// <summary>
        /// The secondary comparer is only consulted when the primary reports a tie and a secondary
        /// was set; otherwise the primary result stands.
        /// </summary>
        internal int Compare(IFullPointRecord first, IFullPointRecord second)
        {
            int result = comparer.Compare(first, second);
            if (result == 0 && secondary != null)
            {
                result = secondary.Compare(first, second);
            }
            return result;
        }
    }
}

/// <summary>
/// Paginator for printing a data source's table. The constructor fixes page size, layout and page
/// count, and GetPage builds one page at a time from a cursor.
/// </summary>
public sealed class PagePaginator : ReportPaginator2
{
    /// <summary>
    /// Source of the row visibility checks and of the grid control that draws frame, labels and
    /// rows.
    /// </summary>
    private DataSourceViewModel sourceViewModel;

    /// <summary>
    /// Stays null when no model is given, and GetPage then returns a null page.
    /// </summary>
    private Zalsatra.Core.Data.DataSource.GDataSource dataSource;

    private System.Drawing.Printing.PrinterSettings printerSettings;

    private System.Printing.PrintTicket printTicket;

    private TableLayout layout;

    /// <summary>
    /// Replaced by each GetPage call; the draw callbacks add their elements to whichever canvas is
    /// current, so they must only run while a page is being built.
    /// </summary>
    private System.Windows.Controls.Canvas canvas;

    /// <summary>
    /// Both set by CalculatePagination in the constructor; GetPage uses rowsPerPage to find each
    /// page's first row.
    /// </summary>
    private int rowsPerPage;

    private int pageCount;

    private System.Windows.Size pageSize;

    /// <summary>
    /// Stroke width used for every grid line drawn by DrawLineShape, converted once when the object
    /// is built.
    /// </summary>
    private double lineThickness = ReportPaginator2.ConvertUnits(0.2);

    public PagePaginator(DataSourceViewModel model, System.Drawing.Printing.PrinterSettings settings, TableLayout tableLayout, System.Printing.PrintTicket ticket)
    {
        sourceViewModel = model;
        // A null model leaves dataSource null, so pages come out empty rather than failing here.
        if (model != null)
        {
            dataSource = model.GetDataSource();
        }

        printerSettings = settings;
        printTicket = ticket;
        layout = tableLayout;
        // The layout is switched to print mode and its measuring and drawing callbacks are pointed
        // at this paginator, so grid drawing ends up as WPF elements on the page canvas.
        layout.Mode = TableLayout.LayoutMode.Print;
        layout.MeasureColumn = MeasureColumnWidth;
        layout.DrawText = DrawTextLabel;
        layout.DrawCell = DrawCellLabel;
        layout.DrawLine = DrawLineShape;
        // Margins come from the user's print options and go through the same unit conversion as
        // the line thickness.
        layout.LeftOffset = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintOptions().LeftMargin);
        layout.ContentTop = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintOptions().TopMargin);
        layout.RightMargin = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintOptions().RightMargin);
        layout.BottomMargin = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintOptions().BottomMargin);
        // layout refers to the same object as tableLayout, and its Mode was set to Print above, so
        // this test reads back that assignment.
        if (tableLayout.Mode == TableLayout.LayoutMode.Print)
        {
            layout.FontSettings = AppHost.GetUserSettings().GetFontSettings().PrintFont;
        }
        else
        {
            layout.FontSettings = AppHost.GetUserSettings().GetFontSettings().ScreenFont;
        }

        // Page size and the layout's render size are set before MeasureRow and CalculatePagination
        // run, so those calls work with the printer's page size.
        PageSize = LayoutOutput.GetPageSizeDip(settings, ticket);
        layout.RenderSize = PageSize;
        layout.MeasureRow(model);
        CalculatePagination(sourceViewModel, tableLayout);
    }

    public override System.Windows.Size PageSize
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
    /// The page count is computed once in the constructor, so it is reported as final from the
    /// start.
    /// </summary>
    public override bool IsPageCountValid
    {
        get
        {
            return true;
        }
    }

    public override int PageCount
    {
        get
        {
            return pageCount;
        }
    }

    public override System.Windows.Documents.IDocumentPaginatorSource Source
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Reports progress to the layout's owner and returns null if the owner has been cancelled.
    /// Otherwise it positions a cursor on the page's first row and draws up to rowsPerPage entries
    /// onto a new canvas.
    /// </summary>
    public override System.Windows.Documents.DocumentPage GetPage(int pageNumber)
    {
        if (layout.GetOwner() != null)
        {
            if (layout.GetOwner().IsCancelled())
            {
                return null;
            }

            layout.GetOwner().SetValue(pageNumber);
        }

        // The layout receives the page number counted from one.
        layout.ColumnIndex = pageNumber + 1;
        Zalsatra.Core.Data.DataSource.GDataSourceCursor cursor;
        double rowTop, border;
        int visibleRows, skipped, row;
        System.Windows.Documents.DocumentPage page = null;
        if (dataSource != null)
        {
            visibleRows = 1;
            IPointData point;
            // The first row is counted in whole pages: with 40 rows per page, page 2 starts at row
            // 80.
            int firstRow = pageNumber * rowsPerPage;
            cursor = new Zalsatra.Core.Data.DataSource.GDataSourceCursor(dataSource, Zalsatra.Core.Data.DataSource.GDataSourceCursor.CursorTypes.SearchCursor, null);
            if (layout.SelectedOnly)
            {
                // With SelectedOnly set, the cursor is told to skip unselected records, so both
                // skipping and drawing count only selected ones.
                cursor.SetSearchFlags(cursor.GetSearchFlags() | Zalsatra.Core.Data.DataSource.GDataSourceCursor.SearchFlags.SkipUnselected);
            }

            // Calls MoveNext firstRow + 1 times, 81 for the example above, and stops early when
            // the cursor reaches the end.
            for (skipped = 0; skipped <= firstRow; skipped++)
            {
                cursor.MoveNext();
                if (cursor.IsAtEnd())
                {
                    break;
                }

                sourceViewModel.IsRowVisible(cursor);
            }

            canvas = new System.Windows.Controls.Canvas();
            canvas.Margin = new System.Windows.Thickness(0d, 0d, 0d, 0d);
            border = 1d;
            // The clip is the area inside the margins widened by the border on every side: a width
            // of 800 with margins of 50 gives a clip from 49 that is 702 wide, so lines on the
            // table edge stay visible.
            System.Windows.Media.RectangleGeometry clip = new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(layout.LeftOffset - border, layout.ContentTop - border, layout.RenderSize.Width - layout.LeftOffset - layout.RightMargin + 2d * border, layout.RenderSize.Height - layout.ContentTop - layout.BottomMargin + 2d * border));
            canvas.Clip = clip;
            // The frame and row labels are drawn first, and the data rows start at the bottom the
            // layout reports after that.
            sourceViewModel.viewer.GetGridControl().DrawFrame(layout);
            sourceViewModel.viewer.GetGridControl().DrawRowLabels(layout);
            rowTop = layout.RowBottom;
            double tableTop = rowTop;
            // Each iteration examines one cursor position, so hidden rows also use up part of the
            // page's row budget.
            for (row = 0; row < rowsPerPage; row++)
            {
                if (cursor.IsAtEnd())
                {
                    break;
                }

                if (sourceViewModel.IsRowVisible(cursor))
                {
                    // visibleRows starts at 1 and only grows, so each visible row whose current
                    // object is present gets drawn and moves rowTop down by one row height.
                    if (visibleRows > 0)
                    {
                        point = cursor.GetCurrentObject();
                        if (point == null)
                        {
                            break;
                        }

                        sourceViewModel.viewer.GetGridControl().DrawRow(layout, cursor, point, rowTop);
                        rowTop += layout.RowHeight;
                    }

                    visibleRows++;
                }

                // Stops once the cursor cannot advance, so a short last page ends early.
                if (!cursor.MoveNext())
                {
                    break;
                }
            }

            // The guides span exactly the drawn rows, from tableTop to the final rowTop.
            sourceViewModel.viewer.GetGridControl().DrawVerticalGuides(layout, tableTop, rowTop);
            page = CreatePage(canvas, pageNumber);
        }

        return page;
    }

    /// <summary>
    /// Adds a bold label to the canvas whose left edge is shifted for the requested alignment. For
    /// a label measuring 60 wide at X 300, Right places it at 240, Center at 270 and anything else
    /// at 300.
    /// </summary>
    private void DrawTextLabel(string text, System.Windows.Point position, System.Windows.HorizontalAlignment alignment)
    {
        System.Windows.Controls.Label label = new System.Windows.Controls.Label();
        label.Content = text;
        label.Height = double.NaN;
        label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
        // When this feature check is true, each label gets a one-unit BlueViolet border.
        if (AppState.DisabledFeatures.IsFeatureFour())
        {
            label.BorderThickness = new System.Windows.Thickness(1d);
            label.BorderBrush = System.Windows.Media.Brushes.BlueViolet;
        }

        label.FontFamily = layout.FontSettings.GetFontFamily();
        label.FontSize = (double)layout.FontSettings.GetFontSize();
        label.FontWeight = System.Windows.FontWeights.Bold;
        // Measuring against unlimited space gives the label its natural width, which the alignment
        // offset needs before the label is placed.
        label.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
        double offset = 0d;
        if (alignment == System.Windows.HorizontalAlignment.Right)
        {
            offset = -label.DesiredSize.Width;
        }
        else if (alignment == System.Windows.HorizontalAlignment.Center)
        {
            offset = -label.DesiredSize.Width / 2d;
        }

        label.SetValue(System.Windows.Controls.Canvas.LeftProperty, position.X + offset);
        label.SetValue(System.Windows.Controls.Canvas.TopProperty, position.Y);
        canvas.Children.Add(label);
    }

    /// <summary>
    /// Places a cell label using the column format's padding values. With left padding 100, right
    /// padding 180 and top padding 4, a left-aligned cell starts at 104 and a right-aligned one at
    /// 100, and both are 76 wide.
    /// </summary>
    private void DrawCellLabel(IPointData point, ColumnFormat format, string text, double top, CellFlags flags, BrushHolder brush)
    {
        System.Windows.Controls.Label label = new System.Windows.Controls.Label();
        if (AppState.DisabledFeatures.IsFeatureFour())
        {
            label.BorderThickness = new System.Windows.Thickness(1d);
            label.BorderBrush = System.Windows.Media.Brushes.BlueViolet;
        }

        label.Content = text;
        // Font family and weight come from the layout for this point, format and flags, while the
        // font size is always the layout's configured size.
        System.Windows.Media.Typeface typeface = layout.SelectTypeface(point, format, flags, TableLayout.TextStyle.Inherit);
        label.FontFamily = typeface.FontFamily;
        label.FontWeight = typeface.Weight;
        label.FontSize = (double)layout.FontSettings.GetFontSize();
        label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
        label.Foreground = layout.SelectBrush(point);
        if (format.GetAlignment() == System.Windows.TextAlignment.Left)
        {
            label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            label.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            label.SetValue(System.Windows.Controls.Canvas.LeftProperty, format.GetLeftPadding() + (double)format.GetTopPadding());
        }
        else
        {
            label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
            label.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            label.SetValue(System.Windows.Controls.Canvas.LeftProperty, (double)format.GetLeftPadding());
        }

        label.Width = format.GetRightPadding() - format.GetLeftPadding() - format.GetTopPadding();
        label.Height = double.NaN;
        label.SetValue(System.Windows.Controls.Canvas.TopProperty, top);
        canvas.Children.Add(label);
    }

    /// <summary>
    /// Each segment becomes its own black Line element on the current canvas, drawn at
    /// lineThickness.
    /// </summary>
    private void DrawLineShape(System.Windows.Media.Pen pen, System.Windows.Point start, System.Windows.Point end)
    {
        System.Windows.Shapes.Line line = new System.Windows.Shapes.Line();
        line.Stroke = System.Windows.Media.Brushes.Black;
        line.StrokeThickness = lineThickness;
        line.X1 = start.X;
        line.Y1 = start.Y;
        line.X2 = end.X;
        line.Y2 = end.Y;
        line.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
        line.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        line.Margin = new System.Windows.Thickness(0d, 0d, 0d, 0d);
        canvas.Children.Add(line);
    }

    /// <summary>
    /// The width is that of a header label filled with the column's character width plus four, so a
    /// width of 8 measures a string of twelve '2' characters.
    /// </summary>
    private double MeasureColumnWidth(TableLayout tableLayout, ColumnFormat format)
    {
        int width = format.GetWidth() + 4;
        System.Windows.FrameworkElement sample = CreateHeaderLabel(tableLayout, new string('2', width));
        return MeasureSize(sample).Width;
    }

    /// <summary>
    /// The title, footer and table blocks are built and measured first, and only afterwards are the
    /// rows per page and page count read from the layout.
    /// </summary>
    private void CalculatePagination(DataSourceView view, TableLayout tableLayout)
    {
        System.Windows.Controls.ContentControl title = new System.Windows.Controls.ContentControl();
        title.Content = CreateTitleBlock();
        MeasureHeight(title);
        System.Windows.Controls.ContentControl footer = new System.Windows.Controls.ContentControl();
        footer.Content = CreateFooter(0);
        MeasureHeight(footer);
        System.Windows.Controls.ContentControl table = new System.Windows.Controls.ContentControl();
        table.Content = CreateTable(false);
        MeasureHeight(table);
        rowsPerPage = tableLayout.GetRowsPerPage();
        pageCount = tableLayout.CountPages(view);
        // The owner, when present, gets the page count as its maximum, which matches the page
        // number GetPage reports on each call.
        if (tableLayout.GetOwner() != null)
        {
            tableLayout.GetOwner().SetMaximum(pageCount);
        }

        layout.RowIndex = pageCount;
    }
}
