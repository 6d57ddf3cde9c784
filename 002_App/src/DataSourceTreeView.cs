using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using App.Views;
using Zalsatra.Core.Data.DataSource;

#nullable enable
/// <summary>
/// Document panel. It contains tree structure of the open documents.
/// </summary>
public sealed partial class DataSourceTreeView : DataSourceView, IDragDropHandler
{
    /// <summary>
    /// The groups of the project tree, in the order the tree lists them and the group captions
    /// stand in the resource text; Other takes every contents type not listed.
    /// </summary>
    private enum GroupKind
    {
        Coords,
        Polar,
        Orthogonal,
        Levelling,
        Report,
        Text,
        Other
    }

    /// <summary>
    /// Stays null until BuildContent runs, so RefreshTree and FocusSet must not be called before
    /// it; both dereference this field with the null-forgiving operator.
    /// </summary>
    private TreeView? DocumentsTreeView;

    #region Constructors

    /// <summary>
    /// Initialization constructor.
    /// </summary>
    /// <param name="theSource">Data source shown in the panel.</param>
    public DataSourceTreeView(GDataSource theSource) : base(theSource)
    {
        // Update this document whenever DataSource changed.
        EventBus.Subscribe(NotificationKind.DataSourceChanged
            , this, GetDataSource(), new EventHandler<ChangeArgs>(OnContentsChanged), 0);

        // Both notifications lead to the same handler, so either kind of change rebuilds the whole
        // tree rather than patching single nodes.
        EventBus.Subscribe(NotificationKind.DataSourceContentsChanged
            , this, GetDataSource(), new EventHandler<ChangeArgs>(OnContentsChanged), 0);
    }

    /// <summary>
    /// Constructor with the accessor options.
    /// </summary>
    public DataSourceTreeView(GDataSource theSource, AccessorOptions? parent = null)
        : this(theSource)
    {
    }

    #endregion

    #region Functions

    /// <summary>
    /// Checks whether the data can be dropped.
    /// </summary>
    /// <param name="context">Drop context.</param>
    /// <param name="obj">Instance object for data.</param>
    /// <param name="mode">Drop mode.</param>
    /// <param name="target">Target element.</param>
    /// <returns>Always true.</returns>
    public bool CanDrop(DropContext context
        , DataObject obj
        , BindingMode mode
        , IInputElement target)
    {
        // The fetched data is discarded and the method returns true whatever the payload holds, so
        // every drop is accepted here and filtering happens only in HandleDrop.
        obj.GetData(CacheDecoder.LookupString(1405726006));
        return true;
    }

    /// <summary>
    /// What happen on drag-and-drop event.
    /// </summary>
    /// <param name="sender">Sending object.</param>
    /// <param name="e">Event arguments.</param>
    public void HandleDrop(object sender, DragEventArgs e)
    {
        IDataObject dataObject = e.Data;
        // Drops that do not carry the expected format are ignored without any message, because
        // CanDrop has already accepted them.
        if (dataObject.GetDataPresent(CacheDecoder.LookupString(1405729484)))
        {
            // The cast throws if the payload under this format is not a GDataSource, and the
            // adapter cast below throws if the panel's own source is not a DataSourceAdapter.
            var ds = (GDataSource)dataObject.GetData(CacheDecoder.LookupString(1405729484));
            (GetDataSource() as DataSourceAdapter)!.AddDataSource(ds);
        }
    }

