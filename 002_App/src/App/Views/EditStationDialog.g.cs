#pragma warning disable CS1591

namespace App.Views {
    public sealed partial class EditDialog : FieldDialogBase {
        private readonly string subtitle;
        private DocumentState document;
        private readonly string title = CacheDecoder.LookupString(1405738087);
        private bool canClose = true;
        public EditDialog() {
            InitializeComponent();
        }
        public EditDialog(DocumentState state) : this() {
            document = state;
            if (state.GetFile() != null) {
                SetPath(EditDialog.EditFieldKeys.PathField, state.GetFile().GetPathName());
            }
            if (state.GetSettings() != null) {
                if (state.GetSettings().GetPointCount() > 0) {
                    SetMeasure(EditDialog.EditFieldKeys.NumberField, state.GetSettings().GetPointCount());
                }
                if (!string.IsNullOrWhiteSpace(state.GetSettings().GetCurrentLine())) {
                    SetText(EditDialog.EditFieldKeys.NameField, state.GetSettings().GetCurrentLine());
                }
                if (!string.IsNullOrWhiteSpace(state.GetSettings().GetPreviousLine())) {
                    SetText(EditDialog.EditFieldKeys.NoteField, state.GetSettings().GetPreviousLine());
                }
                if ((int)state.GetSettings().GetDataType() != 0) {
                    SetText(EditDialog.EditFieldKeys.TypeField, PointRecorder.GetDescription(state.GetSettings().GetDataType()));
                }
                SetText(EditDialog.EditFieldKeys.UnitField, state.GetSettings().GetUnitName());
            }
        }
        private static readonly BindingSet fieldDefinitions = new BindingSet(new CommandDescriptor[]{new CommandDescriptor(EditDialog.EditFieldKeys.PathField, ResourceStrings6.StationPathLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.NumberField, ResourceStrings6.StationNumberLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.NameField, ResourceStrings6.StationNameLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.TypeField, ResourceStrings6.StationTypeLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.UnitField, ResourceStrings6.StationUnitLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.NoteField, ResourceStrings6.StationNoteLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.ModifiedOption, ResourceStrings6.StationModifiedLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.OkButton, ResourceStrings6.StationOkLabel(), ToolTipHelper.BindingMode.Default), new CommandDescriptor(EditDialog.EditFieldKeys.CancelButton, ResourceStrings6.StationCancelLabel(), ToolTipHelper.BindingMode.Default)});
        public override string GetTitle() {
            return title;
        }
        public override string GetSubtitle() {
            return subtitle;
        }
        public override bool PopulateFields(int index) {
            string path = AppHelpers.GetRhoKey().Combine(CacheDecoder.LookupString(1405738060)).Combine(CacheDecoder.LookupString(1405738051)).Combine(new PathSegment(CacheDecoder.LookupString(1405738064))).ToString();
            SetText(EditDialog.EditFieldKeys.PathField, path);
            SetMeasure(EditDialog.EditFieldKeys.NumberField, 59);
            SetText(EditDialog.EditFieldKeys.TypeField, PointRecorder.GetDescription(Zalsatra.Core.BaseTypes.DataType.HzAngle));
            SetText(EditDialog.EditFieldKeys.NameField, CacheDecoder.LookupString(1405723552));
            SetText(EditDialog.EditFieldKeys.NoteField, CacheDecoder.LookupString(1405723568));
            SetText(EditDialog.EditFieldKeys.UnitField, global::LocalizedStrings.ResourceString157());
            return true;
        }
        public override BindingSet GetFieldDefinitions() {
            return fieldDefinitions;
        }
        public bool GetCanClose() {
            return canClose;
        }
        public void SetCanClose(bool value) {
            canClose = value;
        }
        internal override void HandleEvent(BuildNode node) {
            if (node.GetKey() == EventKind.Click && node.GetSource().Scope() == ControlIds.BtnOk) {
                SetCanClose(false);
            }
        }
        internal override bool CommitValues(BuildNode node) {
            document.SetDirty(IsChecked(EditDialog.EditFieldKeys.ModifiedOption));
            return true;
        }
        internal override ResultCode ResolveResult(BuildNode node) {
            return ResultCode.Close;
        }
        internal sealed class EditFieldKeys : KeyHolderBase {
            public EditFieldKeys() {
            }
            internal static readonly ControlGroup Group = new ControlGroup(0);
            internal static readonly ControlBinding PathField = new ControlBinding(Group, ControlIds.Edit1);
            internal static readonly ControlBinding NumberField = new ControlBinding(Group, ControlIds.Edit2);
            internal static readonly ControlBinding NameField = new ControlBinding(Group, ControlIds.Edit3);
            internal static readonly ControlBinding TypeField = new ControlBinding(Group, ControlIds.Edit4);
            internal static readonly ControlBinding UnitField = new ControlBinding(Group, ControlIds.Edit5);
            internal static readonly ControlBinding NoteField = new ControlBinding(Group, ControlIds.Edit6);
            internal static readonly ControlBinding ModifiedOption = new ControlBinding(Group, ControlIds.Button1);
            internal static readonly ControlBinding OkButton = new ControlBinding(Group, ControlIds.BtnOk);
            internal static readonly ControlBinding CancelButton = new ControlBinding(Group, ControlIds.BtnCancel);
        }
    }
}
