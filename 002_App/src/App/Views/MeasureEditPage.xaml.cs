using System;
using System.Windows;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed class MeasureEditPage : SettingsPageBase, System.Windows.Markup.IComponentConnector
    {
        private bool _contentLoaded;
        private readonly string prNameSpace = CacheDecoder.LookupString(1405799436);
        private readonly string cmNameSpace = CacheDecoder.LookupString(1405799585);
        private AdjustmentRunner2 runner = new AdjustmentRunner2();

        public MeasureEditPage()
        {
            InitializeComponent();
        }

        internal MeasureEditPage(AdjustmentRunner2 d) : this()
        {
            LoadForm(d);
        }

        static readonly BindingSet stdCols = new BindingSet(new CommandDescriptor[]
        {
             new CommandDescriptor(MeasureFieldKeys.HeaderEdit1Field, ResourceStrings6.HeaderTitleText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.HeaderEdit2Field, ResourceStrings6.HeaderAuthorText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.HeaderEdit3Field, ResourceStrings6.HeaderCommentText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.PositionEdit1Field, ResourceStrings6.AlphaText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.PositionEdit2Field, ResourceStrings6.BetaText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.HzAngleField, ResourceStrings6.DirErrFrameText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.DistanceField, ResourceStrings6.DstErrFrameText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.HeightDiffField, ResourceStrings6.HeightErrFrameText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.MeasureEdit1Field, ResourceStrings6.StdErrText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.MeasureEdit2Field, ResourceStrings6.StdDirErrText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.MeasureEdit3Field, ResourceStrings6.DirMeasCountText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.EditButton1Field, ResourceStrings6.UseWeightsFromObservationText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.MeasureBlock1Field, ResourceStrings6.MeasureBlockText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ConfirmEdit1Field, ResourceStrings6.StdErrHeightText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ConfirmButton1Field, ResourceStrings6.WeightAbsoluteText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ConfirmButton2Field, ResourceStrings6.WeightRelativeText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ActionButton1Field, ResourceStrings6.UseDirectionErrorText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ActionButton2Field, ResourceStrings6.UseDistanceErrorText(), ToolTipHelper.BindingMode.Absolute)
            ,new CommandDescriptor(MeasureFieldKeys.ActionButton3Field, ResourceStrings6.UseDetailPointsText(), ToolTipHelper.BindingMode.Absolute)
        });

        public override string GetPageTitle() { return prNameSpace; }
        public override string GetContextName() { return cmNameSpace; }
        public override bool OnPageAction(int l)
        {
            AdjustmentRunner2 data = new AdjustmentRunner2();
            if (!ProjectFileIo.SaveProject(data, AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405799933)))))
            {
                Logger.Log(CacheDecoder.LookupString(1405799451));
                return false;
            }
            LoadForm(data);
            return true;
        }
        public override BindingSet GetFieldDefinitions() { return stdCols; }
        private AdjustmentRunner2 GetRunner()
        {
            return runner;
        }

        private void SetRunner(AdjustmentRunner2 d)
        {
            runner = d;
        }

        private AdjustmentSettings GetSettings()
        {
            return GetRunner().GetProject().GetOptions();
        }

        private void LoadForm(AdjustmentRunner2 d)
        {
            SetRunner(d);
            SetFieldValue(MeasureFieldKeys.HeaderEdit1Field, GetSettings().headerTitle);
            SetFieldValue(MeasureFieldKeys.HeaderEdit2Field, GetSettings().headerAuthor);
            SetFieldValue(MeasureFieldKeys.HeaderEdit3Field, GetSettings().headerNote);
            SetFieldValue(MeasureFieldKeys.PositionEdit1Field, GetSettings().Alpha.ToString(AdjustmentRunner2.LookupKeyOne));
            SetFieldValue(MeasureFieldKeys.PositionEdit2Field, GetSettings().Beta.ToString(AdjustmentRunner2.LookupKeyOne));
            SetMeasure(MeasureFieldKeys.MeasureGroup, FieldId.HzAngle, GetSettings().dirErrFrameRad);
            SetMeasure(MeasureFieldKeys.MeasureGroup, FieldId.Dist, GetSettings().DstErrFrame);
            SetMeasure(MeasureFieldKeys.MeasureGroup, FieldId.HeightDifference, GetSettings().HeightErrFrame);
            SetFieldValue(MeasureFieldKeys.MeasureEdit1Field, ReportBuilder2.CentimetresToMillimetres(GetSettings().StdErr).ToString(CacheDecoder.LookupString(1405702836)));
            SetFieldValue(MeasureFieldKeys.MeasureEdit2Field, ReportBuilder2.CentimetresToMillimetres(GetSettings().StdDirErr).ToString(CacheDecoder.LookupString(1405702836)));
            if (GetSettings().DirMeasCount < 1)
                GetSettings().DirMeasCount = 1;
            SetMeasure(MeasureFieldKeys.MeasureEdit3Field, GetSettings().DirMeasCount);

            SetMeasure(MeasureFieldKeys.MeasureEdit4Field, new GDistancePreciseError(ReportBuilder2.MetresToMillimetres(GetSettings().GetDistErrAdd())));
            SetMeasure(MeasureFieldKeys.MeasureEdit5Field, new GDistancePreciseError(ReportBuilder2.MetresToMillimetres(GetSettings().GetDistErrMult())));
            SetChecked(MeasureFieldKeys.EditButton1Field, GetSettings().UseWeightsFromObservation);
            SetMeasure(MeasureFieldKeys.ConfirmEdit1Field, new GDistancePreciseError(GetSettings().StdErrHeight * 1000d));
            if (GetSettings().WeightType == WeightModel.Absolute)
                SetChecked(MeasureFieldKeys.ConfirmButton1Field, true);
            else
                SetChecked(MeasureFieldKeys.ConfirmButton2Field, true);
            SetChecked(MeasureFieldKeys.ActionButton1Field, GetSettings().useDirectionError);
            SetChecked(MeasureFieldKeys.ActionButton2Field, GetSettings().useDistanceError);
            SetChecked(MeasureFieldKeys.ActionButton3Field, GetSettings().UseDetailPoints);
        }

        internal override bool SaveFieldValues(BuildNode l)
        {
            GetSettings().headerTitle = GetText(MeasureFieldKeys.HeaderEdit1Field, ValueFormatter.ParseOptions.All, null);
            GetSettings().headerAuthor = GetText(MeasureFieldKeys.HeaderEdit2Field, ValueFormatter.ParseOptions.All, null);
            GetSettings().headerNote = GetText(MeasureFieldKeys.HeaderEdit3Field, ValueFormatter.ParseOptions.All, null);
            if (!TryGetDouble(MeasureFieldKeys.PositionEdit1Field, out double alpha, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().Alpha = alpha;
            if (!TryGetDouble(MeasureFieldKeys.PositionEdit2Field, out double beta, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().Beta = beta;
            if (!TryReadAngle(MeasureFieldKeys.HzAngleField, out GAngle dirErrFrame, null, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().dirErrFrameRad = dirErrFrame;
            if (!TryReadDistance(MeasureFieldKeys.DistanceField, out GDistance dstErrFrame, null, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().DstErrFrame = dstErrFrame;
            if (!TryReadHeight(MeasureFieldKeys.HeightDiffField, out GHeight heightErrFrame, null, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().HeightErrFrame = heightErrFrame;
            if (!TryGetDouble(MeasureFieldKeys.MeasureEdit1Field, out double stdErr, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().StdErr = ReportBuilder2.MillimetresToCentimetres(stdErr);
            if (!TryGetDouble(MeasureFieldKeys.MeasureEdit2Field, out double stdDirErr, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().StdDirErr = ReportBuilder2.MillimetresToCentimetres(stdDirErr);
            if (!GetValue(MeasureFieldKeys.MeasureEdit3Field, out int dirMeasCount, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().DirMeasCount = dirMeasCount;
            if (!TryGetDouble(MeasureFieldKeys.MeasureEdit4Field, out double distErrAdd, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().SetDistErrAdd(ReportBuilder2.MillimetresToMetres(distErrAdd));
            if (!TryGetDouble(MeasureFieldKeys.MeasureEdit5Field, out double distErrMult, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().SetDistErrMult(ReportBuilder2.MillimetresToMetres(distErrMult));
            GetSettings().UseWeightsFromObservation = IsChecked(MeasureFieldKeys.EditButton1Field);
            if (!TryGetDouble(MeasureFieldKeys.ConfirmEdit1Field, out double stdErrHeight, ValueFormatter.ParseOptions.All))
                return false;
            GetSettings().StdErrHeight = stdErrHeight;
            GetSettings().StdErrHeight /= 1000d;
            if (IsChecked(MeasureFieldKeys.ConfirmButton1Field))
                GetSettings().WeightType = WeightModel.Absolute;
            else
                GetSettings().WeightType = WeightModel.Relative;
            GetSettings().useDirectionError = IsChecked(MeasureFieldKeys.ActionButton1Field);
            GetSettings().useDistanceError = IsChecked(MeasureFieldKeys.ActionButton2Field);
            GetSettings().UseDetailPoints = IsChecked(MeasureFieldKeys.ActionButton3Field);

            SettingsManager.GetChangeTracker().NotifyChanged(GetSettings(), null);
            return true;
        }

        internal override ResultCode GetStepAction(BuildNode l)
        {
            return ResultCode.DoNotChange;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405799546), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }

        internal sealed class MeasureFieldKeys : KeyHolderBase
        {
            public MeasureFieldKeys()
            {
            }
            internal static readonly ControlGroup HeaderGroup = new ControlGroup(0);
            internal static readonly ControlGroup PositionGroup = new ControlGroup(1);
            internal static readonly ControlGroup MeasureGroup = new ControlGroup(2);
            internal static readonly ControlGroup EditGroup = new ControlGroup(3);
            internal static readonly ControlGroup ConfirmGroup = new ControlGroup(4);
            internal static readonly ControlGroup ActionGroup = new ControlGroup(5);
            internal static readonly ControlGroup ReservedGroup = new ControlGroup(20);
            public static ControlBinding HeaderEdit1Field = new ControlBinding(HeaderGroup, FieldId.Edit1);
            public static ControlBinding HeaderEdit2Field = new ControlBinding(HeaderGroup, FieldId.Edit2);
            public static ControlBinding HeaderEdit3Field = new ControlBinding(HeaderGroup, FieldId.Edit3);
            public static ControlBinding PositionEdit1Field = new ControlBinding(PositionGroup, FieldId.Edit1);
            public static ControlBinding PositionEdit2Field = new ControlBinding(PositionGroup, FieldId.Edit2);
            public static ControlBinding HzAngleField = new ControlBinding(MeasureGroup, FieldId.HzAngle);
            public static ControlBinding DistanceField = new ControlBinding(MeasureGroup, FieldId.Dist);
            public static ControlBinding HeightDiffField = new ControlBinding(MeasureGroup, FieldId.HeightDifference);
            public static ControlBinding MeasureEdit1Field = new ControlBinding(EditGroup, FieldId.Edit1);
            public static ControlBinding MeasureEdit2Field = new ControlBinding(EditGroup, FieldId.Edit2);
            public static ControlBinding MeasureEdit3Field = new ControlBinding(EditGroup, FieldId.Edit3);
            public static ControlBinding MeasureBlock1Field = new ControlBinding(EditGroup, FieldId.Block1);
            public static ControlBinding MeasureEdit4Field = new ControlBinding(EditGroup, FieldId.Edit4);
            public static ControlBinding MeasureEdit5Field = new ControlBinding(EditGroup, FieldId.Edit5);
            public static ControlBinding EditButton1Field = new ControlBinding(EditGroup, FieldId.Button1);
            public static ControlBinding ConfirmEdit1Field = new ControlBinding(ConfirmGroup, FieldId.Edit1);
            public static ControlBinding ConfirmButton1Field = new ControlBinding(ConfirmGroup, FieldId.Button1);
            public static ControlBinding ConfirmButton2Field = new ControlBinding(ConfirmGroup, FieldId.Button2);
            public static ControlBinding ActionButton1Field = new ControlBinding(ActionGroup, FieldId.Button1);
            public static ControlBinding ActionButton2Field = new ControlBinding(ActionGroup, FieldId.Button2);
            public static ControlBinding ActionButton3Field = new ControlBinding(ActionGroup, FieldId.Button3);
        }
    }
}
