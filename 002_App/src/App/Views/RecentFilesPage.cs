/*
 * Lists the settings files that SettingsManager holds in its cache and lets the user open, rename,
 * copy, delete or remove them. RefreshList rebuilds the rows from SettingsManager.GetCachedItems()
 * and selects the row whose path matches a given file. Each action that changes files or the cache
 * ends by calling it, so the rows stay in step with the cache. OnControlEvent routes clicks by
 * control id. List row indices are used directly as indices into the cached item list, which
 * relies on RefreshList inserting one row per cached item, in cache order.
 */
using Zalsatra.Core.Io;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App.Views
{
    // ------------------------------------------------------------------------
    /// <summary>
    /// Klasse zur Auswahl, Kopie und Verwaltung der Einstellungsdateien
    /// </summary>
    public sealed partial class RecentFilesPage : PageBase
    {
        /// <summary>
        /// Returned by Title as the page title.
        /// </summary>
        private readonly String _TemplateResourceName;
        private readonly String _PopUpResourceName;
        /// <summary>
        /// Backing view for FileListPanel; its rows are ReportOptions objects built by RefreshList,
        /// one per cached settings entry, in cache order.
        /// </summary>
        private readonly ItemCollectionView _FileList;

        /// <summary>
        /// Eine Liste, mit der festgelegt wird, welche Dateitypen hier akzeptiert werden
        /// </summary>
        private static List<FieldDescriptor> _FileExtensions;

        /// <summary>
        /// Builds the two-column list view, binds it to FileListPanel and fills it. Passing null to
        /// RefreshList selects the settings file currently in use. FileListPanel is touched only
        /// after InitializeComponent has run.
        /// </summary>
        public RecentFilesPage()
        {
            InitializeComponent();
            // The list shows the cached settings files in the list panel of the markup.
            _FileList = new ItemCollectionView();
            // Custom1 and Custom2 show the name and folder of each file (ReportOptions.ReadValue).
            _FileList.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.None));
            _FileList.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Fill));
            FileListPanel.SetColumns(_FileList);
            _FileList.AttachPanel(FileListPanel);
            RefreshList(null);
        }

        /// <summary>
        /// Tooltip bindings for every control on the page; the set is static, so all instances
        /// share it, and Bindings returns it.
        /// </summary>
        private static readonly BindingSet _Bindings = new BindingSet(new CommandDescriptor[]
            {
                new CommandDescriptor(ControlIds.FileList, ResourceStrings6.FileListTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.FileInfoEdit, ResourceStrings6.FileInfoTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.NameEdit, ResourceStrings6.NameTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.OpenButton, ResourceStrings6.OpenTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.SaveNameButton, ResourceStrings6.SaveNameTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.CopyButton, ResourceStrings6.CopyTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.CopyDefaultButton, ResourceStrings6.CopyDefaultTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.DeleteButton, ResourceStrings6.DeleteTip(), ToolTipHelper.BindingMode.None),
                new CommandDescriptor(ControlIds.RemoveButton, ResourceStrings6.RemoveTip(), ToolTipHelper.BindingMode.None)
            });

        [SpecialName]
        public override String Title()
        { return this._TemplateResourceName; }
        [SpecialName]
        public override String PopUpResourceName()
        { return this._PopUpResourceName; }
        [SpecialName]
        public override BindingSet Bindings()
        { return _Bindings; }

        /// <summary>
        /// Lazily builds the file-type filter for the open dialog: one FieldDescriptor with one
        /// extension segment and a prefix text. The list is cached in the static field, so later
        /// calls from any instance return the same list object, and a change a caller makes to it
        /// is seen everywhere.
        /// </summary>
        public static List<FieldDescriptor> CreateDefaultItems()
        {
            if (_FileExtensions == null)
            {
                List<FieldDescriptor> ReturnValue = new List<FieldDescriptor>();
                FieldDescriptor Descriptor = new FieldDescriptor();
                Descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405749267) });
                Descriptor.SetPrefix(ResourceStrings.ResourceText014());
                ReturnValue.Add(Descriptor);
                _FileExtensions = ReturnValue;
            }
            return _FileExtensions;
        }

        /// <summary>
        /// Füllt die Liste
        /// </summary>
        /// <param name="SelectedFile"></param>
        public void RefreshList(Zalsatra.Core.Io.GPathName SelectedFile)
        {
            // A null argument means the file currently in use, as given by
            // SettingsManager.GetSettingsPath(), is the one to select.
            if (SelectedFile == null)
            {
                SelectedFile = SettingsManager.GetSettingsPath();
            }

            // The list is cleared and rebuilt from scratch, so row i always corresponds to cached
            // item i; the rename, copy, delete and remove handlers use the list's current index on
            // the cache and depend on this.
            _FileList.GetItems().ClearEntries();
            // Stays -1 when the cache is null or no cached path matches SelectedFile, and that -1
            // is what SetFlagsAndIndex then receives.
            Int32 SelectedIndex = -1;
            if (SettingsManager.GetCachedItems() != null)
            {
                for (Int32 i = 0; i < SettingsManager.GetCachedItems().Count; i++)
                {
                    ProjectEntry Item = SettingsManager.GetCachedItems()[i];

                    // Each row carries the entry's name as Title, its folder as Subtitle and its
                    // file info as Note; a selection change later copies Note and Title back into
                    // the two edit fields.
                    ReportOptions _ListBoxData = new ReportOptions();
                    _ListBoxData.Title = Item.GetName();
                    _ListBoxData.Subtitle = Item.GetPath().GetDirectory().ToString();
                    _ListBoxData.SetNote(Item.GetPath().GetFileInfo().ToString());
                    _FileList.GetItems().InsertEntry(_ListBoxData, -1);

                    // Compared with ==, so the match follows GPathName's equality; if several
                    // items match, the last one wins because later passes overwrite SelectedIndex.
                    if (Item.GetPath() == SelectedFile)
                    {
                        SelectedIndex = i;
                    }
                }
            }
            _FileList.SetFlagsAndIndex(SelectedIndex);
        }
        /// <summary>
        /// Kopiert die ausgewählte Datei
        /// </summary>
        /// <param name="OpenFileName"></param>
        private void _FileCopyTask(Zalsatra.Core.Io.GPathName OpenFileName)
        {
            // Probes numbered names built from the settings directory and i, from 1 up to 999, and
            // keeps the first that does not exist yet. For example, if numbers 1 and 2 are taken,
            // i = 3 is used for both the file name and the display name.
            Zalsatra.Core.Io.GPathName NewFile = null;
            string File_Name_Copie = null;
            for (Int32 i = 1; i < 1000; i++)
            {
                NewFile = new Zalsatra.Core.Io.GPathName(String.Format(
                    CacheDecoder.LookupString(1405749350), SettingsManager.GetSettingsDirectory(), i));
                // The display name of the copy is formatted with the same number, so the file and
                // its name stay paired.
                File_Name_Copie = String.Format(CacheDecoder.LookupString(1405686022), i);

                if (!System.IO.File.Exists(NewFile.GetFullPath()))
                {
                    break;
                }
                // Reset on each taken name so that, if all 999 candidates exist, NewFile ends as
                // null and no copy is made.
                NewFile = null;
            }

            if (NewFile != null)
            {
                try
                {
                    // File.Copy without the overwrite flag throws if the target exists by then;
                    // any exception from the copy or the following steps is reported as an error
                    // for the source path.
                    System.IO.File.Copy(OpenFileName.GetFullPath(), NewFile.GetFullPath());
                    // The new file first gets its display name written, then its folder is
                    // reloaded into the cache, and only then is the list rebuilt with the copy
                    // selected, because RefreshList reads the cache that LoadItems has just
                    // filled.
                    SettingsManager.WriteToFile(NewFile, File_Name_Copie);
                    SettingsManager.LoadItems(NewFile.GetDirectory());
                    RefreshList(NewFile);
                }
                catch (Exception e)
                {
                    AppHost.ShowErrorForPath(LogLevel3.Error, global::LocalizedStrings.ResourceString092(), OpenFileName, e, MessageOptions.None);
                }
            }
        }
        /// <summary>
        /// Nimmt die Datei aus der Liste
        /// </summary>
        private void _FileDeleteFromList()
        {
            // Passes the current list index, not a path, to ChangeSettingsPath; nothing happens
            // when no row is selected, and the list is not rebuilt here.
            Int32 SelectedIndex = _FileList.GetCurrentIndex();
            if (SelectedIndex >= 0)
            {
                SettingsManager.ChangeSettingsPath(SelectedIndex);
            }
        }
        /// <summary>
        /// Öffnet eine Datei
        /// </summary>
        public void OpenFile()
        {
            // Shows an open dialog filtered by CreateDefaultItems; if the dialog returns false,
            // nothing changes.
            FileOpenTool Dialog = new FileOpenTool(global::DialogBase.DialogKind.Unknown);
            Dialog.SetTitle(ResourceStrings.ResourceText066());

            if (!Dialog.ShowOpenDialog(new RuleSetProvider(CreateDefaultItems())))
            {
                return;
            }
            Zalsatra.Core.Io.GPathName OpenFileName = Dialog.GetFileName();

            // The chosen file becomes the active settings file before the full data-store reload,
            // so the reload works with the new settings; the list is then rebuilt with that file
            // selected.
            SettingsManager.ChangeSettingsPath(OpenFileName);
            AppHost.GetDataStore().Reload(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode.Full);
            RefreshList(OpenFileName);
        }

        internal override void OnControlEvent(BuildNode ANode)
        {
            // A selection change fills the info and name fields from the chosen row; the bounds
            // check skips any index outside the list, including negative ones.
            if (ANode.GetKey() == EventKind.SelectionChanged && ANode.GetSource() == ControlIds.FileList
                && ANode.GetIndex() >= 0 && ANode.GetIndex() < _FileList.GetItemCount())
            {
                // The as-cast yields null for rows that are not ReportOptions, and such rows are
                // ignored.
                ReportOptions Entry = _FileList.GetItems().GetEntries()[ANode.GetIndex()] as ReportOptions;
                if (Entry != null)
                {
                    SetText(ControlIds.FileInfoEdit, Entry.GetNote());
                    SetText(ControlIds.NameEdit, Entry.Title);
                }
            }
            if (ANode.GetKey() == EventKind.DoubleClick && ANode.GetSource() == ControlIds.FileList)
            {
                // A double click on a row is passed on as an Accept event for the page.
                RaiseEvent(EventKind.Accept);
            }
            if (ANode.GetKey() == EventKind.Click)
            {
                if (ANode.GetSource() == ControlIds.SaveNameButton)
                {
                    // The index is checked against the list's row count and then used on the
                    // cache, which RefreshList keeps at the same length.
                    Int32 SelectedIndex = _FileList.GetCurrentIndex();
                    if (SelectedIndex >= 0 && SelectedIndex < _FileList.GetItemCount())
                    {
                        String NewName = GetText(ControlIds.NameEdit);
                        // The new name is set on the cached entry and written into the file
                        // itself; then the list is rebuilt with the active settings file selected,
                        // and the data store is reloaded in full.
                        SettingsManager.GetCachedItems()[SelectedIndex].SetDisplayName(NewName);
                        SettingsManager.WriteToFile(SettingsManager.GetCachedItems()[SelectedIndex].GetPath(), NewName);
                        RefreshList(null);
                        AppHost.GetDataStore().Reload(Zalsatra.Core.Data.DataSource.GDataSource.RefreshMode.Full);
                    }
                }
                if (ANode.GetSource() == ControlIds.OpenButton)
                {
                    OpenFile();
                }
                if (ANode.GetSource() == ControlIds.CopyButton)
                {
                    Int32 CopyIndex = _FileList.GetCurrentIndex();
                    // Unlike the rename handler, this check compares the index with the cache
                    // count.
                    if (CopyIndex >= 0 && CopyIndex < SettingsManager.GetCachedItems().Count)
                    {
                        _FileCopyTask(SettingsManager.GetCachedItems()[CopyIndex].GetPath());
                    }
                }
                if (ANode.GetSource() == ControlIds.CopyDefaultButton)
                {
                    // Copies the default settings file from the application's base folder into a
                    // new numbered file, through the same path as Copy.
                    Zalsatra.Core.Io.GPathName DefaultFile = AppHost.GetCommands().GetBaseFolder().Combine(SettingsManager.DefaultSettingsFile);
                    _FileCopyTask(DefaultFile);
                }
                if (ANode.GetSource() == ControlIds.DeleteButton)
                {
                    Int32 DeleteIndex = _FileList.GetCurrentIndex();
                    if (DeleteIndex >= 0 && DeleteIndex < SettingsManager.GetCachedItems().Count)
                    {
                        Zalsatra.Core.Io.GPathName DeleteFile = SettingsManager.GetCachedItems()[DeleteIndex].GetPath();
                        // Deletes the file from disk, reloads the folder it was in so the cache no
                        // longer lists it, then rebuilds the list with the active settings file
                        // selected.
                        System.IO.File.Delete(SettingsManager.GetCachedItems()[DeleteIndex].GetPath().GetFullPath());
                        SettingsManager.LoadItems(DeleteFile.GetDirectory());
                        RefreshList(null);
                    }
                }
                if (ANode.GetSource() == ControlIds.RemoveButton)
                {
                    // Unlike Delete, no file is deleted on disk here.
                    _FileDeleteFromList();
                }
            }
        }

        internal override ResultCode OnNavigate(BuildNode ANode)
        {
            // Leaving the page applies the same step as Remove to the current index, then closes
            // the page.
            _FileDeleteFromList();
            return ResultCode.Close;
        }

        // ------------------------------------------------------------------------
        /// <summary>
        /// Konstante Steuerelement-Kennungen dieses Fensters
        /// </summary>
        private sealed class ControlIds : KeyHolderBase
        {
            public ControlIds()
            {
            }
            /// <summary>
            /// Every control of this page belongs to group 0.
            /// </summary>
            internal static readonly ControlGroup MainGroup = new ControlGroup(0);

            /// <summary>
            /// Each binding pairs the group with a generic slot from VarCollection; the field names
            /// give the meaning used in the handlers and in _Bindings.
            /// </summary>
            internal static readonly ControlBinding FileList = new ControlBinding(MainGroup, VarCollection.Control1);
            internal static readonly ControlBinding FileInfoEdit = new ControlBinding(MainGroup, VarCollection.Edit1);
            internal static readonly ControlBinding NameEdit = new ControlBinding(MainGroup, VarCollection.Edit2);
            internal static readonly ControlBinding SaveNameButton = new ControlBinding(MainGroup, VarCollection.BtnSaveToFile);
            internal static readonly ControlBinding CopyButton = new ControlBinding(MainGroup, VarCollection.Button1);
            internal static readonly ControlBinding CopyDefaultButton = new ControlBinding(MainGroup, VarCollection.Button2);
            internal static readonly ControlBinding DeleteButton = new ControlBinding(MainGroup, VarCollection.Button3);
            internal static readonly ControlBinding RemoveButton = new ControlBinding(MainGroup, VarCollection.Button4);
            internal static readonly ControlBinding OpenButton = new ControlBinding(MainGroup, VarCollection.Button5);
        }
    }
}
