/*
 * Draws the rows of a data source as a scrolling table on a WPF canvas, and turns mouse, keyboard
 * and drag-and-drop input on it into controller calls and record transfers. The constructor binds
 * the view to the model's GridViewer and picks a badge layout for coordinate-only or record
 * sources. It also builds a cached TableLayout whose drawing callbacks point back at this view,
 * and subscribes to EventBus notifications that re-run layout. OnRender hands its DrawingContext
 * to that renderer, draws frame, headings and grid, then walks a cursor from the controller's
 * current position, drawing point or measurement rows until the canvas height is filled.
 * HandleMouseMove packs this source, one record or a selection request into named drag formats,
 * HandleDrop reads those same formats back into this source, and Detach undoes the constructor's
 * wiring.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

namespace App.Views
{
    /// <summary>
    /// Canvas for viewing and editing the rows of a data source.
    /// </summary>
    public sealed class DataSourceView : Canvas, IDataViewHost, IDragDropHandler
    {
        /// <summary>
        /// Grid controller for this view; the constructor stores the model's viewer here before
        /// building any badge layout, because those layouts bind methods of this controller as
        /// callbacks.
        /// </summary>
        private GridViewer controller;

        /// <summary>
        /// Set once in the constructor and read by nearly every drawing and layout member, so the
        /// view expects a non-null model.
        /// </summary>
        private readonly DataSourceViewModel viewModel;

        // Render info for normal draw.
        private TableLayout renderer;

        /// <summary>
        /// Badge layouts are built on first request, one per kind of source, and cached so the same
        /// BrushFilter sections survive relayouts; SetLayout is private and only the constructor
        /// picks which one is active.
        /// </summary>
        private ColumnLayout coordinatesLayout;
        private ColumnLayout recordsLayout;

        /// <summary>
        /// Badge brushes are static, so the first view that looks one up with FindResource caches
        /// it for every later view in the process; FindResource throws when the key cannot be found
        /// from this element.
        /// </summary>
        private static DrawingBrush activeDataSourceBrush;
        private static DrawingBrush activeNotebookPageBrush;
        private static DrawingBrush readingAuxiliaryBrush;
        private static DrawingBrush readingStoringBrush;
        private static DrawingBrush readingWorkingBrush;
        private static DrawingBrush writingAuxiliaryBrush;
        private static DrawingBrush writingStoringBrush;

        /// <summary>
        /// Active badge layout, read by LayoutColumns to size and place its sections and by
        /// DrawBadge when painting row badges.
        /// </summary>
        private ColumnLayout layout;

        /// <summary>
        /// When model is null the constructor returns before any setup, leaving the view with no
        /// controller, layout, renderer or subscriptions.
        /// </summary>
        public DataSourceView(DataSourceViewModel model)
        {
            if (model == null)
            {
                return;
            }

            this.viewModel = model;

            Focusable = true;
            ClipToBounds = true;
            Background = TableLayout.GetBackgroundBrush();

            // Has to run before SetLayout below: the layout getters create delegates from
            // GetController() methods, which needs the controller already in place.
            SetController(model.viewer);

            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;

            // The controller receives the data source and this canvas as its grid control, so its
            // own scrolling and input handling work against this view.
            GetController().SetDataSource(model.GetDataSource());

            GetController().SetGridControl(this);

            // Drag-enter is caught in the preview phase, before child elements see it.
            this.PreviewDragEnter += HandleDragEnter;

            // Coordinate-only sources get the three-section point badge layout; all others get the
            // two-section record layout.
            if (model.GetDataSource().IsCoordinatesOnly())
            {
                SetLayout(GetCoordinatesLayout());
            }
            else
            {
                SetLayout(GetRecordsLayout());
            }

            // Order matters here: the layout must already be set because LayoutColumns enables and
            // positions its sections, and GetRenderer builds and lays out the renderer on this
            // first call.
            AttachEvents();
            LayoutColumns(this.GetRenderer());
            Style = StyleProvider.GetStyle(this, "Canvas/mPointBook");

            // Only coordinate sources register as drop targets; HandleDrop likewise adds items
            // only when this source IsCoordinates.
            if (model.GetDataSource().IsCoordinates())
            {
                DragDropInfo dragDropInfo = new DragDropInfo(ControlGroup.GetDefault(), BindingMode.MoveTarget);
                DragDropHelper.Register(this, this, dragDropInfo);
            }

            // React to settings changes
            EventBus.Subscribe(NotificationKind.MetadataChanged, this, null, OnDataChanged, 0);
            EventBus.Subscribe(NotificationKind.DisplayFormatsChanged, this, null, OnDataChanged, 0);
            EventBus.Subscribe(NotificationKind.GeometryDefinitionChanged, this, null, OnDataChanged, 0);
            EventBus.Subscribe(NotificationKind.ActiveDataSourceChanged, this, null, OnDataChanged, 0);
            EventBus.Subscribe(NotificationKind.CodeTableChanged, this, null, OnDataChanged, 0);
            // Font changes rebuild the whole renderer, and comparer changes reset the controller's
            // ordering; every other subscribed notification goes through OnDataChanged.
            EventBus.Subscribe(NotificationKind.FontsChanged, this, null, OnFontsChanged, 0);
            EventBus.Subscribe(NotificationKind.DefaultComparerChanged, this, null, OnComparerChanged, 0);

            // Raising DisplayFormatsChanged after subscribing lets OnDataChanged, registered just
            // above, apply the initial formatter, precision and column setup.
            EventBus.Raise(NotificationKind.DisplayFormatsChanged, null);
        }

        /// <summary>
        /// Returns the controller set by SetController; null if the constructor returned early.
        /// </summary>
        public GridViewer GetController()
        {
            return this.controller;
        }

        public void SetController(GridViewer value)
        {
            this.controller = value;
        }

        /// <summary>
        /// Builds the renderer on first call and caches it; OnFontsChanged and Detach clear the
        /// cache so the next call builds a fresh one. The callbacks it installs (DrawCellText,
        /// MeasureColumn, DrawTextAt, DrawLine) all paint through GetRenderer().Drawing, which
        /// OnRender sets for the length of a paint.
        /// </summary>
        public TableLayout GetRenderer()
        {
            if (this.renderer == null)
            {
                this.renderer = new TableLayout(this.viewModel, TableLayout.LayoutMode.Screen)
                {
                    DrawCell = DrawCellText,
                    MeasureColumn = MeasureColumn,
                    DrawText = DrawTextAt,
                    DrawLine = DrawLine,
                    ColumnTypes = this.viewModel.GetDataTypes(this.viewModel)
                };
                // The new renderer lays out its columns at once, with this view as host, before
                // any caller gets it back.
                this.renderer.LayoutColumns(this.viewModel, this);
            }
            return this.renderer;
        }

        /// <summary>
        /// True once the row filter holds a formatter other than the one
        /// GeometryFactory.GetDefaultFormatter returns, compared with the != operator.
        /// </summary>
        private bool HasOwnFormatter()
        {
            return this.GetFormatter() != GeometryFactory.GetDefaultFormatter();
        }

        /// <summary>
        /// The display formatter lives on the controller's row filter, so the cell painters and
        /// OnDataChanged all go through it instead of holding a copy in this view.
        /// </summary>
        private ValueFormatter GetFormatter()
        {
            return this.GetController().GetRowFilter().GetDisplayFormat();
        }

        private void SetFormatter(ValueFormatter value)
        {
            this.GetController().GetRowFilter().SetDisplayFormat(value);
        }

        /// <summary>
        /// Compares the application's data source host with this view's model; OnRender uses the
        /// result to draw the cursor frame black or light grey.
        /// </summary>
        private bool IsActiveDataSource()
        {
            return AppHost.GetDataSourceHost() == this.viewModel;
        }

        /// <summary>
        /// Point badge layout, built once per view. The order of the Sections.Add calls is the
        /// index that DrawBadge uses, so reordering them changes which badge the ColumnLayout
        /// section constants in DrawPointRow select.
        /// </summary>
        private ColumnLayout GetCoordinatesLayout()
        {
            if (this.coordinatesLayout == null)
            {
                this.coordinatesLayout = new ColumnLayout();

                List<DrawingBrush> list = new List<DrawingBrush>
                {
                    GetActiveDataSourceBrush()
                };
                // The callbacks bind the controller present at creation time; a controller
                // installed later through SetController is not seen by these sections.
                this.coordinatesLayout.Sections.Add(new BrushFilter(true, new Func<GDataSourceCursor, bool>(this.GetController().ToggleLock), list));
                list = new List<DrawingBrush>
                {
                    GetActiveNotebookPageBrush()
                };
                this.coordinatesLayout.Sections.Add(new BrushFilter(true, new Func<GDataSourceCursor, bool>(this.GetController().ToggleDeactivated), list));
                list = new List<DrawingBrush>
                {
                    GetWritingAuxiliaryBrush(),
                    GetWritingStoringBrush()
                };
                // The last section has no callback and two brushes, so the brush index DrawBadge
                // receives for it must be 0 or 1.
                this.coordinatesLayout.Sections.Add(new BrushFilter(false, null, list));
            }
            return this.coordinatesLayout;
        }

        /// <summary>
        /// Record badge layout, built once per view: a section bound to ToggleDeactivated with one
        /// brush, then a section bound to NotifyContentsChanged with three brushes.
        /// </summary>
        private ColumnLayout GetRecordsLayout()
        {
            if (this.recordsLayout == null)
            {
                this.recordsLayout = new ColumnLayout();

                List<DrawingBrush> list = new List<DrawingBrush>
                {
                    GetActiveNotebookPageBrush()
                };
                this.recordsLayout.Sections.Add(new BrushFilter(true, new Func<GDataSourceCursor, bool>(this.GetController().ToggleDeactivated), list));
                list = new List<DrawingBrush>
                {
                    GetReadingAuxiliaryBrush(),
                    GetReadingStoringBrush(),
                    GetReadingWorkingBrush()
                };
                // These three brushes are addressed by position, so the brushIndex DrawBadge
                // receives for this section must be 0, 1 or 2.
                this.recordsLayout.Sections.Add(new BrushFilter(true, new Func<GDataSourceCursor, bool>(this.GetController().NotifyContentsChanged), list));
            }
            return this.recordsLayout;
        }

        /// <summary>
        /// Each brush getter loads its resource into its static field on the first call from any
        /// view and reuses it afterwards; the cast throws if the resource is not a DrawingBrush.
        /// </summary>
        private DrawingBrush GetActiveDataSourceBrush()
        {
            if (activeDataSourceBrush == null)
            {
                activeDataSourceBrush = (DrawingBrush)FindResource("DataFlowModelActiveDataSource");
            }
            return activeDataSourceBrush;
        }

        private DrawingBrush GetActiveNotebookPageBrush()
        {
            if (activeNotebookPageBrush == null)
            {
                activeNotebookPageBrush = (DrawingBrush)FindResource("DataFlowModelActiveNotebookPage");
            }
            return activeNotebookPageBrush;
        }

        private DrawingBrush GetReadingAuxiliaryBrush()
        {
            if (readingAuxiliaryBrush == null)
            {
                readingAuxiliaryBrush = (DrawingBrush)FindResource("DataFlowModelReadingAuxiliaryDataSource");
            }
            return readingAuxiliaryBrush;
        }

        private DrawingBrush GetReadingStoringBrush()
        {
            if (readingStoringBrush == null)
            {
                readingStoringBrush = (DrawingBrush)FindResource("DataFlowModelReadingStoringDataSource");
            }
            return readingStoringBrush;
        }

        private DrawingBrush GetReadingWorkingBrush()
        {
            if (readingWorkingBrush == null)
            {
                readingWorkingBrush = (DrawingBrush)FindResource("DataFlowModelReadingWorkingDataSource");
            }
            return readingWorkingBrush;
        }

        private DrawingBrush GetWritingAuxiliaryBrush()
        {
            if (writingAuxiliaryBrush == null)
            {
                writingAuxiliaryBrush = (DrawingBrush)FindResource("DataFlowModelWritingAuxiliaryDataSource");
            }
            return writingAuxiliaryBrush;
        }

        private DrawingBrush GetWritingStoringBrush()
        {
            if (writingStoringBrush == null)
            {
                writingStoringBrush = (DrawingBrush)FindResource("DataFlowModelWritingStoringDataSource");
            }
            return writingStoringBrush;
        }

        /// <summary>
        /// Returns the layout picked in the constructor; it stays null when the constructor
        /// returned early.
        /// </summary>
        public ColumnLayout GetLayout()
        {
            return this.layout;
        }

        private void SetLayout(ColumnLayout value)
        {
            this.layout = value;
        }

        /// <summary>
        /// Tears down what the constructor set up: input handlers, the drag-drop registration and
        /// every EventBus subscription of this view, then disposes the controller, which is the
        /// same object as the model's viewer.
        /// </summary>
        public void Detach()
        {
            // Allow it to be GC'd
            this.renderer = null;

            DetachEvents();

            DragDropHelper.Unregister(this);
            EventBus.Unsubscribe(this);

            if (GetController() != null)
            {
                GetController().Dispose();
            }
        }

        /// <summary>
        /// Refuses a drop whose payload came from this very data source, so dragging rows onto
        /// their own table does nothing; every other payload is accepted. HandleDrop repeats the
        /// same comparison before adding anything.
        /// </summary>
        public bool CanDrop(DropContext context, DataObject data, BindingMode mode, IInputElement target)
        {
            TaskSettings dataObject = data.GetData("Coords-ZalsatraDataObject") as TaskSettings;
            if (dataObject.GetSettings().GetModel() == this.GetController().GetDataSource())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one dropped record to this view's source and reports whether it worked. Linked
        /// payloads go through the message hub's StoreCoordinate, all others are added directly
        /// with the given source kind; callers stop at the first false.
        /// </summary>
        private bool AddDroppedItem(IFullPointRecord item, TaskSettings dataObject, CoordinateContext context, GDataSource.SourceKind kind)
        {
            // Only the Linked bit of GetBaseFile's flags decides the route; other bits in the
            // value are ignored.
            if ((dataObject.GetBaseFile() & ItemFlags.Linked) != 0)
            {
                if (!AppHost.GetMessageHub().StoreCoordinate(this.GetController().GetDataSource(), item.GetTypedItem(), context, null, null, null))
                {
                    return false;
                }
            }
            else if (!this.GetController().GetDataSource().AddObject(item.GetTypedItem(), null, kind, context))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads back the formats HandleMouseMove writes: the Coords-ZalsatraDataObject settings
        /// must be present, and the single point, tuple and multi-point formats are then each
        /// handled in turn when present, not as alternatives.
        /// </summary>
        public void HandleDrop(object sender, DragEventArgs e)
        {
            // The helper's own drop handling runs before this view looks at the data.
            DragDropHelper.OnDrop(sender, e);

            IDataObject data = e.Data;
            if (!data.GetDataPresent("Coords-ZalsatraDataObject"))
            {
                e.Handled = true;
                return;
            }

            TaskSettings dataObject = data.GetData("Coords-ZalsatraDataObject") as TaskSettings;
            // A drop back onto the source it came from is ignored, matching CanDrop.
            if (dataObject.GetSettings().GetModel() == this.GetController().GetDataSource())
            {
                e.Handled = true;
                return;
            }

            // The coordinate context comes from the payload settings' controller when one is set;
            // otherwise a fresh context is used.
            CoordinateContext context = new CoordinateContext();

            if (dataObject?.GetSettings()?.GetController() != null)
            {
                context = dataObject?.GetSettings()?.GetController();
            }

            new SessionState();

            // When the payload is not locked, a single-point drop deletes the original from its
            // source once the copy is added, and a tuple drop clears the source's selection after
            // the transfer.
            bool isLocked = dataObject.GetIsLocked();
            // Nothing is added unless this view's own source holds coordinates.
            if (this.GetController().GetDataSource().IsCoordinates())
            {
                if (data.GetDataPresent("Coords-SinglePoint"))
                {
                    // HandleMouseMove stores the record's typed item under this format; anything
                    // that is not a GPoint logs and ends the drop.
                    GPoint gPoint = data.GetData("Coords-SinglePoint") as GPoint;
                    if (gPoint == null)
                    {
                        Logger.Log("gPoint == null");
                        return;
                    }
                    // If the add fails, the source record is left in place and the later formats
                    // are not examined.
                    if (!AddDroppedItem(gPoint, dataObject, context, GDataSource.SourceKind.Single))
                    {
                        return;
                    }
                    if (!isLocked && dataObject.GetSettings().GetModel() is GDataSource sourceDataSource)
                    {
                        // The original is removed by its storage index with immediate
                        // notification, only after the add above returned true.
                        sourceDataSource.DeleteAt(gPoint.GetStorageIndex(), null, NotifyMode.Immediate, DeleteOptions.None);
                    }
                }
                if (data.GetDataPresent("Coords-SingleTuple"))
                {
                    // The request names the dragging view's whole data source; a search cursor
                    // flagged SkipUnselected walks it record by record.
                    DataTransferRequest request = (DataTransferRequest)data.GetData("Coords-SingleTuple");
                    GDataSourceCursor cursor = new GDataSourceCursor(request.GetDataSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
                    cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);

                    // Batch mode is set on the context before the adds, and a single transaction
                    // on this view's source spans all of them.
                    context.SetBatchMode(true);

                    IScope transaction = GetController().GetDataSource().BeginTransaction(null);
                    try
                    {
                        while (cursor.MoveNext())
                        {
                            IFullPointRecord record = cursor.GetCurrentRecord();
                            // A failing record returns straight out: the finally block disposes
                            // the transaction without Commit having run, no contents-changed event
                            // is raised and the source selection is kept.
                            if (!AddDroppedItem(record, dataObject, context, GDataSource.SourceKind.Bulk))
                            {
                                return;
                            }
                        }
                        // Commit and the DataSourceContentsChanged notification happen once for
                        // the whole batch, after every record was added.
                        transaction.Commit();

                        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this.GetController().GetDataSource());
                    }
                    finally
                    {
                        if (transaction != null)
                        {
                            transaction.Dispose();
                        }
                    }
                    if (!isLocked && dataObject.GetSettings().GetModel() is GDataSource sourceDataSource)
                    {
                        sourceDataSource.ClearSelection();
                    }
                }
                if (data.GetDataPresent("Coords-MultiPoint"))
                {
                    // Multi-point drops follow the tuple pattern: batch mode, one transaction,
                    // stop at the first failed add, then a single commit and notification. The
                    // payload must be a List<GPoint>; the direct cast throws on anything else.
                    context.SetBatchMode(true);
                    IScope transaction = GetController().GetDataSource().BeginTransaction(null);
                    try
                    {
                        List<GPoint> points = (List<GPoint>)data.GetData("Coords-MultiPoint");
                        for (int index = 0; index < points.Count; index++)
                        {
                            GPoint point = points[index];
                            if (!AddDroppedItem(point, dataObject, context, GDataSource.SourceKind.Bulk))
                            {
                                return;
                            }
                        }
                        transaction.Commit();

                        EventBus.Raise(NotificationKind.DataSourceContentsChanged, this.GetController().GetDataSource());
                    }
                    finally
                    {
                        if (transaction != null)
                        {
                            transaction.Dispose();
                        }
                    }
                }
            }
        }

        private void HandleGotFocus(object sender, EventArgs e)
        {
            base.InvalidateVisual();
        }

        private void HandleLostFocus(object sender, EventArgs e)
        {
            base.InvalidateVisual();
        }

        /// <summary>
        /// Shared handler for metadata, display format, geometry, active source and code table
        /// notifications. It aligns the Prec2 flag with Prec, adjusts the formatter's precision and
        /// code display, then re-measures and rebuilds the columns and repaints.
        /// </summary>
        public void OnDataChanged(object sender, ChangeArgs e)
        {
            // Prec2 availability follows Prec: the flag is set to whatever IsTypeAllowed(Prec)
            // returns.
            viewModel.GetSelectionModel().SetTypeFlag(DataType.Prec2, viewModel.GetSelectionModel().IsTypeAllowed(DataType.Prec));
            // For a pending source still on the default formatter, a clone is installed first so
            // the precision and display-mode edits below land on this view's own formatter rather
            // than on the instance GetDefaultFormatter returns.
            if (this.GetController().GetDataSource().IsPending() && !this.HasOwnFormatter())
            {
                SetFormatter(this.GetFormatter().Clone());
            }
            // Precision is read from the data source on every notification, so it follows changes
            // to the source's precision.
            this.GetFormatter().ApplyPrecision(this.GetController().GetDataSource().GetPrecision());
            // The Code flag of the display mode is set or cleared to match the user's ShowCodes
            // grid setting; the | and & ~ masks leave all other flags as they were.
            if (AppHost.GetUserSettings().GetGridSettings().ShowCodes)
            {
                MeasurementSettings settings = this.GetFormatter().GetDisplaySettings();
                settings.DisplayMode = settings.DisplayMode | DisplayFlags.Code;
            }
            else
            {
                MeasurementSettings settings = this.GetFormatter().GetDisplaySettings();
                settings.DisplayMode = settings.DisplayMode & ~DisplayFlags.Code;
            }
            // The view's own layout (row measure, viewport rows, badge positions) runs first; the
            // renderer then rebuilds its column set from the view model and lays it out again.
            LayoutColumns(GetRenderer());

            GetRenderer().BuildColumns(this.viewModel);
            GetRenderer().LayoutColumns(this.viewModel, this);

            // Redraw the entire canvas
            base.InvalidateVisual();
        }

        public void OnFontsChanged(object sender, ChangeArgs e)
        {
            // Drop the cached render info so it is rebuilt with the new fonts.
            this.renderer = null;

            // GetRenderer builds a fresh TableLayout, which lays out its columns, and
            // LayoutColumns then recomputes row height, viewport rows and badge sizes from it.
            LayoutColumns(GetRenderer());

            // Redraw the entire canvas
            base.InvalidateVisual();
        }

        /// <summary>
        /// Clears the controller's ordering with SetOrdering(null) and repaints; nothing happens
        /// when no controller is set.
        /// </summary>
        public void OnComparerChanged(object sender, ChangeArgs e)
        {
            if (this.GetController() != null)
            {
                this.GetController().SetOrdering(null);

                // Redraw the entire canvas
                base.InvalidateVisual();
            }
        }

        /// <summary>
        /// Example: ActualHeight 400, RowBottom 40 and RowHeight 18 give 360 / 18 = 20 rows; a
        /// height of 410 gives 20.55, truncated to 20, so a partly visible last row is not counted.
        /// LayoutColumns hands the same value to the controller.
        /// </summary>
        public int GetVisibleRowCount()
        {
            return (int)((base.ActualHeight - GetRenderer().RowBottom) / GetRenderer().RowHeight);
        }

        /// <summary>
        /// Column width is the bold width of GetWidth() + 4 copies of the digit '2' at the table's
        /// point size; a width of 6 measures the ten-character string 2222222222.
        /// </summary>
        private double MeasureColumn(TableLayout table, ColumnFormat column)
        {
            int length = column.GetWidth() + 4;
            string str = new string('2', length);
            FormattedText formattedText = new FormattedText(str, CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, table.GetBoldTypeface(), table.FontSettings.GetPointSize(), Brushes.Black);
            return formattedText.Width;
        }

        // This is only called when changing configuration, not when painting the canvas.
        public void LayoutColumns(TableLayout table)
        {
            // The change badge section is enabled only for coordinate-only sources with an active
            // checker, matching DrawPointRow, which draws that badge only when HasActiveChecker is
            // true.
            if (GetController().GetDataSource().IsCoordinatesOnly())
            {
                GetLayout().Sections[ColumnLayout.PointChangeSection].Enabled = GetController().GetDataSource().HasActiveChecker();
            }

            // The row is measured first because everything below reads RowHeight and RowBottom.
            table.MeasureRow(this.viewModel);

            // Determine the visible line area
            GetController().SetRowHeight(GetRenderer().RowHeight);
            // Viewport rows use the same arithmetic as GetVisibleRowCount.
            GetController().SetViewportRows((int)((base.ActualHeight - table.RowBottom) / GetRenderer().RowHeight));

            // Badges are squares 60% of a row high, spaced by a third of their size and pushed
            // down by slightly more than half the leftover height (factor 1.1). For RowHeight 20:
            // size 12, spacing 4, top offset (20 - 12) / 2 * 1.1 = 4.4.
            double height = table.RowHeight * 0.6;
            GetLayout().SetSpacing(height / 3d);
            GetLayout().SetTopOffset((table.RowHeight - height) / 2d * 1.1d);

            // Position the badge sections
            double num = GetLayout().GetSpacing();
            // Each enabled section gets its x position in MinScale and its size in MaxScale,
            // placed left to right; disabled ones take no space and keep their old values. With
            // size 12 and spacing 4, three enabled sections sit at x 4, 20 and 36 and the width
            // becomes 52; disabling the middle one moves the third to 20 and the width to 36.
            for (int index = 0; index < GetLayout().Sections.Count; index++)
            {
                BrushFilter section = GetLayout().Sections[index];
                if (section.Enabled)
                {
                    section.MinScale = num;
                    section.MaxScale = height;
                    num += GetLayout().GetSpacing() + section.MaxScale;
                }
            }
            // The stored width includes the trailing gap after the last section.
            GetLayout().SetWidth(num);
        }

        private void BeforeRender()
        {
        }

        /// <summary>
        /// Draws label followed directly by the source's geometry name for kind, with no separator,
        /// at the table's left text edge for Left alignment and at its right text edge for any
        /// other alignment.
        /// </summary>
        public void DrawAnnotation(TableLayout table, GDataSource dataSource, double y, HorizontalAlignment alignment, string label, AttributeCatalog.AttributeKind kind)
        {
            string col = dataSource.GetGeometryNames()[kind];
            string str = string.Format("{0}{1}", label, col);

            Point arg;
            if (alignment == HorizontalAlignment.Left)
            {
                arg = new Point(table.TextLeft, y);
            }
            else
            {
                arg = new Point(table.TextRight, y);
            }
            table.DrawText(str, arg, alignment);
        }

        /// <summary>
        /// Print header: a title row holding a centred title and texts on both sides between two
        /// rules, then the attribute lines chosen in the print settings. On screen it draws
        /// nothing.
        /// </summary>
        public void DrawFrame(TableLayout table)
        {
            // Get out of here if nothing to do.
            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                return;
            }

            string title;
            if (viewModel.GetDataSource().IsCoordinates())
            {
                title = LocalizedStrings3.GetText18();
            }
            else
            {
                title = LocalizedStrings3.GetText19();
            }

            // The left text fills a localized format with the global primary and secondary texts;
            // the right text fills one with the table's ColumnIndex and RowIndex.
            string leftText = string.Format(LocalizedStrings3.GetText01(),
                GlobalState.Instance.PrimaryText,
                GlobalState.Instance.SecondaryText);
            string rightText = string.Format(LocalizedStrings3.GetText12(), table.ColumnIndex, table.RowIndex);

            // num is the y of the current text line and num2 the y of the next rule; both advance
            // by RowSpacing together.
            double num = table.ContentTop + table.TextPadding;
            double num2 = table.BaseY;
            table.DrawLine.Invoke(table.BorderPen, new Point(table.LeftOffset, num2), new Point(table.RenderSize.Width - table.RightMargin, num2));
            Point arg = new Point((table.TextLeft + table.TextRight) / 2d, num);
            table.DrawText(title, arg, HorizontalAlignment.Center);
            arg = new Point(table.TextLeft, num);
            table.DrawText(leftText, arg, HorizontalAlignment.Left);
            arg = new Point(table.TextRight, num);
            table.DrawText(rightText, arg, HorizontalAlignment.Right);
            num += table.RowSpacing;
            num2 += table.RowSpacing;
            table.DrawLine.Invoke(table.BorderPen, new Point(table.LeftOffset, num2), new Point(table.RenderSize.Width - table.RightMargin, num2));

            // Print out the source data.
            AttributeCatalog.CurveSpec printedItems;
            // Coordinate sources print the attributes in the PointHeader mask, all others those in
            // MeasurementHeader; an attribute appears when its spec bits intersect the mask.
            if (viewModel.GetDataSource().IsCoordinates())
            {
                printedItems = AppHost.GetUserSettings().GetPrintSettings().PointHeader;
            }
            else
            {
                printedItems = AppHost.GetUserSettings().GetPrintSettings().MeasurementHeader;
            }

            // num5 counts half-row slots: even values go left, odd ones right, and each time it
            // turns even a rule is drawn and a new line begins. An attribute whose GetCurve() is 0
            // takes both slots. Trace: A (curve 0) goes left and num5 runs 0 to 2, new line; B
            // (curve 1) goes left, num5 3; C goes right, num5 4, new line.
            int num5 = 0;
            foreach (BoundElement element in AttributeCatalog.AttributeDefinitions)
            {
                if ((printedItems & element.GetSpec()) != 0)
                {
                    HorizontalAlignment text;
                    if (num5 % 2 == 0)
                    {
                        text = HorizontalAlignment.Left;
                    }
                    else
                    {
                        text = HorizontalAlignment.Right;
                    }
                    DrawAnnotation(table, viewModel.GetDataSource(), num, text, element.GetLabel(), element.GetCurve());

                    if (element.GetCurve() == 0)
                    {
                        num5++;
                    }

                    num5++;
                    if (num5 % 2 == 0)
                    {
                        num2 += table.RowSpacing;
                        table.DrawLine.Invoke(table.BorderPen, new Point(table.LeftOffset, num2), new Point(table.RenderSize.Width - table.RightMargin, num2));
                        num += table.RowSpacing;
                    }
                }
            }
        }

        /// <summary>
        /// Draws each available column's heading through DrawCell with a null item, which
        /// DrawCellText renders in bold.
        /// </summary>
        public void DrawRowLabels(TableLayout table)
        {
            // On screen, the header band of the source the message hub reports as current is
            // filled with the highlight brush.
            if (table.Mode == TableLayout.LayoutMode.Screen &&
                GetController().GetDataSource() == AppHost.GetMessageHub().GetCurrentDataSource())
            {
                Rect rectangle = new Rect(0d, 0d, base.ActualWidth, table.RowBottom);
                table.Drawing.DrawRectangle(TableLayout.GetHighlightBrush(), null, rectangle);
            }

            // Print each of the headings.
            if (GetController() != null)
            {
                foreach (ColumnFormat column in table.Columns.GetItems())
                {
                    if (viewModel.IsTypeAvailable(column.GetDataType()))
                    {
                        string heading = column.GetText();
                        // For distances, decide whether to display slope or horizontal.
                        if (column.GetDataType() == DataType.Distance && heading.Contains('&'))
                        {
                            // A distance heading containing '&' is converted to a
                            // ColumnDescriptor; field 0 is shown when the source HasMeasurements,
                            // field 1 otherwise.
                            ColumnDescriptor descriptor = (ColumnDescriptor)column.GetText();
                            if (GetController().GetDataSource().HasMeasurements())
                            {
                                heading = (string)descriptor.FieldAt(0, CacheDecoder.LookupString(1405716376));
                            }
                            else
                            {
                                heading = (string)descriptor.FieldAt(1, CacheDecoder.LookupString(1405716376));
                            }
                        }

                        // Show the ordering direction
                        if (table.Mode == TableLayout.LayoutMode.Screen)
                        {
                            // Descending wins if both bits are set; with neither bit the heading
                            // stays as it is.
                            DataType sortKey = TableOrderingInfo.GetSortKey(column.GetDataType());
                            TableOrderingInfo.OrderingState ordering = GetController().GetSortState(sortKey);

                            if ((ordering & TableOrderingInfo.OrderingState.Descending) != 0)
                            {
                                heading = "\u2193" + heading;
                            }
                            else if ((ordering & TableOrderingInfo.OrderingState.Ascending) != 0)
                            {
                                heading = "\u2191" + heading;
                            }
                        }

                        // Headings sit on the lower header line. When the view model has a
                        // selection, columns with a negative column index are raised by half a row
                        // spacing, while grouped columns stay below the captions DrawGrid draws
                        // for them.
                        double num = table.RowBottom - table.RowSpacing + table.TextPadding;
                        if (viewModel.HasSelection() && column.GetColumnIndex() < 0)
                        {
                            num -= table.RowSpacing / 2d;
                        }

                        table.DrawCell.Invoke(null, column, heading, num, CellFlags.Heading, null);
                    }
                }
            }
        }

        /// <summary>
        /// Centres the source's geometry name for the group between left and right, on the upper
        /// header line.
        /// </summary>
        private void DrawGroupCaption(TableLayout table, int group, double left, double right)
        {
            string s = GetController().GetDataSource().GetGeometryName(group);
            double num = table.RowTop + table.TextPadding;
            Point arg = new Point((left + right) / 2d, num);
            table.DrawText(s, arg, HorizontalAlignment.Center);
        }

        /// <summary>
        /// Draws the header rules and column separators. Negative top or bottom stand for the
        /// header band edges; DrawContent passes -1 for both.
        /// </summary>
        private void DrawGrid(TableLayout table, double top, double bottom)
        {
            Pen pen = new Pen(Brushes.Black, 1d);
            double num = pen.Thickness / 2d;
            // First and last columns of groups 0 and 1 among non-bold available columns; they
            // bound each group's caption and middle rule.
            ColumnFormat firstUpper = null;
            ColumnFormat lastUpper = null;
            ColumnFormat firstLower = null;
            ColumnFormat lastLower = null;

            foreach (ColumnFormat column in table.Columns.GetItems())
            {
                if (!column.GetIsBold() &&
                    viewModel.IsTypeAvailable(column.GetDataType()))
                {
                    if (column.GetColumnIndex() == 0)
                    {
                        if (firstUpper == null)
                        {
                            firstUpper = column;
                        }
                        lastUpper = column;
                    }
                    if (column.GetColumnIndex() == 1)
                    {
                        if (firstLower == null)
                        {
                            firstLower = column;
                        }
                        lastLower = column;
                    }
                }
            }

            // On screen a guideline set snaps the 1-pixel lines to whole pixels; guideline
            // positions are offset by half the pen thickness, 0.5.
            GuidelineSet gset = null;
            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                gset = new GuidelineSet();
                gset.GuidelinesY.Add(table.RowBottom + num);
                table.Drawing.PushGuidelineSet(gset);
            }
            // Middle of the header band, where group captions are separated from the column
            // headings below.
            double num2 = (table.RowTop + table.RowBottom) / 2d;

            foreach (ColumnFormat column in table.Columns.GetItems())
            {
                if (viewModel.IsTypeAvailable(column.GetDataType()))
                {
                    // The NumPrefix column gets no right-hand separator while Num is allowed.
                    if (column.GetDataType() != DataType.NumPrefix || !viewModel.GetSelectionModel().IsTypeAllowed(DataType.Num))
                    {
                        if (!column.GetIsVisible())
                        {
                            Point point = new Point(column.GetRightPadding(), top);
                            // With top negative, separators start at RowTop; with a selection, a
                            // grouped column that is not the last of its group starts at the
                            // header middle, so only group boundaries cut through the caption
                            // line.
                            if (top < 0)
                            {
                                point = new Point(column.GetRightPadding(), table.RowTop);
                                if (column.GetColumnIndex() >= 0 && column != lastLower && column != lastUpper && viewModel.HasSelection())
                                {
                                    point = new Point(column.GetRightPadding(), num2);
                                }
                            }
                            Point point2 = new Point(column.GetRightPadding(), bottom);
                            // A negative bottom ends separators at RowBottom.
                            if (bottom < 0)
                            {
                                point2 = new Point(column.GetRightPadding(), table.RowBottom);
                            }
                            if (table.Mode == TableLayout.LayoutMode.Screen)
                            {
                                gset.GuidelinesX.Add(column.GetRightPadding() + num);
                            }
                            table.DrawLine.Invoke(pen, point, point2);
                        }
                    }
                }
            }
            // Group captions and their middle rule appear only while the view model has a
            // selection, the same condition that raises ungrouped headings.
            if (viewModel.HasSelection())
            {
                if (firstUpper != null && lastUpper != null)
                {
                    DrawGroupCaption(table, 0, firstUpper.GetLeftPadding(), lastUpper.GetRightPadding());
                    table.DrawLine.Invoke(pen, new Point(firstUpper.GetLeftPadding(), num2), new Point(lastUpper.GetRightPadding(), num2));
                }
                if (firstLower != null && lastLower != null)
                {
                    DrawGroupCaption(table, 1, firstLower.GetLeftPadding(), lastLower.GetRightPadding());
                    table.DrawLine.Invoke(pen, new Point(firstLower.GetLeftPadding(), num2), new Point(lastLower.GetRightPadding(), num2));
                }
            }
            // Print output adds a rule along the top of the header; both modes draw the rule under
            // it.
            if (table.Mode == TableLayout.LayoutMode.Print)
            {
                table.DrawLine.Invoke(pen, new Point(table.LeftOffset, table.RowTop), new Point(table.RenderSize.Width - table.RightMargin, table.RowTop));
            }
            table.DrawLine.Invoke(pen, new Point(table.LeftOffset, table.RowBottom), new Point(table.RenderSize.Width - table.RightMargin, table.RowBottom));
            if (gset != null)
            {
                table.Drawing.Pop();
            }
        }

        /// <summary>
        /// Re-lays out the columns on every paint once the renderer has a normal typeface, then
        /// draws frame, headings and grid; the -1 arguments select the header extent in DrawGrid.
        /// </summary>
        public void DrawContent(TableLayout table)
        {
            if (table.GetNormalTypeface() != null)
            {
                table.LayoutColumns(viewModel, this);
            }
            DrawFrame(table);
            DrawRowLabels(table);
            DrawGrid(table, -1d, -1d);
        }

        /// <summary>
        /// Draws column separators for one row span; the row painters pass the row's top and
        /// bottom. In print mode it also draws the left, right and bottom border from ContentTop
        /// down to bottom, so each printed row extends the outer frame.
        /// </summary>
        public void DrawVerticalGuides(TableLayout table, double top, double bottom)
        {
            Pen pen = new Pen(Brushes.Black, 1d);
            double num = pen.Thickness / 2d;
            GuidelineSet gset = null;
            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                gset = new GuidelineSet();
                gset.GuidelinesY.Add(table.RowBottom + num);
                table.Drawing.PushGuidelineSet(gset);
            }
            if (table.Mode == TableLayout.LayoutMode.Print)
            {
                table.DrawLine.Invoke(pen, new Point(table.Columns[0].GetLeftPadding(), table.ContentTop), new Point(table.Columns[0].GetLeftPadding(), bottom));
                table.DrawLine.Invoke(pen, new Point(table.RenderSize.Width - table.RightMargin, table.ContentTop), new Point(table.RenderSize.Width - table.RightMargin, bottom));
                table.DrawLine.Invoke(pen, new Point(table.Columns[0].GetLeftPadding(), bottom), new Point(table.RenderSize.Width - table.RightMargin, bottom));
            }
            foreach (ColumnFormat column in table.Columns.GetItems())
            {
                if (viewModel.IsTypeAvailable(column.GetDataType()))
                {
                    if (column.GetDataType() != DataType.NumPrefix || viewModel.GetSelectionModel().IsTypeAllowed(DataType.Num) == false)
                    {
                        if (!column.GetIsVisible())
                        {
                            // A top of 0 or less clamps to 0; a negative bottom runs to the canvas
                            // height, or to 5000 while ActualHeight is still 0.
                            Point point = new Point(column.GetRightPadding(), top > 0 ? top : 0d);
                            Point point2 = new Point(column.GetRightPadding(), bottom);
                            if (bottom < 0)
                            {
                                point2 = new Point(column.GetRightPadding(), 5000d);
                                if (base.ActualHeight > 0)
                                {
                                    point2.Y = base.ActualHeight;
                                }
                            }
                            if (gset != null)
                            {
                                gset.GuidelinesX.Add(column.GetRightPadding() + num);
                            }
                            table.DrawLine.Invoke(pen, point, point2);
                        }
                    }
                }
            }
            if (gset != null)
            {
                table.Drawing.Pop();
            }
        }

        /// <summary>
        /// Renderer callback for header texts: null or empty strings are skipped, others are drawn
        /// in the bold typeface with centred alignment and a height cap of 240.
        /// </summary>
        private void DrawTextAt(string text, Point position, HorizontalAlignment alignment)
        {
            if (!string.IsNullOrEmpty(text))
            {
                FormattedText formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GetRenderer().GetBoldTypeface(), GetRenderer().FontSettings.GetPointSize(), Brushes.Black);
                formattedText.TextAlignment = TextAlignment.Center;
                formattedText.MaxTextWidth = 0d;
                formattedText.MaxTextHeight = 240d;
                GetRenderer().Drawing.DrawText(formattedText, position);
            }
        }

        /// <summary>
        /// Renderer callback for every cell, headings included: typeface and brush come from the
        /// renderer's selection for the item, column and flags.
        /// </summary>
        private void DrawCellText(IPointData item, ColumnFormat column, string text, double top, CellFlags flags, BrushHolder brush)
        {
            FormattedText formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, GetRenderer().SelectTypeface(item, column, flags, TableLayout.TextStyle.Default), GetRenderer().FontSettings.GetPointSize(), GetRenderer().SelectBrush(item));
            // A null item marks a heading, as passed by DrawRowLabels, and is forced bold.
            if (item == null)
            {
                formattedText.SetFontWeight(FontWeights.Bold);
            }
            // A BrushHolder that carries a brush overrides the colour chosen by SelectBrush.
            if (brush != null && brush.GetBrush() != null)
            {
                formattedText.SetForegroundBrush(brush.GetBrush());
            }
            formattedText.TextAlignment = column.GetAlignment();
            // Width is right - left - top padding + bottom padding. For left 100, right 180, top
            // padding 3 and bottom padding 2 that is 79; left-aligned text starts at 103 and spans
            // to 182, other alignments start at 98 and span to 177.
            formattedText.MaxTextWidth = column.GetRightPadding() - column.GetLeftPadding() - column.GetTopPadding();
            formattedText.MaxTextWidth += column.GetBottomPadding();
            formattedText.MaxTextHeight = GetRenderer().RowHeight;
            top += GetRenderer().VerticalPadding;
            if (column.GetAlignment() == TextAlignment.Left)
            {
                GetRenderer().Drawing.DrawText(formattedText, new Point(column.GetLeftPadding() + column.GetTopPadding(), top));
                return;
            }
            GetRenderer().Drawing.DrawText(formattedText, new Point(column.GetLeftPadding() - column.GetBottomPadding(), top));
        }

        public void DrawLine(Pen pen, Point start, Point end)
        {
            GetRenderer().Drawing.DrawLine(pen, start, end);
        }

        /// <summary>
        /// GPoint items go to DrawPointRow; any other item is cast with as to GMeasData and drawn
        /// as a measurement row.
        /// </summary>
        public void DrawRow(TableLayout table, GDataSourceCursor cursor, IPointData item, double top)
        {
            if (item is GPoint)
            {
                DrawPointRow(table, cursor.GetDataSource(), item as GPoint, top);
                return;
            }
            DrawMeasurementRow(table, cursor, item as GMeasData, top);
        }

        /// <summary>
        /// Fills a square badge at the section's MinScale x and MaxScale size, both set by
        /// LayoutColumns, with y at the row top plus the layout's top offset; brushIndex indexes
        /// the section's brush list.
        /// </summary>
        public void DrawBadge(double top, int sectionIndex, int brushIndex)
        {
            BrushFilter section = GetLayout().Sections[sectionIndex];
            Rect rectangle = new Rect(section.MinScale, top + GetLayout().GetTopOffset(), section.MaxScale, section.MaxScale);
            GetRenderer().Drawing.DrawRectangle(section.Brushes[brushIndex], null, rectangle);
        }

        /// <summary>
        /// Formats one measurement value for its column type through the row filter's formatter and
        /// passes it to the renderer's DrawCell. Columns the view model does not offer are skipped,
        /// notes are drawn unformatted, and an unmatched type only logs.
        /// </summary>
        private void DrawMeasurementCell(TableLayout table, GMeasData item, ColumnFormat column, double top, BrushHolder brush)
        {
            if (false == viewModel.IsTypeAvailable(column.GetDataType()))
            {
                return;
            }

            // Cell flags come from the record's Num type for every column except Distance, which
            // asks for its own.
            CellFlags formatType = TableLayout.GetCellFlags(item, DataType.Num);

            if (column.GetDataType() == DataType.CompleteNum)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.PntId(), ValueFormatter.FormatOptions.WithPrefix), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.NumPrefix)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.PntId().GetPrefix()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.Num)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.PntId().GetNumber()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.HzAngle)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetHzAngle()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.ZAngle)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetZAngle()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.Distance)
            {
                CellFlags distanceFlags = TableLayout.GetCellFlags(item, DataType.Distance);
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetDistance()), top, distanceFlags, null);
                return;
            }

            if (column.GetDataType() == DataType.HeightDifference)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetHeightDifference()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.SignalHeight)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetSignalHeight()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.LevelBack)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetLevellingBack()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.LevelFwd)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetLevellingFwd()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.LevelSide)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetLevellingSide()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.OrthogonalRad)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetOrthogonalRad()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.OrthogonalPerp)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetOrthogonalPerp()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.Code)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetCode()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.Note)
            {
                table.DrawCell.Invoke(item, column, item.GetNote(), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.DateObserved)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetCreatedAt()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.DateCreated)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetModifiedAt()), top, formatType, null);
                return;
            }

            if (column.GetDataType() == DataType.DateModified)
            {
                table.DrawCell.Invoke(item, column, GetFormatter().Format(item.GetObserved()), top, formatType, null);
                return;
            }

            Logger.Log("Type of data not implemented");
        }

        /// <summary>
        /// Fills one row band across the whole canvas, RowHeight tall and shifted down half a pixel
        /// from top.
        /// </summary>
        private void FillRow(double top, Brush brush)
        {
            Rect rectangle = new Rect(0d, top + 0.5, base.ActualWidth, GetRenderer().RowHeight);
            GetRenderer().Drawing.DrawRectangle(brush, new Pen(), rectangle);
        }

        private void FillSelectedRow(double top)
        {
            this.FillRow(top, TableLayout.GridBrush);
        }

        private void FillHighlightedRow(double top)
        {
            this.FillRow(top, TableLayout.SelectionBrush);
        }

        /// <summary>
        /// Frames the controller's cursor row: black when this view's model is the active data
        /// source, light grey otherwise. It returns quietly when the controller, renderer or
        /// drawing context is missing.
        /// </summary>
        private void DrawCursorFrame(bool isActive)
        {
            if (GetController() == null)
            {
                return;
            }
            if (GetRenderer() == null)
            {
                return;
            }
            if (GetRenderer().Drawing == null)
            {
                return;
            }
            // Drawn only when the cursor is not before CurrentCursor, where OnRender starts
            // painting; y is RowBottom plus the rows before the cursor times RowHeight.
            if (GetController().GetCursor() >= GetController().CurrentCursor)
            {
                double num = GetRenderer().RowBottom + GetController().CountRowsBefore(GetController().GetCursor()) * GetRenderer().RowHeight;
                if (num > 0)
                {
                    // Example: RowBottom 40, three rows before and RowHeight 18 put the row at
                    // 94.5 to 112.5; the 2-pixel pen is inset by 1 so its stroke stays inside,
                    // giving a rectangle from (0.5, 95.5) to (ActualWidth - 18.5, 111.5).
                    int num2 = 2;
                    Pen pen;
                    if (isActive)
                    {
                        pen = new Pen(Brushes.Black, num2);
                    }
                    else
                    {
                        pen = new Pen(Brushes.LightGray, num2);
                    }
                    double num3 = num2 / 2d;
                    num += 0.5;
                    double num4 = base.ActualWidth - 17d - 0.5;
                    double num5 = num + GetRenderer().RowHeight;
                    Point pt = new Point(-0.5 + num3, num + num3);
                    Point pt2 = new Point(num4 - num3, num5 - num3);
                    GetRenderer().Drawing.DrawRectangle(null, pen, new Rect(pt, pt2));
                }
            }
        }

        /// <summary>
        /// Starts from an empty tenth-precision geometry, takes ExtendedC's item when the record
        /// HasInfo, and if the result is still invalid asks the origin point, when one exists, to
        /// derive it from ExtendedA; the out value is then whatever TryGetGeometry leaves.
        /// </summary>
        public void ResolveGeometry(IFullPointRecord record, out GPntGeometry geometry)
        {
            geometry = new GPntGeometry(GPntGeometry.Precision.Tenth);
            if (record.HasInfo())
            {
                geometry = record.GetExtendedC().GetTypedItem();
            }
            if (!geometry.IsValid() && AppHost.GetOriginPoint() != null)
            {
                AppHost.GetOriginPoint().TryGetGeometry(record.GetExtendedA(), out geometry);
            }
        }

        /// <summary>
        /// Paints one point row: on screen the background fill and badges first, then every
        /// available column's value, then the row's separators.
        /// </summary>
        public void DrawPointRow(TableLayout table, GDataSource dataSource, IFullPointRecord record, double top)
        {
            BrushHolder brush = new BrushHolder(record);

            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                // A selected row gets the selection fill; the highlight fill applies only to
                // unselected rows.
                if (record.IsSelected)
                {
                    FillSelectedRow(top);
                }
                else if (record.HasAttribute(DataObjectAttributes.Highlighted))
                {
                    FillHighlightedRow(top);
                }
                if (record.HasAttribute(DataObjectAttributes.Deactivated))
                {
                    DrawBadge(top, ColumnLayout.PointMarkSection, 0);
                }
                if (record.IsLocked())
                {
                    DrawBadge(top, ColumnLayout.PointLockSection, 0);
                }
                // The change badge appears only for temporary records while the source has an
                // active checker; brush 1 marks ChangedAgainstDb, brush 0 otherwise.
                if (record.IsTemporary() && viewModel.GetDataSource().HasActiveChecker())
                {
                    int changed = record.HasAttribute(DataObjectAttributes.ChangedAgainstDb) ? 1 : 0;
                    DrawBadge(top, ColumnLayout.PointChangeSection, changed);
                }
            }

            IKeyedItem pointId = record.GetId();

            GPntGeometry gPntGeometry;
            // The X/Y/Z geometry is ExtendedA's own item when valid; otherwise the origin point
            // derives one from ExtendedC.
            if (record.GetExtendedA().IsValid())
            {
                gPntGeometry = record.GetExtendedA().GetTypedItem();
            }
            else
            {
                AppHost.GetOriginPoint().TryGetGeometryAlt(record.GetExtendedC(), out gPntGeometry);
            }

            bool hasInfo = record.HasInfo();

            // Geometry for the B, L and H columns is resolved at most once per row, on the first
            // of those columns met.
            GPntGeometry resolvedGeometry = null;
            foreach (ColumnFormat column in table.Columns.GetItems())
            {
                if (viewModel.IsTypeAvailable(column.GetDataType()))
                {
                    // The three flag sets differ only in the bool: X/Y/Z cells get true when the
                    // record has no info, B/L/H cells when it has, and all other cells always get
                    // true.
                    CellFlags formatType = TableLayout.GetCellFlags(record, true);
                    CellFlags coordinateFlags = TableLayout.GetCellFlags(record, !hasInfo);
                    CellFlags derivedFlags = TableLayout.GetCellFlags(record, hasInfo);

                    if (column.GetDataType() == DataType.CompleteNum)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(pointId, ValueFormatter.FormatOptions.WithPrefix), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.NumPrefix)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(pointId.GetPrefix()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.Num)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(pointId.GetNumber()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.X)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(gPntGeometry.GetCoordinateA()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Y)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(gPntGeometry.GetCoordinateB()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Z)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(gPntGeometry.GetCoordinateC()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Type)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetType()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.Prec)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedA().GetPrecision()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.X2)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedB().GetCoordinateA()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Y2)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedB().GetCoordinateB()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Z2)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedB().GetCoordinateC()), top, coordinateFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.B)
                    {
                        if (resolvedGeometry == null)
                        {
                            ResolveGeometry(record, out resolvedGeometry);
                        }
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(resolvedGeometry.GetCoordinateD()), top, derivedFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.L)
                    {
                        if (resolvedGeometry == null)
                        {
                            ResolveGeometry(record, out resolvedGeometry);
                        }
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(resolvedGeometry.GetCoordinateE()), top, derivedFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.H)
                    {
                        if (resolvedGeometry == null)
                        {
                            ResolveGeometry(record, out resolvedGeometry);
                        }
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(resolvedGeometry.GetCoordinateF()), top, derivedFlags, brush);
                    }
                    else if (column.GetDataType() == DataType.Prec2)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedB().GetPrecision()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.Origin)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetExtendedA().GetOrigin()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.Code)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetCode()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.Note)
                    {
                        table.DrawCell.Invoke(record, column, record.GetNote(), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.DateObserved)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetCreatedAt()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.DateCreated)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetModifiedAt()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.DateModified)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetObserved()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.CadastreNo)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(pointId.GetCadastreNo()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.CadastreName)
                    {
                        table.DrawCell.Invoke(record, column, DataIndexCache.LookupName((int)pointId.GetCadastreNo()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.CadastreMNo)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetCadastreNo()), top, formatType, brush);
                    }
                    else if (column.GetDataType() == DataType.ZpmzM)
                    {
                        table.DrawCell.Invoke(record, column, GetFormatter().Format(record.GetZpmzNo()), top, formatType, brush);
                    }
                    else if (column.GetDataType() >= DataType.UserCoord1 && column.GetDataType() <= DataType.UserCoord4)
                    {
                        // UserCoord1..UserCoord4 map to extended slots 0..3 by enum difference, so
                        // UserCoord3 gives 2; the value is formatted with that slot's ExtraText
                        // from the source's geometry settings, and records without the slot get no
                        // text.
                        int index = column.GetDataType() - DataType.UserCoord1;
                        if (record.HasIndex(index))
                        {
                            string text = string.Format(
                                dataSource.GetGeometryNames().GetSettings()[index].GetExtraText(),
                                record.GetExtendedInfo(index).GetValue());
                            table.DrawCell.Invoke(record, column, text, top, formatType, brush);
                        }
                    }
                    else
                    {
                        Logger.Log("Type of data not implemented");
                    }
                }
            }
            // On screen each row draws its own column separators over its height.
            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                DrawVerticalGuides(table, top, top + table.RowHeight);
            }
        }

        /// <summary>
        /// Paints one measurement row: selection fill and badges on screen, then every column, the
        /// line-start rule and the row's separators.
        /// </summary>
        private void DrawMeasurementRow(TableLayout table, GDataSourceCursor cursor, GMeasData record, double top)
        {
            BrushHolder brush = new BrushHolder(record);

            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                if (record.IsSelected)
                {
                    this.FillSelectedRow(top);
                }
                if (record.IsLocked())
                {
                    this.DrawBadge(top, ColumnLayout.MeasLockSection, 0);
                }
                // Line-start rows get a badge whose brush shows the hidden state of the records
                // after the station (unchanged, all shown or hidden), which a click on it toggles.
                if (record.MatchesFilter(AttributeFilter.LineStart))
                {
                    int brushIndex;
                    GDataSource.VisibilityOutcome otherKind;
                    // The line outcome picks the badge brush: StationLine for Unchanged,
                    // ControlLine for ShowAll, OtherLine for any other value.
                    GDataSource.VisibilityOutcome lineKind = (cursor.GetDataSource() as GDataSource_MeasData).ResolveVisibility(cursor, out otherKind);
                    if (lineKind == GDataSource.VisibilityOutcome.Unchanged)
                    {
                        brushIndex = ColumnLayout.StationLine;
                    }
                    else if (lineKind == GDataSource.VisibilityOutcome.ShowAll)
                    {
                        brushIndex = ColumnLayout.ControlLine;
                    }
                    else
                    {
                        brushIndex = ColumnLayout.OtherLine;
                    }
                    this.DrawBadge(top, ColumnLayout.MeasLineSection, brushIndex);
                }
            }

            // Write each item of the row.
            foreach (ColumnFormat column in table.Columns.GetItems())
            {
                // Every column is passed along; DrawMeasurementCell itself skips those the view
                // model does not offer.
                this.DrawMeasurementCell(table, record, column, top, brush);
            }

            // Draw a line above the row to mark the start of a new line
            if (record.MatchesFilter(AttributeFilter.LineStart))
            {
                Point startPoint = new Point(0, top);
                Point endPoint = new Point(1000, top);
                table.DrawLine(new Pen(Brushes.Black, 0.2), startPoint, endPoint);
            }

            if (table.Mode == TableLayout.LayoutMode.Screen)
            {
                DrawVerticalGuides(table, top, top + table.RowHeight);
            }
        }

        /// <summary>
        /// Must stay symmetric with DetachEvents, which Detach calls; a handler added here and not
        /// removed there keeps the view reachable from its own events.
        /// </summary>
        private void AttachEvents()
        {
            base.SizeChanged += this.HandleSizeChanged;
            base.KeyDown += this.HandleKeyDown;
            base.MouseDown += this.HandleMouseDown;
            base.MouseUp += this.HandleMouseUp;
            base.MouseMove += this.HandleMouseMove;
            base.MouseWheel += this.HandleMouseWheel;
            base.GotFocus += this.HandleGotFocus;
            base.LostFocus += this.HandleLostFocus;
        }

        private void DetachEvents()
        {
            base.SizeChanged -= this.HandleSizeChanged;
            base.KeyDown -= this.HandleKeyDown;
            base.MouseDown -= this.HandleMouseDown;
            base.MouseUp -= this.HandleMouseUp;
            base.MouseMove -= this.HandleMouseMove;
            base.MouseWheel -= this.HandleMouseWheel;
            base.GotFocus -= this.HandleGotFocus;
            base.LostFocus -= this.HandleLostFocus;
        }

        /// <summary>
        /// Paints the canvas: background by source kind, header and grid, then rows from the
        /// controller's current position until the height is filled, then the cursor frame.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Set the background colour.
            if (GetController().GetDataSource().IsMainSource())
            {
                Background = TableLayout.GetSelectionBrush();
            }
            else
            {
                Background = TableLayout.GetBackgroundBrush();
            }

            // Start by doing the default background paint
            base.OnRender(drawingContext);

            BeforeRender();

            // The renderer's callbacks read GetRenderer().Drawing, so it has to be set before
            // DrawContent and any row drawing.
            GetRenderer().Drawing = drawingContext;

            // On screen the render routines are based on the view's width and height.
            if (GetRenderer().Mode == TableLayout.LayoutMode.Screen)
            {
                // On screen the render size follows the canvas; in print mode the renderer keeps
                // the size it was given.
                GetRenderer().RenderSize = new Size(base.ActualWidth, base.ActualHeight);
            }

            DrawContent(GetRenderer());

            // With an invalid CurrentCursor, or one outside CountItems(DataScope.All), only the
            // header and grid are painted.
            if (!this.GetController().CurrentCursor.IsValid() ||
                !this.GetController().CurrentCursor.IsInRange(this.GetController().GetDataSource().CountItems(DataScope.All)))
            {
                return;
            }

            // A full cursor over the controller's index, placed at CurrentCursor, the first row
            // painted.
            GDataSourceCursor cursor = new GDataSourceCursor(
                GetController().GetDataSource(),
                GDataSourceCursor.CursorTypes.FullCursor,
                GetController().GetDataSourceIndex());
            cursor.SetPosition(GetController().CurrentCursor);

            double height = base.ActualHeight;
            double top = GetRenderer().RowBottom;
            // Rows rejected by IsRowVisible are skipped without taking vertical space; a null item
            // still uses up a row slot.
            while (top < height)
            {
                if (cursor.IsAtEnd())
                {
                    break;
                }

                if (viewModel.IsRowVisible(cursor) == false)
                {
                    cursor.MoveNext();
                }
                else
                {
                    // Paint the row at the current location.
                    IPointData item = cursor.GetCurrent();
                    if (item != null)
                    {
                        DrawRow(GetRenderer(), cursor, item, top);
                    }

                    top += this.GetRenderer().RowHeight;
                    cursor.MoveNext();
                }
            }
            // The frame is drawn after the rows so it sits on top of them.
            DrawCursorFrame(IsActiveDataSource());

            GetRenderer().Drawing = null;
        }

        // Event handlers
        public void HandleSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes re-run LayoutColumns so the controller's viewport row count follows the
            // new height.
            LayoutColumns(GetRenderer());
        }

        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Keys go straight to the controller, which moves the cursor or edits.
            GetController().OnKeyDown(sender, e);
        }

        public void HandleTextInput(object sender, TextCompositionEventArgs e)
        {
            GetController().OnTextInput(sender, e);
        }

        /// <summary>
        /// Marks drag-enter handled and activates the drag-drop helper for this view.
        /// </summary>
        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            e.Handled = true;
            DragDropHelper.Activate(this);
        }

        public void HandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Focus is taken first so later key events reach this canvas. The mouse is captured
            // only on a single click, and HandleMouseMove starts drags only while captured, so the
            // second press of a double click never starts one.
            base.Focus();
            GetController().OnMouseDown(sender, e);
            if (e.ClickCount == 1)
            {
                Mouse.Capture(this);
            }
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
            // Without capture, moves are ignored, so a drag needs a single-click press on this
            // canvas first.
            if (!base.IsMouseCaptured)
            {
                return;
            }

            // shouldDoStartDrag is set by a left or middle press; shouldDoStartDrag2, dragging the
            // whole selection, by Shift with left, or by middle.
            bool shouldDoStartDrag = false;
            // Drag the whole selection (Shift + left button, or middle button)
            bool shouldDoStartDrag2 = false;

            // The settings object names this source and view; CanDrop and HandleDrop compare its
            // model with the target's source to refuse drops onto itself.
            TaskSettings dataObject = new TaskSettings();
            dataObject.SetIsEnabled(true);
            dataObject.GetSettings().SetModel(GetController().GetDataSource());
            dataObject.GetSettings().SetView(this);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                shouldDoStartDrag = true;
                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    shouldDoStartDrag2 = true;
                }
            }
            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                shouldDoStartDrag = true;
                shouldDoStartDrag2 = true;
            }
            if (shouldDoStartDrag == true)
            {
                try
                {
                    DragDropHelper.SetData("Coords-ZalsatraDataObject", dataObject);
                    DragDropHelper.SetAllowedEffects(DragDropEffects.Copy | DragDropEffects.Move);

                    // Whole-selection drags attach a DataTransferRequest naming this source under
                    // Coords-SingleTuple when it has coordinates and under Coords-MultiMeas when
                    // it has measurements; HandleDrop reads the tuple format and walks the source
                    // itself.
                    if (shouldDoStartDrag2 == true)
                    {
                        DataTransferRequest newRequest = new DataTransferRequest();
                        newRequest.SetDataSource(GetController().GetDataSource());
                        var request = newRequest;
                        if (request.GetDataSource().HasContents(GDataSource.DataContentsTypes.Coords))
                        {
                            DragDropHelper.SetData("Coords-SingleTuple", request);
                        }
                        if (request.GetDataSource().HasContents(GDataSource.DataContentsTypes.MeasClass))
                        {
                            DragDropHelper.SetData("Coords-MultiMeas", request);
                        }
                    }
                    else if (GetController().GetDataSource().IsValidIndex(GetController().GetCursor()) == true)
                    {
                        // Otherwise, when the cursor is a valid index, the record at the storage
                        // cursor is attached as Coords-SinglePoint or Coords-SingleMeas by its
                        // type.
                        IPointData item = GetController().GetDataSource().CreateCursorObject(GetController().GetStorageCursor(), null);

                        if (item != null)
                        {
                            if (item is GPoint)
                            {
                                DragDropHelper.SetData("Coords-SinglePoint", item.GetTypedItem());
                            }
                            else if (item is GMeasData)
                            {
                                DragDropHelper.SetData("Coords-SingleMeas", item.GetTypedItem());
                            }
                            else
                            {
                                Logger.Log("Undefined tuple type");
                            }
                        }
                    }
                    // The source itself is attached under a fixed format, plus further formats by
                    // contents flag and, for measurement sources, by contents type.
                    DragDropHelper.SetData("Datasource-GDataSource", GetController().GetDataSource());

                    if (GetController().GetDataSource().HasContentsFlag(GDataSource.DataContentsTypes.ListClass))
                    {
                        DragDropHelper.SetData(CacheDecoder.LookupString(1405728483), GetController().GetDataSource());
                    }
                    if (GetController().GetDataSource().HasContentsFlag(GDataSource.DataContentsTypes.Coords))
                    {
                        DragDropHelper.SetData("Datasource-GDataSourceInfo-Coords", GetController().GetDataSource());
                    }
                    if (GetController().GetDataSource().HasContentsFlag(GDataSource.DataContentsTypes.MeasClass))
                    {
                        DragDropHelper.SetData("Datasource-GDataSourceInfo-Meas", GetController().GetDataSource());

                        switch (GetController().GetDataSource().GetContentsType())
                        {
                            case GDataSource.DataContentsTypes.Polar:
                                DragDropHelper.SetData("Datasource-CGdsiPolarMeas", GetController().GetDataSource());
                                break;
                            case GDataSource.DataContentsTypes.Orthogonal:
                                DragDropHelper.SetData("Datasource-CGdsiOrthoMeas", GetController().GetDataSource());
                                break;
                            case GDataSource.DataContentsTypes.Levelling:
                                DragDropHelper.SetData("Datasource-CGdsiLevellingMeas", GetController().GetDataSource());
                                break;
                            default:
                                Logger.Log("Undefined class", GetController().GetDataSource().GetContentsType(), null, Logger.LogOptions.None);
                                break;
                        }
                    }
                    DragDropHelper.DoDragDrop(this);
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                    // Exceptions are caught and logged only while
                    // AppState.DisabledFeatures.Enabled is false; otherwise the filter lets them
                    // propagate, after the finally block has released capture.
                    Logger.Log("Drag Drop operation failed", this, ex, Logger.LogOptions.None);
                }
                finally
                {
                    // Capture is released after every drag attempt, whether it completed or threw.
                    this.ReleaseMouseCapture();
                }
            }
            // A right-button move captures the mouse again and forwards the move to the
            // controller; it never builds drag data.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                // Capture mouse for a proper right-drag implementation.
                Mouse.Capture(this);
                GetController().OnMouseMove(sender, e);
            }
        }

        public void HandleMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Capture is released before the controller sees the release, and the event is then
            // marked handled.
            Mouse.Capture(null);

            GetController().OnMouseUp(sender, e);
            e.Handled = true;
        }

        public void HandleMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel delta is scaled by the system's lines per notch, 120 delta units being one
            // notch, and negated. Delta 120 with 3 lines gives -3; delta -240 gives 6; delta 30
            // gives 90 / 120 = 0, so small deltas are lost to integer division.
            int rows = -(e.Delta * SystemParameters.WheelScrollLines / 120);
            GetController().MoveCursor(GridViewer.CursorMoveKind.ScrollLines, rows);
        }
    }
}
