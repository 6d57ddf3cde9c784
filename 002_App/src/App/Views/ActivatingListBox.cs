using Zalsatra.Core.Data.DataSource;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;
using System.Windows;
using System.Windows.Threading;

namespace App.Views
{
    /// <summary>
    /// 可双击激活的列表
    /// </summary>
    public sealed partial class ActivatingListBox : ListBox
    {
        /// <summary>
        /// 构建列表
        /// </summary>
        public ActivatingListBox()
        {
            InitializeComponent();

            // 双击列表项
            MouseDoubleClick += OnItemDoubleClick;
        }

        /// <summary>
        /// 双击列表
        /// </summary>
        /// <param name="sender">列表</param>
        /// <param name="e">事件参数</param>
        public void OnItemDoubleClick(object sender, RoutedEventArgs e)
        {
            // Only a host window that is a dialog page (PageBase) receives the event; otherwise the
            // double-click is dropped.
            PageBase window = Window.GetWindow(this) as PageBase;
            if (window != null)
            {
                BuildNode node = new BuildNode(EventKind.ChangedItemSelection, sender);
                // SelectedIndex is sent as is and is -1 when no item is selected, so the receiver
                // has to handle that.
                node.SetIndex(SelectedIndex);
                // The dialog binding attached to this list lets the window tell which list sent
                // the event.
                node.SetSource(DialogBindings.GetDialogBinding(this));
                window.Dispatch(node);
            }
        }
    }
}
