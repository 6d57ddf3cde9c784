/*
 * A dialog page that turns a picked point and two option checkboxes into projection angles and
 * lengths, then saves a reduction value with a label to user settings. TryReadInput writes the
 * point, the flags and the trimmed label from ExtraBox4 into the single calculator, and CanHandle
 * runs the calculator on the node. ShowAngles writes the calculator's output into the display
 * boxes. ClearEditFields blanks those boxes and disables OK. ValidateState saves the scaled value
 * and label when the calculator is ready. Toggling either option or running the command
 * recalculates.
 */
using System;
using ParseOptions = ValueFormatter.ParseOptions;

namespace App.Views
{
    /// <summary>
    /// AngleDialog.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class AngleDialog : PageBase
    {
        /// <summary>
        /// Read once per instance from resources; GetHelpTopic and GetHeadText return these values
        /// unchanged.
        /// </summary>
        private readonly string helpTopic = Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.helpuri_dlgmdl009;
        private readonly string headText = Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.header_dlgmdl009;
        /// <summary>
        /// The one calculator every override shares: TryReadInput fills its Input and the label on
        /// its Output, CanHandle processes it, and ShowAngles and ValidateState read its Output.
        /// </summary>
        private readonly LambertConicTransform calculator = new LambertConicTransform();  //返歩量形状計算

        public AngleDialog()
        {
            InitializeComponent();

            SetDropMode(DragDropHelper.DropMode.Target);

            // Registers the point field as a drag-and-drop target, so a dropped item can supply
            // the point that TryReadInput parses.
            this.RegisterDragDrop(new DragDropInfo(ControlIds.HotspotKey, BindingMode.OneWay));

            // Both options start checked; ShowAngles unchecks either one when its matching output
            // is not positive.
            SetChecked(ControlIds.OptionCheck1, true);
            SetChecked(ControlIds.OptionCheck2, true);
        }

        /// <summary>
        /// Static, so every dialog instance shares one set; each entry pairs a control with its
        /// resource text and no tooltip binding.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(
                new ControlBinding(ControlIds.HotspotKey, HotspotId.Hotspot), ResourceStrings6.HotspotText(),
                ToolTipHelper.BindingMode.None),
            new CommandDescriptor(
                ControlIds.OptionCheck1, ResourceStrings6.BaseCurveText(),
                ToolTipHelper.BindingMode.None),
            new CommandDescriptor(
                ControlIds.OptionCheck2, ResourceStrings6.ReductionCurveText(),
                ToolTipHelper.BindingMode.None),
            new CommandDescriptor(
                ControlIds.OkButton, ResourceStrings6.OkText(),
                ToolTipHelper.BindingMode.None),
            new CommandDescriptor(
                ControlIds.ExtraBox4, ResourceStrings6.ReductionLengthText(),
                ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Text of the header of this dialog
        /// </summary>
        /// <returns></returns>
        public override string GetHeadText()
        {
            return headText;
        }

        /// <summary>
        /// HELP returns the URI of a topic
        /// </summary>
        /// <returns>the URI of a topic in Help</returns>
        public override string GetHelpTopic()
        {
            return helpTopic;
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        public override bool HandleCommand(int command)
        {
            // The command number is ignored: every command tests the point with the fixed id 5003
            // against the point field, recalculates with no node and reports the command as
            // handled.
            AppHelpers.TestPointById(this, 5003L, ControlIds.HotspotKey);
            Recalculate(null);
            return true;
        }

        internal override void OnValueChanged(BuildNode node)
        {
            // Only Changed events from the two option checkboxes recalculate; an edit to the label
            // box in ExtraBox4 or any other event does not.
            if (node.GetKey() == EventKind.Changed)
            {
                if (node.GetSource() == ControlIds.OptionCheck1 ||
                    node.GetSource() == ControlIds.OptionCheck2)
                {
                    Recalculate(null);
                }
            }
        }

        /// <summary>
        /// Set the value of the sheet
        /// </summary>
        /// <param name="node"></param>
        internal override void ShowAngles(BuildNode node)
        {
            // The radius is shown as it is, while the three angles below are converted from
            // radians to degrees by multiplying by 180 and dividing by π, so π/4 shows as 45.
            SetItemLocalInfo(ControlIds.ValueBox1, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_CalcTheStartAngle,
                calculator.Output.GetRadius()));
            SetItemLocalInfo(ControlIds.ValueBox2, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_KeyCgAddAngle,
                calculator.Output.GetLatitude() * 180 / Math.PI));

            SetItemLocalInfo(ControlIds.ValueBox3, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_KeyCgAddAngle,
                calculator.Output.GetLongitude() * 180 / Math.PI));