    /// <summary>
    /// Function is called before data are shown in the document window.
    /// </summary>
    /// <param name="options">Accessor options.</param>
    /// <param name="editingWindow">Docked window reference.</param>
    /// <param name="executor">External data adjusment plug in.</param>
    /// <returns>True on success.</returns>
    public bool BuildContent(AccessorOptions options, DockedWindow editingWindow, ViewContext.Executor executor)
    {
        // Every later method casts the data source to DataSourceAdapter, so refusing any other
        // source here keeps those casts from failing once the panel is built.
        if (GetDataSource() is not DataSourceAdapter)
        {
            Logger.Log(CacheDecoder.LookupString(1405750104), GetDataSource(), null, Logger.LogOptions.None);
            return false; // data source is not valid
        }

        // grid view panel container
        Grid mainPanel = new Grid();

        // enable drag and drop on the container
        DragDropInfo dragDropInfo = new DragDropInfo(ControlGroup.GetDefault(), BindingMode.Move);
        // Registration is done before the tree exists, so drops land on the grid container and
        // work even over the empty area below the tree items.
        DragDropHelper.Attach(this, mainPanel, dragDropInfo);

        // A single star-sized row lets the tree fill the whole panel height.
        RowDefinition row = new RowDefinition();
        row.Height = new GridLength(1.0, GridUnitType.Star);
        mainPanel.RowDefinitions.Add(row);

        // tree view contains:
        DocumentsTreeView = new TreeView();
        // Right-clicking empty tree space offers only the export menu; document nodes show their
        // own fuller menu and mark the event handled.
        DocumentsTreeView.MouseRightButtonUp += new MouseButtonEventHandler(OnItem_RightMouseButtonUp);

        // store reference to this document window
        editingWindow.SetChildReference(DocumentsTreeView);

        // fill in content data into the dialog components
        mainPanel.Children.Add(DocumentsTreeView);

        // set data source into this document window
        editingWindow.GetContentWindow().Content = mainPanel;

        // Publishing comes before the explicit refresh, so OnContentsChanged may already rebuild
        // the tree here; RefreshTree clears first, so the second call only rebuilds the same
        // content.
        ZalsatraPublish();
        RefreshTree();

        return true;
    }

    /// <summary>
    /// Announces the change of the data source contents.
    /// </summary>
    private void ZalsatraPublish()
    {
        EventBus.Raise(NotificationKind.DataSourceContentsChanged, GetDataSource());
    }

    /// <summary>
    /// Returns text representation for the group kind.
    /// </summary>
    /// <param name="contents">Data structure type.</param>
    /// <returns>Text representation.</returns>
    private string GetContentsName(GroupKind contents)
    {
        // The enum value is used as a field index, so the order of GroupKind must match the order
        // of the fields in the resource text.
        int i = (int)contents;

        TextParser texts = new TextParser();
        texts.SplitFields(ResourceStrings9.ResourceText40());
        // An index past the last field falls back to a default caption instead of throwing; for
        // example, 3 fields and index 5 gives the fallback.
        if (i >= texts.FieldCount())
        {
            Logger.Log(CacheDecoder.LookupString(1405749897));
            return CacheDecoder.LookupString(1405709650);
        }

        return texts.GetFields()[i];
    }

    /// <summary>
    /// Avaluate data structure type by his instance.
    /// </summary>
    /// <param name="aDocData">Data item instance.</param>
    /// <returns>Corresponding <see cref="GroupKind"/>.</returns>
    private GroupKind GetDataContentsType(DataSourceAdapter.DataItem aDocData)
    {
        // Any contents type not listed below, including ones added later, ends up in the Other
        // group.
        switch (aDocData.GetLocation().GetContentsType())
        {
            case GDataSource.DataContentsTypes.Coords:
                return GroupKind.Coords;

            case GDataSource.DataContentsTypes.Polar:
                return GroupKind.Polar;

            case GDataSource.DataContentsTypes.Orthogonal:
                return GroupKind.Orthogonal;

            case GDataSource.DataContentsTypes.Levelling:
                return GroupKind.Levelling;

            case GDataSource.DataContentsTypes.Report:
                return GroupKind.Report;

            case GDataSource.DataContentsTypes.Text:
                return GroupKind.Text;

            default:
                return GroupKind.Other;
        }
    }

    public override void RefreshStatus()
    {
    }

