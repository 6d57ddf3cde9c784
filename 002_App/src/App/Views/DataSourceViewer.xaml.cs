using Zalsatra.Core.Data.DataSource;
using System;

namespace App.Views
{
    public sealed partial class DataSourceViewer : DialogBase
    {
        #region XTOR

        public DataSourceViewer()
        {
            InitializeComponent();

            // Определение формы диалога
            BindSource(FieldBindings.MeasClassKey, GDataSource.DataContentsTypes.MeasClass, ExportSourceInfo.BindingMode.Default);
        }

        #endregion XTOR

        #region Properties

        [System.Runtime.CompilerServices.SpecialName]
        public override String GetPageKey()
        {
            return pageKey;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override String GetCaptionKey()
        {
            return captionKey;
        }

        private readonly String pageKey = ResourceLookup.Lookup(1405722897);

        private readonly String captionKey = ResourceLookup.Lookup(1405723006);

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetDataBindings()
        {
            return bindings;
        }

        private static readonly BindingSet bindings = new BindingSet(
            new CommandDescriptor(FieldBindings.Control1Binding, Catalog.vgk(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control2Binding, Catalog.vfz(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control3Binding, Catalog.vge(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control4Binding, Catalog.vgd(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control5Binding, Catalog.vgf(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control6Binding, Catalog.vgg(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Button1Binding, Catalog.vga(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control1FlagBinding, Catalog.vfx(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.Control2FlagBinding, Catalog.vgc(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(FieldBindings.OkButtonBinding, Catalog.vfy(), ToolTipHelper.BindingMode.ekr))
            .AddGroup(FieldBindings.MeasClassKey, Catalog.vgb());

        #endregion Properties

        #region Methods

        public override Boolean SetupDefaults(Int32 l)
        {
            GetSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));

            SetChecked(FieldBindings.Control1Binding, true);
            SetChecked(FieldBindings.Control4Binding, true);
            SetNumField(FieldBindings.NumericValueKey, new Zalsatra.Core.BaseTypes.GNum(2000));

            return true;
        }

        internal override void PopulateControls(CommandArgs l)
        {
            SetDataSource(GetSources()[0]);

            // ЗАПОЛНЕНИЕ СВОЙСТВ ДИАЛОГА
            SetChecked(FieldBindings.Control1FlagBinding, !AppHost.GetUserSettings().GetMeasDataSettings().MarkUpdateAll);
            SetChecked(FieldBindings.Control2FlagBinding, AppHost.GetUserSettings().GetMeasDataSettings().MarkUpdateAll);
            
            SetChecked(FieldBindings.Control1Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByStations);
            SetChecked(FieldBindings.Control2Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByCoords);
            SetChecked(FieldBindings.Control3Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByCode);
            if (AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNum.HasValue()) {
                SetChecked(FieldBindings.Control4Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNum);
                SetNumField(FieldBindings.NumericValueKey, AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNum);
            }
            if (AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNumPrefix.HasValue()) {
                SetChecked(FieldBindings.Control6Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNumPrefix);
                SetPrefixField(FieldBindings.NumericValueKey, AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNumPrefix);
            }
            if (AppHost.GetUserSettings().GetMeasDataSettings().MarkNumPrefix.HasValue()) {
                SetChecked(FieldBindings.Control5Binding, AppHost.GetUserSettings().GetMeasDataSettings().MarkByNumPrefix);
                SetPrefixField(FieldBindings.DistanceKey, AppHost.GetUserSettings().GetMeasDataSettings().MarkNumPrefix);
            }

            RaiseEvent(EventKind.uiRefresh);
        }

        internal override void HandleAction(CommandArgs l)
        {
            if (l.GetKey() == EventKind.uiElementPropChanged)
            {
                RaiseEvent(EventKind.uiRefresh);

                if (l.GetSource() == FieldBindings.Button1Binding) {
                    ConnectedView view = new ConnectedView();
                    view.SelectPage(ConnectedView.ControlIds.PageGroup300Tab3);
                    view.ShowDialog();
                }
            }
            else if (l.GetKey() == EventKind.SourceChanged)
            {
                Boolean b1 = (GetBoundSource(FieldBindings.MeasClassKey) != null);
                SetEnabled(FieldBindings.OkButtonBinding, b1, Strings.MissingSourceHint());
            }
        }

        internal override Boolean CollectControls(CommandArgs ofd)
        {
            // Сбор параметров из элементов диалога
            calculator = new StationCalculator();
            calculator.SetPrimarySource(GetSources()[0]);
            
            numbering = new NumberingContext();
            calculator.SetSearchFlags(GDataSourceCursor.SearchFlags.None);
            if (HasSelection()) calculator.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);

            if (IsChecked(FieldBindings.Control1Binding))
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByStations = true;
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByStations = false;
            }

            if (IsChecked(FieldBindings.Control2Binding))
            {
                numbering.SetSource(numbering.GetSource() | StationCalculator.ObjectHandle.Drawing);
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByCoords = true;
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByCoords = false;
            }

            if (IsChecked(FieldBindings.Control3Binding))
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByCode = true;
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByCode = false;
            }

            if (IsChecked(FieldBindings.Control4Binding))
            {
                Zalsatra.Core.BaseTypes.GPntId dxdydz1;
                if (!TryGetPointId(FieldBindings.NumericValueKey, out dxdydz1, ofd, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNum = true;
                AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNum = dxdydz1.GetNum();
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNum = false;
            }

            if (IsChecked(FieldBindings.Control6Binding))
            {
                Zalsatra.Core.BaseTypes.GNumPrefix num;
                if (!TryGetNumPrefix(FieldBindings.NumericValueKey, out num, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNumPrefix = true;
                AppHost.GetUserSettings().GetMeasDataSettings().MarkMinNumPrefix = num;
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByMinNumPrefix = false;
            }

            if (IsChecked(FieldBindings.Control5Binding))
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByNumPrefix = true;
                Zalsatra.Core.BaseTypes.GNumPrefix code;
                if (!TryGetNumPrefix(FieldBindings.DistanceKey, out code, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetUserSettings().GetMeasDataSettings().MarkNumPrefix = code;
            }
            else
            {
                AppHost.GetUserSettings().GetMeasDataSettings().MarkByNumPrefix = false;
            }

            AppHost.GetUserSettings().GetMeasDataSettings().MarkUpdateAll = IsChecked(FieldBindings.Control2FlagBinding);

            numbering = AppHost.GetUserSettings().GetMeasDataSettings().BuildMarkingFilter();

            return true;
        }

        internal override ResultCode ValidateState(CommandArgs ofd)
        {
            calculator.MarkOrientationPoints(numbering);

            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetMeasDataSettings(), null);

            return ResultCode.Normal;
        }

        private NumberingContext numbering = new NumberingContext();

        private StationCalculator calculator = new StationCalculator();

        #endregion Methods

        internal sealed class FieldBindings : ControlBindingBase
        {
            public FieldBindings() { }

            internal static readonly ColumnSlot MeasClassKey = new ColumnSlot(0), OptionsGroup = new ColumnSlot(1), SourceGroup = new ColumnSlot(4), DistanceKey = new ColumnSlot(2), NumericValueKey = new ColumnSlot(3);

            internal static readonly ControlBinding Button1Binding = new ControlBinding(OptionsGroup, BindingScope.Button1), Control1Binding = new ControlBinding(OptionsGroup, BindingScope.Control1), Control2Binding = new ControlBinding(OptionsGroup, BindingScope.Control2), Control3Binding = new ControlBinding(OptionsGroup, BindingScope.Control3), Control4Binding = new ControlBinding(OptionsGroup, BindingScope.Control4), Control5Binding = new ControlBinding(OptionsGroup, BindingScope.Control5), Control6Binding = new ControlBinding(OptionsGroup, BindingScope.Control6), Control1FlagBinding = new ControlBinding(SourceGroup, BindingScope.Control1), Control2FlagBinding = new ControlBinding(SourceGroup, BindingScope.Control2), OkButtonBinding = new ControlBinding(ColumnSlot.GetNone(), BindingScope.BtnOk);
        }

        #region IComponentConnector

        /// <summary>
        /// XamlLoadHelper Helper
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, System.String handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        #endregion IComponentConnector
    }
}
