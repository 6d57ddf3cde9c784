/*
 * Edits the entry list of an OffsetPointTool's calibration. Each entry pairs a point with a radial
 * and a perpendicular distance, stored as the X and Y of its reference point. The grid is bound to
 * the calibration's point collection, so SetData rebinds it whenever the calibration object is
 * replaced. Adding an entry, recalculating and list changes all go through CommitChanges. That
 * method recalculates the calibration with the tool flagged Suspended, shows the tool's spacing
 * difference and selects a grid row. HandleCommand tests each event kind in turn, and each branch
 * matches a different key.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class OrthogonalOffsetPanel : OffsetPanelBase
    {
        readonly string TypeNameInfo = CacheDecoder.LookupString(1405738689);
        private ItemCollectionView ofProp_grid_standard = new ItemCollectionView();
        /// <summary>
        /// The parameterless constructor binds the grid and source to this tool's calibration. The
        /// internal constructor then stores the given tool and passes it to SetModel.
        /// </summary>
        private readonly OffsetPointTool m_trans_Prop = new OffsetPointTool();

        public OrthogonalOffsetPanel()
        {
            InitializeComponent();

            ofProp_grid_standard.SetItems(GetPoints());
            ofProp_grid_standard.SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText157());
            // Grid columns are, in order: enabled checkbox, point id, and the X and Y coordinate
            // differences.
            ofProp_grid_standard.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.None));
            ofProp_grid_standard.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.None));
            ofProp_grid_standard.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_X, null, -1, GridColumn.BindingMode.None));
            ofProp_grid_standard.GetColumns().Add(new GridColumn(ColumnKind.CoordDiff_Y, null, -1, GridColumn.BindingMode.None));
            AttachView(OffsetBindings.PointsGroup, ofProp_grid_standard);
            this.AttachHotspot(new DragDropInfo(OffsetBindings.PointsGroup, BindingMode.Column));
            SetSource(m_trans_Prop.Calibration);
        }

        internal OrthogonalOffsetPanel(OffsetPointTool trans) : this()
        {
            this.m_trans_Prop = trans;
            SetModel(m_trans_Prop);
        }

        public override string GetTitle()
        {
            return TypeNameInfo;
        }

        public override bool TryActivate(int fromTag)
        {
            // Starts from a new, empty calibration and rebinds the grid to its points; it always
            // returns true.
            SetData(new CalibrationTransform());
            return true;
        }

        /// <summary>
        /// The calibration whose pairs the panel lists (OrthogonalDistancePage and TransformEditorWindow keep
        /// theirs the same way).
        /// </summary>
        private CalibrationTransform source;

        private void SetSource(CalibrationTransform value)
        {
            source = value;
        }

        private ItemCollection3 GetPoints()
        {
            // Reads the tool's current calibration on every call, so after SetData callers see the
            // new collection.
            return m_trans_Prop.Calibration.points;
        }

        internal CalibrationTransform GetData()
        {
            return m_trans_Prop.Calibration;
        }

        internal void SetData(CalibrationTransform transform)
        {
            m_trans_Prop.Calibration = transform;
            ofProp_grid_standard.SetItems(GetPoints());
        }

        internal override void HandleUpdate(BuildNode e)
        {
            // Recalculation is skipped while the calibration has no entries.
            if (m_trans_Prop.Calibration.GetPointCount() > 0)
            {
                CommitChanges();
            }
        }

        public void CommitChanges()
        {
            // Suspended is set only for the duration of Calculate, and the other flags are kept by
            // the bitwise or/and-not. If Calculate throws, the flag stays set.
            m_trans_Prop.SetFlags(m_trans_Prop.GetFlags2() | CalcOptions.Suspended);
            m_trans_Prop.Calibration.Calculate(m_trans_Prop);
            m_trans_Prop.SetFlags(m_trans_Prop.GetFlags2() & ~CalcOptions.Suspended);
            E_Select_LineAfter();
            // Selects the last row; with an empty list the index passed is -1.
            ofProp_grid_standard.SetFlagsAndIndex(ofProp_grid_standard.GetItemCount() - 1);
        }

        private void E_Select_LineAfter()
        {
            // Shows the tool's spacing difference when it is ready, and a fixed text otherwise.
            GDistance AnsSlopeDistance = m_trans_Prop.ComputeSpacingDifference();
            if (AnsSlopeDistance.IsReady())
            {
                SetCellValue(OffsetBindings.InfoColumn, AnsSlopeDistance);
            }
            else
            {
                SetText(OffsetBindings.InfoColumn, CacheDecoder.LookupString(1405707029));
            }
        }

        internal override void HandleCommand(BuildNode e)
        {
            if (e.GetKey() == EventKind.Reset)
            {
                // Reset clears both distance fields, then refills them. With no entries, both
                // become 0. With exactly one entry whose perpendicular is 0 and a readable picked
                // point, radius becomes that entry's stored radius plus the distance from its
                // point to the picked point (5 + 12 = 17), and perpendicular becomes 0.
                ClearField(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad);
                ClearField(OffsetBindings.PointsGroup, ColumnTags.OrthogonalPerp);
                GDistance radius = new GDistance(0d);
                GDistance perpendicular = new GDistance(0d);
                if (GetPoints().GetCount() <= 0)
                {
                    SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad, radius);
                    SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalPerp, perpendicular);
                }
                if (GetPoints().GetCount() == 1 && (double)GetPoints()[0].ReferencePoint.GetCoordinateB() == 0d)
                {
                    GPoint picked = new GPoint(GDataObject.CreationOptions.None);
                    if (TryReadPoint(OffsetBindings.PointsGroup, picked, null, ValueFormatter.ParseOptions.All))
                    {
                        radius = (GDistance)((double)GeometryOps.Distance(GetPoints()[0].Point(), picked) + (double)GetPoints()[0].ReferencePoint.GetCoordinateA());
                        SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad, radius);
                        SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalPerp, perpendicular);
                    }
                }
                // Focus always ends on the radius field, whichever case applied.
                FocusElement(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad, true);
            }
            if (e.GetKey() == EventKind.Recalculate)
            {
                CommitChanges();
                // Selecting row 0 overrides the last-row selection that CommitChanges made.
                ofProp_grid_standard.SetFlagsAndIndex(0);
            }
            if (e.GetKey() == EventKind.ItemsChanged)
            {
                CommitChanges();
                ofProp_grid_standard.SetFlagsAndIndex(0);
            }
            // The index is range-checked before it is used. The clicked entry's point and its two
            // distances are copied back into the input fields for editing.
            if (e.GetKey() == EventKind.CellClicked && e.GetSource() == OffsetBindings.PointListColumn && e.GetIndex() >= 0 && e.GetIndex() < GetPoints().GetCount())
            {
                SetPointRecord(OffsetBindings.PointsGroup, GetPoints()[e.GetIndex()].Point());
                GDistance iP_OverallRadius = new GDistance((double)GetPoints()[e.GetIndex()].ReferencePoint.GetCoordinateA());
                GDistance iP_OverallRadius_2 = new GDistance((double)GetPoints()[e.GetIndex()].ReferencePoint.GetCoordinateB());
                SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad, iP_OverallRadius);
                SetCellValue(OffsetBindings.PointsGroup, ColumnTags.OrthogonalPerp, iP_OverallRadius_2);
            }
            if (e.GetKey() == EventKind.ButtonClicked)
            {
                if (e.GetSource().Scope() == ColumnTags.BtnKeyShow)
                {
                    CoordinateDialog dialog = new CoordinateDialog();
                    // The dialog works on the calibration that is current when the button is
                    // pressed.
                    dialog.SetTransform(m_trans_Prop.Calibration);
                    dialog.Show();
                }
                if (e.GetSource() == OffsetBindings.AddButton)
                {
                    GPoint originPoint = new GPoint(GDataObject.CreationOptions.None);
                    // Point, radius and perpendicular must each parse; the first failure returns
                    // without adding anything.
                    if (!TryReadPoint(OffsetBindings.PointsGroup, originPoint, e, ValueFormatter.ParseOptions.All))
                    {
                        return;
                    }
                    GDistance distance = ReadDistance(OffsetBindings.PointsGroup, ColumnTags.OrthogonalRad, e, ValueFormatter.ParseOptions.All);
                    if (!distance.IsReady())
                    {
                        return;
                    }
                    GDistance perpendicular = ReadDistance(OffsetBindings.PointsGroup, ColumnTags.OrthogonalPerp, e, ValueFormatter.ParseOptions.All);
                    if (!perpendicular.IsReady())
                    {
                        return;
                    }
                    PositionErrorInfo entry = new PositionErrorInfo();
                    entry.SetPoint(originPoint);
                    // The reference point starts as the typed item of the picked point, then its X
                    // and Y are overwritten with the radius and perpendicular.
                    entry.ReferencePoint = originPoint.GetTypedItem();
                    entry.ReferencePoint.SetXValue((double)distance);
                    entry.ReferencePoint.SetYValue((double)perpendicular);
                    GetPoints().InsertEntry(entry, -1);
                    CommitChanges();
                }
            }
        }

        internal override ResultCode GetPanelKind(BuildNode target)
        {
            // Every target is reported as handled.
            return ResultCode.Handled;
        }

        /// <summary>
        /// Keys for the panel's single control group and the entry list, add button and info cells
        /// inside it.
        /// </summary>
        internal sealed class OffsetBindings : KeyHolderBase
        {
            public OffsetBindings()
            {
            }

            internal static readonly ControlGroup PointsGroup = new ControlGroup(0);
            internal static readonly ControlBinding PointListColumn = new ControlBinding(PointsGroup, ColumnTags.PointList);
            internal static readonly ControlBinding AddButton = new ControlBinding(PointsGroup, ColumnTags.BtnAdd);
            internal static readonly ControlBinding InfoColumn = new ControlBinding(PointsGroup, ColumnTags.Info1);
        }
    }
}
