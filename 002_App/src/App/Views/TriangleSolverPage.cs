namespace App.Views
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Zalsatra.Core.BaseTypes;

    public sealed partial class TriangleSolverPage : ViewBase2
    {
        private bool isUpdating;
        private readonly string pageKey = CacheDecoder.LookupString(1405727859);
        private readonly string pageTitle = CacheDecoder.LookupString(1405727837);
        private readonly TriangleSolverCommand command = new TriangleSolverCommand();

        public TriangleSolverPage()
        {
            this.InitializeComponent();
            this.SetModel(this.command);
            this.SetPageState(DragDropHelper.PageState.Active);
        }

private static readonly BindingSet fieldBindings = new BindingSet(new CommandDescriptor[] {
                new CommandDescriptor(FieldRegistry.Control1Property, ResourceStrings6.GetLabel06(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Control2Property, ResourceStrings6.GetLabel06(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Control3Property, ResourceStrings6.GetLabel06(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Control4Property, ResourceStrings6.GetLabel05(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Control5Property, ResourceStrings6.GetLabel05(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Control6Property, ResourceStrings6.GetLabel05(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit1Property, ResourceStrings6.GetLabel07(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit2Property, ResourceStrings6.GetLabel08(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit3Property, ResourceStrings6.GetLabel09(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit4Property, ResourceStrings6.GetLabel02(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit5Property, ResourceStrings6.GetLabel03(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Edit6Property, ResourceStrings6.GetLabel04(), ToolTipHelper.BindingMode.Default),
                new CommandDescriptor(FieldRegistry.Button1Property, ResourceStrings6.GetLabel01(), ToolTipHelper.BindingMode.Default)});
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetPageKey()
        {
            return pageKey;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetPageTitle()
        {
            return pageTitle;
        }
        public override bool SetInitialValues(int mode)
        {
            this.SetEnabled(FieldRegistry.Control4Property, true);
            this.SetEnabled(FieldRegistry.Control6Property, true);
            this.SetEnabled(FieldRegistry.Control2Property, true);
            this.UpdateFieldStates();
            this.SetFieldValue(FieldRegistry.Edit4Property, new GAngle((double)GAngle.FromUnit(15.3642, AppHost.GetUserSettings().GetLineOptions().AngleUnit)));
            this.SetFieldValue(FieldRegistry.Edit6Property, new GAngle((double)GAngle.FromUnit(94.2781, AppHost.GetUserSettings().GetLineOptions().AngleUnit)));
            this.SetFieldValue(FieldRegistry.Edit2Property, new GDistance(36.548));
            this.Recalculate();
            return true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetFieldBindings()
        {
            return fieldBindings;
        }

        public override void UpdateFieldStates()
        {
            this.SetVisibility(FieldRegistry.Button1Property, this.command.GetState().GetFlipRequested() ? Visibility.Visible : Visibility.Collapsed);
            this.EnableWhenChecked(FieldRegistry.Control1Property, new ControlBinding[] { FieldRegistry.Edit1Property });
            this.EnableWhenChecked(FieldRegistry.Control2Property, new ControlBinding[] { FieldRegistry.Edit2Property });
            this.EnableWhenChecked(FieldRegistry.Control3Property, new ControlBinding[] { FieldRegistry.Edit3Property });
            this.EnableWhenChecked(FieldRegistry.Control4Property, new ControlBinding[] { FieldRegistry.Edit4Property });
            this.EnableWhenChecked(FieldRegistry.Control5Property, new ControlBinding[] { FieldRegistry.Edit5Property });
            this.EnableWhenChecked(FieldRegistry.Control6Property, new ControlBinding[] { FieldRegistry.Edit6Property });
        }

        private bool HasTooManyKnownValues()
        {
            this.TryApplyValues(new BuildNode(EventKind.ValueChanged, Modifiers2.None));
            int sides = this.command.CountKnownSides();
            int angles = this.command.CountKnownAngles();
            if (sides + angles > 3)
            {
                return true;
            }
            return false;
        }

        public void Recalculate()
        {
            this.RefreshResults(null);
        }

        private void OnValueTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.isUpdating)
            {
                this.Recalculate();
            }
        }

        public override void ResetFields(BuildNode args)
        {

            this.isUpdating = true;
            for (int i = 0; i < 3; i++)
            {

                this.SetChecked(FieldRegistry.Control1Property.Key(), (DataBlockDescription)((int)FieldRegistry.Control1Property.Scope() + i), false);

                this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit1 + i)), string.Empty);

                this.SetChecked(FieldRegistry.Control4Property.Key(), (DataBlockDescription)((int)FieldRegistry.Control4Property.Scope() + i), false);
                this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit4 + i)), string.Empty);
            }

            this.isUpdating = false;
        }

        internal override void HandleCommand(BuildNode args)
        {

            if (args.GetKey() == EventKind.ValueChanged)
            {

                if (this.HasTooManyKnownValues())
                {

                    this.SetChecked(args.GetSource(), false);
                }

                this.UpdateFieldStates();

                if (args.GetSource() == FieldRegistry.Button1Property)
                {

                    this.Recalculate();
                    return;
                }

                if ((args.GetSource().Key() == FieldRegistry.Control1Property.Key()) && ((int)args.GetSource().Scope() >= (int)FieldRegistry.Control1Property.Scope()) && ((int)args.GetSource().Scope() <= (int)FieldRegistry.Control6Property.Scope()) && this.IsChecked(args.GetSource()))
                {

                    this.FocusElement(new ControlBinding(args.GetSource().Key(), (DataBlockDescription)((int)args.GetSource().Scope() - (int)FieldRegistry.Control1Property.Scope() + (int)FieldRegistry.Edit1Property.Scope())), true);
                }
            }
        }
        
        internal override void ClearEmptyFields(BuildNode args)
        {

            this.isUpdating = true;
            for(var i = 0;i < 3;i++)
            {

                if (!this.command.GetState().GetVertices()[i].IsSideKnown())
                {

                    this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit1+i)), string.Empty);
                }
                if (!this.command.GetState().GetVertices()[i].IsAngleKnown())
                {

                    this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit4+i)), string.Empty);
            }
            }

            this.isUpdating = false;
        }
        
        internal override bool TryApplyValues(BuildNode args)
        {
            if (this.command.GetState().GetFlipRequested())
            {
                this.command.GetState().SetIsFlipped(this.IsChecked(FieldRegistry.Button1Property));
            }
            else
            {

                this.command.GetState().SetIsFlipped(false);
            }
            for(var i = 0;i < 3;i++)
            {
                this.command.GetState().GetVertices()[i].SetSideKnown(this.IsChecked(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Control1+i)));
                this.command.GetState().GetVertices()[i].SetAngleKnown(this.IsChecked(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Control4+i)));
            }
            for(var i = 0;i < 3;i++)
            {
                if (this.command.GetState().GetVertices()[i].IsSideKnown())
                {

                    this.command.GetState().GetVertices()[i].SetSide(this.ReadDistance(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit1+i), args, ValueFormatter.ParseOptions.AllReferences));

                    if (!this.command.GetState().GetVertices()[i].GetSide().IsReady())
                    {

                        return false;
            }
                }
                if (this.command.GetState().GetVertices()[i].IsAngleKnown())
                {

                    this.command.GetState().GetVertices()[i].SetAngle(this.ReadAngle(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit4+i), args, ValueFormatter.ParseOptions.AllReferences));

                    if (!this.command.GetState().GetVertices()[i].GetAngle().IsValid())
                    {

                        return false;
            }
                }
            }

            return true;
        }
        
        internal override bool CanHandle(BuildNode args)
        {
            if (!this.command.IsSolvable() && args.GetModifier() == 0)
            {

                return false;
            }

            return this.command.TryProcess(args);
        }
        internal override void UpdateEmptyStates(BuildNode args)
        {

            this.SetVisibility(FieldRegistry.Button1Property, this.command.GetState().GetFlipRequested() ? Visibility.Visible : Visibility.Collapsed);

            this.isUpdating = true;
            for(var i = 0;i < 3;i++)
            {

                if (!this.command.GetState().GetVertices()[i].IsSideKnown())
                {

                    this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit1+i)), string.Empty);

                    if (this.command.GetState().GetVertices()[i].GetSide().IsReady())
                    {

                        this.SetFieldValue(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit1+i)), this.command.GetState().GetVertices()[i].GetSide());
            }
                }
                if (!this.command.GetState().GetVertices()[i].IsAngleKnown())
                {

                    this.SetText(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit4+i)), string.Empty);

                    if (this.command.GetState().GetVertices()[i].GetAngle().IsValid())
                    {

                        this.SetFieldValue(new ControlBinding(FieldRegistry.PrimaryGroup, (DataBlockDescription)((int)DataBlockDescription.Edit4+i)), this.command.GetState().GetVertices()[i].GetAngle());
            }
                }
            }

            this.isUpdating = false;
        }

        internal sealed class FieldRegistry : KeyHolderBase
        {
            public FieldRegistry()
            {
            }

            internal static readonly ControlGroup PrimaryGroup = new ControlGroup(0);
            internal static readonly ControlGroup SecondaryGroup = new ControlGroup(20);
            internal static readonly ControlBinding Control1Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control1);
            internal static readonly ControlBinding Control2Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control2);
            internal static readonly ControlBinding Control3Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control3);
            internal static readonly ControlBinding Control4Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control4);
            internal static readonly ControlBinding Control5Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control5);
            internal static readonly ControlBinding Control6Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Control6);
            internal static readonly ControlBinding Button1Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Button1);
            internal static readonly ControlBinding Edit1Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit1);
            internal static readonly ControlBinding Edit2Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit2);
            internal static readonly ControlBinding Edit3Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit3);
            internal static readonly ControlBinding Edit4Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit4);
            internal static readonly ControlBinding Edit5Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit5);
            internal static readonly ControlBinding Edit6Property = new ControlBinding(PrimaryGroup, DataBlockDescription.Edit6);
        }
    }
}