    /// <summary>
    /// Function to define the tree structure view starting point
    /// and iterate through all items in the project and fill them in.
    /// </summary>
    public void RefreshTree()
    {
        // The null-forgiving cast relies on BuildContent having rejected any source that is not an
        // adapter.
        DataSourceAdapter dataSource = (GetDataSource() as DataSourceAdapter)!;
        PathName basePath = dataSource.GetPath().GetDirectory();

        // clean all content
        DocumentsTreeView!.Items.Clear();

        // iterate over all contents types
        for (GroupKind contents = GroupKind.Coords; contents <= GroupKind.Other; ++contents)
        {
            // A group header is created lazily when its first matching document is found, so kinds
            // with no documents produce no empty node.
            TreeViewItem? header = null;

            // now check through all documents
            foreach (DataSourceAdapter.DataItem docData in dataSource.GetEntries())
            {
                // Each document is checked once for every kind, so the cost is the number of kinds
                // times the number of documents; in exchange, groups always appear in enum order.
                if (contents != GetDataContentsType(docData))
                    continue;

                // The node keeps the data item, so menu commands and double-click can reach the
                // document behind it.
                DataItemNode doc = new DataItemNode();
                doc.SetDataItem(docData);
                doc.Header = PathUtil.RelativePath(docData.GetLocation().GetFilePath()
                                                   , basePath
                                                   , PathUtil.RelativeMode.Relative);

                doc.MouseDoubleClick += new MouseButtonEventHandler(OnItem_LeftMouseButtonDoubleClicked);
                // ShowItemMenu sets Handled, which stops the header's right-click handler on the
                // parent item from opening a second menu.
                doc.MouseRightButtonUp += new MouseButtonEventHandler(doc.ShowItemMenu);

                if (header == null)
                {
                    header = new TreeViewItem
                    {
                        Header = GetContentsName(contents) // caption
                    };

                    // A header gets the same export-only menu as the empty tree area, with the
                    // header itself as the command parameter.
                    header.MouseRightButtonUp += new MouseButtonEventHandler(OnItem_RightMouseButtonUp);
                    DocumentsTreeView.Items.Add(header);
                }

                header.Items.Add(doc);
            }
        }
    }

    /// <summary>
    /// TreeView focus function. It also displays current
    /// item status.
    /// </summary>
    public void FocusSet()
    {
        DocumentsTreeView!.Focus();

        UpdateStatusCounts();
    }

    /// <summary>
    /// Left mouse click event handler. It just opens current
    /// data source document (a selected tree view item refering
    /// to) in the editor window.
    /// </summary>
    /// <param name="sender">Event receiver object.</param>
    /// <param name="e">Attached mouse event arguments.</param>
    private void OnItem_LeftMouseButtonDoubleClicked(object sender, MouseButtonEventArgs e)
    {
        DataItemNode? data = sender as DataItemNode;
        if (data != null)
            DataItemViewer.Open(data.GetDataItem());

        // Marked handled even when the sender is not a node, so parent items do not react to the
        // same double-click.
        e.Handled = true;
    }

    /// <summary>
    /// Function for right mouse button clicked events. Popup
    /// the contex menu.
    /// </summary>
    /// <param name="sender">Event receiver object.</param>
    /// <param name="e">Event arguments.</param>
    private static void OnItem_RightMouseButtonUp(object sender, MouseButtonEventArgs e)
    {
        // The sender is passed unchanged as the command parameter, so the export command receives
        // either the TreeView or a group header here.
        FrameworkElement? feSender = sender as FrameworkElement;
        if (feSender != null)
        {
            ContextMenu contextMenu = new ContextMenu();

            ItemCollection items = contextMenu.Items;

            // Export document content
            items.Add(new MenuItem
            {
                Header = LocalizedStrings.Export(),
                Command = Descriptors.Probe86,
                CommandParameter = sender
            });

            // The menu is built fresh on every click and assigned to the element, replacing any
            // earlier one, and is opened right away.
            contextMenu.PlacementTarget = feSender;
            feSender.ContextMenu = contextMenu;
            feSender.ContextMenu.IsOpen = true;
        }

        e.Handled = true;
    }

