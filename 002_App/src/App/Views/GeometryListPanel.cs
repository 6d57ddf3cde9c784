using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed class GeometryListPanel : ViewBase, IDataViewHost, System.Windows.Markup.IComponentConnector
    {
        private readonly Selector definitionSelector;
        private readonly Selector selectionSelector;
        private readonly global::DataSourceView dataView;
        private bool contentLoaded = false;

        public GeometryListPanel(global::DataSourceView view)
        {
            this.dataView = view;
            this.InitializeComponent();
            BindingSet bindings = this.GetCommandBindings();
            if (bindings != null)
            {
                bindings.Apply(this);
            }
            this.definitionSelector = (DialogHelper.FindElementByGroup(this, GeometryListPanel.SelectorKeys.DefinitionGroup, ControlKind.Control1) as Selector);
            this.selectionSelector = (DialogHelper.FindElementByGroup(this, GeometryListPanel.SelectorKeys.SelectionGroup, ControlKind.Control2) as Selector);
            EventBus.Subscribe(NotificationKind.GeometryDefinitionChanged, this, this.dataView.GetDataSource(), new EventHandler<ChangeArgs>(this.OnGeometryDefinitionChanged), 0);
            EventBus.Subscribe(NotificationKind.GeometrySelectionChanged, this, this.dataView.GetDataSource(), new EventHandler<ChangeArgs>(this.OnGeometrySelectionChanged), 0);
        }

        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(GeometryListPanel.SelectorKeys.DefinitionCombo, ResourceStrings6.GeometryDefinition(), ToolTipHelper.BindingMode.Default),
            new CommandDescriptor(GeometryListPanel.SelectorKeys.SelectionCombo, ResourceStrings6.GeometrySelection(), ToolTipHelper.BindingMode.Default)
        });

        public BindingSet GetCommandBindings()
        {
            return GeometryListPanel.commandBindings;
        }

        public void UnsubscribeEvents()
        {
            EventBus.Unsubscribe(this);
        }

        public void OnGeometryDefinitionChanged(object sender, ChangeArgs e)
        {
            this.RefreshItems(this.dataView);
        }

        public void OnGeometrySelectionChanged(object sender, ChangeArgs e)
        {
            this.RemoveStaleItems();
        }

        public void RemoveStaleItems()
        {
            if (this.dataView != null)
            {
                GDataSource source = this.dataView.GetDataSource();
                for (int i = 0; i < ServiceHolder2.GetDefaultService().GetLength(this.definitionSelector); i++)
                {
                    object obj = ServiceHolder2.GetDefaultService().GetAt(this.definitionSelector, i);
                    if (obj is ComboItem && (obj as ComboItem).GetValue() == source.GetActiveSourceIndex())
                    {
                        ServiceHolder2.GetDefaultService().Assign(this.definitionSelector, i);
                        break;
                    }
                }
                for (int j = 0; j < ServiceHolder2.GetDefaultService().GetLength(this.selectionSelector); j++)
                {
                    object obj2 = ServiceHolder2.GetDefaultService().GetAt(this.selectionSelector, j);
                    if (obj2 is ComboItem && (obj2 as ComboItem).GetValue() == source.GetActiveDestinationIndex())
                    {
                        ServiceHolder2.GetDefaultService().Assign(this.selectionSelector, j);
                        return;
                    }
                }
            }
        }

        public void RefreshItems(global::DataSourceView view)
        {
            if (this.definitionSelector == null || this.selectionSelector == null)
            {
                return;
            }
            ServiceHolder2.GetDefaultService().Clear(this.definitionSelector);
            ServiceHolder2.GetDefaultService().Clear(this.selectionSelector);
            ComboItem firstItem = new ComboItem();
            firstItem.SetText(CacheDecoder.LookupString(1405708524) + ResourceStrings9.ResourceText01() + CacheDecoder.LookupString(1405708516));
            firstItem.SetValue(-1);
            ServiceHolder2.GetDefaultService().Compare(this.definitionSelector, firstItem);
            ComboItem secondItem = new ComboItem();
            secondItem.SetText(CacheDecoder.LookupString(1405708524) + ResourceStrings9.ResourceText02() + CacheDecoder.LookupString(1405708516));
            secondItem.SetValue(-2);
            ServiceHolder2.GetDefaultService().Compare(this.definitionSelector, secondItem);
            ComboItem thirdItem = new ComboItem();
            thirdItem.SetText(CacheDecoder.LookupString(1405708524) + ResourceStrings9.ResourceText03() + CacheDecoder.LookupString(1405708516));
            thirdItem.SetValue(-3);
            ServiceHolder2.GetDefaultService().Compare(this.definitionSelector, thirdItem);
            if (view != null)
            {
                GDataSource source = view.GetDataSource();
                for (int i = 0; i < source.GetGeometries().GetCount(); i++)
                {
                    ComboItem item = new ComboItem();
                    item.SetText(source.GetGeometries()[i].GetName());
                    if (string.IsNullOrEmpty(item.GetText()))
                    {
                        item.SetText(CacheDecoder.LookupString(1405709862));
                    }
                    item.SetValue(i);
                    ServiceHolder2.GetDefaultService().Compare(this.definitionSelector, item);
                    ServiceHolder2.GetDefaultService().Compare(this.selectionSelector, item);
                }
                this.RemoveStaleItems();
            }
        }

        private void OnDefinitionSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dataView != null && this.dataView.GetDataSource() != null)
            {
                ComboItem comboItem = this.definitionSelector.SelectedItem as ComboItem;
                if (comboItem != null)
                {
                    this.dataView.GetDataSource().SetActiveSourceIndex(comboItem.GetValue());
                    EventBus.Raise(NotificationKind.GeometrySelectionChanged, this.dataView.GetDataSource());
                }
            }
        }

        private void OnTargetSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.dataView != null && this.dataView.GetDataSource() != null)
            {
                ComboItem comboItem = this.selectionSelector.SelectedItem as ComboItem;
                if (comboItem != null)
                {
                    this.dataView.GetDataSource().SetActiveDestinationIndex(comboItem.GetValue());
                    EventBus.Raise(NotificationKind.GeometrySelectionChanged, this.dataView.GetDataSource());
                }
            }
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405960502), System.UriKind.Relative);
#pragma warning disable 1591

            System.Windows.Application.LoadComponent(this, resourceLocater);

#pragma warning restore 1591
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                ((ComboBox)target).SelectionChanged += new SelectionChangedEventHandler(this.OnDefinitionSelectionChanged);
                return;
            }
            if (connectionId == 2)
            {
                ((ComboBox)target).SelectionChanged += new SelectionChangedEventHandler(this.OnTargetSelectionChanged);
                return;
            }
            this.contentLoaded = true;
        }

        internal sealed class SelectorKeys : KeyHolderBase
        {
            internal static readonly ControlGroup DefinitionGroup = new ControlGroup(0);
            internal static readonly ControlGroup SelectionGroup = new ControlGroup(1);
            internal static readonly ControlBinding DefinitionCombo = new ControlBinding(DefinitionGroup, ControlKind.Block1);
            internal static readonly ControlBinding SelectionCombo = new ControlBinding(SelectionGroup, ControlKind.Block1);
        }
    }
}
