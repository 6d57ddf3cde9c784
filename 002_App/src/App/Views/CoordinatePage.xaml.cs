/*
 * Lets the user map each geometry slot of a point pair (the context's min and max points) to a
 * geometry of a coordinate data source, choose bounds, weights and side and lock options, and
 * compare the two points' coordinates. SetDataSource stores the source and calls RebuildTables,
 * which fills a primary and a secondary grid from the PointContext rules, then refreshes weights,
 * distances, coordinates and visibility. Grid edits reach OnTableChanged, which calls
 * RefreshCoordinates; that first runs Validate to copy the grid choices, options and weights back
 * into the rules before showing values. Execute then sets the context's source flags, filter and
 * scope. Validate reads primaryTable, so RebuildTables must have run before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;


namespace App.Views
{
    /// <summary>
    /// CoordinatePage.xaml 的交互逻辑
    /// </summary>
    public sealed partial class CoordinatePage : CoordinateDialogBase
    {
        /// <summary>
        /// Sources opened by LoadSample steps 1 and 2, which CloseSamples closes again. The list is
        /// only created when LoadSample is called with a negative step.
        /// </summary>
        private List<GDataSource> openedSources;
        /// <summary>
        /// Grid models taken from secondaryPage and primaryPage in RebuildTables. UpdateVisibility
        /// returns early while either is still null.
        /// </summary>
        private BaseParameterControl secondaryTable;
        private BaseParameterControl primaryTable;
        /// <summary>
        /// Set through SetDataSource, which rebuilds both grids at once.
        /// </summary>
        private GDataSource dataSource;
        /// <summary>
        /// Optional. Validate sets its weight mode only when it is non-null.
        /// </summary>
        private CoordinateContext coordinateContext;
        /// <summary>
        /// Execute writes this back to Mouse.OverrideCursor at the end; the constructor clears the
        /// override when the page is built.
        /// </summary>
        private Cursor savedCursor;
        /// <summary>
        /// Returned by GetStorageKey.
        /// </summary>
        private readonly string storageKey = CacheDecoder.LookupString(1405735207);
        /// <summary>
        /// Returned by GetMinimumIndex.
        /// </summary>
        private readonly int minimumIndex = 3;
        private readonly string helpKey = CacheDecoder.LookupString(1405735219);
        /// <summary>
        /// Starts as a fresh context. LoadSample replaces it before each sample's SetDataSource,
        /// because RebuildTables reads its points and rules.
        /// </summary>
        private PointContext pointContext = new PointContext();
        /// <summary>
        /// Column indices shared by both grids. Column -1 holds each row's slot label, which
        /// ReadIndex parses back into a slot index. Column 0 (sourceColumn) holds the geometry
        /// choice and column 1 (boundColumn) holds the bound choice, and both are made into combo
        /// boxes in RebuildTables.
        /// </summary>
        private IntValue nameColumn = (IntValue)(-1);
        private IntValue sourceColumn = (IntValue)0;
        private IntValue boundColumn = (IntValue)1;

        public CoordinatePage()
        {
            InitializeComponent();

            // Clears any override cursor left by an earlier page so the normal cursor shows while
            // this page is open.
            Mouse.OverrideCursor = null;
            // OnNumChanged runs whenever the point-number field changes, so the grids and side
            // options hide or show as soon as a number is typed or removed.
            ServiceHolder2.GetDefaultService().TryBind(this, new ControlBinding(PageKeys.PointGroup, FieldKind.Num), ChangeKind.ContentsChanged, new DataBinder.BindingHandler(OnNumChanged));

            AppState.Reset();
            // Flag A selects ModeTwo. Validate stores IsChecked(ModeTwo) back into flag A, so the
            // choice carries over to the next time the page opens.
            if (AppState.GetFlagA())
            {
                SetCheckedNoNotify(PageKeys.ModeTwo, true);
            }
            else
            {
                SetCheckedNoNotify(PageKeys.ModeOne, true);
            }
            // Validate writes IsChecked(HeightOne) back to UseSecondaryHeight, so this setting and
            // the HeightOne radio follow each other.
            if (AppHost.GetUserSettings().GetCoordinateOptions().UseSecondaryHeight)
            {
                SetCheckedNoNotify(PageKeys.HeightOne, true);
            }
            else
            {
                SetCheckedNoNotify(PageKeys.HeightTwo, true);
            }
            // Flag B picks the side. Validate sets it true for SidePrimary and false for
            // SideSecondary.
            if (AppState.GetFlagB())
            {
                SetCheckedNoNotify(PageKeys.SidePrimary, true);
            }
            else
            {
                SetCheckedNoNotify(PageKeys.SideSecondary, true);
            }
            // Flag C restores the lock check. Validate stores the rules' lock state back into it.
            if (AppState.GetFlagC())
            {
                SetCheckedNoNotify(PageKeys.SideLock, true);
            }
            // Binds the source group to coordinate sources. The binding mode is Optional, so the
            // page works with or without a filter source; UpdateVisibility and Execute test
            // GetSources()[0] for one.
            BindDataSource(PageKeys.SourceGroup, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Optional);
        }

        /// <summary>
        /// Static and shared by every instance. GetHost returns it, and it pairs each control
        /// binding, plus the source group, with its tooltip text.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(PageKeys.MinWeightXy, ResourceStrings6.WeightXyTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.MinWeightZ, ResourceStrings6.WeightZTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.MaxWeightXy, ResourceStrings6.WeightXyTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.MaxWeightZ, ResourceStrings6.WeightZTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.PointPrefix, ResourceStrings6.PrefixTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.PointNum, ResourceStrings6.NumberTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.SidePrimary, ResourceStrings6.SidePrimaryTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.SideSecondary, ResourceStrings6.SideSecondaryTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.SideLock, ResourceStrings6.SideLockTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.ExtraOne, ResourceStrings6.ExtraOneTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.ExtraTwo, ResourceStrings6.ExtraTwoTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.ModeOne, ResourceStrings6.ModeOneTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.ModeTwo, ResourceStrings6.ModeTwoTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.HeightOne, ResourceStrings6.HeightOneTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.HeightTwo, ResourceStrings6.HeightTwoTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.UseWeighting, ResourceStrings6.WeightingTip(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(PageKeys.OkButton, ResourceStrings6.OkTip(), ToolTipHelper.BindingMode.Default)
            }).Add(PageKeys.SourceGroup, ResourceStrings6.SourceTip());

        #region 覆写父方法
        public override string GetStorageKey()
        {
            return storageKey;
        }
        public override int GetMinimumIndex()
        {
            return minimumIndex;
        }
        /// <summary>
        /// Prepares a demonstration state for a given step. A negative step raises the view layer
        /// priority and starts a new openedSources list. Steps 0 to 2 each build a point pair and a
        /// source. Any other step does nothing, and every step returns true.
        /// </summary>
        public override bool LoadSample(int step)
        {
            if (step < 0)
            {
                AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
                openedSources = new List<GDataSource>();
            }
            if (step == 0)
            {
                // Step 0 takes both points from the same stored record and then shifts the max
                // point by +0.011 in X, +0.007 in Y and -0.006 in Z relative to the min point. If
                // the min point has X = 100.000, the max point gets X = 100.011, and the
                // difference field, computed as min minus max, shows -0.011.
                GDataSource source = AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords);
                SetPointContext(new PointContext());
                IFullPointRecord record = AppHelpers.FindPoint(5003L);
                GetPointContext().SetMinPoint(record.GetTypedItem());
                GetPointContext().SetMaxPoint(record.GetTypedItem());
                GPoint target = GetPointContext().GetMaxPoint();
                GCoordinate coordinate = GetPointContext().GetMinPoint().GetCoordinateA();
                target.SetXValue(coordinate.RequireValue() + 0.011);
                target = GetPointContext().GetMaxPoint();
                coordinate = GetPointContext().GetMinPoint().GetCoordinateB();
                target.SetYValue(coordinate.RequireValue() + 0.007);
                target = GetPointContext().GetMaxPoint();
                coordinate = GetPointContext().GetMinPoint().GetCoordinateC();
                target.SetZValue(coordinate.RequireValue() - 0.006);
                SetDataSource(source);
            }
            else if (step == 1)
            {
                // Both page models are reset before SetDataSource rebuilds the grids from them.
                primaryPage.SetPageModel(null);
                secondaryPage.SetPageModel(null);
                GDataSource source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772));
                // Recorded so that CloseSamples closes this source again.
                openedSources.Add(source);
                SetPointContext(new PointContext());
                GPoint point = source.FindPoint(new GPntId(new GNumPrefix(62514104213L), new GNum(401)), DrawFlags.None);
                GetPointContext().SetMinPoint(point.GetTypedItem());
                // The min point's Z is set to 314.568 before the max point is derived. The max
                // point's Z then becomes 314.568 - 0.011 = 314.557.
                GetPointContext().GetMinPoint().SetZValue(314.568);
                GetPointContext().SetMaxPoint(point.GetTypedItem());
                GPoint target = GetPointContext().GetMaxPoint();
                GCoordinate coordinate = GetPointContext().GetMinPoint().GetCoordinateA();
                target.SetXValue(coordinate.RequireValue() + 0.009);
                target = GetPointContext().GetMaxPoint();
                coordinate = GetPointContext().GetMinPoint().GetCoordinateB();
                target.SetYValue(coordinate.RequireValue() + 0.016);
                target = GetPointContext().GetMaxPoint();
                coordinate = GetPointContext().GetMinPoint().GetCoordinateC();
                target.SetZValue(coordinate.RequireValue() - 0.011);
                SetDataSource(source);
            }
            else if (step == 2)
            {
                primaryPage.SetPageModel(null);
                secondaryPage.SetPageModel(null);
                // Step 2 sets a found source as the data source, puts a newly created source in
                // filter slot 0 and fills the point number. With both a filter and a number
                // present, UpdateVisibility hides the grids and the side options.
                GDataSource source = AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405735193));
                SetDataSource(source);
                GDataSource created = AppHelpers.CreateSourceOfType(GDataSource.DataContentsTypes.Coords);
                openedSources.Add(created);
                GetSources().Assign(0, created);
                SetPrefixAndNum(PageKeys.PointGroup, new GPntId(new GNumPrefix(62514104277L), new GNum(10)));
            }
            return true;
        }
        public override void CloseSamples() // 关闭一批新打开的那些
        {
            // Closes every source added by LoadSample through the active document; sources found
            // rather than created are not in the list.
            foreach (GDataSource source in openedSources)
            {
                AppHost.GetActiveDocument().CloseSource(source);
            }
        }
        public override string GetHelpKey()
        {
            return helpKey;
        }
        public override BindingSet GetHost()
        {
            return bindings;
        }
        #endregion

        public GDataSource GetDataSource()
        {
            return dataSource;
        }
        /// <summary>
        /// Rebuilds the grids at once, so the point context must already be set. LoadSample calls
        /// SetPointContext before this for that reason.
        /// </summary>
        public void SetDataSource(GDataSource source)
        {
            dataSource = source;
            RebuildTables();
        }
        public PointContext GetPointContext()
        {
            return pointContext;
        }
        /// <summary>
        /// Only swaps the reference; nothing is refreshed until SetDataSource or RebuildTables
        /// runs.
        /// </summary>
        public void SetPointContext(PointContext context)
        {
            pointContext = context;
        }
        public CoordinateContext GetCoordinateContext()
        {
            return coordinateContext;
        }
        public void SetCoordinateContext(CoordinateContext context)
        {
            coordinateContext = context;
        }

        /// <summary>
        /// Turns the text of a bound cell back into a bound kind by comparing it with the same
        /// Lower and Upper labels RebuildTables puts into the combo. Any other text, including the
        /// None, Fixed and Frozen labels or an empty cell, gives None.
        /// </summary>
        private static WeightRange.BoundKind ParseBound(string text)
        {
            if (text == Strings.LowerText())
            {
                return WeightRange.BoundKind.Lower;
            }
            if (text == Strings.UpperText())
            {
                return WeightRange.BoundKind.Upper;
            }
            return WeightRange.BoundKind.None;
        }

        /// <summary>
        /// Replaces any weight that is not positive with 1 and then writes the four weights into
        /// their fields. A weight of 0 or -2 becomes 1.0, so the Required parse in Validate finds a
        /// positive value. The context's MinWeight goes to the min group's XY field, MaxWeight to
        /// the min group's Z field, StepWeight to the max group's XY field and TargetWeight to the
        /// max group's Z field. Validate reads them back with the same mapping.
        /// </summary>
        private void RefreshWeights()
        {
            if (!GetPointContext().GetMinWeight().IsPositive())
            {
                GetPointContext().SetMinWeight((GWeight)1d);
            }
            if (!GetPointContext().GetMaxWeight().IsPositive())
            {
                GetPointContext().SetMaxWeight((GWeight)1d);
            }
            if (!GetPointContext().GetStepWeight().IsPositive())
            {
                GetPointContext().SetStepWeight((GWeight)1d);
            }
            if (!GetPointContext().GetTargetWeight().IsPositive())
            {
                GetPointContext().SetTargetWeight((GWeight)1d);
            }
            SetMeasure(PageKeys.MinPointGroup, FieldKind.CoordWeightXY, GetPointContext().GetMinWeight());
            SetMeasure(PageKeys.MinPointGroup, FieldKind.CoordWeightZ, GetPointContext().GetMaxWeight());
            SetMeasure(PageKeys.MaxPointGroup, FieldKind.CoordWeightXY, GetPointContext().GetStepWeight());
            SetMeasure(PageKeys.MaxPointGroup, FieldKind.CoordWeightZ, GetPointContext().GetTargetWeight());
        }

        private void RefreshDistances() // 边长
        {
            // Uses each point's primary geometry, not the geometry chosen in the grids.
            GPntGeometry from = GetPointContext().GetMinPoint().GetPrimaryGeometry();
            GPntGeometry to = GetPointContext().GetMaxPoint().GetPrimaryGeometry();
            GPntGeometry difference = new GPntGeometry(GPntGeometry.CreationFlags.None);
            if (from.HasCoordinateC() && to.HasCoordinateC())
            {
                difference.SetZValue((double)from.GetCoordinateC() - (double)to.GetCoordinateC());
            }
            // Both distance fields are first overwritten with the same looked-up text. This way
            // values from an earlier point pair do not remain when the fixed check below fails.
            SetFieldValue(PageKeys.DistanceGroup, FieldKind.Dist, CacheDecoder.LookupString(1405707029));
            SetFieldValue(PageKeys.DistanceGroup, FieldKind.Dist2, CacheDecoder.LookupString(1405707029));
            // Only when both geometries are fixed are the two horizontal figures computed. With dx
            // = -0.011 and dy = -0.007, the distance is sqrt(0.000121 + 0.000049) ≈ 0.01304, and
            // the second value is sqrt(0.5 × 0.00017) ≈ 0.00922.
            if (from.IsFixed() && to.IsFixed())
            {
                difference.SetXValue((double)from.GetCoordinateA() - (double)to.GetCoordinateA());
                difference.SetYValue((double)from.GetCoordinateB() - (double)to.GetCoordinateB());
                GDistance distance = (GDistance)Math.Sqrt(MathUtil.Square((double)difference.GetCoordinateA()) + MathUtil.Square((double)difference.GetCoordinateB()));
                GDistance mean = (GDistance)Math.Sqrt(0.5 * (MathUtil.Square((double)difference.GetCoordinateA()) + MathUtil.Square((double)difference.GetCoordinateB())));
                SetMeasure(PageKeys.DistanceGroup, FieldKind.Dist, distance);
                SetMeasure(PageKeys.DistanceGroup, FieldKind.Dist2, mean);
            }
        }

        /// <summary>
        /// Parses the slot label in a row's name cell back into a geometry index. An index outside
        /// 0..GeometryCount-1 is logged together with the cell text but still returned, so every
        /// caller checks the range itself.
        /// </summary>
        private int ReadIndex(BaseParameterControl table, int column, int row)
        {
            string text = table.GetCellText((IntValue)column, (RowIndex)row);
            int index = GDataSource.ParseIndex(text);
            if (index < 0 || index >= GPoint.GeometryCount)
            {
                Logger.Log(CacheDecoder.LookupString(1405735276) + text);
            }
            return index;
        }

        /// <summary>
        /// Shows the min, max and difference coordinates for the chosen grid rows. It returns
        /// false, changing no fields, when Validate fails, for example when a weight field cannot
        /// be parsed. When it succeeds, the rules already hold the current grid choices.
        /// </summary>
        private bool RefreshCoordinates(int primaryRow, int secondaryRow)
        {
            if (!Validate((BuildNode)EventKind.Preview))
            {
                return false;
            }
            // All four geometries default to slot 0. They stay there when UseSecondaryHeight is
            // set or when a row's slot or rule index is invalid.
            GPntGeometry minXy = GetPointContext().GetMinPoint().GetGeometryAt(0);
            GPntGeometry maxXy = GetPointContext().GetMaxPoint().GetGeometryAt(0);
            GPntGeometry minZ = GetPointContext().GetMinPoint().GetGeometryAt(0);
            GPntGeometry maxZ = GetPointContext().GetMaxPoint().GetGeometryAt(0);
            if (!AppHost.GetUserSettings().GetCoordinateOptions().UseSecondaryHeight)
            {
                // A row of -1, passed by RebuildTables, OnCommand and OnTableChanged for the grid
                // that was not edited, falls back to row 0.
                if (primaryRow < 0)
                {
                    primaryRow = 0;
                }
                if (primaryRow >= 0 && primaryRow < primaryTable.GetColumnCount())
                {
                    int index = ReadIndex(primaryTable, (int)nameColumn, primaryRow);
                    // The max point's XY comes from the row's own slot and the min point's XY from
                    // the slot named by the rule's min index. For example, if a row's label parses
                    // to slot 3 and that rule's min index is 1, the max point's geometry 3 is
                    // compared with the min point's geometry 1.
                    int source = index >= 0 && index < GPoint.GeometryCount ? GetPointContext().GetRules().GetPoints()[index].GetMinIndex() : -1;
                    if (index >= 0 && index < GPoint.GeometryCount && source >= 0)
                    {
                        maxXy = GetPointContext().GetMaxPoint().GetGeometryAt(index);
                        minXy = GetPointContext().GetMinPoint().GetGeometryAt(source);
                    }
                }
                if (secondaryRow < 0)
                {
                    secondaryRow = 0;
                }
                if (secondaryRow >= 0 && secondaryRow < secondaryTable.GetColumnCount())
                {
                    int index = ReadIndex(secondaryTable, (int)nameColumn, secondaryRow);
                    // The secondary grid picks the Z geometries the same way, but uses the rule's
                    // max index.
                    int source = index >= 0 && index < GPoint.GeometryCount ? GetPointContext().GetRules().GetPoints()[index].GetMaxIndex() : -1;
                    if (index >= 0 && index < GPoint.GeometryCount && source >= 0)
                    {
                        maxZ = GetPointContext().GetMaxPoint().GetGeometryAt(index);
                        minZ = GetPointContext().GetMinPoint().GetGeometryAt(source);
                    }
                }
            }
            // Each axis difference is min minus max and is set only when both geometries have that
            // axis. Missing axes stay unset, and their difference field stays blank.
            GPntGeometry difference = new GPntGeometry(GPntGeometry.CreationFlags.None);
            if (GetPointContext() != null)
            {
                SetPrecField(PageKeys.MinPointGroup, minXy.GetPrecision());
                SetPrecField(PageKeys.MaxPointGroup, maxXy.GetPrecision());
            }
            if (minXy.HasX() && maxXy.HasX())
            {
                difference.SetXValue((double)minXy.GetCoordinateA() - (double)maxXy.GetCoordinateA());
            }
            if (minXy.HasY() && maxXy.HasY())
            {
                difference.SetYValue((double)minXy.GetCoordinateB() - (double)maxXy.GetCoordinateB());
            }
            if (minZ.HasCoordinateC() && maxZ.HasCoordinateC())
            {
                difference.SetZValue((double)minZ.GetCoordinateC() - (double)maxZ.GetCoordinateC());
            }
            // Keeps the distance fields in step with every coordinate refresh.
            RefreshDistances();
            ColumnDescriptor empty = (ColumnDescriptor)CacheDecoder.LookupString(1405707029);
            // Clears X, Y and Z in every group whose index lies from MinPointGroup to
            // DifferenceGroup, so axes without values show blank rather than older numbers.
            for (int group = PageKeys.MinPointGroup.GetIndex(); group <= PageKeys.DifferenceGroup.GetIndex(); group++)
            {
                SetFieldValue((ControlGroup)group, FieldKind.X, (string)empty);
                SetFieldValue((ControlGroup)group, FieldKind.Y, (string)empty);
                SetFieldValue((ControlGroup)group, FieldKind.Z, (string)empty);
            }
            if (minXy.HasX())
            {
                SetCoordinateField(PageKeys.MinPointGroup, minXy.GetCoordinateA(), FieldKind.X);
            }
            if (minXy.HasY())
            {
                SetCoordinateField(PageKeys.MinPointGroup, minXy.GetCoordinateB(), FieldKind.Y);
            }
            if (minZ.HasCoordinateC())
            {
                SetCoordinateField(PageKeys.MinPointGroup, minZ.GetCoordinateC(), FieldKind.Z);
            }
            if (maxXy.HasX())
            {
                SetCoordinateField(PageKeys.MaxPointGroup, maxXy.GetCoordinateA(), FieldKind.X);
            }
            if (maxXy.HasY())
            {
                SetCoordinateField(PageKeys.MaxPointGroup, maxXy.GetCoordinateB(), FieldKind.Y);
            }
            if (maxZ.HasCoordinateC())
            {
                SetCoordinateField(PageKeys.MaxPointGroup, maxZ.GetCoordinateC(), FieldKind.Z);
            }
            if (difference.HasX())
            {
                SetCoordinateField(PageKeys.DifferenceGroup, difference.GetCoordinateA(), FieldKind.X);
            }
            if (difference.HasY())
            {
                SetCoordinateField(PageKeys.DifferenceGroup, difference.GetCoordinateB(), FieldKind.Y);
            }
            if (difference.HasCoordinateC())
            {
                SetCoordinateField(PageKeys.DifferenceGroup, difference.GetCoordinateC(), FieldKind.Z);
            }
            return true;
        }

        /// <summary>
        /// Called only for edits in the primary grid. A Lower or Upper bound in the edited row
        /// checks ModeOne; any other bound checks ModeTwo.
        /// </summary>
        private void UpdateWeightOptions(int row)
        {
            WeightRange.BoundKind bound = ParseBound(primaryTable.GetCellText(boundColumn, (RowIndex)row));
            if (bound == WeightRange.BoundKind.Lower || bound == WeightRange.BoundKind.Upper)
            {
                SetCheckedNoNotify(PageKeys.ModeTwo, false);
                SetCheckedNoNotify(PageKeys.ModeOne, true);
                return;
            }
            SetCheckedNoNotify(PageKeys.ModeTwo, true);
            SetCheckedNoNotify(PageKeys.ModeOne, false);
        }

        /// <summary>
        /// Fills both grids from the data source and the point context's rules, then refreshes the
        /// page. Without a data source it only logs and leaves the grids and fields as they were.
        /// </summary>
        private void RebuildTables()
        {
            if (GetDataSource() == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405735243));
                return;
            }
            // The distance group's header shows the min point's full formatted ID, when that
            // element is a GroupBox.
            var box = ResolveElement(PageKeys.DistanceGroup, FieldKind.Hotspot, null) as GroupBox;
            if (box != null)
            {
                string text = GetPrimarySettings().Format(GetPointContext().GetMinPoint().PntId(), ValueFormatter.FormatOptions.Full);
                string header = string.Format(Strings.HeaderFormat, text);
                box.Header = header;
            }

            primaryTable = primaryPage.GetPageModel();
            primaryTable.MoveCursor(1, 1);
            primaryTable.SetRowCount(2);
            primaryTable.SetColumnCount(0);
            // Adds OnTableChanged to the grid's existing filter chain, so edits and selections
            // reach this page.
            primaryTable.SetFilter((BaseParameterControl.ItemFilter)Delegate.Combine(primaryTable.GetFilter(), new BaseParameterControl.ItemFilter(OnTableChanged)));
            primaryTable.LoadRows(Strings.ColumnHeaders(), -1);
            primaryTable.SetNumericValue(nameColumn, 20d);
            primaryTable.SetNumericValue(sourceColumn, 20d);
            primaryTable.SetNumericValue(boundColumn, 10d);
            RowIndex row = new RowIndex(0);
            // A row is added for slot i when the max point's geometry i is fixed or, for split
            // rules, when it has Z. Row numbers count only the added rows, while the name cell
            // keeps the slot label that ReadIndex reads back.
            for (int i = 0; i < GPoint.GeometryCount; i++)
            {
                bool show = GetPointContext().GetMaxPoint().GetGeometryAt(i).IsFixed();
                if (GetPointContext().GetRules().IsSplit() && GetPointContext().GetMaxPoint().GetGeometryAt(i).HasCoordinateC())
                {
                    show = true;
                }
                if (show)
                {
                    primaryTable.ResolveIndex(null, SelectionInfo.None);
                    ColumnDescriptor label = (ColumnDescriptor)GeometryValidator.GetSourceLabel(GetPointContext().GetMaxPoint(), i);
                    primaryTable.SetCellText(nameColumn, row, (string)label);
                    primaryTable.SetCellFormat(sourceColumn, row, CellKind.ComboBox);
                    primaryTable.SetCellFormat(boundColumn, row, CellKind.ComboBox);
                    int selected = -1;
                    // The source combo gets the unassigned text with value -1 first, then one
                    // entry for each data-source geometry that has a label, with value j.
                    primaryTable.GetCellIntWithDefault(sourceColumn, row, Strings.UnassignedText(), -1);
                    for (int j = 0; j < GetDataSource().GetGeometries().GetCount(); j++)
                    {
                        label = (ColumnDescriptor)GetDataSource().GetGeometryLabel(j);
                        if (label.HasValue())
                        {
                            int item = primaryTable.GetCellIntWithDefault(sourceColumn, row, (string)label, j);
                            // IsCellEqual is first called with the entry for j == i. It is called
                            // again after the loop with the entry matching the rule's min index,
                            // if that geometry has a label, so the rule's choice is applied last.
                            if (j == i)
                            {
                                primaryTable.IsCellEqual(sourceColumn, row, item);
                            }
                            if (j == GetPointContext().GetRules().GetPoints()[i].GetMinIndex())
                            {
                                selected = item;
                            }
                        }
                    }
                    if (selected >= 0)
                    {
                        primaryTable.IsCellEqual(sourceColumn, row, selected);
                    }
                    // A fixed min point or a frozen source gives the bound combo a single entry
                    // with value 0. Otherwise it offers None, Lower and Upper as 0, 1 and 2,
                    // preselected from the rule's min bound.
                    if (GetPointContext().GetMinPoint().IsFixed())
                    {
                        primaryTable.GetCellIntWithDefault(boundColumn, row, Strings.FixedText(), 0);
                        primaryTable.IsCellEqual(boundColumn, row, 0);
                    }
                    else if (GetDataSource().IsFrozen())
                    {
                        primaryTable.GetCellIntWithDefault(boundColumn, row, Strings.FrozenText(), 0);
                        primaryTable.IsCellEqual(boundColumn, row, 0);
                    }
                    else
                    {
                        primaryTable.GetCellIntWithDefault(boundColumn, row, Strings.NoneText(), 0);
                        primaryTable.GetCellIntWithDefault(boundColumn, row, Strings.LowerText(), 1);
                        primaryTable.GetCellIntWithDefault(boundColumn, row, Strings.UpperText(), 2);
                        if (GetPointContext().GetRules().GetPoints()[i].GetMinBound() == WeightRange.BoundKind.Lower)
                        {
                            primaryTable.IsCellEqual(boundColumn, row, 1);
                        }
                        else if (GetPointContext().GetRules().GetPoints()[i].GetMinBound() == WeightRange.BoundKind.Upper)
                        {
                            primaryTable.IsCellEqual(boundColumn, row, 2);
                        }
                        else
                        {
                            primaryTable.IsCellEqual(boundColumn, row, 0);
                        }
                    }
                    row = row + 1;
                }
            }

            secondaryTable = secondaryPage.GetPageModel();
            secondaryTable.MoveCursor(1, 1);
            secondaryTable.SetRowCount(2);
            secondaryTable.SetColumnCount(0);
            secondaryTable.SetFilter((BaseParameterControl.ItemFilter)Delegate.Combine(secondaryTable.GetFilter(), new BaseParameterControl.ItemFilter(OnTableChanged)));
            secondaryTable.LoadRows(Strings.ColumnHeaders(), -1);
            secondaryTable.SetNumericValue(nameColumn, 20d);
            secondaryTable.SetNumericValue(sourceColumn, 20d);
            secondaryTable.SetNumericValue(boundColumn, 10d);
            row = (RowIndex)0;
            // The secondary grid lists only slots whose max geometry has Z. It uses each rule's
            // max index and max bound in place of the min ones.
            for (int i = 0; i < GPoint.GeometryCount; i++)
            {
                if (GetPointContext().GetMaxPoint().GetGeometryAt(i).HasCoordinateC())
                {
                    secondaryTable.ResolveIndex(null, SelectionInfo.None);
                    ColumnDescriptor label = (ColumnDescriptor)GeometryValidator.GetSourceLabel(GetPointContext().GetMaxPoint(), i);
                    secondaryTable.SetCellText(nameColumn, row, (string)label);
                    secondaryTable.SetCellFormat(sourceColumn, row, CellKind.ComboBox);
                    secondaryTable.SetCellFormat(boundColumn, row, CellKind.ComboBox);
                    int selected = -1;
                    secondaryTable.GetCellIntWithDefault(sourceColumn, row, Strings.UnassignedText(), -1);
                    for (int j = 0; j < GetDataSource().GetGeometries().GetCount(); j++)
                    {
                        label = (ColumnDescriptor)GetDataSource().GetGeometryLabel(j);
                        if (label.HasValue())
                        {
                            int item = secondaryTable.GetCellIntWithDefault(sourceColumn, row, (string)label, j);
                            if (j == i)
                            {
                                secondaryTable.IsCellEqual(sourceColumn, row, item);
                            }
                            if (j == GetPointContext().GetRules().GetPoints()[i].GetMaxIndex())
                            {
                                selected = item;
                            }
                        }
                    }
                    if (selected >= 0)
                    {
                        secondaryTable.IsCellEqual(sourceColumn, row, selected);
                    }
                    if (GetPointContext().GetMinPoint().IsFixed())
                    {
                        secondaryTable.GetCellIntWithDefault(boundColumn, row, Strings.FixedText(), 0);
                        secondaryTable.IsCellEqual(boundColumn, row, 0);
                    }
                    else if (GetDataSource().IsFrozen())
                    {
                        secondaryTable.GetCellIntWithDefault(boundColumn, row, Strings.FrozenText(), 0);
                        secondaryTable.IsCellEqual(boundColumn, row, 0);
                    }
                    else
                    {
                        secondaryTable.GetCellIntWithDefault(boundColumn, row, Strings.NoneText(), 0);
                        secondaryTable.GetCellIntWithDefault(boundColumn, row, Strings.LowerText(), 1);
                        secondaryTable.GetCellIntWithDefault(boundColumn, row, Strings.UpperText(), 2);
                        if (GetPointContext().GetRules().GetPoints()[i].GetMaxBound() == WeightRange.BoundKind.Lower)
                        {
                            secondaryTable.IsCellEqual(boundColumn, row, 1);
                        }
                        else if (GetPointContext().GetRules().GetPoints()[i].GetMaxBound() == WeightRange.BoundKind.Upper)
                        {
                            secondaryTable.IsCellEqual(boundColumn, row, 2);
                        }
                        else
                        {
                            secondaryTable.IsCellEqual(boundColumn, row, 0);
                        }
                    }
                    row = row + 1;
                }
            }
            // Weights are written before RefreshCoordinates because its Validate call parses them
            // with Required. The grids are filled first because Validate reads them back into the
            // rules. Passing -1 for both rows shows row 0 of each grid.
            RefreshWeights();
            RefreshDistances();
            RefreshCoordinates(-1, -1);
            UpdateVisibility();
        }
        public void OnPrimaryGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        public void OnSecondaryGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        public void RefreshLayout()
        {
        }
        /// <summary>
        /// Sets which grids and options can be seen, from the source flags, the filter slot and the
        /// point-number field.
        /// </summary>
        public void UpdateVisibility()
        {
            // The weighting checkbox appears only when the context's source flags include
            // Adjustable.
            if ((GetPointContext().GetSource() & GDataSource.SourceKind.Adjustable) == 0)
            {
                SetVisibility(PageKeys.UseWeighting, Visibility.Hidden);
            }
            else
            {
                SetVisibility(PageKeys.UseWeighting, Visibility.Visible);
            }
            // A filter source in slot 0, or a non-empty point number, restricts the page. That
            // hides both grids, disables and unchecks weighting, and hides the side and lock
            // options.
            bool hasFilter = GetSources()[0] != null;
            bool hasNum = !IsFieldEmpty(PageKeys.PointGroup, FieldKind.Num);
            bool restricted = hasFilter || hasNum;
            bool showTables = !(hasFilter || hasNum);
            if (GetPointContext().GetRules().IsSplit())
            {
                secondaryPage.Visibility = Visibility.Visible;
            }
            else
            {
                secondaryPage.Visibility = Visibility.Collapsed;
            }
            // Once both grids exist, the lines below set secondaryPage's visibility again. The
            // split check above only decides it before the first rebuild.
            if (primaryTable == null || secondaryTable == null)
            {
                return;
            }
            primaryPage.Visibility = showTables ? Visibility.Visible : Visibility.Hidden;
            secondaryPage.Visibility = showTables ? Visibility.Visible : Visibility.Hidden;
            SetEnabled(PageKeys.UseWeighting, showTables);
            if (!showTables)
            {
                SetChecked(PageKeys.UseWeighting, false);
            }
            // Before being hidden, the side radios and the lock check are synced from the rules,
            // so the values Validate reads back come from the rules.
            if (restricted)
            {
                SetChecked(PageKeys.SidePrimary, GetPointContext().GetRules().GetCurrent() == WeightRange.RangeKind.First);
                SetChecked(PageKeys.SideSecondary, GetPointContext().GetRules().GetCurrent() == WeightRange.RangeKind.Second);
                SetChecked(PageKeys.SideLock, GetPointContext().GetRules().IsLocked());
            }
            SetVisibility(PageKeys.SidePrimary, restricted ? Visibility.Hidden : Visibility.Visible);
            SetVisibility(PageKeys.SideSecondary, restricted ? Visibility.Hidden : Visibility.Visible);
            SetVisibility(PageKeys.SideLock, restricted ? Visibility.Hidden : Visibility.Visible);
        }
        public void OnNumChanged(ControlBinding binding, ChangeArgs args)
        {
            UpdateVisibility();
        }
        /// <summary>
        /// A click on either height radio recomputes the coordinates. RefreshCoordinates first runs
        /// Validate, which stores the new HeightOne state in UseSecondaryHeight before
        /// RefreshCoordinates reads it.
        /// </summary>
        internal override void OnCommand(BuildNode node)
        {
            if (node.GetKey() == EventKind.Click)
            {
                RefreshLayout();
                if (node.GetSource() == PageKeys.HeightOne || node.GetSource() == PageKeys.HeightTwo)
                {
                    RefreshCoordinates(-1, -1);
                }
            }
            if (node.GetKey() == EventKind.Changed)
            {
                UpdateVisibility();
            }
            if (node.GetKey() == EventKind.Clicked)
            {
                OnButton(node.GetSource());
            }
        }
        /// <summary>
        /// Copies the page into the point context, AppState and user settings, and returns false as
        /// soon as a weight field fails its Required parse. The rules, flags and settings are
        /// already changed by then, and so are any weights parsed before the failing one.
        /// </summary>
        internal override bool Validate(BuildNode node)
        {
            // Each primary row sets the min index and min bound of the slot named in its label.
            // Without split rules the same values are also copied to the max side, so the
            // secondary grid is not needed.
            for (RowIndex row = (RowIndex)0; (int)row < primaryTable.GetColumnCount(); row = row + 1)
            {
                int index = ReadIndex(primaryTable, (int)nameColumn, (int)row);
                if (index >= 0 && index < GPoint.GeometryCount)
                {
                    // The geometry index is parsed from the source cell's displayed text, not from
                    // the combo entry's value.
                    int source = GDataSource.ParseIndex((string)(ColumnDescriptor)primaryTable.GetCellText(sourceColumn, row));
                    GetPointContext().GetRules().GetPoints()[index].SetMinIndex(source);
                    GetPointContext().GetRules().GetPoints()[index].SetMinBound(ParseBound(primaryTable.GetCellText(boundColumn, row)));
                    if (!GetPointContext().GetRules().IsSplit())
                    {
                        GetPointContext().GetRules().GetPoints()[index].SetMaxIndex(source);
                        GetPointContext().GetRules().GetPoints()[index].SetMaxBound(ParseBound(primaryTable.GetCellText(boundColumn, row)));
                    }
                }
            }
            if (GetPointContext().GetRules().IsSplit())
            {
                // With split rules, the secondary grid alone decides the max index and max bound
                // of its slots.
                for (RowIndex row = (RowIndex)0; (int)row < secondaryTable.GetColumnCount(); row = row + 1)
                {
                    int index = ReadIndex(secondaryTable, (int)nameColumn, (int)row);
                    if (index >= 0 && index < GPoint.GeometryCount)
                    {
                        int source = GDataSource.ParseIndex((string)(ColumnDescriptor)secondaryTable.GetCellText(sourceColumn, row));
                        GetPointContext().GetRules().GetPoints()[index].SetMaxIndex(source);
                        GetPointContext().GetRules().GetPoints()[index].SetMaxBound(ParseBound(secondaryTable.GetCellText(boundColumn, row)));
                    }
                }
            }
            // The UseWeights bit in the source flags and the coordinate context's weight mode
            // always follow the weighting checkbox together.
            if (IsChecked(PageKeys.UseWeighting))
            {
                if (GetCoordinateContext() != null)
                {
                    GetCoordinateContext().SetWeightMode(WeightMode.Enabled);
                }
                GetPointContext().SetSource(GetPointContext().GetSource() | GDataSource.SourceKind.UseWeights);
            }
            else
            {
                if (GetCoordinateContext() != null)
                {
                    GetCoordinateContext().SetWeightMode(WeightMode.Disabled);
                }
                GetPointContext().SetSource(GetPointContext().GetSource() & ~GDataSource.SourceKind.UseWeights);
            }
            // If neither side radio is checked, the rules' current side and flag B are left
            // unchanged.
            if (IsChecked(PageKeys.SidePrimary))
            {
                GetPointContext().GetRules().SetCurrent(WeightRange.RangeKind.First);
                AppState.SetFlagB(true);
            }
            else if (IsChecked(PageKeys.SideSecondary))
            {
                GetPointContext().GetRules().SetCurrent(WeightRange.RangeKind.Second);
                AppState.SetFlagB(false);
            }
            GetPointContext().GetRules().SetLocked(IsChecked(PageKeys.SideLock));
            AppState.SetFlagC(GetPointContext().GetRules().IsLocked());
            AppState.SetFlagA(IsChecked(PageKeys.ModeTwo));
            AppHost.GetUserSettings().GetCoordinateOptions().UseSecondaryHeight = IsChecked(PageKeys.HeightOne);
            GWeight minWeightXy;
            if (!TryReadWeight(PageKeys.MinPointGroup, FieldKind.CoordWeightXY, out minWeightXy, null, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }
            GetPointContext().SetMinWeight(minWeightXy);
            GWeight minWeightZ;
            if (!TryReadWeight(PageKeys.MinPointGroup, FieldKind.CoordWeightZ, out minWeightZ, null, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }
            GetPointContext().SetMaxWeight(minWeightZ);
            GWeight maxWeightXy;
            if (!TryReadWeight(PageKeys.MaxPointGroup, FieldKind.CoordWeightXY, out maxWeightXy, null, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }
            GetPointContext().SetStepWeight(maxWeightXy);
            GWeight maxWeightZ;
            if (!TryReadWeight(PageKeys.MaxPointGroup, FieldKind.CoordWeightZ, out maxWeightZ, null, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }
            GetPointContext().SetTargetWeight(maxWeightZ);
            // Every slot's rule gets the same four weights. Its max weight comes from the max
            // group's XY field, its min weight from the min group's XY field, its high weight from
            // the max group's Z field and its low weight from the min group's Z field.
            for (int i = 0; i < GPoint.GeometryCount; i++)
            {
                GetPointContext().GetRules().GetPoints()[i].SetMaxWeight(GetPointContext().GetStepWeight());
                GetPointContext().GetRules().GetPoints()[i].SetMinWeight(GetPointContext().GetMinWeight());
                GetPointContext().GetRules().GetPoints()[i].SetHighWeight(GetPointContext().GetTargetWeight());
                GetPointContext().GetRules().GetPoints()[i].SetLowWeight(GetPointContext().GetMaxWeight());
            }
            return true;
        }
        /// <summary>
        /// Sets how the point context selects its points, then restores the saved cursor, and
        /// always returns Ok.
        /// </summary>
        internal override ResultCode Execute(BuildNode node)
        {
            GPntId pointId;
            // A point ID from the point fields marks the source as FromPoint, turns off weighting
            // and becomes the max point's ID.
            if (TryGetFullPointId(PageKeys.PointGroup, out pointId, null, ValueFormatter.ParseOptions.Silent))
            {
                GetPointContext().SetSource(GetPointContext().GetSource() | GDataSource.SourceKind.FromPoint);
                GetPointContext().SetSource(GetPointContext().GetSource() & ~GDataSource.SourceKind.UseWeights);
                GetPointContext().GetMaxPoint().SetPntId(pointId);
            }
            // A filter source also turns off weighting and limits the scope to the selected items.
            // With no filter, the scope is Selected only if the point ID has a number, and All
            // otherwise. pointId is read here even when the parse above failed, with whatever
            // value the out parameter received.
            if (GetSources()[0] != null)
            {
                GetPointContext().SetSource(GetPointContext().GetSource() | GDataSource.SourceKind.FromFilter);
                GetPointContext().SetSource(GetPointContext().GetSource() & ~GDataSource.SourceKind.UseWeights);
                GetPointContext().SetFilter(GetSources()[0] as CacheableSource);
                GetPointContext().SetScope(PointContext.ItemScope.Selected);
            }
            else if (pointId.IsNumberAssigned())
            {
                GetPointContext().SetScope(PointContext.ItemScope.Selected);
            }
            else
            {
                GetPointContext().SetScope(PointContext.ItemScope.All);
            }
            Mouse.OverrideCursor = savedCursor;
            return ResultCode.Ok;
        }
        /// <summary>
        /// Reacts only to Edited and Selected actions on a cell in row 0 or below. The grid that
        /// was not touched keeps row -1, which RefreshCoordinates treats as row 0. Edits in the
        /// primary grid also reset the mode radios from that row's bound. The method returns false
        /// in every case.
        /// </summary>
        public bool OnTableChanged(ToolContext context)
        {
            if (context.GetMode() == BaseParameterControl.EditAction.Edited || context.GetMode() == BaseParameterControl.EditAction.Selected)
            {
                int primaryRow = -1;
                int secondaryRow = -1;
                GridCell cell = context.GetTool();
                int row = (int)cell.Row;
                if (row >= 0)
                {
                    if (context.GetTarget() == primaryTable)
                    {
                        primaryRow = row;
                        UpdateWeightOptions(row);
                    }
                    if (context.GetTarget() == secondaryTable)
                    {
                        secondaryRow = row;
                    }
                    RefreshCoordinates(primaryRow, secondaryRow);
                }
            }
            return false;
        }
        public void OnButton(ControlBinding binding)
        {
        }

        /// <summary>
        /// Control keys for this page, built from numbered groups and field kinds.
        /// </summary>
        internal sealed class PageKeys : KeyHolderBase
        {
            internal static readonly ControlGroup DistanceGroup = new ControlGroup(0);
            internal static readonly ControlGroup SideGroup = new ControlGroup(1);
            internal static readonly ControlGroup HeightGroup = new ControlGroup(2);
            internal static readonly ControlGroup ModeGroup = new ControlGroup(3);
            internal static readonly ControlGroup SourceGroup = new ControlGroup(4);
            internal static readonly ControlGroup PointGroup = new ControlGroup(5);
            internal static readonly ControlGroup ExtraGroupOne = new ControlGroup(6);
            internal static readonly ControlGroup ExtraGroupTwo = new ControlGroup(7);
            internal static readonly ControlGroup WeightingGroup = new ControlGroup(8);
            /// <summary>
            /// RefreshCoordinates clears fields by looping over the indices from MinPointGroup to
            /// DifferenceGroup. These three groups therefore sit together, and any group given an
            /// index in that range would be cleared too.
            /// </summary>
            internal static readonly ControlGroup MinPointGroup = new ControlGroup(10);
            internal static readonly ControlGroup MaxPointGroup = new ControlGroup(11);
            internal static readonly ControlGroup DifferenceGroup = new ControlGroup(12);
            /// <summary>
            /// The four weight fields that RefreshWeights writes and Validate reads back into the
            /// context's weights.
            /// </summary>
            internal static readonly ControlBinding MinWeightXy = new ControlBinding(MinPointGroup, FieldKind.CoordWeightXY);
            internal static readonly ControlBinding MinWeightZ = new ControlBinding(MinPointGroup, FieldKind.CoordWeightZ);
            internal static readonly ControlBinding MaxWeightXy = new ControlBinding(MaxPointGroup, FieldKind.CoordWeightXY);
            internal static readonly ControlBinding MaxWeightZ = new ControlBinding(MaxPointGroup, FieldKind.CoordWeightZ);
            internal static readonly ControlBinding PointPrefix = new ControlBinding(PointGroup, FieldKind.Prefix);
            internal static readonly ControlBinding PointNum = new ControlBinding(PointGroup, FieldKind.Num);
            internal static readonly ControlBinding ModeOne = new ControlBinding(ModeGroup, FieldKind.Control1);
            internal static readonly ControlBinding ModeTwo = new ControlBinding(ModeGroup, FieldKind.Control2);
            internal static readonly ControlBinding HeightOne = new ControlBinding(HeightGroup, FieldKind.Control1);
            internal static readonly ControlBinding HeightTwo = new ControlBinding(HeightGroup, FieldKind.Control2);
            internal static readonly ControlBinding UseWeighting = new ControlBinding(WeightingGroup, FieldKind.Control1);
            internal static readonly ControlBinding SidePrimary = new ControlBinding(SideGroup, FieldKind.Control1);
            internal static readonly ControlBinding SideSecondary = new ControlBinding(SideGroup, FieldKind.Control2);
            internal static readonly ControlBinding SideLock = new ControlBinding(SideGroup, FieldKind.Control3);
            internal static readonly ControlBinding ExtraOne = new ControlBinding(ExtraGroupOne, FieldKind.Control1);
            internal static readonly ControlBinding ExtraTwo = new ControlBinding(ExtraGroupTwo, FieldKind.Control1);
            /// <summary>
            /// The OK button is bound with group -1 instead of one of the numbered groups above.
            /// </summary>
            internal static readonly ControlBinding OkButton = new ControlBinding((ControlGroup)(-1), FieldKind.BtnOk);
        }
    }
}
