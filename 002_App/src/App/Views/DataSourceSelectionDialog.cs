/*
 * Dialog that lists the coordinate data sources known to the message hub and preselects the hub's
 * current source. It stores the chosen source for the caller to read back through
 * GetSelectedSource. LoadItems fills SourceList first, and CommitSelection later reads its
 * selection. The dialog result is Ok whatever was chosen, and a double click confirms the same way
 * the OK button does.
 */
#pragma warning disable 1591

namespace App.Views {
    public sealed partial class DataSourceSelectionDialog : AnyControlDialog {
        /// <summary>
        /// Set by the caller through SetSourceContext and returned unchanged by GetSourceContext.
        /// </summary>
        private ExportSourceInfo sourceContext;
        
        /// <summary>
        /// Null until CommitSelection finds a selected item, and it keeps its earlier value when
        /// nothing is selected.
        /// </summary>
        private Zalsatra.Core.Data.DataSource.GDataSource selectedSource;
        
        /// <summary>
        /// Resolved once per instance through CacheDecoder.LookupString and returned as is by
        /// PageName.
        /// </summary>
        private readonly string pageName = CacheDecoder.LookupString(1405723850);
        
        /// <summary>
        /// Static, so every dialog instance shares one set: ControlOne gets the source label and
        /// OkButton the OK label, and neither has a tooltip binding.
        /// </summary>
        private static readonly BindingSet commandBindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(ControlIds.ControlOne, ResourceStrings6.GetSourceLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(ControlIds.OkButton, ResourceStrings6.GetOkLabel(), ToolTipHelper.BindingMode.None)
        });
        
        /// <summary>
        /// DataSourceSelectionDialog
        /// </summary>
        public DataSourceSelectionDialog() {
            this.InitializeComponent();
        }
        
        public override string PageName() {
            return this.pageName;
        }
        
        public override BindingSet CommandBindings() {
            return commandBindings;
        }
        
        public ExportSourceInfo GetSourceContext() {
            return this.sourceContext;
        }
        
        public void SetSourceContext(ExportSourceInfo value) {
            this.sourceContext = value;
        }
        
        public Zalsatra.Core.Data.DataSource.GDataSource GetSelectedSource() {
            return this.selectedSource;
        }
        
        public void SetSelectedSource(Zalsatra.Core.Data.DataSource.GDataSource value) {
            this.selectedSource = value;
        }
        
        internal override void LoadItems(BuildNode node) {
            // A holder with no data source goes in first, so the list has at least one entry even
            // when no coordinate source exists.
            this.SourceList.Items.Add(new DataSourceHolder());
            // Only sources whose contents type is Coords are listed, in the order GetDataSources
            // returns them.
            foreach (Zalsatra.Core.Data.DataSource.GDataSource source in System.Linq.Enumerable.Where(AppHost.GetMessageHub().GetDataSources(), s => s.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords)) {
                DataSourceHolder holder = new DataSourceHolder();
                holder.SetDataSource(source);
                this.SourceList.Items.Add(holder);
                // If the current source is not a Coords source, no holder matches and
                // SourceList.SelectedItem is left as it was.
                if ((source == AppHost.GetMessageHub().GetCurrentDataSource())) {
                    this.SourceList.SelectedItem = holder;
                }
            }
        }
        
        internal override bool CommitSelection(BuildNode node) {
            // With no selection, selectedSource is not touched and the commit still succeeds.
            if ((this.SourceList.SelectedItem != null)) {
                // LoadItems adds only DataSourceHolder items, so for those the cast succeeds.
                // Picking the leading empty holder passes its GetDataSource result on as the
                // selection.
                DataSourceHolder holder = this.SourceList.SelectedItem as DataSourceHolder;
                this.SetSelectedSource(holder.GetDataSource());
            }
            // Always true, so a commit is never refused here.
            return true;
        }
        
        internal override ResultCode GetDialogResult(BuildNode node) {
            // Ok even when nothing was selected; callers should check GetSelectedSource for null.
            return ResultCode.Ok;
        }
        
        /// <summary>
        /// A double click on a source confirms the choice, as the OK button does.
        /// </summary>
        private void OnSourceListDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.Dispatch(new BuildNode(EventKind.Confirm, sender));
        }
        
        internal sealed class ControlIds : KeyHolderBase
        {
            
            public ControlIds() {
            }
            
            /// <summary>
            /// Group 1 holds the dialog's own controls.
            /// </summary>
            internal static readonly ControlGroup DefaultKind = new ControlGroup(1);
            
            internal static readonly ControlBinding ControlOne = new ControlBinding(DefaultKind, DialogControlNames.Control1);
            
            /// <summary>
            /// The OK button uses group -1 rather than DefaultKind.
            /// </summary>
            internal static readonly ControlBinding OkButton = new ControlBinding((ControlGroup)(-1), DialogControlNames.BtnOk);
        }
    }
}

#pragma warning restore 1591
