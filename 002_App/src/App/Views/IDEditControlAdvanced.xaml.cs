using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace App.Views
{
    public sealed partial class ConfigPage : PageBase
    {
        private ProjectManager projectManager;
        private readonly string pageSource = ResourceLookup.LookupString(1405736374);
        private readonly string helpTopic = ResourceLookup.LookupString(1405736321);

        public ConfigPage()
        {
            InitializeComponent();
        }

        internal ConfigPage(ProjectManager projects) : this()
        {
            projectManager = projects;
        }

        private static readonly ColumnSlot mainGroup = new ColumnSlot(0);
        private static readonly ColumnSlot projectGroup = new ColumnSlot(1);
        private static readonly ControlBinding firstField = new ControlBinding(mainGroup, ControlNames.Edit1);
        private static readonly ControlBinding secondField = new ControlBinding(mainGroup, ControlNames.Edit2);
        private static readonly ControlBinding projectField = new ControlBinding(mainGroup, ControlNames.Edit3);
        private static readonly ControlBinding thirdField = new ControlBinding(mainGroup, ControlNames.Edit4);
        private static readonly ControlBinding fourthField = new ControlBinding(mainGroup, ControlNames.Edit5);
        private static readonly ControlBinding optionCheck = new ControlBinding(mainGroup, ControlNames.Button1);
        private static readonly ControlBinding projectPathField = new ControlBinding(projectGroup, ControlNames.Edit1);
        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(firstField, Catalog.FirstValueHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(secondField, Catalog.SecondValueHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(projectField, Catalog.ProjectHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(projectPathField, Catalog.ProjectPathHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(thirdField, Catalog.ThirdValueHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(fourthField, Catalog.FourthValueHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(optionCheck, Catalog.OptionHint(), ToolTipHelper.BindingMode.Self) });

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetPageSource()
        {
            return pageSource;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetHelpTopic()
        {
            return helpTopic;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetCommandBindings()
        {
            return commandBindings;
        }

        internal override void LoadSettings(CommandArgs args)
        {
            SetText(firstField, AppHost.GetUserSettings().GetPageSettings().FirstValue);
            SetText(secondField, AppHost.GetUserSettings().GetPageSettings().SecondValue);
            SetText(thirdField, AppHost.GetUserSettings().GetPageSettings().ThirdValue);
            SetText(fourthField, AppHost.GetUserSettings().GetPageSettings().FourthValue);
            SetChecked(optionCheck, new bool?(AppHost.GetUserSettings().GetPageSettings().OptionEnabled));
            if (projectManager != null)
            {
                foreach (ProjectReference project in projectManager.GetProjects())
                {
                    if (project.IsEnabled())
                    {
                        AddItem(projectField, project.GetName());
                    }
                }
                SelectItem(projectField, AppHost.GetUserSettings().GetPageSettings().ProjectName);
            }
        }

        internal override void UpdateLookupField(CommandArgs args)
        {
            if (args.GetKey() == CommandId.SelectionChanged && args.GetSource() == projectField)
            {
                string name = GetText(projectField, ValueFormatter.ParseOptions.Default, null);
                ProjectReference project = projectManager.FindProjectByName(name);
                if (project != null)
                {
                    SetText(projectPathField, project.GetPath());
                    return;
                }
                SetText(projectPathField, string.Empty);
            }
        }

        public override void ResetState()
        {
        }

        internal override bool SaveSettings(CommandArgs args)
        {
            AppHost.GetUserSettings().GetPageSettings().FirstValue = GetText(firstField, ValueFormatter.ParseOptions.Default, null);
            AppHost.GetUserSettings().GetPageSettings().SecondValue = GetText(secondField, ValueFormatter.ParseOptions.Default, null);
            AppHost.GetUserSettings().GetPageSettings().ThirdValue = GetText(thirdField, ValueFormatter.ParseOptions.Default, null);
            AppHost.GetUserSettings().GetPageSettings().FourthValue = GetText(fourthField, ValueFormatter.ParseOptions.Default, null);
            AppHost.GetUserSettings().GetPageSettings().OptionEnabled = IsChecked(optionCheck);
            AppHost.GetUserSettings().GetPageSettings().ProjectName = GetText(projectField, ValueFormatter.ParseOptions.Default, null);
            return true;
        }

        internal override ResultCode PersistSettings(CommandArgs args)
        {
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPageSettings(), null);
            return ResultCode.Success;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal Delegate BindHandler(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
    }

    public sealed class NoteView : DefaultPlaceholder, IComponentConnector
    {
        internal TextBox textBox;
        private bool contentLoaded;

        public NoteView()
        {
            InitializeComponent();
            Caption = ResourceLookup.LookupString(1405758550);
            textBox.Style = StyleResolver.TryFindStyle(this, ResourceLookup.LookupString(1405756503));
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            Uri resourceLocater = new Uri(ResourceLookup.LookupString(1405762038), UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal Delegate BindDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                textBox = (TextBox)target;
                return;
            }
            contentLoaded = true;
        }
    }

    public sealed class InputPage : ViewBase, IComponentConnector
    {
        internal TextBox InputBox;
        internal Button BrowseButton;
        private bool contentLoaded;

        public InputPage()
        {
            InitializeComponent();
            InputBox.Style = StyleResolver.TryFindStyle(this, ResourceLookup.LookupString(1405763493));
            BrowseButton.Style = StyleResolver.TryFindStyle(this, ResourceLookup.LookupString(1405757499));
            ToolTipHelper.SetToolTip(this, Catalog.InputPageHint(), ToolTipHelper.BindingMode.Children);
        }

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            bool accepted = true;
            SelectionDialog dialog = new SelectionDialog();
            dialog.SetSelectedKey(InputBox.Text);
            dialog.SetCatalog(CodeTableRegistry.GetCodeTable());
            SelectionDialog shown = dialog;
            bool? result = shown.ShowDialog();
            if (result.GetValueOrDefault() == accepted & result.HasValue)
            {
                if (shown.GetSelectedKey() != null)
                {
                    InputBox.Text = shown.GetSelectedKey().ToString();
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            Uri resourceLocater = new Uri(ResourceLookup.LookupString(1405763464), UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        internal Delegate BindClickDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
            case 1:
            InputBox = (TextBox)target;
            return;
            case 2:
            BrowseButton = (Button)target;
            BrowseButton.Click += new RoutedEventHandler(OnBrowseClick);
            return;
            default:
            contentLoaded = true;
            return;
            }
        }
    }
}
