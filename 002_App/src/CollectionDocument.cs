using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The table document of a source of polar, orthogonal or levelling measurements
/// (DocumentManager.CreateDocument): its records as rows of a table, walked and shown through its
/// GridViewer; the measurement dialogs (PolarMeasurementDialog, LevellingWindow) move its current
/// record through GetStorageIndex / SetStorageIndex2.
/// </summary>
public sealed class CollectionDocument : GridTableDocument
{
	/// <summary>
	/// The measurement columns, in the order the table view draws a measurement row
	/// (DataSourceView.DrawMeasurementCell); the selection model decides which of them are shown.
	/// </summary>
	private static readonly DataType[] MeasurementColumns = new DataType[]
	{
		DataType.CompleteNum, DataType.NumPrefix, DataType.Num,
		DataType.HzAngle, DataType.ZAngle, DataType.Distance, DataType.HeightDifference, DataType.SignalHeight,
		DataType.LevelBack, DataType.LevelFwd, DataType.LevelSide,
		DataType.OrthogonalRad, DataType.OrthogonalPerp,
		DataType.Code, DataType.Note, DataType.DateObserved, DataType.DateCreated, DataType.DateModified,
	};

	/// <summary>
	/// The options argument (the stored window state) is accepted but not used, as in
	/// DataSourceController.
	/// </summary>
	public CollectionDocument( GDataSource source, AccessorOptions options )
		: base( source )
	{
	}

	public override DataType[] GetDataTypes( DataSourceView l )
	{
		return MeasurementColumns;
	}
}
