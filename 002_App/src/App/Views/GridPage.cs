/*
 * Page that intersects a line with a circle. Five point inputs (three circle points, line start
 * and line end) feed a LineCircleIntersectionCommand, and two radio buttons pick which of its two
 * result points is shown. OnStart prefills the inputs and the result number. OnPageEntered resets
 * the choice and lets the command process, and RefreshGrid shows the chosen point and draws the
 * inputs, circle, line and both solutions. The radio handler keeps command.State.ActiveIndex at 0
 * or 1 and redraws; ValidatePage reads all inputs into command.Input and gives the result group's
 * point id to a result point.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class GridPage : ViewBase2
    {
        /// <summary>
        /// Page and group names come from CacheDecoder lookups and are returned as they are.
        /// </summary>
        private readonly string wname = CacheDecoder.LookupString(1405732151);
        private readonly string wgroup = CacheDecoder.LookupString(1405732102);
        /// <summary>
        /// One command instance lives as long as the page; its Input, State and drawing calls all
        /// go through this field.
        /// </summary>
        private readonly LineCircleIntersectionCommand command = new LineCircleIntersectionCommand();

        /// <summary>
        /// The constructor wires the command, point drag-and-drop on all five input groups and the
        /// result group. It checks the first solution by default, so ActiveIndex 0 matches the
        /// initial radio state.
        /// </summary>
        public GridPage()
        {
            InitializeComponent();

            SetModel(command);
            SetDragDropMode(DragDropHelper.DropMode.Points);
            SetDocument(HostRouter.HostFlags.Preview | HostRouter.HostFlags.Dockable);

            this.AttachHotspot(new DragDropInfo(GridControlIds.CirclePoint1Group, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(GridControlIds.CirclePoint2Group, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(GridControlIds.CirclePoint3Group, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(GridControlIds.LineStartGroup, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(GridControlIds.LineEndGroup, BindingMode.Point));

            SetResultGroup(GridControlIds.ResultGroup);
            SetChecked(GridControlIds.FirstSolution, true);
        }

        /// <summary>
        /// Labels the three circle-point tabs and the two solution radios; the line groups and the
        /// result group get no labels here.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(GridControlIds.CirclePoint1Tab, ResourceStrings6.CirclePoint1Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(GridControlIds.CirclePoint2Tab, ResourceStrings6.CirclePoint2Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(GridControlIds.CirclePoint3Tab, ResourceStrings6.CirclePoint3Label(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(GridControlIds.FirstSolution, ResourceStrings6.FirstSolutionLabel(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(GridControlIds.SecondSolution, ResourceStrings6.SecondSolutionLabel(), ToolTipHelper.BindingMode.Default)
        });
        #region Properties / Свойства

        public override string GetPageName() => wname;
        public override IValidatable.PageKind GetPageKind() => IValidatable.PageKind.Intersection;
        public override string GroupName() => wgroup;

        public override bool OnStart(int mode)
        {
            // TestPointById prefills each input group with a fixed point id before the result
            // number is set and the view is updated.
            AppHelpers.TestPointById(this, 14L, GridControlIds.CirclePoint1Group);
            AppHelpers.TestPointById(this, 8L, GridControlIds.CirclePoint2Group);
            AppHelpers.TestPointById(this, 18L, GridControlIds.CirclePoint3Group);
            AppHelpers.TestPointById(this, 5002L, GridControlIds.LineStartGroup);
            AppHelpers.TestPointById(this, 5004L, GridControlIds.LineEndGroup);
            InitResultGrid(GridControlIds.ResultGroup, new GPntId(5010));
            UpdateView(null);
            // Ignores mode and reports success.
            return true;
        }

        public override BindingSet GetBindings() => bindings;

        internal override void OnButtonClick(BuildNode msg)
        {
            if (msg.GetKey() == EventKind.Clicked)
            {
                // Only the two solution radios act here; any other click does nothing in this
                // handler.
                if (msg.GetSource() == GridControlIds.FirstSolution || msg.GetSource() == GridControlIds.SecondSolution)
                {
                    // ActiveIndex follows the second radio: checked gives 1, otherwise 0. For
                    // example, clicking SecondSolution makes the result group show Points[1].
                    if (IsChecked(GridControlIds.SecondSolution))
                        command.State.ActiveIndex = 1;
                    else command.State.ActiveIndex = 0;
                    // The command redraws its inputs and result before RefreshGrid puts
                    // Points[ActiveIndex] into the result group.
                    command.DrawInputs();
                    command.DrawResult();
                    RefreshGrid(msg);
                }
            }
        }

        internal override bool ValidatePage(BuildNode msg)
        {
            // Reading stops at the first group that fails and returns false, so later inputs are
            // not read on that pass. The message flags serve as parse options for every read.
            if (!TryReadPoint(GridControlIds.CirclePoint1Group, command.Input.CirclePoint1, msg, msg.GetFlags())) return false;
            if (!TryReadPoint(GridControlIds.CirclePoint2Group, command.Input.CirclePoint2, msg, msg.GetFlags())) return false;
            if (!TryReadPoint(GridControlIds.CirclePoint3Group, command.Input.CirclePoint3, msg, msg.GetFlags())) return false;
            if (!TryReadPoint(GridControlIds.LineStartGroup, command.Input.LineStart, msg, msg.GetFlags())) return false;
            if (!TryReadPoint(GridControlIds.LineEndGroup, command.Input.LineEnd, msg, msg.GetFlags())) return false;
            // Always writes Points[0], regardless of which solution radio is checked.
            WritePoint(GridControlIds.ResultGroup, command.State.Points[0], msg, msg.GetFlags());
            return true;
        }

        public override void ClearPage(BuildNode msg)
        {
            // The command is reset before the five input groups are cleared; the result group and
            // the radios are left as they are.
            command.Refresh();
            ClearGroup(GridControlIds.CirclePoint1Group);
            ClearGroup(GridControlIds.CirclePoint2Group);
            ClearGroup(GridControlIds.CirclePoint3Group);
            ClearGroup(GridControlIds.LineStartGroup);
            ClearGroup(GridControlIds.LineEndGroup);
        }

        internal override void LoadPageData(BuildNode msg)
        {
            // Shows the X, Y, Z and Code fields of the result group, then checks the first
            // solution again.
            AddColumn(GridControlIds.ResultGroup, ControlKeys.X);
            AddColumn(GridControlIds.ResultGroup, ControlKeys.Y);
            AddColumn(GridControlIds.ResultGroup, ControlKeys.Z);
            AddColumn(GridControlIds.ResultGroup, ControlKeys.Code);
            SetChecked(GridControlIds.FirstSolution, true);
        }

        /// <summary>
        /// Entering the page resets the choice to the first solution before processing. This keeps
        /// the radio and ActiveIndex in step after reentry.
        /// </summary>
        internal override bool OnPageEntered(BuildNode msg)
        {
            SetChecked(GridControlIds.FirstSolution, true);
            return command.TryProcess(msg);
        }

        /// <summary>
        /// Draws only when the command reports ready, so Points, Center and Radius are expected to
        /// be filled inside this block.
        /// </summary>
        internal override void RefreshGrid(BuildNode msg)
        {
            if (command.IsReady())
            {
                // The result group shows the point at ActiveIndex as stored in State.
                SetPointRecord(GridControlIds.ResultGroup, command.State.Points[command.State.ActiveIndex]);
                // s is the chosen solution and r the other one. With ActiveIndex 1, s=1 and r=0;
                // with any other value, s=0 and r=1. This keeps both indices within the two
                // results.
                int s = command.State.ActiveIndex == 1 ? 1 : 0;
                int r = s == 1 ? 0 : 1;
                // Everything added between BeginSelection and EndSelection forms one drawing: the
                // input points, the circle from Center and Radius, the input line, and both
                // solutions.
                ViewerCommands.BeginSelection();
                ViewerCommands.AddPoint(command.Input.CirclePoint1, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(command.Input.CirclePoint2, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(command.Input.CirclePoint3, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddCircle(command.State.Center.GetPrimaryGeometry(), command.State.Radius, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(command.Input.LineStart, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(command.Input.LineEnd, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddLine(command.Input.LineStart, command.Input.LineEnd, ViewerCommands.LabelAlignment.Normal, ViewerCommands.LabelPlacement.Default);
                // The chosen solution gets the primary label alignment and the other one the
                // secondary; each is joined to LineStart by a dashed line.
                ViewerCommands.AddLine(command.Input.LineStart, command.State.Points[s], ViewerCommands.LabelAlignment.Primary, ViewerCommands.LabelPlacement.Dashed);
                ViewerCommands.AddLine(command.Input.LineStart, command.State.Points[r], ViewerCommands.LabelAlignment.Secondary, ViewerCommands.LabelPlacement.Dashed);
                ViewerCommands.AddPoint(command.State.Points[s], ViewerCommands.LabelAlignment.Primary, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.AddPoint(command.State.Points[r], ViewerCommands.LabelAlignment.Secondary, ViewerCommands.LabelPlacement.Default);
                ViewerCommands.EndSelection();
            }
        }

        #endregion

        /// <summary>
        /// The result group starts with the given point id in its number field.
        /// </summary>
        private void InitResultGrid(ControlGroup group, GPntId firstId)
        {
            SetPrefixAndNum(group, firstId);
        }

        /// <summary>
        /// A field of the result group takes part in the result (it is shown).
        /// </summary>
        private void AddColumn(ControlGroup group, BindingScope field)
        {
            SetVisibility(group, field, System.Windows.Visibility.Visible);
        }

        /// <summary>
        /// The result point takes the point id entered in the result group.
        /// </summary>
        private void WritePoint(ControlGroup group, GPoint point, BuildNode msg, ValueFormatter.ParseOptions options)
        {
            GPntId id;
            // When no id can be read from the group, the point keeps its current id, and
            // ValidatePage still goes on to return true.
            if (TryGetPointId(group, out id, msg, options))
            {
                point.SetPntId(id);
            }
        }

        /// <summary>
        /// Groups 0–5 are the five inputs and the result. The tabs sit in the three circle-point
        /// groups, and the two solution radios sit in the result group as Control1 and Control2.
        /// </summary>
        internal sealed class GridControlIds : KeyHolderBase
        {
            internal static readonly ControlGroup CirclePoint1Group = new ControlGroup(0);
            internal static readonly ControlGroup CirclePoint2Group = new ControlGroup(1);
            internal static readonly ControlGroup CirclePoint3Group = new ControlGroup(2);
            internal static readonly ControlGroup LineStartGroup = new ControlGroup(3);
            internal static readonly ControlGroup LineEndGroup = new ControlGroup(4);
            internal static readonly ControlGroup ResultGroup = new ControlGroup(5);
            internal static readonly ControlBinding CirclePoint1Tab = new ControlBinding(CirclePoint1Group, ControlKeys.TabItem);
            internal static readonly ControlBinding CirclePoint2Tab = new ControlBinding(CirclePoint2Group, ControlKeys.TabItem);
            internal static readonly ControlBinding CirclePoint3Tab = new ControlBinding(CirclePoint3Group, ControlKeys.TabItem);
            internal static readonly ControlBinding FirstSolution = new ControlBinding(ResultGroup, ControlKeys.Control1);
            internal static readonly ControlBinding SecondSolution = new ControlBinding(ResultGroup, ControlKeys.Control2);
        }
    }
}
