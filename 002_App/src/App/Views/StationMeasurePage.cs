using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class StationMeasurePage : ViewBase2
    {
        private readonly string pageName = CacheDecoder.LookupString(1405731400);
        private readonly string pageTitle = CacheDecoder.LookupString(1405731412);
        /// <summary>
        /// These sources are static, so they are shared by every instance of the page. The sources
        /// that LoadMeasurements creates replace any earlier ones, and ReleaseSources releases
        /// whichever were set last.
        /// </summary>
        private static GDataSource pointsSource;
        private static GDataSource measurementsSource;
        private readonly IntersectionTool tool = new IntersectionTool();
        private ItemCollectionView resultsView = new ItemCollectionView();
        private static readonly BindingSet bindings;
        public StationMeasurePage()
        {
            InitializeComponent();
            SetModel(tool);
            SetDropMode(DragDropHelper.DropMode.DISPLAY_POINTS);
            // Both sides are made modifiable before the hotspots and orientations are attached to
            // them.
            StationAdjustment first = tool.Sides.First;
            first.SetOptions(first.GetOptions() | StationAdjustment.FeatureFlag.MODIFY);
            StationAdjustment second = tool.Sides.Second;
            second.SetOptions(second.GetOptions() | StationAdjustment.FeatureFlag.MODIFY);
            AttachHotspot(new DragDropInfo(StationPageKeys.FirstStationRole, BindingMode.STATION));
            AttachHotspot(new DragDropInfo(StationPageKeys.FirstStationLink, BindingMode.OBSERVATION));
            AttachHotspot(new DragDropInfo(StationPageKeys.SecondStationRole, BindingMode.STATION));
            AttachHotspot(new DragDropInfo(StationPageKeys.SecondStationLink, BindingMode.OBSERVATION));
            OrientationHelper.AddOrientation(this, tool, StationPageKeys.FirstStationRole, StationPageKeys.FirstStationLink, tool.Sides.First);
            OrientationHelper.AddOrientation(this, tool, StationPageKeys.SecondStationRole, StationPageKeys.SecondStationLink, tool.Sides.Second);
            resultsView.SetItems(tool.Output);
            resultsView.SetMultiSelect(true);
            resultsView.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText083());
            resultsView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.ASC));
            resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.ASC));
            resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.ASC));
            resultsView.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.ASC));
            resultsView.GetColumns().Add(new GridColumn(ColumnKind.HeightError, null, -1, GridColumn.BindingMode.ASC));
            AttachView(StationPageKeys.PointResult, resultsView);
            // The sides are pointed back at the tool here. Recalculate sets this again before
            // every run.
            tool.Sides.First.SetParent(tool);
            tool.Sides.Second.SetParent(tool);
        }
        /// <summary>
        /// Command bindings are built once per type and shared by all pages. Both sides use the
        /// same Add and Remove labels.
        /// </summary>
        static StationMeasurePage()
        {
            bindings = new BindingSet(new CommandDescriptor[]
                {
                new CommandDescriptor(StationPageKeys.FirstAddButton, ResourceStrings6.GetAddLabel(), ToolTipHelper.BindingMode.DEFAULT),
                new CommandDescriptor(StationPageKeys.FirstRemoveButton, ResourceStrings6.GetRemoveLabel(), ToolTipHelper.BindingMode.DEFAULT),
                new CommandDescriptor(StationPageKeys.SecondAddButton, ResourceStrings6.GetAddLabel(), ToolTipHelper.BindingMode.DEFAULT),
                new CommandDescriptor(StationPageKeys.SecondRemoveButton, ResourceStrings6.GetRemoveLabel(), ToolTipHelper.BindingMode.DEFAULT),
                new CommandDescriptor(StationPageKeys.PointListBinding, string.Concat(ResourceStrings6.GetPointsLabel(), ResourceStrings6.GetListSuffix()), ToolTipHelper.BindingMode.DEFAULT)
                });
        }
        public override string GetPageName()
        {
            return pageName;
        }
        public override IValidatable.PageKind GetPageKind()
        {
            return IValidatable.PageKind.CALCULATION;
        }
        public override string GetPageTitle()
        {
            return pageTitle;
        }
        /// <summary>
        /// Loads a fixed scenario. Station 5001 is found and adjusted as the first side, and its
        /// observation to point 16 is taken. Station 5002 and its observation to 16 follow as the
        /// second side. The sequence ends by submitting an edit command. The argument is not used,
        /// and the method always returns true.
        /// </summary>
        public override bool LoadMeasurements(int l)
        {
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
            pointsSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731364));
            measurementsSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731381));
            AppHost.GetMessageHub().SetCurrentDataSource(pointsSource);
            DataRequest m;
            BuildNode r = new BuildNode();
            m = new DataRequest();
            m.AddPointId(new GPntId(5001));
            m.SetAttributes(DataObjectAttributes.Station);
            // Each result list is indexed at [0] with no check, so a missing station or
            // observation throws here.
            measurementsSource.FindStationMatches(m);
            GDataSourceCursor t = m.GetResults()![0];
            GDataSourceCursor x;
            GMeasData y;
            GMeasData z = t.GetMeasData();
            // The station is adjusted and computed before its orientation is refreshed, so the
            // orientation sees the computed side.
            StationAdjustment.FromCursor(t, r, tool.Sides.First, CalcOptions.NONE);
            tool.Sides.First.Compute();
            OrientationHelper.RefreshOrientation(this, tool.Sides.First);
            SetMeasureRecord(StationPageKeys.FirstStationRole, z);
            AppHelpers.TestPointById(this, 5001L, StationPageKeys.FirstStationRole);
            m = new DataRequest();
            m.AddPointId(new GPntId(16));
            // A parent cursor restricts the search for point 16 to observations taken from this
            // station.
            m.SetStartCursor(t);
            m.SetAttributes(DataObjectAttributes.None);
            measurementsSource.FindStationMatches(m);
            y = m.GetResults()![0].GetMeasData();
            // The result point's identifier is taken from the first side's observation of point
            // 16.
            SetPrefixAndNum(StationPageKeys.PointResult, y.PntId());
            SetMeasureRecord(StationPageKeys.FirstMeasurement, y);
            m = new DataRequest();
            m.AddPointId(new GPntId(5002));
            m.SetAttributes(DataObjectAttributes.Station);
            measurementsSource.FindStationMatches(m);
            x = m.GetResults()![0];
            GMeasData @as = x.GetMeasData();
            StationAdjustment.FromCursor(x, r, tool.Sides.Second, CalcOptions.NONE);
            tool.Sides.Second.Compute();
            OrientationHelper.RefreshOrientation(this, tool.Sides.Second);
            SetMeasureRecord(StationPageKeys.SecondStationRole, @as);
            AppHelpers.TestPointById(this, 5002L, StationPageKeys.SecondStationRole);
            m = new DataRequest();
            m.AddPointId(new GPntId(16));
            m.SetStartCursor(x);
            m.SetAttributes(DataObjectAttributes.None);
            measurementsSource.FindStationMatches(m);
            GMeasData by = m.GetResults()![0].GetMeasData();
            SetMeasureRecord(StationPageKeys.SecondMeasurement, by);
            // Both sides share one BuildNode. Its modifier is set only after both have been
            // filled, and then it is submitted.
            r.SetModifier(Modifiers2.Explicit);
            PostEvent(r);
            return true;
        }
        public override void ReleaseSources()
        {
            // The sources are released from the active document before the coordinates source is
            // set up again.
            AppHost.GetActiveDocument().CloseSource(pointsSource);
            AppHost.GetActiveDocument().CloseSource(measurementsSource);
            AppHelpers.InitializeCoordsSource();
        }
        public override BindingSet GetColumnDefinitions()
        {
            return bindings;
        }
        /// <summary>
        /// Selecting a point in the result group resubmits the calculation with no node. Choosing
        /// an observation on either side shows it as the result and computes a fresh result point
        /// from it. This always returns true.
        /// </summary>
        internal override bool HandleNotification(IPointData l, ControlGroup m, SessionState r, RowSelectedArgs? t = null)
        {
            if (m == StationPageKeys.PointResult && l is GPoint)
            {
                PostEvent(new BuildNode());
            }
            if (m == StationPageKeys.FirstMeasurement || m == StationPageKeys.SecondMeasurement)
            {
                if (l is GMeasData)
                {
                    SetMeasureRecord(StationPageKeys.PointResult, l as GMeasData);
                    // A new point is created for every observation, so an earlier result object is
                    // never written into.
                    tool.Result.Point = new GPoint(GDataObject.CreationOptions.None);
                    AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(tool.Result.Point, l as GMeasData);
                }
            }
            return true;
        }
        /// <summary>
        /// Only COMPUTE events redraw. Each side is drawn only if it has been computed, and the
        /// baseline is drawn only when both stations exist.
        /// </summary>
        internal override void ApplyCalculation(BuildNode l)
        {
            if (l.GetKey() == EventKind.COMPUTE)
            {
                tool.SetReference(new PointRecorder(tool));
                tool.InitializeView();
                ViewerCommands.BeginSelection();
                if (tool.Sides.First.GetIsComputed())
                {
                    ViewerCommands.AddSelectionGeometry(tool.Sides.First);
                }
                if (tool.Sides.Second.GetIsComputed())
                {
                    ViewerCommands.AddSelectionGeometry(tool.Sides.Second);
                }
                if (tool.Sides.First.HasStation() && tool.Sides.Second.HasStation())
                {
                    ViewerCommands.AddLine(tool.Sides.First.GetStation(), tool.Sides.Second.GetStation(), ViewerCommands.LabelAlignment.DISPLAY_AFTER_NEW_LABEL, ViewerCommands.LabelPlacement.AUTOMATIC);
                }
                ViewerCommands.EndSelection();
            }
        }
        public override void ClearInputs(BuildNode l)
        {
            ClearGroup(StationPageKeys.FirstStationRole);
            ClearGroup(StationPageKeys.FirstStationLink);
            ClearGroup(StationPageKeys.SecondStationRole);
            ClearGroup(StationPageKeys.SecondStationLink);
        }
        internal override void RefreshPointColumn(BuildNode l)
        {
            ClearGroup(StationPageKeys.PointResult);
        }
        /// <summary>
        /// The solve mode and the parents are set again before every run, so a change made
        /// elsewhere cannot carry over into this calculation.
        /// </summary>
        internal override bool Recalculate(BuildNode l)
        {
            tool.Mode = IntersectionTool.SolveMode.BUILD_NET_OPERATORS_LISTS;
            tool.Sides.First.SetParent(tool);
            tool.Sides.Second.SetParent(tool);
            return tool.TryProcess(l);
        }
        /// <summary>
        /// This draws both sides, then for each output point the point itself and the sight lines
        /// to it from both stations. GetStation is cast without a null check, so both stations must
        /// be present.
        /// </summary>
        internal override void ExportResults(BuildNode l)
        {
            resultsView.SetItems(tool.Output);
            SetPointRecord(StationPageKeys.PointResult, tool.Result.Point);
            ViewerCommands.BeginSelection();
            ViewerCommands.AddSelectionGeometry(tool.Sides.First);
            ViewerCommands.AddSelectionGeometry(tool.Sides.Second);
            foreach (PointRecord5 m in tool.Output.GetEntries())
            {
                ViewerCommands.AddPoint(m.Point(), ViewerCommands.LabelAlignment.LINE_THROUGH_POINT, ViewerCommands.LabelPlacement.AUTOMATIC);
                ViewerCommands.AddLine(tool.Sides.First.GetStation(), m.Point(), ViewerCommands.LabelAlignment.LINE_THROUGH_POINT, ViewerCommands.LabelPlacement.MANUAL);
                ViewerCommands.AddLine(tool.Sides.Second.GetStation(), m.Point(), ViewerCommands.LabelAlignment.LINE_THROUGH_POINT, ViewerCommands.LabelPlacement.MANUAL);
            }
            ViewerCommands.EndSelection();
        }
        /// <summary>
        /// Only records that are fully visible are returned. With no output the list is empty,
        /// never null.
        /// </summary>
        internal override object GetSelectedPoints(ControlGroup l)
        {
            List<GPoint> m = new List<GPoint>();
            foreach (PointRecord5 r in tool.Output.GetEntries())
            {
                if (r.AllVisible)
                {
                    m.Add(r.Point());
                }
            }
            return m;
        }
        internal sealed class StationPageKeys : KeyHolderBase
        {
            public StationPageKeys()
            {
            }
            /// <summary>
            /// The group ids 0 to 6 must stay distinct. The button bindings below refer to the link
            /// groups and the result group by these instances.
            /// </summary>
            internal static readonly ControlGroup FirstStationRole = new ControlGroup(0);
            internal static readonly ControlGroup FirstStationLink = new ControlGroup(1);
            internal static readonly ControlGroup SecondStationRole = new ControlGroup(2);
            internal static readonly ControlGroup SecondStationLink = new ControlGroup(3);
            internal static readonly ControlGroup FirstMeasurement = new ControlGroup(4);
            internal static readonly ControlGroup SecondMeasurement = new ControlGroup(5);
            internal static readonly ControlGroup PointResult = new ControlGroup(6);
            internal static ControlBinding FirstAddButton = new ControlBinding(FirstStationLink, ControlIds.BtnAdd);
            internal static ControlBinding FirstRemoveButton = new ControlBinding(FirstStationLink, ControlIds.BtnRemove);
            internal static ControlBinding SecondAddButton = new ControlBinding(SecondStationLink, ControlIds.BtnAdd);
            internal static ControlBinding SecondRemoveButton = new ControlBinding(SecondStationLink, ControlIds.BtnRemove);
            internal static ControlBinding PointListBinding = new ControlBinding(PointResult, ControlIds.PointList);
        }
    }
}
