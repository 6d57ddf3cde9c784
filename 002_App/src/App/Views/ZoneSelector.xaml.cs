using System;
using System.Windows;
using System.Windows.Markup;

namespace App.Views
{
    public sealed class DetailsPage : PageBase, IComponentConnector
    {
        private readonly string helpTopic;
        private CalibrationTransform details;
        private bool contentLoaded;
        private readonly string pageSource = ResourceLookup.LookupString(1405725319);

        public DetailsPage()
        {
            InitializeComponent();
        }

        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[] { new CommandDescriptor(DetailFieldKeys.OperatorName, Catalog.OperatorNameHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(DetailFieldKeys.OperatorCode, Catalog.OperatorCodeHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(DetailFieldKeys.OperatorNote, Catalog.OperatorNoteHint(), ToolTipHelper.BindingMode.Self), new CommandDescriptor(DetailFieldKeys.OkButton, Catalog.OkHint(), ToolTipHelper.BindingMode.Self) });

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

        public override bool ResetSelection(int index)
        {
            CalibrationTransform transform = new CalibrationTransform();
            transform.LoadFile(AppHelpers.GetSecondaryKey().Combine(new PathSegment(ResourceLookup.LookupString(1405725417))));
            SetDetails(transform);
            return true;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetCommandBindings()
        {
            return commandBindings;
        }

        internal CalibrationTransform GetDetails()
        {
            return details;
        }

        internal void SetDetails(CalibrationTransform value)
        {
            details = value;
            ShowDetails();
        }

        private void ShowDetails()
        {
            if (GetDetails() != null)
            {
                SetVisibility(new ControlBinding(DetailFieldKeys.Group, ControlNames.Control1), Visibility.Visible);
                SetText(DetailFieldKeys.OperatorName, GetDetails().operatorName);
                SetText(DetailFieldKeys.OperatorCode, GetDetails().operatorCode);
                SetText(DetailFieldKeys.OperatorNote, GetDetails().operatorNote);
            }
        }

        internal override bool SaveSettings(CommandArgs args)
        {
            GetDetails().operatorName = GetText(DetailFieldKeys.OperatorName, ValueFormatter.ParseOptions.Default, null);
            GetDetails().operatorCode = GetText(DetailFieldKeys.OperatorCode, ValueFormatter.ParseOptions.Default, null);
            GetDetails().operatorNote = GetText(DetailFieldKeys.OperatorNote, ValueFormatter.ParseOptions.Default, null);
            return true;
        }

        internal override ResultCode PersistSettings(CommandArgs args)
        {
            return ResultCode.Success;
        }

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            Uri resourceLocater = new Uri(ResourceLookup.LookupString(1405725388), UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        internal Delegate BindDetailsDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            contentLoaded = true;
        }

        internal sealed class DetailFieldKeys : ControlBindingBase
        {
            public DetailFieldKeys()
            {
            }

            internal static readonly ColumnSlot Group = new ColumnSlot(4);
            internal static readonly ControlBinding OperatorName = new ControlBinding(Group, ControlNames.X);
            internal static readonly ControlBinding OperatorCode = new ControlBinding(Group, ControlNames.Y);
            internal static readonly ControlBinding OperatorNote = new ControlBinding(Group, ControlNames.Z);
            internal static readonly ControlBinding OkButton = new ControlBinding((ColumnSlot)(-1), ControlNames.BtnOk);
        }
    }
}
