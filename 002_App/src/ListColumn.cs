using System.Windows.Controls;

/// <summary>
/// A grid view column that also remembers the list it belongs to and its display settings; both are
/// fixed at construction.
/// </summary>
public sealed class ListColumn : GridViewColumn
{
	private ListPanel listControl;

	/// <summary>
	/// Konstruktor sloupce listboxu
	/// </summary>
	/// <param name="listPanel">Reference na instanci samotného listboxu</param>
	/// <param name="columnInfo">Informace o zobrazení v daném sloupci</param>
	public ListColumn(ListPanel listPanel, GridColumn columnInfo)
	{
		ListControl = listPanel;
		ColumnInfo = columnInfo;
	}

	public ListPanel ListControl
	{
		get
		{
			return listControl;
		}

		private set
		{
			listControl = value;
		}
	}

	private GridColumn columnInfo;

	public GridColumn ColumnInfo
	{
		get
		{
			return columnInfo;
		}

		private set
		{
			columnInfo = value;
		}
	}
}
