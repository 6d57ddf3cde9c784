using Zalsatra.Core.Data.DataSource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace App.Views
{
    public sealed partial class DataSourceListPage : DialogPageBase
    {
        #region XTOR

        public DataSourceListPage()
        {
            // Определение формы диалога
            InitializeComponent();
        }

        #endregion XTOR

        #region Properties

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetPageKey()
        {
            return pageKey;
        }
        private readonly String pageKey = ResourceLookup.Lookup(1405724392);

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetDataBindings()
        {
            return bindings;
        }
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor(ListBindings.GetListBoxBinding(), Catalog.vvs(), ToolTipHelper.BindingMode.ekr), new CommandDescriptor(ListBindings.OkButtonBinding, Catalog.vvt(), ToolTipHelper.BindingMode.ekr));

        public ContentMode GetContext()
        {
            return context;
        }
        public void SetContext(ContentMode l)
        {
            context = l;
        }
        private ContentMode context;

        // Список выбранных файлов
        public List<GDataSource> GetDataSources()
        {
            return dataSources;
        }

        public void SetDataSources(List<GDataSource> l)
        {
            dataSources = l;
        }
        private List<GDataSource> dataSources = new List<GDataSource>();

        #endregion Properties

        #region Methods

        internal override void LoadDataSources(CommandArgs l)
        {
            DataSourceAdapter s = AppHost.GetMessageHub().GetProjectDataSource();
            if (s != null)
            {
                foreach (GDataSource ds in AppHost.GetMessageHub().GetDataSources().Where(source => source.GetContentsType() != GDataSource.DataContentsTypes.Project && !source.IsUnnamed()))
                {
                    if (s.FindEntry(ds.GetPath()) == null)
                    {
                        DataSourceHolder holder = new DataSourceHolder();
                        holder.SetDataSource(ds);
                        AddItem(ListBindings.GetListBoxBinding(), holder);
                    }
                }
            }
        }

        internal override Boolean CanProceed(CommandArgs l)
        {
            return true;
        }

        internal override void OnStepChanged(CommandArgs l)
        {
        }

        internal override ResultCode CollectSelected(CommandArgs l)
        {
            foreach (DataSourceHolder ls in GetSelectedItems(ListBindings.GetListBoxBinding()))
            {
                if (ls == null) continue;
                if (ls.GetDataSource() != null) GetDataSources().Add(ls.GetDataSource());
            }
            return ResultCode.SaveAndClose;
        }

        /// <summary>
        /// A double click on the list confirms the choice, as the OK button does.
        /// </summary>
        private void OnListDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Dispatch(new BuildNode(EventKind.Confirm, sender));
        }

        #endregion Methods

        /// <summary>
        /// Локальные константы имён идентификаторов элементов диалога
        /// </summary>
        internal sealed class ListBindings : ControlBindingBase
        {
            public ListBindings() { }

            internal static readonly ColumnSlot ListKey = new ColumnSlot(0);

            private static readonly ControlBinding listBoxBinding = new ControlBinding(ListKey, BindingScope.Control1);

            internal static readonly ControlBinding OkButtonBinding = new ControlBinding(ColumnSlot.GetNone(), BindingScope.BtnOk);

            internal static ControlBinding GetListBoxBinding() => listBoxBinding;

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
