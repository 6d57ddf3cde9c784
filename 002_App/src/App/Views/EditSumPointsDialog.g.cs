#pragma warning disable CS1591

namespace App.Views {
    public sealed partial class EditSumPointsDialog : PageBase {
        private string originalText;
        private readonly string title = CacheDecoder.LookupString(1405755056);
        private readonly string subtitle = CacheDecoder.LookupString(1405751751);
        private readonly ReferenceRewriter rewriter = new ReferenceRewriter();
        public EditSumPointsDialog() {
            InitializeComponent();
            RegisterSource(EditSumPointsDialog.ReportFieldKeys.SourceGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Report, ExportSourceInfo.BindingMode.Default);
        }
        private static readonly BindingSet columns = new BindingSet(new CommandDescriptor[]{new CommandDescriptor(EditSumPointsDialog.ReportFieldKeys.FirstOption, ResourceStrings6.SumPointsFirstOption(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditSumPointsDialog.ReportFieldKeys.SecondOption, ResourceStrings6.SumPointsSecondOption(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditSumPointsDialog.ReportFieldKeys.FirstButton, ResourceStrings6.SumPointsFirstButton(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditSumPointsDialog.ReportFieldKeys.SecondButton, ResourceStrings6.SumPointsSecondButton(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditSumPointsDialog.ReportFieldKeys.OkButton, ResourceStrings6.SumPointsOk(), ToolTipHelper.BindingMode.Default)}).WithSourceGroup(EditSumPointsDialog.ReportFieldKeys.SourceGroup, ResourceStrings6.SumPointsSource());
        public override string GetTitle() {
            return title;
        }
        public override string GetSubtitle() {
            return subtitle;
        }
        public override bool TryInitialize(int index) {
            rewriter.SetAttributes(PointSetDocument.OpenFile(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405755260)))));
            SetSource(EditSumPointsDialog.ReportFieldKeys.SourceGroup, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405751396)));
            return true;
        }
        public override void Render() {
            AppHelpers.RemoveSource(GetSources()[0]);
        }
        public override BindingSet GetColumns() {
            return columns;
        }
        internal override void ResetSelection(BuildNode node) {
            originalText = null;
            SetChecked(EditSumPointsDialog.ReportFieldKeys.FirstOption, true);
        }
        public void ValidateInputs() {
            bool hasSource = GetBoundSource(EditSumPointsDialog.ReportFieldKeys.SourceGroup) != null;
            ClearError(EditSumPointsDialog.ReportFieldKeys.OkButton);
            if (!hasSource) {
                SetError(EditSumPointsDialog.ReportFieldKeys.OkButton, Strings.MissingSource());
            }
            if (!rewriter.GetAttributes().HasItems()) {
                SetError(EditSumPointsDialog.ReportFieldKeys.OkButton, Strings.MissingItems());
            }
            ClearError(EditSumPointsDialog.ReportFieldKeys.SecondButton);
            if (originalText == null) {
                SetError(EditSumPointsDialog.ReportFieldKeys.SecondButton, LocalizedStrings5.NothingToRestore());
            }
        }
        internal override void HandleEvent(BuildNode node) {
            if (node.GetKey() == EventKind.Click) {
                if (node.GetSource() == EditSumPointsDialog.ReportFieldKeys.FirstButton) {
                    OpenChildDialog();
                } else if (node.GetSource() == EditSumPointsDialog.ReportFieldKeys.SecondButton && originalText != null && rewriter.GetTarget() != null) {
                    rewriter.GetTarget().SetText(originalText);
                }
            }
            if (node.GetKey() == EventKind.SourceChanged) {
                originalText = null;
                ValidateInputs();
            }
            if (node.GetKey() == EventKind.Refresh) {
                ValidateInputs();
            }
        }
        internal override bool PrepareSource(BuildNode node) {
            rewriter.SetPrimarySource(GetSources()[0]);
            rewriter.SetFilter(null);
            if (IsChecked(EditSumPointsDialog.ReportFieldKeys.SecondOption)) {
                ReferenceRewriter current = rewriter;
                current.SetFlags(current.GetFlags() | PointDataFlags.BaseFlags.Overwrite);
            } else {
                rewriter.SetFlags(rewriter.GetFlags() & ~PointDataFlags.BaseFlags.Overwrite);
            }
            return true;
        }
        internal override ResultCode ResolveSelection(BuildNode node) {
            TextEditorDataSource source = GetSources()[0] as TextEditorDataSource;
            if (source == null) {
                Logger.Log(CacheDecoder.LookupString(1405755032), GetSources()[0], null, Logger.LogOptions.None);
                return ResultCode.Error;
            }
            DataSourceBase content = source.FirstItem as DataSourceBase;
            if (content == null) {
                Logger.Log(CacheDecoder.LookupString(1405755101), GetSources()[0], null, Logger.LogOptions.None);
                return ResultCode.Error;
            }
            rewriter.SetKind(PointDataFlags.PointAction.Rewrite);
            rewriter.SetPrimarySource(GetSources()[0]);
            rewriter.SetTarget(new TextEditorHost(this, content.GetEditor(), default(MessageTypes.Severity)));
            originalText = rewriter.GetTarget().GetText();
            rewriter.RewriteReferences();
            ValidateInputs();
            return ResultCode.Done;
        }
        protected void OpenChildDialog() {
            ItemTextEditor editor = new ItemTextEditor(rewriter.GetAttributes());
            editor.ShowDialog();
            RaiseEvent((BuildNode)EventKind.Refresh);
        }
        internal sealed class ReportFieldKeys : KeyHolderBase {
            public ReportFieldKeys() {
            }
            internal static ControlGroup SourceGroup = new ControlGroup(0);
            internal static ControlGroup ControlGroup = new ControlGroup(1);
            internal static ControlGroup ButtonGroup = new ControlGroup(20);
            internal static ControlBinding FirstOption = new ControlBinding(ControlGroup, ControlIds.Control1);
            internal static ControlBinding SecondOption = new ControlBinding(ControlGroup, ControlIds.Control2);
            internal static ControlBinding FirstButton = new ControlBinding(ButtonGroup, ControlIds.Button1);
            internal static ControlBinding SecondButton = new ControlBinding(ButtonGroup, ControlIds.Button2);
            internal static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlIds.BtnOk);
        }
    }
}