    /// <summary>
    /// Print the current statistics into the status panel.
    /// </summary>
    public void UpdateStatusCounts()
    {
        // Clearing first means a source that is not an adapter leaves the count blank rather than
        // showing a stale value.
        AppHost.GetReportWriter().ReportText(StatusTypes.StatusKind.ItemsCount, string.Empty); // clean

        DataSourceAdapter? dataSource = GetDataSource() as DataSourceAdapter;

        if (dataSource is not null)
        {
            AppHost.GetReportWriter().ReportText(StatusTypes.StatusKind.ItemsCount
              , dataSource.GetEntries().Count.ToString());
        }

        // The selected-items count is always cleared because this panel does not track any
        // selection count.
        AppHost.GetReportWriter().ReportText(StatusTypes.StatusKind.SelectedItemsCount, string.Empty); // clean
    }

    public override void OpenSourceDialog()
    {
    }

    public override void OnMessage(TableLayout l)
    {
    }

    public override void HandleChange(object l, ChangeArgs2 m = default)
    {
    }

    /// <summary>
    /// Function to be called whenever the data source changed,
    /// such as new data has been shown.
    /// </summary>
    /// <param name="sender">Event receiver object.</param>
    /// <param name="e">Attached event arguments.</param>
    public void OnContentsChanged(object? sender, ChangeArgs e)
    {
        if (DocumentsTreeView == null || GetDataSource() is not DataSourceAdapter)
            return;

        RefreshTree();
    }

    public override int GetItemCount()
    {
        return 0;
    }

    #endregion

    #region Embeded classes

    /// <summary>
    /// The middle level class for the tree view items
    /// for the data document representation.
    /// </summary>
    internal sealed class DataItemNode : TreeViewItem
    {
        #region Fields

        /// <summary>
        /// The data source data storage index item.
        /// </summary>
        private DataSourceAdapter.DataItem? mDocIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DataItemNode()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Access to inner data.
        /// </summary>
        public DataSourceAdapter.DataItem? GetDataItem()
        {
            return mDocIndex;
        }

        public void SetDataItem(DataSourceAdapter.DataItem? value)
        {
            mDocIndex = value;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Function for right mouse button clicked events. Popup
        /// the contex menu.
        /// </summary>
        /// <param name="sender">Event receiver object.</param>
        /// <param name="e">Event arguments.</param>
        internal void ShowItemMenu(object sender, MouseButtonEventArgs e)
        {
            // The handler is attached to the node itself, so the sender is normally this same
            // node; the commands use this as their parameter.
            DataItemNode? fs = sender as DataItemNode;
            if (fs != null)
            {
                ContextMenu contextMenu = new ContextMenu();

                ItemCollection items = contextMenu.Items;

                // Show document
                items.Add(new MenuItem
                {
                    Header = LocalizedStrings.Show(),
                    Command = WindowDescriptors.ShowItem,
                    CommandParameter = this
                });

                // Remove document from the project (the menu shows the command's own text)
                items.Add(new MenuItem
                {
                    Command = WindowDescriptors.RemoveItem,
                    CommandParameter = this
                });

                // Use as a data source of cartography
                contextMenu.Items.Add(new MenuItem
                {
                    Header = LocalizedStrings.ImportToCartography(),
                    Command = Descriptors.Probe68,
                    CommandParameter = this
                });

                // -->
                contextMenu.Items.Add(new Separator());

                // Export document content
                contextMenu.Items.Add(new MenuItem
                {
                    Header = LocalizedStrings.Export(),
                    Command = Descriptors.Probe86,
                    CommandParameter = this
                });

                contextMenu.PlacementTarget = fs;
                fs.ContextMenu = contextMenu;
                fs.ContextMenu.IsOpen = true;
            }

            e.Handled = true;
        }

        #endregion
    }

    #endregion
}