            SetItemLocalInfo(ControlIds.ValueBox4, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_KeyCgAddAngle,
                calculator.Output.GetScaledAngle() * 180 / Math.PI));


            // A length is shown only when it is positive. A zero or negative value unchecks the
            // matching option instead and leaves its box as it was, such as blank after
            // ClearEditFields.
            if (calculator.Output.GetScaleFactor() > 0)
            {
                SetItemLocalInfo(ControlIds.ExtraBox1, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_CurveLen,
                    calculator.Output.GetScaleFactor()));
            }
            else
            {
                SetChecked(ControlIds.OptionCheck1, false);
            }

            if (calculator.Output.GetRatio() > 0)
            {
                SetItemLocalInfo(ControlIds.ExtraBox2, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_CurveLen,
                    calculator.Output.GetRatio()));
            }
            else
            {
                SetChecked(ControlIds.OptionCheck2, false);
            }

            // OK is enabled only for a positive scaled value; otherwise it keeps its last state,
            // which is disabled after ClearEditFields.
            if (calculator.Output.GetScaledValue() > 0)
            {
                SetItemLocalInfo(ControlIds.ExtraBox3, string.Format(Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties.Resources.label_CurveLen,
                    calculator.Output.GetScaledValue()));
                SetItemEnabled(ControlIds.OkButton, true);
            }
        }
        #region virGIn Settings

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        internal override bool TryReadInput(BuildNode node)
        {
            // If the point cannot be read, the method returns false before the flags and label are
            // touched, so the values from the last successful read stay in place.
            if (!CheckItemFixed(ControlIds.HotspotKey, calculator.Input.GetPoint(), node, ParseOptions.All))
            {
                return false;
            }

            // Resetting to None first keeps an Origin or Delta flag from an earlier read from
            // carrying over; each flag is then ORed in separately.
            calculator.Input.SetFlags(LambertConicTransform.ProjectionFlags.None);

            if (IsExist(ControlIds.OptionCheck1))
            {
                calculator.Input.SetFlags(calculator.Input.GetFlags() |
                    LambertConicTransform.ProjectionFlags.Origin);
            }

            // Delta needs both the second option and a valid point, so an invalid point gives at
            // most the Origin flag.
            if (IsExist(ControlIds.OptionCheck2) && calculator.Input.GetPoint().IsValid())
            {
                calculator.Input.SetFlags(calculator.Input.GetFlags() |
                    LambertConicTransform.ProjectionFlags.Delta);
            }

            var temp = GetItemValue(ControlIds.ExtraBox4, ParseOptions.All, null);

            // The label goes onto Output, where ValidateState reads it; the null-conditional Trim
            // passes a null value through as null.
            calculator.Output.SetLabel(temp?.Trim());

            return true;
        }
        #endregion
        internal override bool CanHandle(BuildNode node)
        {
            // Whether the node is handled depends only on the calculator's TryProcess result.
            return calculator.TryProcess(node);
        }

        internal override void ClearEditFields(BuildNode node)
        {
            // Clears each display box but not ExtraBox4, so the label the user typed survives a
            // reset.
            string text = "";
            SetItemLocalInfo(ControlIds.ValueBox1, text);
            SetItemLocalInfo(ControlIds.ValueBox2, text);
            SetItemLocalInfo(ControlIds.ValueBox3, text);
            SetItemLocalInfo(ControlIds.ValueBox4, text);
            SetItemLocalInfo(ControlIds.ExtraBox1, text);
            SetItemLocalInfo(ControlIds.ExtraBox2, text);
            SetItemLocalInfo(ControlIds.ExtraBox3, text);
            SetItemEnabled(ControlIds.OkButton, false);
        }

        internal override ResultCode ValidateState(BuildNode node)
        {
            // Settings change only when the calculator is ready: the scaled value and label are
            // stored in the user settings section, then a reductions-changed notification is
            // raised and the change tracker is told.
            if (calculator.IsReady())
            {
                AppHost.GetUserSettings().GetSection().SetReduction(calculator.Output.GetScaledValue(), calculator.Output.GetLabel());
                EventBus.Raise(NotificationKind.ReductionsChanged, null);
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetSection(), null);
            }

            // Completed is returned even when nothing was saved.
            return ResultCode.Completed;
        }

        /// <summary>
        /// Four groups with keys 0, 1, 2 and 20 hold the controls. ValueBox1–4 and ExtraBox1–4
        /// reuse the same Edit1–Edit4 ids and differ only by group. ExtraBox1–3 display lengths and
        /// ExtraBox4 holds the label input.
        /// </summary>
        internal sealed class ControlIds : KeyHolderBase
        {
            internal static readonly ControlGroup HotspotKey = new ControlGroup(0);
            internal static readonly ControlGroup ValueGroupKey = new ControlGroup(1);
            internal static readonly ControlGroup FieldGroupKey = new ControlGroup(2);
            internal static readonly ControlGroup ButtonGroupKey = new ControlGroup(20);
            internal static readonly ControlBinding OptionCheck1 = new ControlBinding(FieldGroupKey, HotspotId.Control1);
            internal static readonly ControlBinding OptionCheck2 = new ControlBinding(FieldGroupKey, HotspotId.Control2);
            internal static readonly ControlBinding OkButton = new ControlBinding(ButtonGroupKey, HotspotId.BtnOk);
            internal static readonly ControlBinding ValueBox1 = new ControlBinding(ValueGroupKey, HotspotId.Edit1);
            internal static readonly ControlBinding ValueBox2 = new ControlBinding(ValueGroupKey, HotspotId.Edit2);
            internal static readonly ControlBinding ValueBox3 = new ControlBinding(ValueGroupKey, HotspotId.Edit3);
            internal static readonly ControlBinding ValueBox4 = new ControlBinding(ValueGroupKey, HotspotId.Edit4);
            internal static readonly ControlBinding ExtraBox1 = new ControlBinding(FieldGroupKey, HotspotId.Edit1);
            internal static readonly ControlBinding ExtraBox2 = new ControlBinding(FieldGroupKey, HotspotId.Edit2);
            internal static readonly ControlBinding ExtraBox3 = new ControlBinding(FieldGroupKey, HotspotId.Edit3);
            internal static readonly ControlBinding ExtraBox4 = new ControlBinding(FieldGroupKey, HotspotId.Edit4);
        }
    }
}
