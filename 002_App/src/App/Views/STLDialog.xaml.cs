using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed partial class DataSourceSettingsPanel : DialogBase
    {
        private readonly string title = CacheDecoder.LookupString(1405752531);
        private readonly string description = CacheDecoder.LookupString(1405752373);
        private ScaleFromPairsTool tool = new ScaleFromPairsTool();

        /// <summary>
        /// Shared by all instances; both option checkboxes sit in OptionSlot and the polar source
        /// in slot 0.
        /// </summary>
        private static readonly BindingSet Bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(SettingKeys.Control1Key, Catalog.ScaleOptionText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(SettingKeys.Control2Key, Catalog.RotationOptionText(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(SettingKeys.OkKey, Catalog.OkButtonText(), ToolTipHelper.BindingMode.None)
        }).AddSource(SettingKeys.PolarKey, Catalog.PolarSourceText());

        /// <summary>
        /// Both options start checked, so the form is valid on open as long as a source exists.
        /// </summary>
        public DataSourceSettingsPanel()
        {
            InitializeComponent();
            BindDataSource(SettingKeys.PolarKey, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
            SetChecked(SettingKeys.Control1Key, true);
            SetChecked(SettingKeys.Control2Key, true);
        }

        public override string GetTitle()
        {
            return title;
        }

        public override string GetDescription()
        {
            return description;
        }

        public override bool InitializeSources(int index)
        {
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            return true;
        }

        public override BindingSet GetBindings()
        {
            return Bindings;
        }

        public override void Validate()
        {
            // Errors are cleared first and then set again, so a fixed problem stops blocking OK;
            // if both checks fail, the last SetError call is the one left standing.
            ClearError(SettingKeys.OkKey);
            if (GetSources()[0] == null)
            {
                SetError(SettingKeys.OkKey, Strings.NoSourceSelected());
            }
            if (!IsChecked(SettingKeys.Control1Key) && !IsChecked(SettingKeys.Control2Key))
            {
                SetError(SettingKeys.OkKey, Strings.NoOptionSelected());
            }
        }

        internal override void OnCommand(CommandArgs args)
        {
            // A source change only enables or disables OK, while an option change runs the full
            // Validate.
            if (args.GetKey() == CommandId.SourceChanged)
            {
                bool hasSource = GetDataSource(SettingKeys.PolarKey) != null;
                SetEnabled(SettingKeys.OkKey, hasSource, Strings.NoSourceSelected());
            }
            if (args.GetKey() == CommandId.OptionChanged)
            {
                Validate();
            }
        }

        internal override bool CollectInput(CommandArgs args)
        {
            // A new tool is built on each call, so flags from an earlier run never carry over.
            ScaleFromPairsTool newTool = new ScaleFromPairsTool();
            newTool.SetPrimarySource(GetSources()[0]);
            // Flags start at None and each checked option ORs in its bit (the tool's position and
            // height scaling); both checked gives Position | Height.
            newTool.SetScaleFlags(LambertConicTransform.ProjectionFlags.None);
            tool = newTool;
            if (IsChecked(SettingKeys.Control1Key))
            {
                tool.SetScaleFlags(tool.GetScaleFlags() | LambertConicTransform.ProjectionFlags.Position);
            }
            if (IsChecked(SettingKeys.Control2Key))
            {
                tool.SetScaleFlags(tool.GetScaleFlags() | LambertConicTransform.ProjectionFlags.Height);
            }
            tool.SetOnlySelected(HasSelection());
            return true;
        }

        internal override ResultCode Execute(CommandArgs args)
        {
            // Uses the tool set up by the last CollectInput, so that call must come before
            // Execute.
            tool.ApplyScaleToPairs(args);
            ReportManager.ShowReportManagerFor(tool.GetReference().GetStatus());
            return ResultCode.Finished;
        }

        internal sealed class SettingKeys : ControlBindingBase
        {
            internal static readonly ColumnSlot PolarKey = new ColumnSlot(0);
            internal static readonly ColumnSlot OptionSlot = new ColumnSlot(2);
            internal static readonly ControlBinding Control1Key = new ControlBinding(OptionSlot, ElementId.Control1);
            internal static readonly ControlBinding Control2Key = new ControlBinding(OptionSlot, ElementId.Control2);
            internal static readonly ControlBinding OkKey = new ControlBinding(ColumnSlot.GetNone(), ElementId.BtnOk);
        }
    }
}
