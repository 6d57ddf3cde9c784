using Zalsatra.Core.Data.DataSource;
using System;

namespace App.Views
{
    public sealed class DataSourceViewer : DialogBase, System.Windows.Markup.IComponentConnector
    {
        #region XTOR

        public DataSourceViewer()
        {
            InitializeComponent();

            // Определение формы диалога
            iml(FieldBindings.MeasClassKey, GDataSource.DataContentsTypes.MeasClass, ExportSourceInfo.BindingMode.Default);
        }

        #endregion XTOR

        #region Properties

        [System.Runtime.CompilerServices.SpecialName]
        public override String GetPageKey()
        {
            return pageKey;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override String __nc459aa0903cb1a7dedaddd76()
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
            .jvj(FieldBindings.MeasClassKey, Catalog.vgb());

        #endregion Properties

        #region Methods

        public override Boolean SetupDefaults(Int32 l)
        {
            igp().dlu(0, ComponentHost.FindDefaultSource(GDataSource.DataContentsTypes.Polar));

            iis(FieldBindings.Control1Binding, true);
            iis(FieldBindings.Control4Binding, true);
            cvg(FieldBindings.NumericValueKey, new Zalsatra.Core.BaseTypes.GNum(2000));

            return true;
        }

        internal override void PopulateControls(CommandArgs l)
        {
            iit(igp()[0]);

            // ЗАПОЛНЕНИЕ СВОЙСТВ ДИАЛОГА
            iis(FieldBindings.Control1FlagBinding, !AppHost.GetSession().soe().aovs);
            iis(FieldBindings.Control2FlagBinding, AppHost.GetSession().soe().aovs);
            
            iis(FieldBindings.Control1Binding, AppHost.GetSession().soe().aovm);
            iis(FieldBindings.Control2Binding, AppHost.GetSession().soe().aovn);
            iis(FieldBindings.Control3Binding, AppHost.GetSession().soe().aovo);
            if (AppHost.GetSession().soe().aovt.anid()) {
                iis(FieldBindings.Control4Binding, AppHost.GetSession().soe().aovp);
                cvg(FieldBindings.NumericValueKey, AppHost.GetSession().soe().aovt);
            }
            if (AppHost.GetSession().soe().aovu.anjh()) {
                iis(FieldBindings.Control6Binding, AppHost.GetSession().soe().aovr);
                cvf(FieldBindings.NumericValueKey, AppHost.GetSession().soe().aovu);
            }
            if (AppHost.GetSession().soe().aovv.anjh()) {
                iis(FieldBindings.Control5Binding, AppHost.GetSession().soe().aovq);
                cvf(FieldBindings.DistanceKey, AppHost.GetSession().soe().aovv);
            }

            ikh(CommandId.uiRefresh);
        }

        internal override void HandleAction(CommandArgs l)
        {
            if (l.xsf() == CommandId.uiElementPropChanged)
            {
                ikh(CommandId.uiRefresh);

                if (l.GetSource() == FieldBindings.Button1Binding) {
                    ConnectedView view = new ConnectedView();
                    view.SelectPage(ConnectedView.ControlIds.akee);
                    view.ShowDialog();
                }
            }
            else if (l.xsf() == CommandId.uiButtonClicked)
            {
                Boolean b1 = (imk(FieldBindings.MeasClassKey) != null);
                iid(FieldBindings.OkButtonBinding, b1, Strings.ahhj());
            }
        }

        internal override Boolean CollectControls(CommandArgs ofd)
        {
            // Сбор параметров из элементов диалога
            calculator = new StationCalculator();
            calculator.dbt(igp()[0]);
            
            numbering = new NumberingContext();
            calculator.dbx(GDataSourceCursor.SearchFlags.None);
            if (ijq()) calculator.dbx(GDataSourceCursor.SearchFlags.SkipUnselected);

            if (iiq(FieldBindings.Control1Binding))
            {
                AppHost.GetSession().soe().aovm = true;
            }
            else
            {
                AppHost.GetSession().soe().aovm = false;
            }

            if (iiq(FieldBindings.Control2Binding))
            {
                numbering.SetSource(numbering.GetSource() | StationCalculator.ObjectHandle.LabelNew);
                AppHost.GetSession().soe().aovn = true;
            }
            else
            {
                AppHost.GetSession().soe().aovn = false;
            }

            if (iiq(FieldBindings.Control3Binding))
            {
                AppHost.GetSession().soe().aovo = true;
            }
            else
            {
                AppHost.GetSession().soe().aovo = false;
            }

            if (iiq(FieldBindings.Control4Binding))
            {
                Zalsatra.Core.BaseTypes.PointId dxdydz1;
                if (!cux(FieldBindings.NumericValueKey, out dxdydz1, ofd, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetSession().soe().aovp = true;
                AppHost.GetSession().soe().aovt = dxdydz1.GetNumber2();
            }
            else
            {
                AppHost.GetSession().soe().aovp = false;
            }

            if (iiq(FieldBindings.Control6Binding))
            {
                Zalsatra.Core.BaseTypes.GNumPrefix num;
                if (!cuw(FieldBindings.NumericValueKey, out num, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetSession().soe().aovr = true;
                AppHost.GetSession().soe().aovu = num;
            }
            else
            {
                AppHost.GetSession().soe().aovr = false;
            }

            if (iiq(FieldBindings.Control5Binding))
            {
                AppHost.GetSession().soe().aovq = true;
                Zalsatra.Core.BaseTypes.GNumPrefix code;
                if (!cuw(FieldBindings.DistanceKey, out code, ValueFormatter.ParseOptions.NonNegative))
                    return false;

                AppHost.GetSession().soe().aovv = code;
            }
            else
            {
                AppHost.GetSession().soe().aovq = false;
            }

            AppHost.GetSession().soe().aovs = iiq(FieldBindings.Control2FlagBinding);

            numbering = AppHost.GetSession().soe().eev();

            return true;
        }

        internal override ResultCode ValidateState(CommandArgs ofd)
        {
            calculator.gpk(numbering);

            FontRegistry.GetChangeTracker().NotifyChanged(AppHost.GetSession().soe(), null);

            return ResultCode.Normal;
        }

        private NumberingContext numbering = new NumberingContext();

        private StationCalculator calculator = new StationCalculator();

        private bool contentLoaded;

        #endregion Methods

        internal sealed class FieldBindings : ControlBindingBase
        {
            public FieldBindings() { }

            internal static readonly ColumnSlot MeasClassKey = new ColumnSlot(0), OptionsGroup = new ColumnSlot(1), SourceGroup = new ColumnSlot(4), DistanceKey = new ColumnSlot(2), NumericValueKey = new ColumnSlot(3);

            internal static readonly ControlBinding Button1Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Button1), Control1Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control1), Control2Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control2), Control3Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control3), Control4Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control4), Control5Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control5), Control6Binding = new ControlBinding(OptionsGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control6), Control1FlagBinding = new ControlBinding(SourceGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control1), Control2FlagBinding = new ControlBinding(SourceGroup, dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.Control2), OkButtonBinding = new ControlBinding(ColumnSlot.GetNone(), dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd.BtnOk);
        }

        #region IComponentConnector

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceLookup.Lookup(1405722953), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }


        /// <summary>
        /// XamlLoadHelper Helper
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, System.String handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        /// <summary>
        /// IComponentConnector.Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        #endregion IComponentConnector
    }
}
