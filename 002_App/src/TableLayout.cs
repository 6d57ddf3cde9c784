public sealed partial class TableLayout
{
    /// <summary>
    /// Set in the constructor from whether the data source has a selection; CountPages then counts
    /// only selected items instead of visible ones.
    /// </summary>
    public bool SelectedOnly;
    public delegate void TextDrawer(string text, System.Windows.Point position, System.Windows.HorizontalAlignment alignment);

    public TextDrawer DrawText;
    public delegate double ColumnMeasurer(TableLayout layout, ColumnFormat column);

    /// <summary>
    /// Of the drawing callbacks, only this one is invoked in this class, by LayoutColumns, which
    /// throws a NullReferenceException if it is still unassigned.
    /// </summary>
    public ColumnMeasurer MeasureColumn;
    public delegate void CellDrawer(IPointData point, ColumnFormat column, string text, double x, CellFlags flags = default(CellFlags), BrushHolder brush = null);

    public CellDrawer DrawCell;
    public delegate void LineDrawer(System.Windows.Media.Pen pen, System.Windows.Point start, System.Windows.Point end);

    public LineDrawer DrawLine;
    /// <summary>
    /// Read by the constructor when it builds BorderPen, so changing it afterwards does not alter
    /// that pen's thickness.
    /// </summary>
    public double PenWidth = 1.0d;
    public System.Windows.Media.Pen BorderPen;
    /// <summary>
    /// Rebuilt by BuildColumns from ColumnTypes; LayoutColumns builds it only when it is empty.
    /// </summary>
    public ItemList3<ColumnFormat> Columns = new ItemList3<ColumnFormat>();
    /// <summary>
    /// Must be set before BuildColumns runs; each entry becomes one column, in the same order.
    /// </summary>
    public Zalsatra.Core.BaseTypes.DataType[] ColumnTypes;
    public int ColumnIndex;
    public int RowIndex;
    public double LeftOffset;
    public double ContentTop;
    public double RightMargin;
    public double BottomMargin;
    public double TextLeft;
    public double TextRight;
    public System.Windows.Size RenderSize;
    public double TextPadding;
    public double BaseY;
    public double RowTop;
    public double RowBottom;
    public LayoutMode Mode;
    public System.Windows.Media.DrawingContext Drawing;
    public global::TextStyle FontSettings;
    public double LineHeight;
    public double CharWidth;
    public double LeftPadding;
    public double RowHeight;
    public double RowSpacing;
    public double VerticalPadding;
    private ProgressDialog owner;
    /// <summary>
    /// Each typeface is created on first request from FontSettings and cached until ResetTypefaces
    /// clears it.
    /// </summary>
    private System.Windows.Media.Typeface normalTypeface;
    private System.Windows.Media.Typeface boldTypeface;
    private System.Windows.Media.Typeface italicTypeface;
    private System.Windows.Media.Typeface boldItalicTypeface;
    public static readonly System.Windows.Media.Brush BlackBrush = System.Windows.Media.Brushes.Black;
    public static readonly System.Windows.Media.Brush StationBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(204, 0, 0));
    public static readonly System.Windows.Media.Brush AlarmBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(204, 0, 0));
    public static readonly System.Windows.Media.Brush GridBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(192, 192, 192));
    public static readonly System.Windows.Media.Brush SelectionBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(173, 221, 255));
    public static readonly System.Windows.Media.Brush DisabledBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(166, 166, 166));
    private static readonly System.Windows.Media.Brush WhiteBrush = System.Windows.Media.Brushes.White;
    /// <summary>
    /// Used by GetHighlightBrush and GetSelectionBrush when the display settings enable
    /// highlighting; otherwise those return white.
    /// </summary>
    private static System.Windows.Media.Brush LightBlueBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(236, 243, 255));

    public TableLayout(DataSourceView view, LayoutMode mode)
    {
        SelectedOnly = view.GetDataSource().HasSelection();
        Mode = mode;
        // The print font is used in selected_objects mode and the screen font in every other mode.
        if (mode == LayoutMode.selected_objects)
        {
            FontSettings = AppHost.GetUserSettings().GetFontSettings().PrintFont;
        }
        else
        {
            FontSettings = AppHost.GetUserSettings().GetFontSettings().ScreenFont;
        }

        BorderPen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, PenWidth);
        // Called last, so the view receives this layout with the selection flag, mode, font and
        // pen already set.
        view.OnMessage(this);
    }

    public static System.Windows.Media.Brush GetBackgroundBrush()
    {
        return WhiteBrush;
    }

    public static System.Windows.Media.Brush GetHighlightBrush()
    {
        if (!AppHost.GetUserSettings().GetDisplaySettings().HighlightVisible)
        {
            return WhiteBrush;
        }

        return LightBlueBrush;
    }

    public static System.Windows.Media.Brush GetSelectionBrush()
    {
        // Selection highlighting needs both HighlightVisible and HighlightMainSource; if either is
        // off, the brush is white.
        if (!AppHost.GetUserSettings().GetDisplaySettings().HighlightVisible || !AppHost.GetUserSettings().GetDisplaySettings().HighlightMainSource)
        {
            return WhiteBrush;
        }

        return LightBlueBrush;
    }

    public ProgressDialog GetOwner()
    {
        return owner;
    }

    public void SetOwner(ProgressDialog dialog)
    {
        owner = dialog;
    }

    public System.Windows.Media.Typeface GetNormalTypeface()
    {
        // The font name is read only on the first call, so a font change shows only after
        // ResetTypefaces.
        if (normalTypeface == null)
        {
            normalTypeface = new System.Windows.Media.Typeface(FontSettings.GetFontName());
        }

        return normalTypeface;
    }

    public System.Windows.Media.Typeface GetBoldTypeface()
    {
        if (boldTypeface == null)
        {
            // Same family as the normal typeface but with bold weight; the italic and bold-italic
            // getters differ only in style and weight.
            boldTypeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(FontSettings.GetFontName()), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, System.Windows.FontStretches.Normal);
        }

        return boldTypeface;
    }

    public System.Windows.Media.Typeface GetItalicTypeface()
    {
        if (italicTypeface == null)
        {
            italicTypeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(FontSettings.GetFontName()), System.Windows.FontStyles.Italic, System.Windows.FontWeights.Normal, System.Windows.FontStretches.Normal);
        }

        return italicTypeface;
    }

    public System.Windows.Media.Typeface GetBoldItalicTypeface()
    {
        if (boldItalicTypeface == null)
        {
            boldItalicTypeface = new System.Windows.Media.Typeface(new System.Windows.Media.FontFamily(FontSettings.GetFontName()), System.Windows.FontStyles.Italic, System.Windows.FontWeights.Bold, System.Windows.FontStretches.Normal);
        }

        return boldItalicTypeface;
    }

    public int GetRowsPerPage()
    {
        // Takes the space below RowBottom minus the bottom margin, divides by the row height and
        // truncates toward zero. For example, height 1000, margin 50, RowBottom 150 and RowHeight
        // 20 give 800 / 20 = 40 rows. RowHeight comes from MeasureRow, so the result is meaningful
        // only after MeasureRow has run.
        return (int)((this.RenderSize.Height - this.BottomMargin - this.RowBottom) / this.RowHeight);
    }

    public void ResetTypefaces()
    {
        // Clears the cached typefaces so the next getter call rebuilds each one from the current
        // FontSettings.
        normalTypeface = null;
        boldTypeface = null;
        italicTypeface = null;
        boldItalicTypeface = null;
    }

    public int CountPages(DataSourceView view)
    {
        Zalsatra.Core.Data.DataSource.GDataSource dataSource = view.GetDataSource();
        int rowsPerPage = this.GetRowsPerPage();
        long itemCount;
        if (this.SelectedOnly)
        {
            itemCount = dataSource.CountItems(DataScope.Selected);
        }
        else
        {
            itemCount = dataSource.CountItems(DataScope.Visible);
        }

        // An empty source, or a page with no room for rows, still counts as one page.
        if (itemCount <= 0L || rowsPerPage <= 0)
        {
            return 1;
        }

        // Rounds up: 45 items at 20 rows per page gives ceil(2.25) = 3 pages.
        return (int)System.Math.Ceiling(itemCount / (double)rowsPerPage);
    }

    public void MeasureRow(DataSourceViewModel model)
    {
        int sampleLength = 5;
        // Measures five '2' characters in the normal typeface at the configured point size; the
        // text height becomes LineHeight and the average character width becomes CharWidth.
        System.Windows.Media.FormattedText sample = new System.Windows.Media.FormattedText(new string('2', sampleLength), System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, this.GetNormalTypeface(), (double)this.FontSettings.GetPointSize(), System.Windows.Media.Brushes.Black);
        this.LineHeight = sample.Height;
        this.CharWidth = sample.Width / sampleLength;
        this.LeftPadding = this.CharWidth;
        // With LineHeight 20, RowHeight is 26 and RowSpacing 39. TextPadding becomes (39 - 20) / 2
        // * 0.95 = 9.025 and VerticalPadding becomes (26 - 20) / 2 = 3.
        this.RowHeight = this.LineHeight * 1.3;
        this.RowSpacing = 1.5 * this.RowHeight;
        this.TextPadding = (this.RowSpacing - this.LineHeight) / 2.0 * 0.950;
        this.VerticalPadding = (this.RowHeight - this.LineHeight) / 2.0;
        this.BaseY = this.ContentTop;
        this.RowTop = this.BaseY;
        // In selected_objects mode the table starts below one RowSpacing per model item; for
        // example, 3 items at spacing 39 push RowTop down by 117.
        if (Mode == LayoutMode.selected_objects)
        {
            this.RowTop += model.GetItemCount() * this.RowSpacing;
        }

        // RowBottom sits one row spacing below RowTop, or two when the model has a selection.
        this.RowBottom = this.RowTop + this.RowSpacing;
        if (model.HasSelection())
        {
            this.RowBottom += this.RowSpacing;
        }
    }

    public void MeasureRow(DataSourceBase source)
    {
        int sampleLength = 5;
        System.Windows.Media.FormattedText sample = new System.Windows.Media.FormattedText(new string('2', sampleLength), System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, this.GetNormalTypeface(), (double)this.FontSettings.GetPointSize(), System.Windows.Media.Brushes.Black);
        this.LineHeight = sample.Height;
        this.CharWidth = sample.Width / sampleLength;
        // Compact variant: there is no padding, RowHeight is LineHeight truncated to a whole
        // number, and rows are not spaced apart.
        this.LeftPadding = 0.0;
        this.RowHeight = (int)this.LineHeight;
        this.RowSpacing = this.RowHeight;
        this.TextPadding = 0.0;
        this.VerticalPadding = 0.0;
        this.BaseY = this.ContentTop;
        this.RowTop = this.BaseY;
        if (Mode == LayoutMode.selected_objects)
        {
            // Reserves one more row than the source's item count, so 3 items at height 16 move
            // RowTop down by 64; RowBottom then equals RowTop.
            this.RowTop += (source.GetItemCount() + 1) * this.RowSpacing;
        }

        this.RowBottom = this.RowTop;
    }

    private Zalsatra.Core.BaseTypes.DataType SwapAxes(Zalsatra.Core.BaseTypes.DataType type)
    {
        // The X/Y and X2/Y2 swap applies only when AppState.IsLicensed returns true; every other
        // type, and every type when it returns false, passes through unchanged.
        if (AppState.IsLicensed())
        {
            if (type == Zalsatra.Core.BaseTypes.DataType.X)
            {
                return Zalsatra.Core.BaseTypes.DataType.Y;
            }

            if (type == Zalsatra.Core.BaseTypes.DataType.Y)
            {
                return Zalsatra.Core.BaseTypes.DataType.X;
            }

            if (type == Zalsatra.Core.BaseTypes.DataType.X2)
            {
                return Zalsatra.Core.BaseTypes.DataType.Y2;
            }

            if (type == Zalsatra.Core.BaseTypes.DataType.Y2)
            {
                return Zalsatra.Core.BaseTypes.DataType.X2;
            }
        }

        return type;
    }

    public void BuildColumns(DataSourceViewModel model)
    {
        Zalsatra.Core.Data.DataSource.GDataSource dataSource = model.GetDataSource();
        // Clears the existing columns first, so calling this again replaces them rather than
        // appending; ColumnTypes must not be null.
        this.Columns.Clear2();
        foreach (Zalsatra.Core.BaseTypes.DataType type in this.ColumnTypes)
        {
            Zalsatra.Core.BaseTypes.DataType columnType = SwapAxes(type);
            ColumnFormat column = new ColumnFormat(columnType);
            // Types with numeric value 52 to 55 take their width and optional label from the
            // geometry-name settings entry at index value - 52, so 54 reads entry 2. A blank label
            // leaves the column's default text.
            if ((int)columnType >= 52 && (int)columnType <= 55)
            {
                int unitIndex = (int)columnType - 52;
                column.SetWidth(model.GetDataSource().GetGeometryNames().GetSettings()[unitIndex].GetTotalPages());
                string unitText = model.GetDataSource().GetGeometryNames().GetSettings()[unitIndex].GetLabel();
                if (!string.IsNullOrWhiteSpace(unitText))
                {
                    column.SetText(unitText);
                }
            }
            else
            {
                column.SetWidth(model.GetDisplayFormat().GetWidth(columnType));
            }

            column.SetDataType(columnType);
            // Code, Note and CadastreName columns are left-aligned; all others are right-aligned.
            if (column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Code || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Note || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.CadastreName)
            {
                column.SetAlignment(System.Windows.TextAlignment.Left);
            }
            else
            {
                column.SetAlignment(System.Windows.TextAlignment.Right);
            }

            // Column indices are assigned only for a loaded source. The
            // X/Y/Z/B/L/H/Prec/Type/Origin group gets 0, the X2/Y2/Z2/Prec2/ZpmzM/CadastreMNo
            // group gets 1, and any other type keeps ColumnFormat's initial value.
            if (dataSource.IsLoaded())
            {
                if (column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.X || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Y || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Z || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.B || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.L || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.H || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Prec || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Type || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Origin)
                {
                    column.SetColumnIndex(0);
                }

                if (column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.X2 || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Y2 || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Z2 || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Prec2 || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.ZpmzM || column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.CadastreMNo)
                {
                    column.SetColumnIndex(1);
                }
            }

            // A Num column's minimum width is the display width of NumPrefix; LayoutColumns later
            // uses it to set the bottom padding.
            if (column.GetDataType() == Zalsatra.Core.BaseTypes.DataType.Num)
            {
                column.SetMinWidth(model.GetDisplayFormat().GetWidth(Zalsatra.Core.BaseTypes.DataType.NumPrefix));
            }

            this.Columns.Add2(column);
        }

        // Runs after every column has been added, so it can search from the end.
        this.MarkLastTextColumn(model);
    }

    private void MarkLastTextColumn(DataSourceViewModel model)
    {
        int lastIndex = this.Columns.GetCount() - 1;
        if (lastIndex >= 0)
        {
            // Scans backward and marks only the last Code or Note column whose type the model
            // reports as available. Other columns' visibility flags are left as they are, and if
            // no column qualifies nothing changes.
            for (int index = lastIndex; index >= 0; index--)
            {
                if (this.Columns[index].GetDataType() == Zalsatra.Core.BaseTypes.DataType.Code || this.Columns[index].GetDataType() == Zalsatra.Core.BaseTypes.DataType.Note)
                {
                    if (model.IsTypeAvailable(this.Columns[index].GetDataType()))
                    {
                        this.Columns[index].SetIsVisible(true);
                        return;
                    }
                }
            }
        }
    }

    public void LayoutColumns(DataSourceViewModel model, App.Views.DataSourceView view)
    {
        // A non-empty column list is reused as it is, so later changes to ColumnTypes take effect
        // only after BuildColumns runs again.
        if (this.Columns.GetLength() == 0)
        {
            this.BuildColumns(model);
        }

        this.TextLeft = this.LeftOffset + this.LeftPadding;
        this.TextRight = this.RenderSize.Width - this.RightMargin - this.LeftPadding;
        // MeasureRow runs before the measuring loop so that CharWidth and LineHeight are current
        // when MeasureColumn is invoked.
        this.MeasureRow(model);
        // The first column's left edge is LeftOffset in selected_objects mode and the view
        // layout's width otherwise, both truncated to int. At least one column must exist here.
        if (Mode == LayoutMode.selected_objects)
        {
            this.Columns.GetItems()[0].SetLeftPadding((int)this.LeftOffset);
        }
        else
        {
            this.Columns.GetItems()[0].SetLeftPadding((int)view.GetLayout().GetWidth());
        }

        for (int index = 0; index < this.Columns.GetItems().Count; index++)
        {
            ColumnFormat column = this.Columns.GetItems()[index];
            if (index > 0)
            {
                // Columns are laid out side by side: each one starts where the previous one's
                // right edge ended.
                column.SetLeftPadding(this.Columns.GetItems()[index - 1].GetRightPadding());
            }

            // Its result counts only for types the model reports as available; other columns
            // collapse to width zero.
            double measuredWidth = this.MeasureColumn(this, column);
            if (model.IsTypeAvailable(column.GetDataType()))
            {
                column.SetMaxWidth((int)measuredWidth);
            }
            else
            {
                column.SetMaxWidth(0);
            }

            column.SetRightPadding(column.GetLeftPadding() + column.GetMaxWidth());
            if (column.GetIsVisible())
            {
                // The column marked by MarkLastTextColumn is stretched so its right edge reaches
                // at least the view's actual width.
                column.SetRightPadding(System.Math.Max(column.GetRightPadding(), (int)view.ActualWidth));
            }

            column.SetTopPadding(column.GetMaxWidth() / (column.GetWidth() + 4));
            if (column.GetWidth() > 0 && column.GetMinWidth() > 0)
            {
                // Scales the measured width by MinWidth / Width, so measured 120, MinWidth 3 and
                // Width 10 give 36. This is skipped when either value is zero, which also avoids
                // dividing by zero.
                column.SetBottomPadding((int)(measuredWidth * (column.GetMinWidth() / (double)column.GetWidth())));
            }
        }
    }

    public static CellFlags GetCellFlags(IFullPointRecord record, bool enabled)
    {
        // The Highlighted attribute gives highlighted; the Auxiliary attribute or a disabled cell
        // gives auxiliar, so both flags can combine.
        CellFlags flags = default(CellFlags);
        if (record.HasAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Highlighted))
        {
            flags |= CellFlags.highlighted;
        }

        if (record.HasAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Auxiliary))
        {
            flags |= CellFlags.auxiliar;
        }

        record.GetExtendedA();
        if (!enabled)
        {
            flags |= CellFlags.auxiliar;
        }

        return flags;
    }

    public static CellFlags GetCellFlags(Zalsatra.Core.BaseTypes.GMeasData data, Zalsatra.Core.BaseTypes.DataType type)
    {
        CellFlags flags = default(CellFlags);
        // Station and orientation points are highlighted in every column.
        if (data.IsStationPoint() || data.IsOrientationPoint())
        {
            flags |= CellFlags.highlighted;
        }

        // Num columns get nothing beyond that flag. A Distance column adds auxiliar for slope
        // distances, and any other column type is logged with the type as argument.
        if (type != Zalsatra.Core.BaseTypes.DataType.Num)
        {
            if (type == Zalsatra.Core.BaseTypes.DataType.Distance)
            {
                if (data.IsSlopeDistance())
                {
                    flags |= CellFlags.auxiliar;
                }
            }
            else
            {
                Logger.Log(CacheDecoder.LookupString(1405749407), type, null, Logger.LogOptions.None);
            }
        }

        return flags;
    }

    public System.Windows.Media.Typeface SelectTypeface(IPointData point, ColumnFormat column, CellFlags flags, TextStyle style)
    {
        // Flags are compared exactly, so only these three combinations pick a styled typeface; any
        // other value, including one with extra bits, gets the normal typeface.
        if (flags == (CellFlags.highlighted | CellFlags.auxiliar))
        {
            return this.GetBoldItalicTypeface();
        }

        if (flags == CellFlags.highlighted)
        {
            return this.GetBoldTypeface();
        }

        if (flags == CellFlags.auxiliar)
        {
            return this.GetItalicTypeface();
        }

        return this.GetNormalTypeface();
    }

    public System.Windows.Media.Brush SelectBrush(IPointData point)
    {
        // Order matters: a locked point gets the disabled brush whatever its type, because this
        // check runs before GPoint or GMeasData is tested.
        if (point == null)
        {
            return BlackBrush;
        }

        if (point.IsLocked())
        {
            return DisabledBrush;
        }

        if (point is Zalsatra.Core.BaseTypes.GPoint)
        {
            return BlackBrush;
        }

        if (point is Zalsatra.Core.BaseTypes.GMeasData)
        {
            // Measurement data gets the station brush only when it carries the Station attribute;
            // any other point type is logged and drawn black.
            if (point.HasAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Station))
            {
                return StationBrush;
            }

            return BlackBrush;
        }

        Logger.Log(CacheDecoder.LookupString(1405749464), point, null, Logger.LogOptions.None);
        return System.Windows.Media.Brushes.Black;
    }
}
/// <summary>
/// Per-database bounds and number mappings read from a project table and used to check points while
/// the project is in read-only mode.
/// </summary>
internal sealed class PointFilters
{
    internal sealed class FilterList : System.Collections.Generic.List<PointFilters.FilterEntry>
    {
        public static PointFilters.FilterList Load(ProjectManager project, string tableName)
        {
            // Returns null, not an empty list, when the project has no database, when the table
            // name fails the identifier pattern, or when reading a row throws; callers must handle
            // null.
            if (!project.HasDatabase())
            {
                return null;
            }

            // The name is concatenated into the query text, so it is limited to a letter or
            // underscore followed by letters, digits, underscores or dots.
            if (tableName == null || !System.Text.RegularExpressions.Regex.IsMatch(tableName, "^[A-Za-z_][A-Za-z0-9_.]*$"))
            {
                return null;
            }

            int column;
            PointFilters.FilterEntry entry;
            PointFilters.FilterList filters = new PointFilters.FilterList();
            string query = string.Concat(CacheDecoder.LookupString(1405695051), tableName);
            System.Collections.Generic.List<ElementSet> rows = project.QueryAll(query, default(QueryOptions));
            try
            {
                foreach (ElementSet row in rows)
                {
                    entry = new PointFilters.FilterEntry();
                    column = 0;
                    // Columns are read by position: db id, cadastre number, number and section,
                    // then min Y, min X, max Y and max X.
                    entry.SetDbId((Zalsatra.Core.BaseTypes.GDbId)row[column++].GetText());
                    entry.SetCadastreNumber(RecordFormat.ParseInt(row[column++].GetText()));
                    entry.SetNumber(RecordFormat.ParseInt(row[column++].GetText()));
                    entry.SetSection(RecordFormat.ParseInt(row[column++].GetText()));
                    // A blank bound column leaves that bound at 0.0, which ValidatePoint treats as
                    // no limit.
                    if (!string.IsNullOrWhiteSpace(row[column].GetText()))
                    {
                        entry.SetMinY(RecordFormat.ParseDouble(row[column].GetText()));
                    }

                    column++;
                    if (!string.IsNullOrWhiteSpace(row[column].GetText()))
                    {
                        entry.SetMinX(RecordFormat.ParseDouble(row[column].GetText()));
                    }

                    column++;
                    if (!string.IsNullOrWhiteSpace(row[column].GetText()))
                    {
                        entry.SetMaxY(RecordFormat.ParseDouble(row[column].GetText()));
                    }

                    column++;
                    if (!string.IsNullOrWhiteSpace(row[column].GetText()))
                    {
                        entry.SetMaxX(RecordFormat.ParseDouble(row[column].GetText()));
                    }

                    column++;
                    filters.Add(entry);
                }
            }
            catch (System.Exception exception)
            {
                // A parse or access failure on any row discards all entries read so far.
                Logger.Log(CacheDecoder.LookupString(1405697012), exception, Logger.LogOptions.None);
                return null;
            }

            return filters;
        }

