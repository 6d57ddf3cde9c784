using Zalsatra.Core.Io;

namespace App.Views
{
    public sealed partial class EntryEditorPage : ExportPageBase
    {
        private DocumentNode document;
        private AdjustmentDocument adjustment;
        private readonly string title = "";
        private readonly string subDescription = "";

        public EntryEditorPage()
        {
            InitializeComponent();
            TextParser parser = new TextParser();
            parser.SetWhitespace("");
            parser.SplitFields(LocalizedStrings3.GetText02());
            for (int i = 0; i < parser.FieldCount(); i++)
            {
                AddItem(EntryEditorKeys.IndexBinding, parser.GetField(i));
            }
            SetSelectedIndex(EntryEditorKeys.IndexBinding, 0);
        }

        public EntryEditorPage(DocumentNode document, IExportOperations operations) : this()
        {
            this.document = document;
            adjustment = operations as AdjustmentDocument;
        }

        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(EntryEditorKeys.EditBinding, Catalog.ExportPathText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.AddButton, Catalog.ExportText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.RemoveButton, Catalog.SaveText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.EntryListBinding, Catalog.EntryListText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.IndexBinding, Catalog.EntryIndexText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.NameBinding, Catalog.EntryNameText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.PathBinding, Catalog.EntryPathText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.AddBinding, Catalog.AddText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.RemoveBinding, Catalog.RemoveText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.EntryNameField, Catalog.CodeNameText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.EntryPathField, Catalog.CodePathText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(EntryEditorKeys.EntryOffsetField, Catalog.CodeOffsetText(), ToolTipHelper.BindingMode.None)
        });

        public override string GetTitle()
        {
            return title;
        }

        public override string GetSubDescription()
        {
            return subDescription;
        }

        public override bool OnStepChanged(int step)
        {
            AdjustmentDocument newAdjustment = new AdjustmentDocument();

            DocumentNode node = AppHost.GetTreeState().GetDocuments()[0];
            if (!newAdjustment.ExportTo(node, AppHelpers.GetSecondaryKey().Combine(new PathSegment(""))))
            {
                Logger.Log("");
                return false;
            }

            document = node;
            adjustment = newAdjustment;
            HandleResetCommand((CommandArgs)CommandId.Refresh);
            return true;
        }

        public override BindingSet GetBindings()
        {
            return bindings;
        }

        public void SelectEntry(int index)
        {
            if (index >= 0 && index < GetItems(EntryEditorKeys.EntryListBinding).Count)
            {
                AdjustmentDocument.SurveyPoint point = adjustment.GetPoint(index);
                SetSelectedIndex(EntryEditorKeys.IndexBinding, (int)point.GetPointKind() - 1);
                SetText(EntryEditorKeys.NameBinding, point.GetPointName());
                SetText(EntryEditorKeys.PathBinding, point.GetRemark());
            }
        }

        public void AddEntry()
        {
            AdjustmentDocument.SurveyPoint point = new AdjustmentDocument.SurveyPoint();
            point.SetPointKind((AdjustmentDocument.EntryIndex)(GetSelectedIndex(EntryEditorKeys.IndexBinding) + 1));
            point.SetPointName(GetText(EntryEditorKeys.NameBinding, ValueFormatter.ParseOptions.All, null));
            point.SetRemark(GetText(EntryEditorKeys.PathBinding, ValueFormatter.ParseOptions.All, null));
            if (!string.IsNullOrWhiteSpace(point.GetPointName()))
            {
                adjustment.ReplacePoint(point);
                RefreshEntries();
            }
        }

        public void RemoveEntry()
        {
            int index = GetSelectedIndex(EntryEditorKeys.EntryListBinding);
            adjustment.RemovePoint(index);
            RefreshEntries();
        }

        private bool ExportEntries()
        {
            adjustment.ExportTo(document, null);
            HandleResetCommand((CommandArgs)CommandId.Refresh);
            return true;
        }

        public void RefreshEntries()
        {
            if (adjustment != null)
            {
                ClearItems(EntryEditorKeys.EntryListBinding);
                for (int i = 0; i < adjustment.GetPointCount(); i++)
                {
                    AdjustmentDocument.SurveyPoint point = adjustment.GetPoint(i);
                    AddItem(EntryEditorKeys.EntryListBinding, point.GetPointName());
                }
                if (adjustment.GetPointCount() > 0)
                    SetSelectedIndex(EntryEditorKeys.EntryListBinding, 0);
            }
        }

