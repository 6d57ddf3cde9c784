/*
 * Edits one survey measurement in a dialog page: its distance, offsets, weights, point type and
 * correction flags. SetMeasurement stores the object and refreshes the fields, which reach
 * UpdateControlStates and LoadFromMeasurement to fill check boxes and text fields. TryApply reads
 * the fields back, writes weights and attributes onto the same object and finally updates the
 * linked point. Three static fields outlive each dialog: the captured focus target and the two
 * orientation check box states. A new instance therefore reopens with the same focused field and
 * the same orientation choices that the last successful apply read.
 */
using System;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for MeasurementEditor.xaml
    /// </summary>
    public sealed partial class MeasurementEditor : DialogPageBase
    {
        /// <summary>
        /// Static, so a binding captured by CaptureTarget on one instance is focused by the
        /// constructor of the next instance created.
        /// </summary>
        private static ControlBinding targetBinding;     // Binding captured as target

        /// <summary>
        /// Starts as Standard, the enum's first member, until SetEditMode changes it.
        /// </summary>
        private EditMode editMode;

        /// <summary>
        /// The object being edited; TryApply changes it in place rather than building a copy.
        /// </summary>
        private GMeasData measurement;

        /// <summary>
        /// Written by TryApply from the radial and perpendicular offsets just read, then passed to
        /// PointLookup.UpdatePoint.
        /// </summary>
        public PolarPoint CurrentPoint;

        /// <summary>
        /// Readonly and never assigned here, so GetTitle returns null.
        /// </summary>
        private readonly String title = null;

        private readonly String subtitle = null;

        /// <summary>
        /// Static, so the last state read by TryApply is shown again by UpdateControlStates in
        /// later instances.
        /// </summary>
        private static bool orientationControl1 = false;

        private static bool orientationControl2 = false;

        // Store binding information for each field
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(MeasurementProperties.DistBinding, Catalog.Distance(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.OffsetPerpBinding, Catalog.OffsetPerpendicular(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.OffsetRadBinding, Catalog.OffsetRadial(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.DateObservedBinding, Catalog.DateObserved(), ToolTipHelper.BindingMode.Date),
                new CommandDescriptor(MeasurementProperties.Control1Binding, Catalog.HorizontalDistance(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.Control2Binding, Catalog.ScaleCorrected(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.StationBinding, Catalog.Station(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.OrientationBinding, Catalog.Orientation(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.MeasuredPointBinding, Catalog.MeasuredPoint(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.AuxiliaryBinding, Catalog.Auxiliary(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.IndexCorrectedBinding, Catalog.IndexCorrected(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.AuxControl3Binding, Catalog.RefractionCorrected(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.OrientationControl1Binding, Catalog.CheckDistance(), ToolTipHelper.BindingMode.Standard),
                new CommandDescriptor(MeasurementProperties.OrientationControl2Binding, Catalog.ApplyScale(), ToolTipHelper.BindingMode.Standard)
            }).With(MeasurementProperties.HotspotGroup, Catalog.Hotspot());

        /// <summary>
        /// Constructor of the measurement editor.
        /// </summary>
        public MeasurementEditor()
        {
            // Must run before the binding calls below, because they act on controls that the
            // component set-up creates.
            InitializeComponent();

            // Registers the hotspot column as a source of polar contents; the same slot is added
            // to the shared binding set through With.
            RegisterSource(MeasurementProperties.HotspotGroup, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);

            // If a target binding has been captured, attach to it
            if (targetBinding != null)
                FocusElement(targetBinding, true);
        }

        /// <summary>
        /// Returns the readonly title field, which is null because nothing in this class assigns
        /// it.
        /// </summary>
        public override string GetTitle()
        {
            return title;
        }

        public override String GetSubtitle()
        {
            return subtitle;
        }

        /// <summary>
        /// Returns the one static set, so every instance shares the same command descriptors.
        /// </summary>
        public override BindingSet GetBindings()
        {
            return bindings;
        }

        /// <summary>
        /// Set the edit mode of this dialog
        /// </summary>
        /// <param name="mode">New edit mode</param>
        public void SetEditMode(EditMode mode)
        {
            // Visibility only changes when the mode changes, and the mode is stored after the
            // update. On a fresh instance, passing Standard leaves the fields as the XAML created
            // them, because Standard is already the stored default.
            if (mode != editMode)
                UpdateVisibility(mode);

            editMode = mode;
        }

        /// <summary>
        /// Return the measurement data object of this dialog
        /// </summary>
        /// <returns>Measurement data object</returns>
        public GMeasData GetMeasurement()
        {
            return measurement;
        }

        /// <summary>
        /// Set the measurement data object for this dialog
        /// </summary>
        /// <param name="measData">Measurement data object</param>
        public void SetMeasurement(GMeasData measData)
        {
            // Stored before the refresh so the refresh callbacks read the new object through
            // GetMeasurement.
            measurement = measData;
            // CommandId.None cast to arguments asks for a full refresh rather than one tied to a
            // specific command.
            RefreshFields((CommandArgs)CommandId.None);
        }

        /// <summary>
        /// Update the visibility of the fields for the given edit mode
        /// </summary>
        /// <param name="mode">Edit mode</param>
        public void UpdateVisibility(EditMode mode)
        {
            // Polar mode hides the hotspot, point identity and measured value fields; any other
            // mode shows them all.
            Visibility visible;

            if (mode == EditMode.Polar)
                visible = Visibility.Collapsed;
            else
                visible = Visibility.Visible;

            // Set visibility of point number, code and measured values
            SetVisibility(MeasurementProperties.HotspotGroup, BindingScope.Hotspot, visible);
            // Each call names the point column plus one scope, so every field inside that column
            // is switched on its own.
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.Prefix, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.Num, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.Code, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.HzAngle, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.Dist, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.ZAngle, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.Prefix, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.HeightDifference, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.SignalHeight, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.OffsetPerp, visible);
            SetVisibility(MeasurementProperties.PointGroup, BindingScope.OffsetRad, visible);
        }

        #region Methods

        //--------------------------------------------------------------------------
        // Refresh the check boxes with the measurement data
        //--------------------------------------------------------------------------
        internal override void UpdateControlStates(CommandArgs args)
        {
            // With no measurement set, the check boxes keep whatever state they had.
            if (measurement != null)
            {
                // Checked means horizontal distance, the opposite of HasSlopeDistance; TryApply
                // uses the same reading when it writes the slope attribute back.
                SetChecked(MeasurementProperties.Control1Binding, !measurement.HasSlopeDistance);
                // Checked means the scale is corrected, so the box shows the inverse of the
                // ScaleNotCorrected attribute.
                SetChecked(MeasurementProperties.Control2Binding, !measurement.IsAttributeSet(DataObjectAttributes.ScaleNotCorrected));

                // Only one point type is checked, with Station taking precedence over Orientation.
                // A measurement carrying neither attribute is shown as a measured point.
                if (measurement.IsAttributeSet(DataObjectAttributes.Station))
                    SetChecked(MeasurementProperties.StationBinding, true);
                else if (measurement.IsAttributeSet(DataObjectAttributes.Orientation))
                    SetChecked(MeasurementProperties.OrientationBinding, true);
                else
                    SetChecked(MeasurementProperties.MeasuredPointBinding, true);

                SetChecked(MeasurementProperties.AuxiliaryBinding, measurement.IsAttributeSet(DataObjectAttributes.Auxiliary));

                SetChecked(MeasurementProperties.IndexCorrectedBinding, measurement.IsAttributeSet(DataObjectAttributes.IndexCorrected));

                SetChecked(MeasurementProperties.AuxControl3Binding, measurement.IsAttributeSet(DataObjectAttributes.RefractionCorrected));

                // These two are not read from the measurement; they come from the static values
                // left by the last TryApply.
                SetChecked(MeasurementProperties.OrientationControl1Binding, orientationControl1);
                SetChecked(MeasurementProperties.OrientationControl2Binding, orientationControl2);
            }
        }

        /// <summary>
        /// Records the focused binding in the static field and always reports success, so a later
        /// editor instance can restore focus there.
        /// </summary>
        public override bool CaptureTarget(CommandArgs args)
        {
            // Overwrites any earlier capture, including with whatever GetFocusedBinding returns
            // when nothing is focused.
            targetBinding = GetFocusedBinding();
            return true;
        }

        //--------------------------------------------------------------------------
        // Called to load the fields from the measurement
        //--------------------------------------------------------------------------
        internal override void LoadFromMeasurement(CommandArgs args)
        {
            // Loads only for the default key and only when a measurement is set; any other key
            // leaves the fields unchanged.
            if (args.GetKey() == default && GetMeasurement() != null)
            {
                // Is null when the geometry is not a GDataSource, and in that case the date field
                // is cleared and left empty.
                GDataSource dataSource = GetMeasurement().Geometry() as GDataSource;

                // Date of observation
                ClearField(MeasurementProperties.DateObservedBinding);

                // If no date has been set, use the current date
                if (dataSource != null && !dataSource.HasDefinition(ItemKind.DateObserved))
                    SetText(MeasurementProperties.DateObservedBinding, Strings.GetCurrentDate());

                // Observation notes
                ClearField(MeasurementProperties.NoteBinding);
                // Follows the same clear-then-fill pattern as the date field, driven by the data
                // source's note definition.
                if (dataSource != null && !dataSource.HasDefinition(ItemKind.Note))
                    SetText(MeasurementProperties.NoteBinding, Strings.GetCurrentDate());

                // Refresh the data binding used for all controls
                SetMeasureRecord(MeasurementProperties.DistanceGroup, GetMeasurement());

                // Set accuracy factors
                SetMeasure(MeasurementProperties.WeightGroup, BindingScope.HzAngleWeight, GetMeasurement().HzAngleWeight);
                // Horizontal and distance weights share the weight column, while vertical angle
                // and height difference weights use the Z weight column. Both columns share slot
                // 11, so the scope alone tells these four fields apart.
                SetMeasure(MeasurementProperties.WeightGroup, BindingScope.DistWeight, GetMeasurement().DistWeight);
                SetMeasure(MeasurementProperties.ZWeightGroup, BindingScope.ZAngleWeight, GetMeasurement().ZAngleWeight);
                SetMeasure(MeasurementProperties.ZWeightGroup, BindingScope.HeightDifferenceWeight, GetMeasurement().HeightDifferenceWeight);

                // Set "Deactivated" checkbox
                SetChecked(MeasurementProperties.DeactivatedButtonBinding, GetMeasurement().IsAttributeSet(DataObjectAttributes.Deactivated));
            }
        }

        //-------------------------------------------------------------------------
        // Called to write the fields back to the measurement
        //-------------------------------------------------------------------------
        internal override bool TryApply(CommandArgs args)
        {
            // The number must be valid
            if (!ReadMeasurement(GetMeasurement(), MeasurementProperties.DistanceGroup, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.PointNumber, args))
                return false;

            // Runs after the fields are read into the measurement, so validation sees the edited
            // values; any failure returns false at once.
            if (!ValidateMeasurement(MeasurementProperties.DistanceGroup, GetMeasurement(), args, ValueFormatter.ParseOptions.None))
                return false;

            // Read offsets
            if (!TryReadDistance(MeasurementProperties.DistanceGroup, BindingScope.OffsetRad, out GDistance offsetRad, args, ValueFormatter.ParseOptions.Required))
                return false;

            // Both offsets are required, and CurrentPoint is only rebuilt once both parse; a
            // failure leaves the previous CurrentPoint in place.
            if (!TryReadDistance(MeasurementProperties.DistanceGroup, BindingScope.OffsetPerp, out GDistance offsetPerp, args, ValueFormatter.ParseOptions.Required))
                return false;

            // Built before the weights are read. If a later step fails, CurrentPoint already holds
            // the new offsets even though false is returned.
            CurrentPoint = new PolarPoint(offsetRad, offsetPerp, null);

            // Read weights
            if (TryReadWeight(MeasurementProperties.WeightGroup, BindingScope.HzAngleWeight, out GWeight hzAngleWeight, args, ValueFormatter.ParseOptions.Required))
                GetMeasurement().HzAngleWeight = hzAngleWeight;
            else
                return false;

            // Each weight is written to the measurement as soon as it parses. If the third weight
            // fails, the first two have already changed and stay changed.
            if (TryReadWeight(MeasurementProperties.WeightGroup, BindingScope.DistWeight, out GWeight distWeight, args, ValueFormatter.ParseOptions.Required))
                GetMeasurement().DistWeight = distWeight;
            else
                return false;

            if (TryReadWeight(MeasurementProperties.ZWeightGroup, BindingScope.ZAngleWeight, out GWeight zAngleWeight, args, ValueFormatter.ParseOptions.Required))
                GetMeasurement().ZAngleWeight = zAngleWeight;
            else
                return false;

            if (TryReadWeight(MeasurementProperties.ZWeightGroup, BindingScope.HeightDifferenceWeight, out GWeight heightDifferenceWeight, args, ValueFormatter.ParseOptions.Required))
                GetMeasurement().HeightDifferenceWeight = heightDifferenceWeight;
            else
                return false;

            // The Deactivated attribute follows the check box in both directions, set when checked
            // and cleared when not.
            GetMeasurement().SetAttribute(DataObjectAttributes.Deactivated, IsChecked(MeasurementProperties.DeactivatedButtonBinding));

            // Clears every point type bit first so at most the one checked type is set below. With
            // neither Station nor Orientation checked, the measurement ends with no type bit,
            // which UpdateControlStates shows as a measured point.
            GetMeasurement().ResetAttributes(DataObjectAttributes.Combined_PointType);

            if (IsChecked(MeasurementProperties.StationBinding))
                GetMeasurement().SetAttributes(DataObjectAttributes.Station);

            if (IsChecked(MeasurementProperties.OrientationBinding))
                GetMeasurement().SetAttributes(DataObjectAttributes.Orientation);

            // Horizontal distance or slope distance
            if (IsChecked(MeasurementProperties.Control1Binding))
                GetMeasurement().Distance = new GDistance(GetMeasurement().Distance, GDistance.DistAttributes.None);
            else
                GetMeasurement().Distance = new GDistance(GetMeasurement().Distance, GDistance.DistAttributes.Slope);

            // Check for non-corrected scale factor
            if (IsChecked(MeasurementProperties.Control2Binding))
                GetMeasurement().ResetAttributes(DataObjectAttributes.ScaleNotCorrected);
            else
                GetMeasurement().SetAttributes(DataObjectAttributes.ScaleNotCorrected);

            // Auxiliary, index corrected and refraction corrected each mirror their check box,
            // being set when checked and cleared when not.
            if (IsChecked(MeasurementProperties.AuxiliaryBinding))
                GetMeasurement().SetAttributes(DataObjectAttributes.Auxiliary);
            else
                GetMeasurement().ResetAttributes(DataObjectAttributes.Auxiliary);

            if (IsChecked(MeasurementProperties.IndexCorrectedBinding))
                GetMeasurement().SetAttributes(DataObjectAttributes.IndexCorrected);
            else
                GetMeasurement().ResetAttributes(DataObjectAttributes.IndexCorrected);

            if (IsChecked(MeasurementProperties.AuxControl3Binding))
                GetMeasurement().SetAttributes(DataObjectAttributes.RefractionCorrected);
            else
                GetMeasurement().ResetAttributes(DataObjectAttributes.RefractionCorrected);

            // Saved in the static field before the check below, so the state persists even when
            // this apply then fails.
            orientationControl1 = IsChecked(MeasurementProperties.OrientationControl1Binding);

            // With the box checked, a measurement that still has a slope distance must be
            // resolved; if resolution fails, the apply stops with earlier changes already written.
            if (orientationControl1 && GetMeasurement().HasSlopeDistance && !GeometryOps.TryResolveDistance(GetMeasurement()))
                return false;

            orientationControl2 = IsChecked(MeasurementProperties.OrientationControl2Binding);

            // Applies only when the box is checked, a distance exists and the scale box was
            // unchecked, which left ScaleNotCorrected set above.
            if (orientationControl2 && GetMeasurement().HasDistance() && GetMeasurement().IsAttributeSet(DataObjectAttributes.ScaleNotCorrected))
            {
                // Correct the distance with the current scale factor
                GMeasData scaled = GetMeasurement();
                // Multiplies the distance by the user's line scale factor; for example 100.0 with
                // a factor of 0.9996 becomes 99.96.
                scaled.Distance = (GDistance)((double)scaled.Distance * AppHost.GetUserSettings().GetLineOptions().GetScaleFactor());

                // Clearing the flag marks the distance as scaled, and on the next load the scale
                // check box shows as checked.
                GetMeasurement().ResetAttributes(DataObjectAttributes.ScaleNotCorrected);
            }

            // The last step; if the point update fails the caller gets false, but every
            // measurement change above has already been made.
            if (!PointLookup.UpdatePoint(CurrentPoint, GetMeasurement(), null, null))
                return false;

            return true;
        }

        /// <summary>
        /// Always asks for the polar layout, whatever the arguments are.
        /// </summary>
        internal override ResultCode GetLayoutMode(CommandArgs args)
        {
            return ResultCode.Polar;
        }

        #endregion
        //End of 'Methods'

        /// <summary>
        /// Edit modes of the dialog
        /// </summary>
        public enum EditMode
        {
            /// <summary>
            /// The default, showing all point and measured value fields.
            /// </summary>
            Standard,
            /// <summary>
            /// Hides the hotspot and point column fields in UpdateVisibility.
            /// </summary>
            Polar
        }

        // Store binding information for each field
        internal sealed class MeasurementProperties : ControlBindingBase
        {
            public MeasurementProperties()
            {
            }

            /// <summary>
            /// Each slot number selects a column of controls, and a field is found by the pair of
            /// slot and BindingScope. The same scope, such as Control1, therefore names different
            /// check boxes in different slots.
            /// </summary>
            internal static ColumnSlot HotspotGroup = new ColumnSlot(6);
            internal static ColumnSlot DistanceGroup = new ColumnSlot(0);
            internal static ColumnSlot ConstraintGroup = new ColumnSlot(1);
            internal static ColumnSlot PointTypeGroup = new ColumnSlot(2);
            internal static ColumnSlot OrientationGroup = new ColumnSlot(3);
            internal static ColumnSlot AuxiliaryGroup = new ColumnSlot(4);
            internal static ColumnSlot DeactivatedGroup = new ColumnSlot(5);
            internal static ColumnSlot PointGroup = new ColumnSlot(10);
            internal static ColumnSlot WeightGroup = new ColumnSlot(11);
            /// <summary>
            /// Shares slot 11 with WeightGroup; the two differ only by the scopes used with them in
            /// LoadFromMeasurement and TryApply.
            /// </summary>
            internal static ColumnSlot ZWeightGroup = new ColumnSlot(11);

            internal static readonly ControlBinding DistBinding = new ControlBinding(DistanceGroup, BindingScope.Dist);
            internal static readonly ControlBinding OffsetPerpBinding = new ControlBinding(DistanceGroup, BindingScope.OffsetPerp);
            internal static readonly ControlBinding OffsetRadBinding = new ControlBinding(DistanceGroup, BindingScope.OffsetRad);
            internal static readonly ControlBinding Control1Binding = new ControlBinding(ConstraintGroup, BindingScope.Control1);
            internal static readonly ControlBinding Control2Binding = new ControlBinding(ConstraintGroup, BindingScope.Control2);
            internal static readonly ControlBinding NoteBinding = new ControlBinding(DistanceGroup, BindingScope.Note);
            internal static readonly ControlBinding DateObservedBinding = new ControlBinding(DistanceGroup, BindingScope.DateObserved);
            /// <summary>
            /// Station, Orientation and measured point use Control1 to Control3 of the point type
            /// slot, matching the order of precedence in UpdateControlStates.
            /// </summary>
            internal static readonly ControlBinding StationBinding = new ControlBinding(PointTypeGroup, BindingScope.Control1);
            internal static readonly ControlBinding OrientationBinding = new ControlBinding(PointTypeGroup, BindingScope.Control2);
            internal static readonly ControlBinding MeasuredPointBinding = new ControlBinding(PointTypeGroup, BindingScope.Control3);
            internal static readonly ControlBinding AuxiliaryBinding = new ControlBinding(OrientationGroup, BindingScope.Control1);
            internal static readonly ControlBinding IndexCorrectedBinding = new ControlBinding(OrientationGroup, BindingScope.Control2);
            internal static readonly ControlBinding AuxControl3Binding = new ControlBinding(OrientationGroup, BindingScope.Control3);
            /// <summary>
            /// These two check boxes are not stored on the measurement; their state lives in the
            /// editor's static orientation fields.
            /// </summary>
            internal static readonly ControlBinding OrientationControl1Binding = new ControlBinding(AuxiliaryGroup, BindingScope.Control1);
            internal static readonly ControlBinding OrientationControl2Binding = new ControlBinding(AuxiliaryGroup, BindingScope.Control2);
            internal static readonly ControlBinding DeactivatedButtonBinding = new ControlBinding(DeactivatedGroup, BindingScope.Button1);
        }
    }
}