        /// <summary>
        /// Linear scan that returns the first entry with a matching db id and number, or null if
        /// none matches.
        /// </summary>
        public PointFilters.FilterEntry FindByNumber(Zalsatra.Core.BaseTypes.GDbId dbId, int number)
        {
            foreach (PointFilters.FilterEntry entry in this)
            {
                if (entry.GetDbId() == dbId && entry.GetNumber() == number)
                {
                    return entry;
                }
            }

            return null;
        }

        public PointFilters.FilterEntry FindByCadastreNumber(Zalsatra.Core.BaseTypes.GDbId dbId, int cadastreNumber)
        {
            foreach (PointFilters.FilterEntry entry in this)
            {
                if (entry.GetDbId() == dbId && entry.GetCadastreNumber() == cadastreNumber)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false only for a null point, or in read-only mode when no entry accepts the
        /// point. Outside read-only mode, and for special ids, every point passes.
        /// </summary>
        public bool ValidatePoint(Zalsatra.Core.BaseTypes.GPoint point, Zalsatra.Core.BaseTypes.GDbId dbId, ProjectManager project, PointRecorder recorder)
        {
            if (point == null)
            {
                return false;
            }

            if (!project.IsReadOnlyMode())
            {
                return true;
            }

            if (point.PntId().IsSpecial())
            {
                return true;
            }

            // The id status decides which entry field the point's cadastre number is matched
            // against: section for None, number for Short, and cadastre number for Full.
            Zalsatra.Core.BaseTypes.GPntId.IdStatus kind = point.PntId().GetStatus();
            int pointNumber = (int)point.PntId().GetCadastreNo();
            string rangeMessage = null;
            foreach (PointFilters.FilterEntry entry in this)
            {
                if (!(entry.GetDbId() != dbId))
                {
                    if (kind == Zalsatra.Core.BaseTypes.GPntId.IdStatus.None)
                    {
                        if (pointNumber != entry.GetSection())
                        {
                            continue;
                        }

                        // For None and Short ids, a matching entry rewrites the point's id with
                        // the entry's cadastre number before the bounds are checked, so the id
                        // changes even if a bound then fails.
                        point.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(point.PntId(), new Zalsatra.Core.BaseTypes.GCadastreNo(entry.GetCadastreNumber())));
                    }

                    if (kind == Zalsatra.Core.BaseTypes.GPntId.IdStatus.Short)
                    {
                        if (pointNumber != entry.GetNumber())
                        {
                            continue;
                        }

                        point.SetPntId(new Zalsatra.Core.BaseTypes.GPntId(point.PntId(), new Zalsatra.Core.BaseTypes.GCadastreNo(entry.GetCadastreNumber())));
                    }

                    if (kind == Zalsatra.Core.BaseTypes.GPntId.IdStatus.Full && pointNumber != entry.GetCadastreNumber())
                    {
                        continue;
                    }

                    // Coordinate A is checked against the X bounds and B against the Y bounds, and
                    // any zero bound is skipped. Any violation stops the search at this entry and
                    // records the range message.
                    if (entry.GetMinX() != 0.0 && (double)point.GetCoordinateA() < entry.GetMinX())
                    {
                        rangeMessage = ReportResources.ResourceText043();
                        break;
                    }

                    if (entry.GetMaxX() != 0.0 && (double)point.GetCoordinateA() > entry.GetMaxX())
                    {
                        rangeMessage = ReportResources.ResourceText043();
                        break;
                    }

                    if (entry.GetMinY() != 0.0 && (double)point.GetCoordinateB() < entry.GetMinY())
                    {
                        rangeMessage = ReportResources.ResourceText043();
                        break;
                    }

                    if (entry.GetMaxY() != 0.0 && (double)point.GetCoordinateB() > entry.GetMaxY())
                    {
                        rangeMessage = ReportResources.ResourceText043();
                        break;
                    }

                    // The first entry that matches and passes all bounds accepts the point.
                    return true;
                }
            }

            // Reached on a bound violation or when no entry matched. The recorder gets the
            // formatted id followed by either the range message or one of two looked-up messages
            // with the point number, chosen by whether the id status is Full.
            string prefix = string.Format(ReportResources.ResourceText048(), recorder.GetTranslator().Format(point.PntId(), ValueFormatter.FormatOptions.Full));
            if (rangeMessage != null)
            {
                recorder.WriteRaw(string.Concat(prefix, rangeMessage), default(ActionMode));
            }
            else if (kind == Zalsatra.Core.BaseTypes.GPntId.IdStatus.Full)
            {
                recorder.WriteRaw(string.Concat(prefix, string.Format(ReportResources.ResourceText040(), pointNumber)), default(ActionMode));
            }
            else
            {
                recorder.WriteRaw(string.Concat(prefix, string.Format(ReportResources.ResourceText055(), pointNumber)), default(ActionMode));
            }

            return false;
        }
    }

