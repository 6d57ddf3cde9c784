/*
 * Edits the adjustment options held in an AdjustmentRunner2's project as a settings page.
 * SetDialogValues stores the runner and copies each option into its control, converting units on
 * the way. SaveFieldValues reads the controls back in a fixed order, stops with false at the first
 * field that fails to parse, and notifies the change tracker only when all fields succeed.
 * OnPageAction reads default values from the settings block into a fresh runner and shows them.
 * Both directions go through CurrentSettings, so they always concern the runner SetDialogValues
 * stored last, or the one created with the field if it was never called.
 */
using System.Diagnostics.CodeAnalysis;
using Zalsatra.Core.BaseTypes;
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    public sealed partial class MeasurementDialog : App.Views.SettingsPageBase
    {
        /// <summary>
        /// Both strings are resolved once per instance and returned unchanged by GetPageTitle and
        /// GetContextName.
        /// </summary>
        private readonly string _docName = StringLookup.Get(-1417932559);
        private readonly string _blockName = StringLookup.Get(-1417932478);

        /// <summary>
        /// Leaves _dialogInfo as the runner created with the field and writes nothing into the
        /// controls.
        /// </summary>
        public MeasurementDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML controls exist before
        /// SetDialogValues fills them from info.
        /// </summary>
        internal MeasurementDialog(AdjustmentRunner2 info) : this()
        {
            SetDialogValues(info);
        }

        /// <summary>
        /// Static and shared by every instance: pairs each field binding with the resource text
        /// used as its label, with no tooltip binding.
        /// </summary>
        private static readonly BindingSet _blockMapping = new BindingSet(new CommandDescriptor[]{
            new CommandDescriptor(FieldBindings.FirstNorthing, ResourceStrings6.HeaderTitleText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.FirstEasting, ResourceStrings6.HeaderAuthorText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.FirstHeight, ResourceStrings6.HeaderCommentText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.SecondNorthing, ResourceStrings6.AlphaText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.SecondEasting, ResourceStrings6.BetaText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.HorizontalAngle, ResourceStrings6.DirErrFrameText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.Distance, ResourceStrings6.DstErrFrameText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.HeightDifference, ResourceStrings6.HeightErrFrameText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.AzimuthDifference, ResourceStrings6.StdErrText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.ZenithDifference, ResourceStrings6.StdDirErrText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.StationingCount, ResourceStrings6.DirMeasCountText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.ReducedPolygon, ResourceStrings6.UseWeightsFromObservationText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.MaximumDifferenceBlock, ResourceStrings6.MeasureBlockText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.PolygonLimit, ResourceStrings6.StdErrHeightText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.ModeButtonA, ResourceStrings6.WeightAbsoluteText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.ModeButtonB, ResourceStrings6.WeightRelativeText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.DistCheck, ResourceStrings6.UseDirectionErrorText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.DistXCheck, ResourceStrings6.UseDistanceErrorText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(FieldBindings.DistYCheck, ResourceStrings6.UseDetailPointsText(), ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Starts as a new runner so CurrentSettings has a target before any SetDialogValues call;
        /// SetDialogInfo replaces it.
        /// </summary>
        private AdjustmentRunner2 _dialogInfo = new AdjustmentRunner2();

        public override BindingSet GetFieldDefinitions()
        {
            // Every instance returns the same static mapping.
            return _blockMapping;
        }

        public override string GetPageTitle()
        {
            return _docName;
        }

        public override string GetContextName()
        {
            return _blockName;
        }

        /// <summary>
        /// Returns whether the defaults were read and shown; on false, the log entry below is the
        /// only effect.
        /// </summary>
        public override bool OnPageAction(int dialogIndex)
        {
            AdjustmentRunner2 defaultInfo = new AdjustmentRunner2();
            // Reads defaults from the settings block into a fresh AdjustmentRunner2, so a failed read
            // leaves the values shown in the dialog untouched.
            if (!ProjectFileIo.SaveProject(defaultInfo, AppHelpers.GetSecondaryKey().Combine(new PathSegment(StringLookup.Get(-1417932354)))))
            {
                // Logs a message resolved through StringLookup and reports failure; _dialogInfo
                // stays as it was.
                Logger.Log(StringLookup.Get(-1417932776));
                return false;
            }

            // On success the fresh runner becomes _dialogInfo, so a later SaveFieldValues writes
            // into it rather than into the runner the page was opened with.
            SetDialogValues(defaultInfo);

            return true;
        }

        internal override CommandResult GetStepAction(CommandArgs args)
        {
            // Returns the default result for any args; this page defines no step action.
            return CommandResult.Default;
        }

        private AdjustmentRunner2 GetDialogInfo()
        {
            return _dialogInfo;
        }

        private void SetDialogInfo(AdjustmentRunner2 value)
        {
            _dialogInfo = value;
        }

        private AdjustmentSettings CurrentSettings()
        {
            // Evaluated on every call rather than cached, so after SetDialogInfo it reaches the
            // new runner's options at once.
            return GetDialogInfo().GetProject().GetOptions();
        }

        internal override bool SaveFieldValues(CommandArgs args)
        {
            // The three header texts have no failure path and are always assigned; when a later
            // numeric field fails, the method returns false at once and every option assigned
            // before that field keeps its new value.
            CurrentSettings().headerTitle = GetText(FieldBindings.FirstNorthing, ValueFormatter.ParseOptions.All, null);
            CurrentSettings().headerAuthor = GetText(FieldBindings.FirstEasting, ValueFormatter.ParseOptions.All, null);
            CurrentSettings().headerNote = GetText(FieldBindings.FirstHeight, ValueFormatter.ParseOptions.All, null);
            double precisionX;
            // Each numeric read follows the same pattern: a parse failure returns false before the
            // matching option is touched.
            if (!TryGetDouble(FieldBindings.SecondNorthing, out precisionX, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().Alpha = precisionX;

            double precisionY;
            if (!TryGetDouble(FieldBindings.SecondEasting, out precisionY, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().Beta = precisionY;

            GAngle hzAngle;
            // Angle, distance and height are read as typed measures (GAngle, GDistance, GHeight)
            // and stored without further conversion.
            if (!TryReadAngle(FieldBindings.HorizontalAngle, out hzAngle, null, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().dirErrFrameRad = hzAngle;

            GDistance dist;
            if (!TryReadDistance(FieldBindings.Distance, out dist, null, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().DstErrFrame = dist;

            GHeight heightDifference;
            if (!TryReadHeight(FieldBindings.HeightDifference, out heightDifference, null, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().HeightErrFrame = heightDifference;

            double azdiff;
            if (!TryGetDouble(FieldBindings.AzimuthDifference, out azdiff, ValueFormatter.ParseOptions.All))
                return false;
            // Both standard errors are entered in millimetres and stored in centimetres here;
            // SetDialogValues shows them with CentimetresToMillimetres, so the two conversions must
            // stay paired.
            CurrentSettings().StdErr = ReportBuilder2.MillimetresToCentimetres(azdiff);

            double zdiff;
            if (!TryGetDouble(FieldBindings.ZenithDifference, out zdiff, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().StdDirErr = ReportBuilder2.MillimetresToCentimetres(zdiff);

            int stationingcount;
            if (!GetValue(FieldBindings.StationingCount, out stationingcount, ValueFormatter.ParseOptions.All))
                return false;
            // Zero or negative counts are stored as entered here; they are only raised to 1 when
            // SetDialogValues next shows them.
            CurrentSettings().DirMeasCount = stationingcount;

            double dazdiff;
            // Read through StationingAzimuthErrorLimit, the same binding SetDialogValues fills
            // from GetDistErrAdd, so the shown and saved values pass through the paired
            // MetresToMillimetres and MillimetresToMetres conversions.
            if (!TryGetDouble(FieldBindings.StationingAzimuthErrorLimit, out dazdiff, ValueFormatter.ParseOptions.All))
                return false;
            // The two distance error terms are entered in millimetres and stored in metres
            // (MillimetresToMetres/MetresToMillimetres), unlike the centimetre pair above.
            CurrentSettings().SetDistErrAdd(ReportBuilder2.MillimetresToMetres(dazdiff));

            double dxdiff;
            if (!TryGetDouble(FieldBindings.DistXErrorLimit, out dxdiff, ValueFormatter.ParseOptions.All))
                return false;
            CurrentSettings().SetDistErrMult(ReportBuilder2.MillimetresToMetres(dxdiff));
            // A checkbox state needs no parsing, so this flag and the three further down cannot
            // make the save fail.
            CurrentSettings().UseWeightsFromObservation = IsChecked(FieldBindings.ReducedPolygon);

            double polygonPremitPx;
            if (!TryGetDouble(FieldBindings.PolygonLimit, out polygonPremitPx, ValueFormatter.ParseOptions.All))
                return false;
            // Stored as entered and then divided by 1000; SetDialogValues multiplies by 1000
            // again, so an entry of 5 is saved as 0.005 and shown again as 5.
            CurrentSettings().StdErrHeight = polygonPremitPx;
            CurrentSettings().StdErrHeight /= 1000.0;

            // Anything other than button A, including neither button checked, is saved as Relative.
            if (IsChecked(FieldBindings.ModeButtonA))
                CurrentSettings().WeightType = WeightModel.Absolute;
            else
                CurrentSettings().WeightType = WeightModel.Relative;

            // The three group 5 checkboxes map one to one onto these flags, with no dependency
            // between them.
            CurrentSettings().useDirectionError = IsChecked(FieldBindings.DistCheck);
            CurrentSettings().useDistanceError = IsChecked(FieldBindings.DistXCheck);
            CurrentSettings().UseDetailPoints = IsChecked(FieldBindings.DistYCheck);

            // Only reached when every field parsed, so the change tracker hears of either the full
            // new set of values or nothing from this save.
            SettingsManager.GetChangeTracker().NotifyChanged(CurrentSettings(), null);

            return true;
        }

        private void SetDialogValues(AdjustmentRunner2 dialogInfo)
        {
            // Must come first: every CurrentSettings call below reads from the runner stored here.
            SetDialogInfo(dialogInfo);

            SetText(FieldBindings.FirstNorthing, CurrentSettings().headerTitle);
            SetText(FieldBindings.FirstEasting, CurrentSettings().headerAuthor);
            SetText(FieldBindings.FirstHeight, CurrentSettings().headerNote);
            // Alpha and Beta are formatted with AdjustmentRunner2.LookupKeyOne as the numeric
            // format string.
            SetText(FieldBindings.SecondNorthing, CurrentSettings().Alpha.ToString(AdjustmentRunner2.LookupKeyOne));
            SetText(FieldBindings.SecondEasting, CurrentSettings().Beta.ToString(AdjustmentRunner2.LookupKeyOne));

            // Addressed by group and control name; these are the same controls that the
            // HorizontalAngle, Distance and HeightDifference bindings read in SaveFieldValues.
            SetMeasure(FieldBindings.SectionKey2, ControlNames.HzAngle, CurrentSettings().dirErrFrameRad);
            SetMeasure(FieldBindings.SectionKey2, ControlNames.Dist, CurrentSettings().DstErrFrame);
            SetMeasure(FieldBindings.SectionKey2, ControlNames.HeightDifference, CurrentSettings().HeightErrFrame);
            // Shown after CentimetresToMillimetres, the inverse of the conversion applied on save,
            // with a format string from StringLookup.
            SetText(FieldBindings.AzimuthDifference, ReportBuilder2.CentimetresToMillimetres(CurrentSettings().StdErr).ToString(StringLookup.Get(-1417702110)));
            SetText(FieldBindings.ZenithDifference, ReportBuilder2.CentimetresToMillimetres(CurrentSettings().StdDirErr).ToString(StringLookup.Get(-1417702110)));

            // A count below 1 is written back into the settings as 1 before display, so 0 or -3
            // becomes 1 and the settings change even if the page is never saved.
            if (CurrentSettings().DirMeasCount < 1)
                CurrentSettings().DirMeasCount = 1;
            SetMeasure(FieldBindings.StationingCount, CurrentSettings().DirMeasCount);

            // Both distance error terms are converted with MetresToMillimetres and passed to
            // SetMeasure wrapped in GDistancePreciseError.
            SetMeasure(FieldBindings.StationingAzimuthErrorLimit, new GDistancePreciseError(ReportBuilder2.MetresToMillimetres(CurrentSettings().GetDistErrAdd())));
            SetMeasure(FieldBindings.DistXErrorLimit, new GDistancePreciseError(ReportBuilder2.MetresToMillimetres(CurrentSettings().GetDistErrMult())));

            SetChecked(FieldBindings.ReducedPolygon, CurrentSettings().UseWeightsFromObservation);
            SetMeasure(FieldBindings.PolygonLimit, new GDistancePreciseError(CurrentSettings().StdErrHeight * 1000));

            // Only one of the two mode buttons is set, and only to true; any WeightType other than
            // Absolute selects button B.
            if (CurrentSettings().WeightType == WeightModel.Absolute)
                SetChecked(FieldBindings.ModeButtonA, true);
            else
                SetChecked(FieldBindings.ModeButtonB, true);

            SetChecked(FieldBindings.DistCheck, CurrentSettings().useDirectionError);
            SetChecked(FieldBindings.DistXCheck, CurrentSettings().useDistanceError);
            SetChecked(FieldBindings.DistYCheck, CurrentSettings().UseDetailPoints);
        }

        /// <summary>
        /// Names each control by a control group plus a control name, so the same control name in
        /// different groups, such as Edit1 in groups 0, 1, 3 and 4, refers to distinct controls.
        /// </summary>
        internal sealed class FieldBindings : ColumnKeyBase
        {
            public FieldBindings()
            {
            }

            internal static readonly ControlGroup SectionKey0 = new ControlGroup(0);
            internal static readonly ControlGroup SectionKey1 = new ControlGroup(1);
            internal static readonly ControlGroup SectionKey2 = new ControlGroup(2);
            internal static readonly ControlGroup SectionKey3 = new ControlGroup(3);
            internal static readonly ControlGroup SectionKey4 = new ControlGroup(4);
            internal static readonly ControlGroup SectionKey5 = new ControlGroup(5);
            internal static readonly ControlGroup SectionKey20 = new ControlGroup(20);

            public static PropertyBinding FirstNorthing = new PropertyBinding(SectionKey0, ControlNames.Edit1);
            public static PropertyBinding FirstEasting = new PropertyBinding(SectionKey0, ControlNames.Edit2);
            public static PropertyBinding FirstHeight = new PropertyBinding(SectionKey0, ControlNames.Edit3);
            public static PropertyBinding SecondNorthing = new PropertyBinding(SectionKey1, ControlNames.Edit1);
            public static PropertyBinding SecondEasting = new PropertyBinding(SectionKey1, ControlNames.Edit2);
            public static PropertyBinding HorizontalAngle = new PropertyBinding(SectionKey2, ControlNames.HzAngle);
            public static PropertyBinding Distance = new PropertyBinding(SectionKey2, ControlNames.Dist);
            public static PropertyBinding HeightDifference = new PropertyBinding(SectionKey2, ControlNames.HeightDifference);
            public static PropertyBinding AzimuthDifference = new PropertyBinding(SectionKey3, ControlNames.Edit1);
            public static PropertyBinding ZenithDifference = new PropertyBinding(SectionKey3, ControlNames.Edit2);
            public static PropertyBinding StationingCount = new PropertyBinding(SectionKey3, ControlNames.Edit3);
            public static PropertyBinding MaximumDifferenceBlock = new PropertyBinding(SectionKey3, ControlNames.Block1);
            public static PropertyBinding StationingAzimuthErrorLimit = new PropertyBinding(SectionKey3, ControlNames.Edit4);
            public static PropertyBinding DistXErrorLimit = new PropertyBinding(SectionKey3, ControlNames.Edit5);
            public static PropertyBinding ReducedPolygon = new PropertyBinding(SectionKey3, ControlNames.Button1);
            public static PropertyBinding PolygonLimit = new PropertyBinding(SectionKey4, ControlNames.Edit1);
            public static PropertyBinding ModeButtonA = new PropertyBinding(SectionKey4, ControlNames.Button1);
            public static PropertyBinding ModeButtonB = new PropertyBinding(SectionKey4, ControlNames.Button2);
            public static PropertyBinding DistCheck = new PropertyBinding(SectionKey5, ControlNames.Button1);
            public static PropertyBinding DistXCheck = new PropertyBinding(SectionKey5, ControlNames.Button2);
            public static PropertyBinding DistYCheck = new PropertyBinding(SectionKey5, ControlNames.Button3);
        }
    }
}
