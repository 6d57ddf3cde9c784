/// <summary>
/// Paginates a data source's text lines for WPF printing. The constructor applies margins and font
/// from user print settings to the TableLayout and sets the page size from the printer settings and
/// ticket. It then calls BuildLayout to fix rows per page and page count. GetPage moves a cursor to
/// the page's first line and draws a four-line header on a clipped Canvas. It then draws up to
/// rowsPerPage lines below it, bolding those that look like headings.
/// </summary>
public sealed class ReportPaginator : ReportPaginator2 {
	private DataSourceBase sourceView;
	private Zalsatra.Core.Data.DataSource.GDataSource dataSource;
	private System.Drawing.Printing.PrinterSettings printerSettings;
	private System.Printing.PrintTicket printTicket;
	private TableLayout layout;
	private System.Windows.Controls.Canvas canvas;
	private int rowsPerPage;
	private int pageCount;
	private System.Windows.Size pageSize;
	private double cellPadding = ReportPaginator2.ConvertUnits(0.2);
	public ReportPaginator(DataSourceBase view, System.Drawing.Printing.PrinterSettings settings, TableLayout tableLayout, System.Printing.PrintTicket ticket) {
		this.sourceView = view;
		if (view != null) {
			// A null view leaves dataSource null, and then every GetPage call returns null.
			this.dataSource = view.GetDataSource();
		}
		this.printerSettings = settings;
		this.printTicket = ticket;
		this.layout = tableLayout;
		this.layout.Mode = TableLayout.LayoutMode.PlainText;
		// Each margin from the print settings is converted with ConvertUnits before it is stored
		// on the layout.
		this.layout.LeftOffset = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintSettings().MarginLeft);
		this.layout.ContentTop = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintSettings().MarginTop);
		this.layout.RightMargin = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintSettings().MarginRight);
		this.layout.BottomMargin = ReportPaginator2.ConvertUnits(AppHost.GetUserSettings().GetPrintSettings().MarginBottom);
		if (tableLayout.Mode == TableLayout.LayoutMode.PlainText) {
			this.layout.FontSettings = AppHost.GetUserSettings().GetFontSettings().PlainTextFont;
		} else {
			this.layout.FontSettings = AppHost.GetUserSettings().GetFontSettings().TableFont;
		}
		// The page size must be on the layout before MeasureRow and BuildLayout, which reads
		// RenderSize.Width to set TextRight.
		this.PageSize = LayoutOutput.GetPageSizeDip(settings, ticket);
		this.layout.RenderSize = this.PageSize;
		this.layout.MeasureRow(view);
		this.BuildLayout(this.sourceView, tableLayout);
	}
	public override System.Windows.Size PageSize {
		get {
			return this.pageSize;
		}
		set {
			this.pageSize = value;
		}
	}
	/// <summary>
	/// The page count is computed once in the constructor, so it is always reported as valid.
	/// </summary>
	public override bool IsPageCountValid {
		get {
			return true;
		}
	}
	public override int PageCount {
		get {
			return this.pageCount;
		}
	}
	public override System.Windows.Documents.IDocumentPaginatorSource Source {
		get {
			return null;
		}
	}
	public override System.Windows.Documents.DocumentPage GetPage(int pageNumber) {
		// A cancelled owner stops printing with a null page; otherwise the owner's progress is
		// moved to this page.
		if (this.layout.GetOwner() != null) {
			if (this.layout.GetOwner().IsCancelled()) {
				return null;
			}
			this.layout.GetOwner().SetPosition(pageNumber);
		}
		// Holds the one-based page number that AddHeader formats next to RowIndex, which
		// BuildLayout set to the page count.
		this.layout.ColumnIndex = pageNumber + 1;
		// These null returns come after ColumnIndex and progress were already updated; only a
		// CursorSource is printed.
		if (this.dataSource == null) {
			return null;
		}
		if (!(this.dataSource is CursorSource)) {
			return null;
		}
		int lineNumber = 1;
		Zalsatra.Core.Data.DataSource.GDataSourceCursor cursor = new Zalsatra.Core.Data.DataSource.GDataSourceCursor(dataSource, Zalsatra.Core.Data.DataSource.GDataSourceCursor.eOptions.eOptions_none, null);
		// With SelectedOnly, unselected lines are skipped while moving, so page offsets count
		// selected lines only.
		if (this.layout.SelectedOnly) {
			cursor.SetSearchFlags(cursor.GetSearchFlags() | Zalsatra.Core.Data.DataSource.GDataSourceCursor.SearchFlags.SkipUnselected);
		}
		// The loop runs skipCount + 1 times: one SkipForward positions the cursor on the first line,
		// and the rest skip the earlier pages. Example: page 0 moves once, page 1 with 50 rows per
		// page moves 51 times.
		int skipCount = pageNumber * this.rowsPerPage;
		for (int i = 0; i <= skipCount; i++) {
			cursor.SkipForward();
			if (cursor.IsAfterEnd()) {
				break;
			}
		}
		this.canvas = new System.Windows.Controls.Canvas();
		this.canvas.Margin = new System.Windows.Thickness(0, 0, 0, 0);
		double clipMargin = 1;
		// Clips to the printable area between the four margins, widened by one unit on every side.
		// Example: width 800 with left and right margins of 50 gives x 49 and width 702.
		System.Windows.Media.RectangleGeometry clip = new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(this.layout.LeftOffset - clipMargin, this.layout.ContentTop - clipMargin, (this.layout.RenderSize.Width - this.layout.LeftOffset - this.layout.RightMargin) + (2 * clipMargin), (this.layout.RenderSize.Height - this.layout.ContentTop - this.layout.BottomMargin) + (2 * clipMargin)));
		this.canvas.Clip = clip;
		this.AddHeader(this.layout);
		// Body lines start at the layout's RowBottom; AddHeader does not store its own running
		// top.
		double top = this.layout.RowBottom;
		for (int row = 0; row < this.rowsPerPage; row++) {
			if (cursor.IsAfterEnd()) {
				break;
			}
			if (lineNumber > 0) {
				string line = cursor.GetText();
				// A null line text ends the page early.
				if (line == null) {
					break;
				}
				System.Windows.Point position = new System.Windows.Point(this.layout.LeftOffset, top);
				this.AddText(line, position, this.GetTextStyle(line));
				top += this.layout.RowHeight;
			}
			lineNumber++;
			// The page also ends as soon as the cursor cannot move forward.
			if (!cursor.SkipForward()) {
				break;
			}
		}
		return this.CreatePage(this.canvas, pageNumber);
	}
	private void AddText(string text, System.Windows.Point position, TableLayout.TextStyles style) {
		System.Windows.Controls.TextBlock block = new System.Windows.Controls.TextBlock();
		block.Margin = new System.Windows.Thickness(0, 0, 0, 0);
		block.Padding = new System.Windows.Thickness(0, 0, 0, 0);
		block.Text = text;
		// Only the BoldFormat bit changes the weight; size and family always come from the
		// layout's font settings.
		if ((style & TableLayout.TextStyles.BoldFormat) != 0) {
			block.FontWeight = System.Windows.FontWeights.Bold;
		}
		block.FontSize = (double)this.layout.FontSettings.GetFontSize();
		block.FontFamily = this.layout.FontSettings.GetFontFamily();
		block.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
		block.SetValue(System.Windows.Controls.Canvas.LeftProperty, position.X);
		block.SetValue(System.Windows.Controls.Canvas.TopProperty, position.Y);
		this.canvas.Children.Add(block);
		block.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
	}
	private TableLayout.TextStyles GetTextStyle(string line) {
		// Spaces, tabs, CR, LF, '.' and ',' are ignored. A line is bold when every other character
		// is '=' or when it "looks upper case": no ASCII lowercase letter, no '-', not only
		// digits, and digits only alongside a '['. Examples: "=====" and "RESULTS" are bold,
		// "POINT 12" is not, "[M] 12" is. A line of only ignored characters keeps allEquals true
		// and is bold.
		bool allEquals = true;
		bool upperCase = true;
		bool allDigits = true;
		bool hasBracket = false;
		bool hasDigit = false;
		if (line == null) {
			return TableLayout.TextStyles.None;
		}
		// With bold headings turned off in the print settings, every line stays plain.
		if (!AppHost.GetUserSettings().GetPrintSettings().BoldHeadings) {
			return TableLayout.TextStyles.None;
		}
		for (int i = 0; i < line.Length; i++) {
			if (line[i] != ' ' && line[i] != '\t' && line[i] != '\r' && line[i] != '\n' && line[i] != '.' && line[i] != ',') {
				if (line[i] >= '0' && line[i] <= '9') {
					hasDigit = true;
				}
				if (line[i] < '0' || line[i] > '9') {
					allDigits = false;
				}
				if (line[i] != '=') {
					allEquals = false;
				}
				if (line[i] == '[') {
					hasBracket = true;
				}
				if (line[i] == '-') {
					upperCase = false;
				}
				if (line[i] >= 'a' && line[i] <= 'z') {
					upperCase = false;
				}
			}
		}
		if (allDigits) {
			upperCase = false;
		}
		if (hasDigit && !hasBracket) {
			upperCase = false;
		}
		if (allEquals | upperCase) {
			return TableLayout.TextStyles.BoldFormat;
		}
		return TableLayout.TextStyles.None;
	}
	private void AddHeader(TableLayout tableLayout) {
		// Width in whole characters. Example: a 600-unit text area with a 7.5-unit character width
		// gives an 80-character rule.
		int width = (int)((tableLayout.TextRight - tableLayout.TextLeft) / tableLayout.CharWidth);
		string rule = new string('=', width);
		string title = string.Format(LocalizedStrings3.GetText01(), GlobalState.Instance.ProductName, GlobalState.Instance.ProductVersion);
		string pageText = string.Format(LocalizedStrings3.GetText12(), tableLayout.ColumnIndex, tableLayout.RowIndex);
		string caption = LocalizedStrings3.GetText20();
		// Centres the caption. Example: width 80, title 20, caption 10, page text 12 give leftPad
		// (80-10)/2-20 = 15 and rightPad 80-20-12-10-15 = 23, so the line is exactly 80
		// characters. Both pads are clamped at zero.
		int leftPad = (width - caption.Length) / 2 - title.Length;
		if (leftPad < 0) {
			leftPad = 0;
		}
		int rightPad = (width - title.Length - pageText.Length - caption.Length) - leftPad;
		if (rightPad < 0) {
			rightPad = 0;
		}
		string headerLine = title + new string(' ', leftPad) + caption + new string(' ', rightPad) + pageText;
		// Four bold lines from BaseY, one row apart: rule, title line, licensee name, rule.
		double top = this.layout.BaseY;
		System.Windows.Point position = new System.Windows.Point(tableLayout.LeftOffset, top);
		this.AddText(rule, position, TableLayout.TextStyles.BoldFormat);
		top += tableLayout.RowHeight;
		position = new System.Windows.Point(this.layout.LeftOffset, top);
		this.AddText(headerLine, position, TableLayout.TextStyles.BoldFormat);
		top += tableLayout.RowHeight;
		position = new System.Windows.Point(this.layout.LeftOffset, top);
		this.AddText(AppHost.GetUserSettings().GetLicenseInfo().LicenseeName, position, TableLayout.TextStyles.BoldFormat);
		top += tableLayout.RowHeight;
		position = new System.Windows.Point(this.layout.LeftOffset, top);
		this.AddText(rule, position, TableLayout.TextStyles.BoldFormat);
		top += tableLayout.RowHeight;
	}
	private void BuildLayout(DataSourceView view, TableLayout tableLayout) {
		System.Windows.Controls.ContentControl titleBox = new System.Windows.Controls.ContentControl();
		// The title, footer and table blocks come from the base class and are measured here.
		titleBox.Content = this.CreateTitleBlock();
		double titleHeight = this.MeasureHeight(titleBox);
		System.Windows.Controls.ContentControl footerBox = new System.Windows.Controls.ContentControl();
		footerBox.Content = this.CreateFooter(0);
		this.MeasureHeight(footerBox);
		System.Windows.Controls.ContentControl tableBox = new System.Windows.Controls.ContentControl();
		tableBox.Content = this.CreateTable(false);
		this.MeasureHeight(tableBox);
		// Rows per page and page count come from the table layout. RowIndex takes the page count
		// for the header, and the owner's progress maximum is set to it.
		this.rowsPerPage = tableLayout.GetRowsPerPage();
		this.pageCount = tableLayout.CountPages(view);
		this.layout.TextLeft = this.layout.LeftOffset;
		this.layout.TextRight = this.layout.RenderSize.Width - this.layout.RightMargin;
		this.layout.RowIndex = this.pageCount;
		if (tableLayout.GetOwner() != null) {
			tableLayout.GetOwner().SetMaximum(pageCount);
		}
	}
}
