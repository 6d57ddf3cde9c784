/// <summary>
/// Passes the wrapped event source to the base and carries a row index and selection info beside
/// it. ItemCollection3 returns the base entries by position, cast to PositionErrorInfo, and gives
/// null for an entry of any other type.
/// </summary>
public sealed class RowEventArgs : global::DataSourceWrapper
{
	private readonly global::RowIndex row;

	private readonly global::SelectionInfo selection;

	public RowEventArgs(global::EventArgsBase source, global::RowIndex rowIndex, global::SelectionInfo selectionInfo)
		: base(source)
	{
		row = rowIndex;
		selection = selectionInfo;
	}

	public global::RowIndex Row => row;

	public global::SelectionInfo GetSelection()
	{
		return selection;
	}
}

internal sealed class ItemCollection3 : global::EntryCollection
{
	internal global::PositionErrorInfo this[int index] => (object)GetEntries()[index] as global::PositionErrorInfo;
}
