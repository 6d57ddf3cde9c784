using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// A table document of a source (DocumentManager.CreateDocument: CollectionDocument for
/// measurements, OrderedTableView for coordinates): its records as rows of a table, walked and shown
/// through its GridViewer; the cursor is the viewer's, and a table layout built for the document
/// (screen or print) takes the document's columns (GetDataTypes).
/// </summary>
public abstract class GridTableDocument : DataSourceViewModel
{
	protected GridTableDocument( GDataSource source )
		: base( source )
	{
		viewer = new GridViewer();
		viewer.SetDataSource( source );
		viewer.SetRowFilter( this );
	}

	public override CursorIndex GetCursorIndex()
	{
		return viewer.GetCursor();
	}

	public override void SetCursorIndex( CursorIndex i )
	{
		viewer.SetCursor( i );
	}

	public override void OnMessage( TableLayout layout )
	{
		layout.ColumnTypes = GetDataTypes( this );
	}
}
