/*
 * A view that takes a start point and an end point in two input groups and shows the slope between
 * them. The single task field holds the state shared by the overrides: IsValid writes the parsed
 * points into task.Input, HitTest runs task.TryProcess on them, and UpdateValues reads task.Result
 * into six result fields. UpdateValues also draws both points and the line joining them in the
 * viewer. Tab labels, title, page kind and the property bindings are fixed values returned
 * unchanged.
 */
using System.Collections.Generic;

namespace App.Views
{
    public sealed partial class Codec18 : ViewBase2
    {
        private readonly List<string> tabList = new List<string> { "Розбивка", "Переобчислення", "Зрізування" };
        private readonly string baseName = "Розбивка полігону";
        /// <summary>
        /// One task per view instance; it keeps the inputs and results between calls.
        /// </summary>
        private readonly SlopeTask task = new SlopeTask();

        public Codec18()
        {
            InitializeComponent();
            // The model is set right after the components exist, so the page state, document and
            // hotspots that follow are configured on a view that already has its task.
            SetModel(task);
            SetPageState(DragDropHelper.PageState.Modeless);
            SetDocument(HostRouter.HostFlags.TaskWindow);
            this.AttachHotspot(new DragDropInfo(Elements.StartButton, BindingMode.Input));
            this.AttachHotspot(new DragDropInfo(Elements.ResetButton, BindingMode.Output));
        }

        /// <summary>
        /// Static, so every instance returns the same binding set; each entry pairs a result field
        /// with its caption and uses BindingMode.None.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Elements.HzAngleProperty, ResourceStrings6.HzAngleCaption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Elements.DistProperty, ResourceStrings6.DistCaption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Elements.Dist2Property, ResourceStrings6.Dist2Caption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Elements.HeightDifferenceProperty, ResourceStrings6.HeightDifferenceCaption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Elements.Info1Property, ResourceStrings6.Info1Caption(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Elements.Info2Property, ResourceStrings6.Info2Caption(), ToolTipHelper.BindingMode.None)
        });

        public override List<string> GetLabels()
        {
            return tabList;
        }

        public override IValidatable.PageKind GetKind()
        {
            return IValidatable.PageKind.SlopeStakeout;
        }

        public override string GetTitle()
        {
            return baseName;
        }

        /// <summary>
        /// The checks are separate ifs on distinct values, so at most one branch runs; any other
        /// command does nothing, and true is returned in every case.
        /// </summary>
        public override bool ProcessCommand(int command)
        {
            if (command == 0)
            {
                // The two calls pass different numeric IDs, one for each input group; Recalculate
                // then runs with a null argument.
                AppHelpers.TestPointById(this, 5001L, Elements.StartButton);
                AppHelpers.TestPointById(this, 5003L, Elements.ResetButton);
                Recalculate(null);
            }
            if (command == 1)
            {
                AppHelpers.AddAdorner(this, new ControlBinding(Elements.StartButton, FieldId.BtnMouseCapture), AdornerStyle.Default, null);
            }
            if (command == 2)
            {
                HostRouter.SetCapture(this, Elements.StartButton, HostRouter.CaptureMode.On);
            }
            return true;
        }

        public override BindingSet GetProperties()
        {
            return bindings;
        }

        /// <summary>
        /// The start point is read first; if it fails, false is returned without reading the end
        /// point, so the end point is only parsed after a valid start point.
        /// </summary>
        internal override bool IsValid(BuildNode node)
        {
            if (!TryReadPoint(Elements.StartButton, task.Input.StartPoint, node, ValueFormatter.ParseOptions.AnyPoint))
            {
                return false;
            }
            if (!TryReadPoint(Elements.ResetButton, task.Input.EndPoint, node, ValueFormatter.ParseOptions.AnyPoint))
            {
                return false;
            }
            return true;
        }

        public override void ResetInputs(BuildNode node)
        {
            ClearGroup(Elements.StartButton);
            ClearGroup(Elements.ResetButton);
        }

        /// <summary>
        /// All six result bindings belong to ResultGroup, so clearing that group covers every
        /// output field.
        /// </summary>
        internal override void ApplyExtras(BuildNode node)
        {
            ClearGroup(Elements.ResultGroup);
        }

        /// <summary>
        /// The result comes straight from the task, which works on the points IsValid stored.
        /// </summary>
        internal override bool HitTest(BuildNode node)
        {
            return task.TryProcess(node);
        }

        internal override void UpdateValues(BuildNode node)
        {
            SetMeasure(Elements.HzAngleProperty, task.Result.Azimuth);
            SetMeasure(Elements.DistProperty, task.Result.HorizontalDistance);
            SetMeasure(Elements.HeightDifferenceProperty, task.Result.HeightDifference);
            // The Dist2 field shows the slope distance, while DistProperty above shows the
            // horizontal distance.
            SetMeasure(Elements.Dist2Property, task.Result.SlopeDistance);
            SetMeasure(Elements.Info1Property, task.Result.SlopeAngle);
            // The grade is written as a number with 3 passed as the extra argument, not through
            // SetMeasure like the other five values.
            SetNumericField(Elements.Info2Property, task.Result.GradePercent, 3);
            // The two points and the line are added between BeginSelection and EndSelection, so
            // they are grouped in one selection.
            ViewerCommands.BeginSelection();
            ViewerCommands.AddPoint(task.Input.StartPoint, ViewerCommands.LabelAlignment.None, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddPoint(task.Input.EndPoint, ViewerCommands.LabelAlignment.None, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddLine(task.Input.StartPoint, task.Input.EndPoint, ViewerCommands.LabelAlignment.None, ViewerCommands.LabelPlacement.None);
            ViewerCommands.EndSelection();
        }

        /// <summary>
        /// Groups 0 and 1 hold the inputs and group 2 holds every result binding.
        /// </summary>
        internal sealed class Elements : KeyHolderBase
        {
            internal static readonly ControlGroup StartButton = new ControlGroup(0);
            internal static readonly ControlGroup ResetButton = new ControlGroup(1);
            internal static readonly ControlGroup ResultGroup = new ControlGroup(2);
            internal static ControlBinding HzAngleProperty = new ControlBinding(ResultGroup, FieldId.HzAngle);
            internal static ControlBinding DistProperty = new ControlBinding(ResultGroup, FieldId.Dist);
            internal static ControlBinding Dist2Property = new ControlBinding(ResultGroup, FieldId.Dist2);
            internal static ControlBinding HeightDifferenceProperty = new ControlBinding(ResultGroup, FieldId.HeightDifference);
            internal static ControlBinding Info1Property = new ControlBinding(ResultGroup, FieldId.Info1);
            internal static ControlBinding Info2Property = new ControlBinding(ResultGroup, FieldId.Info2);
        }
    }
}
