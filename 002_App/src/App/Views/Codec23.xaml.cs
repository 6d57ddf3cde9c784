/*
 * Reads three reference points and an origin point from the view's columns, runs a
 * ProjectPointTool on them and shows the resulting position and distance in the output column and
 * in the drawing. The four cached point fields hold the inputs of the last successful run.
 * ApplyChanges compares against them so it can skip the tool when nothing moved, and it tells
 * RenderOutput through the InputChanged flag whether to redraw the three reference points and the
 * circle. ValidateInput must fill the tool inputs before ApplyChanges compares them, and
 * ClearInputs drops the reference caches along with the input groups.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// Логика взаимодействия для Codec23.xaml
    /// </summary>
    public sealed partial class Codec23 : ViewBase2
    {
        /// <summary>
        /// Inputs of the last successful TryProcess; the three reference points decide
        /// InputChanged, while lastTargetPoint only decides whether the tool is run again.
        /// </summary>
        private GPoint lastCirclePoint1;
        private GPoint lastCirclePoint2;
        private GPoint lastCirclePoint3;
        private GPoint lastTargetPoint;
        private readonly string displayName = CacheDecoder.LookupString(1405733202);
        private readonly string description = CacheDecoder.LookupString(1405733055);
        /// <summary>
        /// The one tool shared by validation, processing and rendering; its Inputs are filled by
        /// ValidateInput and its Results are read by RenderOutput.
        /// </summary>
        private readonly ProjectPointTool tool = new ProjectPointTool();

        public Codec23()
        {
            InitializeComponent();
            SetModel(tool);
            SetPageState(DragDropHelper.PageState.Points);
            SetDocument(HostRouter.HostFlags.Drawing);
            // All four input groups accept points by drag and drop, while ColumnDistance serves
            // only as the output column.
            this.AttachHotspot(new DragDropInfo(Columns2.ColumnX, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(Columns2.ColumnY, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(Columns2.ColumnZ, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(Columns2.ColumnPoint, BindingMode.Point));
            SetOutputColumn(Columns2.ColumnDistance);
            // The origin row requires both its number and its prefix to be filled.
            SetRequiredBindings(new ControlBinding[] { new ControlBinding(Columns2.ColumnPoint, ControlField.Num), new ControlBinding(Columns2.ColumnPoint, ControlField.Prefix) });
        }

        /// <summary>
        /// Labels for the three reference-point tabs and the distance field; the origin column has
        /// no entry in this set.
        /// </summary>
        private static readonly BindingSet columns = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Columns2.XColumn, ResourceStrings6.Point1Label(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Columns2.YColumn, ResourceStrings6.Point2Label(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Columns2.ZColumn, ResourceStrings6.Point3Label(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Columns2.DistanceColumn, ResourceStrings6.DistanceLabel(), ToolTipHelper.BindingMode.None)
        });

        public override string DisplayName() => displayName;

        public override IValidatable.PageKind ViewKind => IValidatable.PageKind.ProjectPoint;

        public override string Description => description;

        public override bool ApplyBindings(int index)
        {
            // Each input group is tested against its own fixed point id before the view is
            // refreshed with UpdateView(null); the index argument is not used.
            AppHelpers.TestPointById(this, 15L, Columns2.ColumnX);
            AppHelpers.TestPointById(this, 19L, Columns2.ColumnY);
            AppHelpers.TestPointById(this, 21L, Columns2.ColumnZ);
            AppHelpers.TestPointById(this, 7L, Columns2.ColumnPoint);
            UpdateView(null);
            return true;
        }

        public override BindingSet Columns() => columns;

        internal override bool ValidateInput(BuildNode node)
        {
            // Points are read in order, and the first failure stops validation, leaving the later
            // tool inputs as they were; the reference points are parsed with the node's flags.
            if (!TryReadPoint(Columns2.ColumnX, tool.Inputs.Start, node, node.GetFlags()))
            {
                return false;
            }
            if (!TryReadPoint(Columns2.ColumnY, tool.Inputs.End, node, node.GetFlags()))
            {
                return false;
            }
            if (!TryReadPoint(Columns2.ColumnZ, tool.Inputs.Reference, node, node.GetFlags()))
            {
                return false;
            }
            // The origin is parsed with the PointNumber option instead of the node's flags.
            if (!TryReadPoint(Columns2.ColumnPoint, tool.Inputs.Origin, node, ValueFormatter.ParseOptions.PointNumber))
            {
                return false;
            }
            return true;
        }

        public override void ClearInputs(BuildNode node)
        {
            ClearGroup(Columns2.ColumnX);
            ClearGroup(Columns2.ColumnY);
            ClearGroup(Columns2.ColumnZ);
            ClearGroup(Columns2.ColumnPoint);
            // Only the reference caches are reset here; lastTargetPoint keeps its value.
            lastCirclePoint1 = null;
            lastCirclePoint2 = null;
            lastCirclePoint3 = null;
        }

        internal override void RefreshOutputs(BuildNode node)
        {
            ClearGroup(Columns2.ColumnDistance);
        }

        internal override bool ApplyChanges(BuildNode node)
        {
            bool changed = false;
            // Each reference point is checked against its cached value with a tolerance of 0.0001;
            // if any check fails, InputChanged is set, otherwise it is cleared so RenderOutput
            // skips the circle.
            if (!GeometryOps.IsWithinDistance(tool.Inputs.Start, lastCirclePoint1, 0.0001) || !GeometryOps.IsWithinDistance(tool.Inputs.End, lastCirclePoint2, 0.0001) || !GeometryOps.IsWithinDistance(tool.Inputs.Reference, lastCirclePoint3, 0.0001))
            {
                tool.SetFlags(tool.GetFlags() | ElementFlags.InputChanged);
                changed = true;
            }
            else
            {
                tool.SetFlags(tool.GetFlags() & ~ElementFlags.InputChanged);
            }
            if (!GeometryOps.IsWithinDistance(tool.Inputs.Origin, lastTargetPoint, 0.0001))
            {
                changed = true;
            }
            // A node kind other than 0 forces a run even when no input moved.
            if (node.GetKind() != 0)
            {
                changed = true;
            }
            if (changed)
            {
                // The caches are updated only on success, so after a failed run the next
                // comparison is still made against the last good inputs.
                bool result = tool.TryProcess(node);
                if (result)
                {
                    lastCirclePoint1 = tool.Inputs.Start.GetTypedItem();
                    lastCirclePoint2 = tool.Inputs.End.GetTypedItem();
                    lastCirclePoint3 = tool.Inputs.Reference.GetTypedItem();
                    lastTargetPoint = tool.Inputs.Origin.GetTypedItem();
                }
                return result;
            }
            // Nothing changed, so the tool is not run and the earlier results stay in place.
            return true;
        }

        internal override void RenderOutput(BuildNode node)
        {
            // The output column receives the projected position and the distance; the drawing
            // calls that follow are grouped between BeginSelection and EndSelection.
            SetPointRecord(Columns2.ColumnDistance, tool.Results.Position);
            SetMeasure(Columns2.ColumnDistance, tool.Results.Distance2);
            ViewerCommands.BeginSelection();
            // The reference points and the circle built from Results.Foot and Results.Fraction are
            // drawn only when ApplyChanges found them changed.
            if ((tool.GetFlags() & ElementFlags.InputChanged) != 0)
            {
                ViewerCommands.AddPoint(tool.Inputs.Start, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
                ViewerCommands.AddPoint(tool.Inputs.End, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
                ViewerCommands.AddPoint(tool.Inputs.Reference, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
                ViewerCommands.AddCircle(tool.Results.Foot.GetPrimaryGeometry(), tool.Results.Fraction, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
            }
            // The origin, the highlighted result and the line between them, labelled at its
            // middle, are drawn on every call.
            ViewerCommands.AddPoint(tool.Inputs.Origin, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddPoint(tool.Results.Position, ViewerCommands.LabelAlignment.Highlighted, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddLine(tool.Inputs.Origin, tool.Results.Position, ViewerCommands.LabelAlignment.Highlighted, ViewerCommands.LabelPlacement.Middle);
            ViewerCommands.EndSelection();
        }

        /// <summary>
        /// Group keys 0 to 4 for the four input columns and the output column, plus the tab-item
        /// and distance bindings used by the column set.
        /// </summary>
        internal sealed class Columns2 : KeyHolderBase
        {
            internal static readonly ControlGroup ColumnX = new ControlGroup(0);
            internal static readonly ControlGroup ColumnY = new ControlGroup(1);
            internal static readonly ControlGroup ColumnZ = new ControlGroup(2);
            internal static readonly ControlGroup ColumnPoint = new ControlGroup(3);
            internal static readonly ControlGroup ColumnDistance = new ControlGroup(4);
            internal static readonly ControlBinding XColumn = new ControlBinding(ColumnX, ControlField.TabItem);
            internal static readonly ControlBinding YColumn = new ControlBinding(ColumnY, ControlField.TabItem);
            internal static readonly ControlBinding ZColumn = new ControlBinding(ColumnZ, ControlField.TabItem);
            internal static ControlBinding DistanceColumn = new ControlBinding(ColumnDistance, ControlField.Dist);
        }
    }
}
