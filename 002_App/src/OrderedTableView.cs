using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

/// <summary>
/// The table document of a coordinates source (DocumentManager.CreateDocument): the points of the
/// source as rows of a table, walked and shown through its GridViewer in the order of a
/// TableOrderingInfo (CalcWorkflow orders them by height; cleared coordinates are ordered by
/// position again).
/// </summary>
public sealed class OrderedTableView : GridTableDocument
{
	/// <summary>
	/// The point columns, in the order the table view draws a point row (DataSourceView.DrawPointRow);
	/// the selection model decides which of them are shown.
	/// </summary>
	private static readonly DataType[] PointColumns = new DataType[]
	{
		DataType.CompleteNum, DataType.NumPrefix, DataType.Num,
		DataType.X, DataType.Y, DataType.Z, DataType.Type, DataType.Prec,
		DataType.X2, DataType.Y2, DataType.Z2, DataType.B, DataType.L, DataType.H, DataType.Prec2,
		DataType.Origin, DataType.Code, DataType.Note,
		DataType.DateObserved, DataType.DateCreated, DataType.DateModified,
		DataType.CadastreNo, DataType.CadastreName, DataType.CadastreMNo, DataType.ZpmzM,
	};

	/// <summary>
	/// The options argument (the stored window state) is accepted but not used, as in
	/// DataSourceController.
	/// </summary>
	public OrderedTableView( GDataSource source, AccessorOptions options )
		: base( source )
	{
	}

	public override DataType[] GetDataTypes( DataSourceView l )
	{
		return PointColumns;
	}

	/// <summary>
	/// Orders the rows anew and redraws the table.
	/// </summary>
	public void SetOrdering( TableOrderingInfo ordering )
	{
		viewer.SetOrdering( ordering );
		RefreshStatus();
	}

	/// <summary>
	/// Orders the rows by their position, X then Y.
	/// </summary>
	public void EnableCoordinateSorting()
	{
		SetOrdering( new TableOrderingInfo( DataType.X, DataType.Y ) );
	}
}
