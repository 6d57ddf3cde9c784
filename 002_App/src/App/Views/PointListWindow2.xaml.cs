/*
 * Drives a point-list calculation window whose grid rows are the entries of the PositionSolver
 * held in data. The grid is handed data.entries as its items, with checkbox, point id, X, Y and
 * distance columns. Points enter the list in three ways: HandleStep reads them from a data source,
 * the Add button posts a PointPicked event, and ValidateSelection receives them. Each of these
 * paths ends in add_point_to_control_Table, and list changes are followed by Recalculate(null).
 * RefreshDistance writes the solver's current solution back into the controls, and ResolveData
 * gives the base view the points to use and the point typed into the distance group.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for PointListWindow2.xaml
    /// </summary>
    public sealed partial class PointListWindow2 : ViewBase2
    {
        /// <summary>
        /// Captions returned by GetFieldNames; index 0 goes with clause 0 and index 1 with clause 1
        /// in HandleStep, whose comments repeat the same texts.
        /// </summary>
        private readonly List<string> captions = new List<string>
        {
            "Окно вычислений /Из текущего набора/",
            "Окно вычислений /Из текущего выборочного набора/"
        };

        private readonly string resultTableName = "FreeStation";

        private readonly ItemCollectionView table = new ItemCollectionView();
        private readonly PositionSolver data = new PositionSolver();

        /// <summary>
        /// Static binding set returned by GetLayout, pairing each ElementKeys control reference
        /// with its hint text from ResourceStrings6.
        /// </summary>
        private static readonly BindingSet layout = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ElementKeys.PointListRef, ResourceStrings6.PointListHint(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.AddButtonRef, ResourceStrings6.AddButtonHint(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.RemoveButtonRef, ResourceStrings6.RemoveButtonHint(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.DistRef, ResourceStrings6.DistHint(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(ElementKeys.EditRef, ResourceStrings6.EditHint(), ToolTipHelper.BindingMode.Default)
        });

        public PointListWindow2()
        {
            InitializeComponent();
            SetModel(data);
            SetDocument(HostRouter.HostFlags.Menu);
            SetSession(PointSelector.AnchorMode.Point);

            // The grid's items are the solver's entry list, and columns are added in their display
            // order.
            table.SetItems(PointEntries());
            table.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText045());
            table.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
            table.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.Default));
            table.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
            table.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
            table.GetColumns().Add(new GridColumn(ColumnKind.Distance, null, -1, GridColumn.BindingMode.Default));
            AttachView(ElementKeys.PointsSource, table);
            
            AttachHotspot(new DragDropInfo(ElementKeys.PointsSource, BindingMode.List));
            DetachHotspot(ElementKeys.PointsSource);
            DetachHotspot(ElementKeys.DistanceSource);
            SetNavigationTarget(new ControlBinding(ElementKeys.PointsSource, ControlId.Num), ViewBase2.LayoutFlags.Numeric);
            // Both check boxes start checked. AddButtonRef's state becomes AllVisible on each new
            // entry, and RemoveButtonRef's state is passed to data.SetEnabled2 in TryPickDistance.
            SetChecked(ElementKeys.AddButtonRef, true);
            SetChecked(ElementKeys.RemoveButtonRef, true);
        }

        public override List<string> GetFieldNames => captions;
        public override IValidatable.PageKind GetDocumentKind => IValidatable.PageKind.Computation;
        public override string ResultTableName => resultTableName;
        public override BindingSet GetLayout => layout;

        /// <summary>
        /// Fills the list from a data source chosen by clause, which is 0 or 1 in caption order;
        /// any other clause skips both branches and only sets the default state. Each read point
        /// goes through AppHelpers.TestPoint for PointsSource. add_point_to_control_Table then
        /// reads a point from the PointsSource controls using the click args, and its false result
        /// is ignored. Always returns true.
        /// </summary>
        public override bool HandleStep(int clause)
        {
            GDataSource dataSourceSnapshot;
            var args = new BuildNode(EventKind.Click);
            
// ReSharper disable CommentTypo
            // "Из текущего набора"
// ReSharper restore CommentTypo
            if (clause == 0)
            {
                AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.ModalOnly);

                dataSourceSnapshot = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405746318));

                try
                {
                    var allObjects = AppHelpers.ReadAllPoints(dataSourceSnapshot);
                    AppHelpers.RemoveSource(dataSourceSnapshot);
                    foreach (var obj in allObjects)
                    {
                        AppHelpers.TestPoint(this, ElementKeys.PointsSource, obj);

                        add_point_to_control_Table(args);
                    }
                }
                finally
                {
                    // Disposed in finally so the snapshot is released even when reading or adding
                    // throws.
                    if (dataSourceSnapshot != null) dataSourceSnapshot.Dispose();
                }

                // After loading, the first row is made current and the solution recomputed.
                table.SetCurrentIndex(0);
                Recalculate(null);
            }

            // "Из текущего выборочного набора"
            if (clause == 1)
            {
                // Unlike clause 0, this branch first empties the entry list and clears the
                // PointsSource group through RefreshPoints, so the loaded points replace the
                // existing ones instead of being appended to them.
                PointEntries().ClearEntries();
                RefreshPoints(args);
                dataSourceSnapshot = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405746335));

                try
                {
                    var allObjects = AppHelpers.ReadAllPoints(dataSourceSnapshot);
                    AppHelpers.RemoveSource(dataSourceSnapshot);
                    foreach (var obj in allObjects)
                    {
                        AppHelpers.TestPoint(this, ElementKeys.PointsSource, obj);
                        add_point_to_control_Table(args);
                    }
                }
                finally
                {
                    if (dataSourceSnapshot != null) dataSourceSnapshot.Dispose();
                }

                table.SetCurrentIndex(0);
                Recalculate(null);
            }

            SetDefaultState(true);
            return true;
        }

        private ModelBase.EntryList PointEntries()
        {
            return data.entries;
        }

        /// <summary>
        /// Clears the PointsSource control group and recomputes; clause is not used.
        /// </summary>
        public override void RefreshPoints(BuildNode clause)
        {
            ClearGroup(ElementKeys.PointsSource);
            Recalculate(null);
        }

        /// <summary>
        /// Blanks the outputs that RefreshDistance fills: the selection and distance groups are
        /// cleared and EditRef gets a fixed lookup text.
        /// </summary>
        internal override void UpdateResults(BuildNode clause)
        {
            ClearGroup(ElementKeys.SelectionSource);
            ClearGroup(ElementKeys.DistanceSource);
            SetFieldValue(ElementKeys.EditRef, CacheDecoder.LookupString(1405709008));
        }

        internal override void RefreshSelection(BuildNode clause)
        {
            ClearGroup(ElementKeys.SelectionSource);
        }

        /// <summary>
        /// The key checks are separate ifs rather than an else chain, so each branch whose test
        /// matches runs, in the order written.
        /// </summary>
        internal override void HandleInput(BuildNode clause)
        {
            if (clause.GetKey() == EventKind.MouseMove)
            {
                var point = new GPoint(GDataObject.CreationOptions.None);
                if (TryReadPoint(ElementKeys.PointsSource, point, clause, ValueFormatter.ParseOptions.AllCoordinates))
                {
                    // GetSelectedRow is taken as one-based here: row 1 measures from entry 0. A
                    // result below 1 or above the entry count returns without measuring.
                    int row = GetSelectedRow(ElementKeys.PointListRef) - 1;
                    if (row < 0 || row >= data.entries.GetCount())
                    {
                        return;
                    }

                    // Distance from the selected entry's point to the point just read; the measure
                    // is shown only when that distance is ready.
                    GDistance distance = GeometryOps.Distance(data.entries.GetEntry(row).Point(), point);
                    if (distance.IsReady())
                    {
                        SetMeasure(ElementKeys.PointsSource, distance);
                    }
                }
            }

            if (clause.GetKey() == EventKind.Refresh)
            {
                Recalculate(null);
            }

            // The event index is used directly as a zero-based entry index after a bounds check
            // against the entry count. The entry's point is shown and its AllVisible is copied
            // into the AddButtonRef check box.
            if (clause.GetKey() == EventKind.RowSelected && clause.GetSource() == ElementKeys.PointListRef && clause.GetIndex() >= 0 && clause.GetIndex() < PointEntries().GetCount())
            {
                SetPointRecord(ElementKeys.PointsSource, data.entries.GetEntry(clause.GetIndex()).Point());
                SetChecked(ElementKeys.AddButtonRef, data.entries.GetEntry(clause.GetIndex()).AllVisible);
            }

            if (clause.GetKey() == EventKind.Click)
            {
                if (clause.GetSource().Scope() == ControlId.BtnAdd)
                {
                    // Adding is posted as a PointPicked event; the PointPicked branch below
                    // appends the point.
                    PostEvent((BuildNode)EventKind.PointPicked);
                    FocusElement(ElementKeys.PointsSource, ControlId.Prefix, true);
                }

                // Deletes the current row; delete_point_from_control_Table recomputes only when a
                // row was actually removed.
                if (clause.GetSource().Scope() == ControlId.BtnRemove)
                {
                    delete_point_from_control_Table();
                }

                // A click on the RemoveButtonRef check box recomputes; its checked state reaches
                // data through TryPickDistance.
                if (clause.GetSource() == ElementKeys.RemoveButtonRef)
                {
                    Recalculate(null);
                }
            }

            // Shared append path for the Add button and any other posted PointPicked. It adds the
            // point from the controls, recomputes, passes the entry count after the append to the
            // grid, and scrolls the PointsSource view.
            if (clause.GetKey() == EventKind.PointPicked)
            {
                add_point_to_control_Table(clause);
                Recalculate(null);
                table.SetFlagsAndIndex(data.entries.GetEntries().Count);
                ScrollIntoView(ElementKeys.PointsSource, null);
            }
        }
        
        /// <summary>
        /// Stores the RemoveButtonRef check state in data first, so this happens even when reading
        /// the distance fails. If the Dist field cannot be read as required, it returns false
        /// without touching the settings; otherwise it saves the distance into the solver settings.
        /// </summary>
        internal override bool TryPickDistance(BuildNode clause)
        {
            data.SetEnabled2(IsChecked(ElementKeys.RemoveButtonRef));

            if (!TryReadDistance(ElementKeys.PointsSource, ControlId.Dist, out GDistance result, clause, ValueFormatter.ParseOptions.Required))
                return false;

            data.Settings.GetSettings().SetDistance(result);
            return true;
        }

        /// <summary>
        /// A GPoint selected for PointsSource is appended from the current control contents, using
        /// a null clause, and false is returned. Any other group or data type returns true with
        /// nothing added.
        /// </summary>
        internal override bool ValidateSelection(IPointData pointData, ControlGroup group, SessionState state, RowSelectedArgs selectedArgs = null)
        {
            if (group == ElementKeys.PointsSource && pointData is GPoint)
            {
                add_point_to_control_Table(null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes results only when the current solution is flagged; otherwise the previous outputs
        /// remain. The residual sum is shown with two decimals in the current culture, e.g. 0.0456
        /// becomes 0.05 with the culture's separator.
        /// </summary>
        internal override void RefreshDistance(BuildNode clause)
        {
            if (data.State.Current.GetSolution().IsFlagged())
            {
                SetPointRecord(ElementKeys.DistanceSource, data.State.Current.GetSolution().GetPoint());
                SetMeasure(ElementKeys.DistanceSource, data.State.Current.GetSolution().GetDistance());
                double dist = data.State.Current.GetResidualSum();
                var distanceText = dist.ToString("0.00");
                SetFieldValue(ElementKeys.EditRef, distanceText);
            }
        }

        /// <summary>
        /// Lets the solver process the row edit, then refreshes the grid with index -1; always
        /// returns true.
        /// </summary>
        internal override bool OnRowChanged(BuildNode clause)
        {
            data.TryProcess(clause);
            table.SetFlagsAndIndex(-1);
            return true;
        }

        /// <summary>
        /// Only the point id and distance kinds reorder rows, and a column whose sort state is None
        /// falls back to point id order. Other kinds leave the order unchanged but still refresh
        /// the grid. Comparisons always carry Absolute, plus Descending when the column's state is
        /// Descending.
        /// </summary>
        public override void SortColumn(ColumnBinding binding)
        {
            var comparer = new SortComparer();
            GridColumn column = binding?.Column;
            // A null binding or column returns before any sorting or grid refresh.
            if (column == null)
            {
                return;
            }

            comparer.compareFlags = CompareOptions.Absolute;
            if (column.GetSortState() == ColumnDataType.Descending)
            {
                comparer.compareFlags = comparer.compareFlags | CompareOptions.Descending;
            }

            ColumnKind kind = binding.Column.GetKind();
            if (column.GetSortState() == ColumnDataType.None)
            {
                kind = ColumnKind.PntId;
            }

            switch (kind)
            {
                case ColumnKind.PntId:
                    table.GetItems().GetEntries().Sort(comparer.CompareByPointId);
                    break;
                case ColumnKind.Distance:
                    table.GetItems().GetEntries().Sort(comparer.CompareByDistance);
                    break;
            }

            table.SetFlagsAndIndex(-1);
        }

        /// <summary>
        /// Reads a point with all coordinates from the PointsSource controls, using clause as event
        /// context, which may be null. If the read fails, nothing is added and false is returned.
        /// Otherwise the entry takes AllVisible from the AddButtonRef check box, is inserted with
        /// position -1, and the default state is turned off until HandleStep sets it again.
        /// </summary>
        private bool add_point_to_control_Table(BuildNode clause)
        {
            var point = new GPoint(GDataObject.CreationOptions.None);
            if (!TryReadPoint(ElementKeys.PointsSource, point, clause, ValueFormatter.ParseOptions.AllCoordinates))
            {
                return false;
            }

            var item = new ModelBase.PointDistanceItem();
            item.SetPoint(point);
            item.AllVisible = IsChecked(ElementKeys.AddButtonRef);
            data.entries.InsertEntry(item, -1);
            SetDefaultState(false);
            return true;
        }

        /// <summary>
        /// Removes the grid's current row. The recompute and SetDefaultState(false) run only if
        /// RemoveItemAt reports success, and true is returned either way.
        /// </summary>
        private bool delete_point_from_control_Table()
        {
            int index = table.GetCurrentIndex();
            if (table.RemoveItemAt(index))
            {
                SetDefaultState(false);
                Recalculate(null);
            }

            return true;
        }

        /// <summary>
        /// For PointsSource, builds a new list of entry points: an entry is included when its
        /// AllVisible is set, and every entry is included when data.IsEnabled2() is true. For
        /// DistanceSource, returns the point typed into that group, or null if it cannot be read.
        /// Any other group gives null.
        /// </summary>
        internal override object ResolveData(ControlGroup group)
        {
            if (group == ElementKeys.PointsSource)
            {
                var points = new List<GPoint>();
                for (int i = 0; i < data.entries.GetCount(); i++)
                {
                    if (data.entries.GetEntry(i).AllVisible || data.IsEnabled2())
                    {
                        points.Add(data.entries.GetEntry(i).GetPoint());
                    }
                }

                return points;
            }

            if (group == ElementKeys.DistanceSource)
            {
                var point = new GPoint(GDataObject.CreationOptions.None);
                if (TryReadPoint(group, point, null, ValueFormatter.ParseOptions.AllCoordinates))
                {
                    return point;
                }
            }

            return null;
        }

        /// <summary>
        /// Three control groups numbered 0 to 2, plus five control bindings that all belong to the
        /// PointsSource group.
        /// </summary>
        internal sealed class ElementKeys : KeyHolderBase
        {
            internal static readonly ControlGroup PointsSource = new ControlGroup(0);
            internal static readonly ControlGroup SelectionSource = new ControlGroup(1);
            internal static readonly ControlGroup DistanceSource = new ControlGroup(2);
            internal static readonly ControlBinding PointListRef = new ControlBinding(PointsSource, ControlId.PointList);
            internal static readonly ControlBinding EditRef = new ControlBinding(PointsSource, ControlId.Edit1);
            internal static readonly ControlBinding DistRef = new ControlBinding(PointsSource, ControlId.Dist);
            internal static readonly ControlBinding AddButtonRef = new ControlBinding(PointsSource, ControlId.Button1);
            internal static readonly ControlBinding RemoveButtonRef = new ControlBinding(PointsSource, ControlId.Button2);
        }

        /// <summary>
        /// Holds the flags set by SortColumn; both methods cast the records to PointDistanceItem
        /// and pass the flags to the point id or distance comparison.
        /// </summary>
        private sealed class SortComparer
        {
            public CompareOptions compareFlags;

            internal int CompareByPointId(PointRecord5 first, PointRecord5 second)
            {
                return (first as ModelBase.PointDistanceItem).Point().PntId().CompareWithOptions((second as ModelBase.PointDistanceItem).Point().PntId(), compareFlags);
            }

            internal int CompareByDistance(PointRecord5 first, PointRecord5 second)
            {
                return (first as ModelBase.PointDistanceItem).GetDistance().CompareTo3((second as ModelBase.PointDistanceItem).GetDistance(), compareFlags);
            }
        }
    }
}
