/*
 * Projects an entered point onto an alignment and reports the foot point, chainage and offset. The
 * AlignmentCalculator comes from the constructor, from HandleLoad, or is replaced in
 * TryCreatePoint. ApplyDistanceInput reads the input point into m_original and stores the offset
 * distance in the calculator's project settings. ValidateAndRefresh then projects that point,
 * shows the result and writes a row to a PointRecorder. ApplyDistanceInput is expected to run
 * first; otherwise the empty point created with the field is the one projected and recorded.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class ChainagePointEditor : ViewBase2
    {
        /// <summary>
        /// False until ValidateAndRefresh has written the recorder's table header and field kinds.
        /// Nothing resets it, so each editor instance writes the header once.
        /// </summary>
        bool m_bFirst_UpateCoord = false;
        private readonly string NumKindHandleExplan = CacheDecoder.LookupString(1405806230);
        private readonly string HelpWindowTitle = CacheDecoder.LookupString(1405806335);
        /// <summary>
        /// Input point: ApplyDistanceInput fills it, and ValidateAndRefresh records and projects
        /// it.
        /// </summary>
        GPoint m_original = new GPoint(GDataObject.CreationOptions.None);
        /// <summary>
        /// Foot point from the last projection, or null when FindPointOnAlignment found none.
        /// </summary>
        GPoint m_outputCentr = new GPoint(GDataObject.CreationOptions.None);
        AlignmentCalculator m_Prop = new AlignmentCalculator();

        /// <summary>
        /// Every method reads the calculator through this property, so a calculator set by
        /// m_oRPropData_set is used from the next call on.
        /// </summary>
        private AlignmentCalculator m_oRPropData
        {
            get
            {
                return m_Prop;
            }
        }

        void m_oRPropData_set(AlignmentCalculator Default_1)
        {
            m_Prop = Default_1;
        }

        /// <summary>
        /// Each member names one recorder field. ValidateAndRefresh assigns a column kind to each
        /// field once, then fills the fields for every projected point.
        /// </summary>
        private enum PointColumn
        {
            PointId, CoordX, CoordY, CoordX2, CoordY2, Chainage, Offset
        }

        public ChainagePointEditor()
        {
            InitializeComponent();
            SetDragMode(DragDropHelper.DragMode.Enabled);
            // Drops onto the input point group are accepted column-wise.
            this.AttachHotspot(new DragDropInfo(ColumnBindings.PointGroup, BindingMode.Column));
            SetResultGroup(ColumnBindings.ResultGroup);
            SetRecorder(new PointRecorder());
        }

        public ChainagePointEditor(AlignmentCalculator prop) : this()
        {
            m_oRPropData_set(prop);
            // Seeds the distance cell with the offset distance that ApplyDistanceInput last stored
            // in this calculator's project.
            SetCellValue(ColumnBindings.DistanceColumn, prop.Project.GetSettings().OffsetDistance);
        }

        /// <summary>
        /// Shared by all instances. The distance column belongs to the input group, and chainage
        /// and offset belong to the result group; offset and distance share a tag and differ only
        /// by group.
        /// </summary>
        static readonly BindingSet m_gPropDescriptors = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ColumnBindings.DistanceColumn, ResourceStrings6.GetDistanceLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ColumnBindings.ChainageColumn, ResourceStrings6.GetChainageLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ColumnBindings.OffsetColumn, ResourceStrings6.GetOffsetLabel(), ToolTipHelper.BindingMode.None)
        });

        public override string GetTitle()
        {
            return NumKindHandleExplan;
        }

        public override string GetHelpTitle()
        {
            return HelpWindowTitle;
        }

        public override bool TryCreatePoint(int hitItemId)
        {
            // The previous calculator is dropped before loading, so after a failed load the editor
            // keeps this new calculator.
            m_oRPropData_set(new AlignmentCalculator());
            if (!m_oRPropData.LoadFromPath(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405804620)))))
            {
                Logger.Log(CacheDecoder.LookupString(1405806276));
                return false;
            }
            // An alignment must also be selected. Each failure logs its own message and returns
            // before any field is filled.
            if (!m_oRPropData.TryProcess(new KeyBinding2(EventKind.SelectAlignment)))
            {
                Logger.Log(CacheDecoder.LookupString(1405806127));
                return false;
            }
            // Fills the input group with a fixed sample point (id 125) and a distance of 20, then
            // asks for a refresh.
            GPoint center = new GPoint(GDataObject.CreationOptions.None);
            center.SetPntId(new GPntId(125));
            center.SetXValue(1072444.211);
            center.SetYValue(836920.631);
            SetPointRecord(ColumnBindings.PointGroup, center);
            SetCellValue(ColumnBindings.PointGroup, new GDistance(20d));

            RequestRefresh(null);

            return true;
        }

        /// <summary>
        /// Opened as a tool (the parameterless constructor), the page loads the alignment kept at
        /// the place its self-test step loads it from, chains it and takes it as the constructor
        /// takes one; without that file the calculator stays not ready.
        /// </summary>
        internal override void HandleLoad(BuildNode l)
        {
            AlignmentCalculator prop = new AlignmentCalculator();
            if (prop.LoadFromPath(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405804620)))) && prop.TryProcess(new KeyBinding2(EventKind.SelectAlignment)))
            {
                m_oRPropData_set(prop);
                SetCellValue(ColumnBindings.DistanceColumn, prop.Project.GetSettings().OffsetDistance);
            }
        }

        public override BindingSet GetColumns()
        {
            return m_gPropDescriptors;
        }

        internal override bool ApplyDistanceInput(BuildNode target)
        {
            // A point that cannot be parsed returns false before the distance is read, and the
            // project settings stay unchanged.
            if (!TryReadPoint(ColumnBindings.PointGroup, m_original, target, ValueFormatter.ParseOptions.All)) return false;
            GDistance distance;
            if (!TryReadDistance(ColumnBindings.DistanceColumn.Key(), ColumnBindings.DistanceColumn.Scope(), out distance, target, ValueFormatter.ParseOptions.Silent)) return false;
            // The distance is kept in the calculator's project, so a later constructor given this
            // calculator starts the distance cell from it.
            m_oRPropData.Project.GetSettings().OffsetDistance = distance;
            return true;
        }

        internal override bool ValidateAndRefresh(BuildNode target)
        {
            // The user is warned and nothing is recorded while the calculator is not ready.
            if (!m_oRPropData.IsReady())
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, ResourceStrings5.GetMessage22(), null, null, MessageOptions.None);
                return false;
            }
            if (!m_bFirst_UpateCoord)
            {
                // Table name, header row, the kind of each PointColumn field and the header
                // records are written once, before the first data row; the recorder is then
                // registered.
                GetRecorder().WriteWithFlags(TableResources.GetTableName(), ActionMode.Start);
                GetRecorder().TryWriteRow((ColumnDescriptor)TableResources.GetHeaderDescriptor(), null);
                GetRecorder().SetFieldKind(PointColumn.PointId, ColumnKind.PntId, null);
                GetRecorder().SetFieldKind(PointColumn.CoordX, ColumnKind.Coord_X, null);
                GetRecorder().SetFieldKind(PointColumn.CoordY, ColumnKind.Coord_Y, null);
                GetRecorder().SetFieldKind(PointColumn.CoordX2, ColumnKind.Coord_X, null);
                GetRecorder().SetFieldKind(PointColumn.CoordY2, ColumnKind.Coord_Y, null);
                GetRecorder().SetFieldKind(PointColumn.Chainage, ColumnKind.Chainage, null);
                GetRecorder().SetFieldKind(PointColumn.Offset, ColumnKind.Distance, null);
                GetRecorder().WriteRecords(ActionMode.Header);
                m_bFirst_UpateCoord = true;
                ItemRegistry.Upsert(GetRecorder());
            }
            // The input point is recorded before projecting, so it stays in the row even when no
            // foot point is found. In that case nothing is flushed and the method returns false.
            GetRecorder().AddMeasurement(m_original, SurveyTable.UpdateMode.Replace);

            GChainage curChainage;
            GDistance curOffset;
            if ((m_outputCentr = m_oRPropData.FindPointOnAlignment(m_original, out curChainage, out curOffset)) != null)
            {
                // The foot point on the alignment (m_outputCentr) is shown and recorded as the
                // second coordinate pair.
                SetPointRecord(ColumnBindings.ResultGroup, m_outputCentr);
                SetCellValue(ColumnBindings.ChainageColumn, curChainage);
                SetCellValue(ColumnBindings.OffsetColumn, curOffset);

                GetRecorder().SetValue(PointColumn.CoordX2, m_outputCentr.GetCoordinateA());
                GetRecorder().SetValue(PointColumn.CoordY2, m_outputCentr.GetCoordinateB());
                // Chainage is passed to the recorder as a plain double, while the offset keeps its
                // distance type.
                GetRecorder().SetValue(PointColumn.Chainage, (double)curChainage);
                GetRecorder().SetValue(PointColumn.Offset, curOffset);
                GetRecorder().FlushRecords(null);

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Keys for the editor's input group (0) and result group (1) and for the cells placed in
        /// them.
        /// </summary>
        internal sealed class ColumnBindings : KeyHolderBase
        {
            public ColumnBindings()
            {
            }

            internal static readonly ControlGroup PointGroup = new ControlGroup(0);
            internal static readonly ControlGroup ResultGroup = new ControlGroup(1);
            internal static readonly ControlGroup SecondaryKey = new ControlGroup(20);
            public static ControlBinding DistanceColumn = new ControlBinding(PointGroup, ColumnTags.Dist);
            public static ControlBinding ChainageColumn = new ControlBinding(ResultGroup, ColumnTags.Chainage);
            public static ControlBinding OffsetColumn = new ControlBinding(ResultGroup, ColumnTags.Dist);
        }
    }
}