        public override void HandleResetCommand(CommandArgs args)
        {
            if (adjustment != null)
            {
                SetText(EntryEditorKeys.EditBinding, adjustment.GetExportPath()?.GetFullPath());
                SetText(EntryEditorKeys.EntryNameField, adjustment.GetCodeValue(AdjustmentDocument.EntryField.Start));
                SetText(EntryEditorKeys.EntryPathField, adjustment.GetCodeValue(AdjustmentDocument.EntryField.End));
                SetText(EntryEditorKeys.EntryOffsetField, adjustment.GetCodeValue(AdjustmentDocument.EntryField.Close));
                ClearItems(EntryEditorKeys.EntryListBinding);
                for (int i = 0; i < adjustment.GetPointCount(); i++)
                {
                    AdjustmentDocument.SurveyPoint point = adjustment.GetPoint(i);
                    AddItem(EntryEditorKeys.EntryListBinding, point.GetPointName());
                }
                if (adjustment.GetPointCount() > 0)
                    SetSelectedIndex(EntryEditorKeys.EntryListBinding, 0);
            }
        }

        internal override void OnMessage(CommandArgs args)
        {
            if (args.GetKey() == CommandId.SelectionChanged)
            {
                SelectEntry(args.GetIndex());
                return;
            }
            if (args.GetKey() == CommandId.ButtonClick)
            {
                if (args.GetSource() == EntryEditorKeys.AddButton)
                {
                    ExportEntries();
                    return;
                }
                if (args.GetSource() == EntryEditorKeys.RemoveButton)
                {
                    CanCommit((CommandArgs)CommandId.Apply);
                    if (adjustment != null)
                        adjustment.ExportToWithOptions(document, null, ContentBox.None);
                }
                else if (args.GetSource() == EntryEditorKeys.AddBinding)
                {
                    AddEntry();
                }
                else if (args.GetSource() == EntryEditorKeys.RemoveBinding)
                {
                    RemoveEntry();
                }
            }
        }

        internal override bool CanCommit(CommandArgs args)
        {
            adjustment.SetCodeValue(AdjustmentDocument.EntryField.Start, GetText(EntryEditorKeys.EntryNameField, ValueFormatter.ParseOptions.All, null));
            adjustment.SetCodeValue(AdjustmentDocument.EntryField.End, GetText(EntryEditorKeys.EntryPathField, ValueFormatter.ParseOptions.All, null));
            adjustment.SetCodeValue(AdjustmentDocument.EntryField.Close, GetText(EntryEditorKeys.EntryOffsetField, ValueFormatter.ParseOptions.All, null));
            return true;
        }

        internal override ResultCode OpenSelected(CommandArgs args)
        {
            if (adjustment != null && GPathCommonBase.IsValid(adjustment.GetExportPath()))
            {
                adjustment.ExportToWithOptions(document, adjustment.GetExportPath(), ContentBox.OpenAfterExport);
                AppHost.GetUserSettings().GetAdjustOptions().LastExportPath = adjustment.GetExportPath();
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetAdjustOptions(), null);
            }
            return ResultCode.Done;
        }

        internal sealed class EntryEditorKeys : ControlBindingBase
        {
            internal static readonly ColumnSlot EditorKey = new ColumnSlot(0);
            internal static readonly ColumnSlot ControlsKey = new ColumnSlot(1);
            internal static readonly ColumnSlot FieldsKey = new ColumnSlot(2);
            internal static ControlBinding EditBinding = new ControlBinding(EditorKey, ControlNames.Edit1);
            internal static ControlBinding AddButton = new ControlBinding(EditorKey, ControlNames.Button1);
            internal static ControlBinding RemoveButton = new ControlBinding(EditorKey, ControlNames.Button2);
            internal static ControlBinding EntryListBinding = new ControlBinding(ControlsKey, ControlNames.Control1);
            internal static ControlBinding IndexBinding = new ControlBinding(ControlsKey, ControlNames.Control2);
            internal static ControlBinding NameBinding = new ControlBinding(ControlsKey, ControlNames.Edit1);
            internal static ControlBinding PathBinding = new ControlBinding(ControlsKey, ControlNames.Edit2);
            internal static ControlBinding AddBinding = new ControlBinding(ControlsKey, ControlNames.BtnAdd);
            internal static ControlBinding RemoveBinding = new ControlBinding(ControlsKey, ControlNames.BtnRemove);
            internal static ControlBinding EntryNameField = new ControlBinding(FieldsKey, ControlNames.Edit1);
            internal static ControlBinding EntryPathField = new ControlBinding(FieldsKey, ControlNames.Edit2);
            internal static ControlBinding EntryOffsetField = new ControlBinding(FieldsKey, ControlNames.Edit3);
        }
    }
}
