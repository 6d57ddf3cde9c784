/*
 * Two-step WPF drag and drop: CanDrop decides whether the data may land on a target in a given
 * binding mode. HandleDrop has the sender and DragEventArgs shape of a Drop event handler.
 */
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

public interface IDragDropHandler {
    bool CanDrop(DropContext context, System.Windows.DataObject data, BindingMode mode, System.Windows.IInputElement target);
    void HandleDrop(object sender, System.Windows.DragEventArgs e);
}
