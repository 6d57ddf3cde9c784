using System;
using System.Windows;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    public sealed class DataEntryPage : PageBase, System.Windows.Markup.IComponentConnector
    {
        private readonly string resourceUri = CacheDecoder.LookupString(1405753210);
        private bool contentLoaded = false;
        private readonly string title;
        private DataSourceCopier copier = new DataSourceCopier();
        public DataEntryPage()
        {
            InitializeComponent();
            this.RegisterSource(DataEntryPage.ControlKeys.PageGroup, GDataSource.DataContentsTypes.ListClass, ExportSourceInfo.BindingMode.Normal);
        }

        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(DataEntryPage.ControlKeys.ProcessButton, ResourceStrings6.DataEntryProcess(), ToolTipHelper.BindingMode.Default),
        }).WithSource(DataEntryPage.ControlKeys.PageGroup, ResourceStrings6.DataEntrySource());

        public override string GetResourceUri()
        {
            return this.resourceUri;
        }

        public override string GetTitle()
        {
            return this.title;
        }

        public override bool AddDefaultItem(int index)
        {
            this.GetDataSources().Set(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731772)));
            return true;
        }

        public override void ResetSelection()
        {
            AppHelpers.RemoveSource(this.GetDataSources()[0]);
        }

        public override BindingSet GetCommandBindings()
        {
            return DataEntryPage.commandBindings;
        }

        internal override void HandleCommand(BuildNode node)
        {
            if (node.GetKey() == EventKind.SourceChanged && this.GetDataSources()[0] != null)
            {
                if (this.GetDataSources()[0].IsCoordinatesOnly())
                {
                    this.SetText(DataEntryPage.ControlKeys.EditField, LocalizedStrings5.CoordinatesOnlyText);
                    return;
                }
                if (this.GetDataSources()[0].IsMeasContents())
                {
                    this.SetText(DataEntryPage.ControlKeys.EditField, LocalizedStrings5.MeasurementsText());
                }
            }
        }

        public override void EnsureDataSource()
        {
            this.EnableControl(DataEntryPage.ControlKeys.ProcessButton);
            if (this.GetGroupSource(DataEntryPage.ControlKeys.PageGroup) == null)
            {
                this.DisableControl(DataEntryPage.ControlKeys.ProcessButton, Strings.NoSourceSelected());
            }
        }

        internal override ResultCode ProcessSelection(BuildNode node)
        {
            this.copier.Copy(this.GetDataSources()[0]);
            return ResultCode.Direct;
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
            System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405753155), System.UriKind.Relative);
            #pragma warning disable 1591

            System.Windows.Application.LoadComponent(this, resourceLocater);

            #pragma warning restore 1591
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        internal sealed class ControlKeys : KeyHolderBase
        {
            internal static readonly ControlGroup PageGroup = new ControlGroup(0);
            internal static readonly ControlBinding EditField = new ControlBinding(PageGroup, ControlKind.Edit);
            internal static ControlBinding ProcessButton = new ControlBinding(ControlGroup.GetNone(), ControlKind.BtnProcess);
        }
    }
}