    /// <summary>
    /// Holds one table row; all bounds default to 0.0, which ValidatePoint treats as unset.
    /// </summary>
    public sealed class FilterEntry
    {
        private int number;
        private int section;
        private int cadastreNumber;
        private Zalsatra.Core.BaseTypes.GDbId dbId;
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;

        public int GetNumber()
        {
            return this.number;
        }

        public void SetNumber(int value)
        {
            this.number = value;
        }

        public int GetSection()
        {
            return this.section;
        }

        public void SetSection(int value)
        {
            this.section = value;
        }

        public int GetCadastreNumber()
        {
            return this.cadastreNumber;
        }

        public void SetCadastreNumber(int value)
        {
            this.cadastreNumber = value;
        }

        public Zalsatra.Core.BaseTypes.GDbId GetDbId()
        {
            return this.dbId;
        }

        public void SetDbId(Zalsatra.Core.BaseTypes.GDbId value)
        {
            this.dbId = value;
        }

        public double GetMinX()
        {
            return this.minX;
        }

        public void SetMinX(double value)
        {
            this.minX = value;
        }

        public double GetMaxX()
        {
            return this.maxX;
        }

        public void SetMaxX(double value)
        {
            this.maxX = value;
        }

        public double GetMinY()
        {
            return this.minY;
        }

        public void SetMinY(double value)
        {
            this.minY = value;
        }

        public double GetMaxY()
        {
            return this.maxY;
        }

        public void SetMaxY(double value)
        {
            this.maxY = value;
        }
    }
}
