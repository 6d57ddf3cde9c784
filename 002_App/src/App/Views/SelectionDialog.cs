/*
 * A WPF dialog that lets the user pick one entry from a code table and remembers that entry's key.
 * Setting the catalog rebuilds the list: each entry's value is handed, together with the list box,
 * to the default service, and a key that is already stored is selected again. ResetSelection loads
 * the registry's current table and selects the first row. A double-click maps the chosen text back
 * to a key, then closes the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Data;

namespace App.Views
{
    /// <summary>
    /// SelectionDialog.xaml 的交互逻辑
    /// </summary>
    public sealed partial class SelectionDialog : DialogPageBase
    {
        private readonly string headerText;
        public override string GetDescriptionText()
        {
            return headerText;
        }
        private readonly string windowKey = CacheDecoder.LookupString(1405738227);
        public override string GetWindowKey()
        {
            return windowKey;
        }
        public SelectionDialog()
        {
            InitializeComponent();
            // The key is stored by ApplySelection before DialogResult is set and the dialog is
            // closed, so the caller reads the new key once the dialog returns.
            itemList.MouseDoubleClick += (sender, e) =>
                {
                    ApplySelection(new BuildNode());
                    DialogResult = true;
                    Close();
                };
        }

        private PointCodeTable catalog;

        public PointCodeTable GetCatalog()
        {
            return catalog;
        }
        /// <summary>
        /// Setting the catalog refreshes the list at once, so set the key first if it should be
        /// preselected.
        /// </summary>
        public void SetCatalog(PointCodeTable value)
        {
            catalog = value;
            RefreshItems();
        }

        private string selectedKey;
        public string GetSelectedKey()
        {
            return selectedKey;
        }
        public void SetSelectedKey(string value)
        {
            selectedKey = value;
        }
        public override bool ResetSelection
            (int mode)
        {
            // The catalog is assigned before the null and active checks, and RefreshItems skips a
            // null catalog; on a null or inactive table the code only logs and carries on.
            SetCatalog(CodeTableRegistry.GetCodeTable());
            if (CodeTableRegistry.GetCodeTable() == null || !CodeTableRegistry.GetCodeTable().IsActive())
            {
                Logger.Log(CacheDecoder.LookupString(1405738200));
            }
            itemList.SelectedIndex = 0;
            return true;
        }

        private void RefreshItems()
        {
            if (GetCatalog() != null)
            {
                foreach (var entry in GetCatalog().GetEntries())
                {
                    ServiceHolder2.GetDefaultService().Compare(itemList, entry.GetValue());
                }
            }
            if (GetCatalog() != null && !string.IsNullOrEmpty(GetSelectedKey()))
            {
                string item;
                // The stored key is turned into its display string, which becomes the selected
                // item.
                GetCatalog().ComposeCodeOut(GetSelectedKey(), out item);
                itemList.SelectedItem = item;
            }
        }

        internal override bool ApplySelection(BuildNode args)
        {
            // The `as` cast gives null when no string item is selected.
            var entry = itemList.SelectedItem as string;
            string key;
            GetCatalog().LookupEntry(entry, out key);
            SetSelectedKey(key);
            return true;
        }

        /// <summary>
        /// One static binding set with a single descriptor is shared by all instances.
        /// </summary>
        private static readonly BindingSet itemSource = new BindingSet(new CommandDescriptor[]{
            new CommandDescriptor(ItemBindingResources.itemBinding, ResourceStrings6.uxe(), ToolTipHelper.BindingMode.Default),
        });

        internal sealed class ItemBindingResources : KeyHolderBase
        {
            internal static readonly ControlGroup slot = new ControlGroup(0);
            internal static readonly ControlBinding itemBinding = new ControlBinding(
                slot,
                BindingScope.Control1
            );
        }

        public override BindingSet GetItemSource()
        {
            return itemSource;
        }
        internal override ResultCode GetResultCode(BuildNode args)
        {
            return ResultCode.Ok;
        }


    }
}
