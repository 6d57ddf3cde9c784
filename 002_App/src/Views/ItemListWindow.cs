/*
 * Runs a dialog where the user builds an ordered list of selected items from the first data source
 * and a small control that shows a data source's name. The candidate list starts as every item of
 * the source, and after each addition it is replaced by the items that can follow the last
 * selected one, as given by ItemService. With the auto-add setting on, a single follower is added
 * at once, so one click can add a chain of items. The Remove button drops the last item and
 * rebuilds the candidates from the new last item, or from the full list when none remain. On
 * confirm, the selection is passed to ItemService.ApplyItems.
 */
using System.Collections.Generic;

namespace Views
{
    public sealed partial class ItemListWindow : DialogWindowBase
    {

        /// <summary>
        /// Shared by every instance: ties each control key to its property id, and adds SourceGroup
        /// as the group bound to the data source property.
        /// </summary>
        private static BindingSet bindings = new BindingSet(new BindingItem[] { new BindingItem(ItemListWindow.ListWindowControls.PointEditKey, PropertyIds.PointText(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.CandidateListKey, PropertyIds.CandidateList(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.SelectedListKey, PropertyIds.SelectedList(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.AutoAddCheckKey, PropertyIds.AutoAdd(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.AddButtonKey, PropertyIds.AddButton(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.RemoveButtonKey, PropertyIds.RemoveButton(), BindingOptions.BindingOption.None), new BindingItem(ItemListWindow.ListWindowControls.OkButtonKey, PropertyIds.OkButton(), BindingOptions.BindingOption.None) }).AddGroup(ItemListWindow.ListWindowControls.SourceGroup, PropertyIds.DataSource());

        private readonly string caption = StringLookup.GetString(-1417710942);

        /// <summary>
        /// This class only reads this field, passing it unchanged to ApplyItems when the dialog is
        /// confirmed.
        /// </summary>
        internal ItemService.ItemContext itemContext;

        /// <summary>
        /// Items currently offered in the candidate list; list indexes from that control are used
        /// as indexes into this list, so the two must be filled in the same order.
        /// </summary>
        private List<ItemService.ItemEntry> candidates = new List<ItemService.ItemEntry>();

        /// <summary>
        /// Items chosen so far, in the order they were added; the last one decides which followers
        /// LoadFollowingItems offers.
        /// </summary>
        private List<ItemService.ItemEntry> selectedItems = new List<ItemService.ItemEntry>();

        public ItemListWindow()
        {
            this.InitializeComponent();
            // Limits the source group to data sources of the Polar contents type; every
            // GetDataSources()[0] below reads the source picked here.
            SetDataSourceFilter(ListWindowControls.SourceGroup, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Polar, SourceOptions.SourceMode.Default);
            // The checkbox starts from the stored setting, and the Add button writes it back
            // before it adds anything.
            SetChecked(ListWindowControls.AutoAddCheckKey, AppContext.Current().GetSettings().AutoAddSingleItem);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetCaption()
        {
            return caption;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetBindings()
        {
            return bindings;
        }

        /// <summary>
        /// Replaces candidates with the followers of entry that ItemService finds, given what is
        /// already selected, and returns true only when it has shown them. It returns false without
        /// touching the candidate list control when there are none, and also when it auto-added the
        /// only follower.
        /// </summary>
        private bool LoadFollowingItems(ItemService.ItemEntry entry, bool autoAdd)
        {
            candidates = ItemService.GetFollowingItems(GetDataSources()[0], entry, selectedItems);

            if (candidates == null)
            {
                return false;
            }
            if (candidates.Count < 1)
            {
                return false;
            }
            // Auto-add needs the caller to ask for it, exactly one candidate and the setting on.
            // Example: selected [A], followers of A are [B], so AddItem(B) runs, which calls this
            // method again for B, and the chain goes on until a step finds zero or several
            // followers.
            if (autoAdd)
            {
                if (candidates.Count == 1)
                {
                    if (AppContext.Current().GetSettings().AutoAddSingleItem)
                    {
                        AddItem(candidates[0]);
                        return false;
                    }
                }
            }
            // Shows the candidates and preselects the first, so the list control's indexes match
            // the candidates list.
            ClearList(ListWindowControls.CandidateListKey);
            foreach (ItemService.ItemEntry item in candidates)
            {
                AddListItem(ListWindowControls.CandidateListKey, item);
            }
            SelectListIndex(ListWindowControls.CandidateListKey, 0);
            return true;
        }

        private void RefreshSelectedList()
        {
            ClearList(ListWindowControls.SelectedListKey);
            foreach (ItemService.ItemEntry item in selectedItems)
            {
                AddListItem(ListWindowControls.SelectedListKey, item);
            }
        }

        /// <summary>
        /// Resets candidates to every item of the source, puts the first one's text into the point
        /// edit box and focuses it; when GetItems returns null, only the list control is cleared.
        /// </summary>
        public void ReloadItems()
        {
            ClearList(ListWindowControls.CandidateListKey);
            candidates = ItemService.GetItems(GetDataSources()[0]);
            if (candidates != null)
            {
                foreach (ItemService.ItemEntry item in candidates)
                {
                    AddListItem(ListWindowControls.CandidateListKey, item);
                }
                SelectListIndex(ListWindowControls.CandidateListKey, 0);
                // Guards the [0] access, because the empty list still reaches this point.
                if (candidates.Count > 0)
                {
                    SetFieldValue(ListWindowControls.PointEditKey, candidates[0].ToString());
                }
                SetFocus(ListWindowControls.PointEditKey, true);
            }
        }
        /// <summary>
        /// Adds first, so the follower lookup already sees entry as selected, and redraws the
        /// selected list last, after any auto-added chain has been appended.
        /// </summary>
        internal void AddItem(ItemService.ItemEntry entry)
        {
            selectedItems.Add(entry);
            LoadFollowingItems(entry, true);
            RefreshSelectedList();
        }

        /// <summary>
        /// Opens the editor only when the source lacks the Orientation attribute and the user
        /// answers Yes; otherwise it does nothing.
        /// </summary>
        public void OpenDataSourceEditor()
        {
            Zalsatra.Core.Data.DataSource.GDataSource source = GetDataSources()[0];
            if (source != null && !source.HasAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Orientation) && AppContext.ShowMessage(LogSeverity.Question, MessageTexts.MissingOrientationPrompt(), null, null, MessageOptions.YesNo) == MessageAnswer.Yes)
            {
                DataSourceEditorWindow editor = new DataSourceEditorWindow();
                editor.SetDataSource(source);
                editor.Show();
            }
        }

        internal override void HandleCommand(CommandArgs args)
        {
            // The candidate list is reloaded afterwards whether or not the editor was opened.
            if (args.GetKind() == CellKind.DataSource && GetDataSources()[0] != null)
            {
                this.OpenDataSourceEditor();
                ReloadItems();
            }
            if (args.GetKind() == CellKind.List && args.GetControlKey() == ListWindowControls.CandidateListKey)
            {
                int indx = GetSelectedListIndex(ListWindowControls.CandidateListKey);
                // The selected index is checked against candidates, because a negative index means
                // no selection.
                if (indx >= 0 && candidates != null && indx < candidates.Count)
                {
                    ItemService.ItemEntry entry = candidates[indx];
                    GetPointParser().Highlight(entry.PointId, FormatStyle.LookupFlag.Select);
                    SetFieldValue(ListWindowControls.PointEditKey, entry.ToString());
                    SetFocus(ListWindowControls.PointEditKey, true);
                    // Moves the owner of the entry's cursor to the cursor's position, but only
                    // when the entry has a cursor and the cursor returns a position.
                    if (entry.Cursor != null)
                    {
                        CursorPosition position = entry.Cursor.GetPosition();
                        if (position != null)
                        {
                            entry.Cursor.GetOwner().MoveTo(position);
                        }
                    }
                }
            }

            if (args.GetKind() == CellKind.Button)
            {
                if (args.GetControlKey() == ListWindowControls.AddButtonKey)
                {
                    // The checkbox state is saved before AddItem, because LoadFollowingItems reads
                    // this setting rather than the checkbox.
                    AppContext.Current().GetSettings().AutoAddSingleItem = GetChecked(ListWindowControls.AutoAddCheckKey);
                    string text = GetEditText(ListWindowControls.PointEditKey);
                    Zalsatra.Core.BaseTypes.GPntId pointId;
                    if (!GetPointParser().TryParse(text, out pointId, FormatStyle.LookupFlags.All))
                    {
                        return;
                    }
                    ItemService.ItemEntry entry = null;
                    // Compares the typed text with each candidate's text; the loop does not stop
                    // at a hit, so when several match, the last one is used.
                    foreach (ItemService.ItemEntry candidate in candidates ?? new List<ItemService.ItemEntry>())
                    {
                        if (candidate.ToString() == text)
                        {
                            entry = candidate;
                        }
                    }
                    bool isNew = false;
                    // Text that parses as a point but matches no candidate gets a new entry
                    // holding only the parsed point id.
                    if (entry == null)
                    {
                        isNew = true;
                        entry = new ItemService.ItemEntry();
                        entry.PointId = pointId;
                    }
                    SetFieldValue(ListWindowControls.PointEditKey, string.Empty);
                    this.AddItem(entry);
                    SetFocus(ListWindowControls.PointEditKey, true);
                    // A new entry is followed by a reload of all items, which replaces the
                    // followers that AddItem just loaded.
                    if (isNew)
                    {
                        this.ReloadItems();
                    }
                }

                if (args.GetControlKey() == ListWindowControls.RemoveButtonKey)
                {
                    // Always removes the last selected item, whatever is chosen in the selected
                    // list.
                    int indx = selectedItems.Count - 1;
                    if (indx >= 0)
                    {
                        selectedItems.RemoveAt(indx);
                        RefreshSelectedList();
                    }
                    // Example: selected [A, B, C], so Remove leaves [A, B] and offers the
                    // followers of B with no auto-add; removing the only item falls back to
                    // ReloadItems.
                    if (selectedItems.Count > 0)
                    {
                        LoadFollowingItems(selectedItems[selectedItems.Count - 1], false);
                        return;
                    }
                    else
                    {
                        this.ReloadItems();
                    }
                }
            }
        }

        internal override bool CanConfirm(CommandArgs args)
        {
            return true;
        }

        /// <summary>
        /// Writes the selected items, in order, to the first data source together with itemContext
        /// and the command args.
        /// </summary>
        internal override CommandResult GetCommandResult(CommandArgs args)
        {
            ItemService.ApplyItems(GetDataSources()[0], this.itemContext, selectedItems, args);
            return CommandResult.Ok;
        }

        /// <summary>
        /// Each key pairs a group with a control name, so Control1 names three different controls
        /// in the input, selected and extra groups.
        /// </summary>
        internal sealed class ListWindowControls : ColumnKeyBase
        {
            public ListWindowControls()
            {
            }
            internal static readonly DataKey SourceGroup = new DataKey(0);
            internal static readonly DataKey InputGroup = new DataKey(1);
            internal static readonly DataKey SelectedGroup = new DataKey(2);
            internal static readonly DataKey ExtraGroup = new DataKey(3);
            internal static readonly PropertyBinding PointEditKey = new PropertyBinding(ListWindowControls.InputGroup, ControlNames.Edit);
            internal static readonly PropertyBinding CandidateListKey = new PropertyBinding(ListWindowControls.InputGroup, ControlNames.Control1);
            internal static readonly PropertyBinding SelectedListKey = new PropertyBinding(ListWindowControls.SelectedGroup, ControlNames.Control1);
            internal static readonly PropertyBinding AddButtonKey = new PropertyBinding(ListWindowControls.InputGroup, ControlNames.BtnAdd);
            internal static readonly PropertyBinding RemoveButtonKey = new PropertyBinding(ListWindowControls.SelectedGroup, ControlNames.BtnRemove);
            internal static readonly PropertyBinding AutoAddCheckKey = new PropertyBinding(ListWindowControls.ExtraGroup, ControlNames.Control1);
            /// <summary>
            /// The OK button's group key is outside the 0 to 3 range used by the four groups above.
            /// </summary>
            internal static readonly PropertyBinding OkButtonKey = new PropertyBinding((DataKey)(-1), ControlNames.BtnOk);
        }
    }

    public sealed partial class DataSourceSummaryControl : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Styles are applied before the first ShowDataSource call, which puts the text for no
        /// source into the name box.
        /// </summary>
        public DataSourceSummaryControl()
        {
            InitializeComponent();
            SourceNameBox.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417872175));
            ActionButton.Style = StyleProvider.FindStyle(this, StringLookup.GetString(-1417872136));
            ShowDataSource(null);
        }

        /// <summary>
        /// A null source shows a fixed text and returns before the decorator runs, so only a real
        /// source name gets decorated.
        /// </summary>
        public void ShowDataSource(Zalsatra.Core.Data.DataSource.GDataSource source)
        {
            if (source == null)
            {
                SourceNameBox.Text = StringLookup.GetString(-1417694494);
                return;
            }
            SourceNameBox.Text = source.GetName();
            TextBoxDecorator.Current().Decorate(SourceNameBox);
        }
    }

}
