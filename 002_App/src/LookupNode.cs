using System.Windows.Controls;

/// <summary>
/// A tree item of a lookup list (a register read as a table): besides its header it keeps the
/// number of the table row it stands for, so a selected item leads back to its row.
/// </summary>
public sealed class LookupNode : TreeViewItem
{
    private int rowIndex = -1;

    public LookupNode()
    {
    }

    public int GetRowIndex()
    {
        return rowIndex;
    }

    public void SetRowIndex(int index)
    {
        rowIndex = index;
    }
}
