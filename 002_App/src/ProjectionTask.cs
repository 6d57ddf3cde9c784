/*
 * Projects every point of the first data source into a vertical plane through two chosen
 * endpoints, writing the results to the second source and to a protocol. ProcessCore validates the
 * inputs and sets up a two-point calibration that maps the endpoints onto a line along the Y axis.
 * It then writes the protocol header, solves the calibration and transforms each record, replacing
 * X with the negated height. The protocol methods rely on the recorder and the two calibration
 * points that ProcessCore installs.
 */
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

internal sealed class ProjectionTask : ProjectionTaskBase
{
	private GDataSource firstSource=null;
	private GDataSource secondSource=null;
	/// <summary>
	/// Both points must be fully populated before ProcessCore does anything.
	/// </summary>
	public EndpointPair endpoints=new EndpointPair();
	public ProjectionOptions options=new ProjectionOptions();
	public ProjectionTask()
	{}
	public GDataSource GetFirstSource()
		{return firstSource;}
	public void SetFirstSource(GDataSource value)
	{
		firstSource=value;
	}
	public GDataSource GetSecondSource()
		{return secondSource;}
	public void SetSecondSource(GDataSource value)
	{
		secondSource=value;
	}
	private void WriteMeasuredRow(GPoint point,GMeasData measurement)
	{
		GetReference().AddMeasurement(point,SurveyTable.UpdateMode.Default);
		GetReference().SetValue(3,measurement.GetOrthogonalRad());
		GetReference().SetValue(4,measurement.GetOrthogonalPerp());
		GetReference().FlushRecords(null);
	}
	public void WriteHeaders()
	{
		GetReference().TryWriteRow((ColumnDescriptor)Messages.Message080(),null);
		GetReference().SetFieldKind(ProjectionColumn.PntId,ColumnKind.PntId,null);
		GetReference().SetFieldKind(ProjectionColumn.X,ColumnKind.Coord_X,null);
		GetReference().SetFieldKind(ProjectionColumn.Y,ColumnKind.Coord_Y,null);
		GetReference().SetFieldKind(ProjectionColumn.Z,ColumnKind.Coord_Z,null);
		GetReference().SetFieldKind(ProjectionColumn.XProjected,ColumnKind.Coord_X2,null);
		GetReference().SetFieldKind(ProjectionColumn.YProjected,ColumnKind.Coord_Y2,null);
		GetReference().SetFieldKind(ProjectionColumn.ZProjected,ColumnKind.Coord_Z2,null);
		GetReference().SetFieldKind(ProjectionColumn.Code,ColumnKind.Code,null);
		GetReference().WriteRecords(ActionMode.Append);
	}
	/// <summary>
	/// Licensed runs first list both calibration pairs, each a source endpoint and its plane
	/// position; the result-table header follows in every case. Because it reads
	/// Calibration.points[0] and [1], it must run after both are inserted.
	/// </summary>
	public void WriteProjection()
	{
		GetReference().BeginRecord(Messages.Message079());
		if(GetReference().IsLicensed())
		{
			GetReference().WriteRaw(Messages.Message082(),ActionMode.None);
			WriteHeaders();
			WriteProjectedRow(Calibration.points[0].ReferencePoint,Calibration.points[0].Point());
			WriteProjectedRow(Calibration.points[1].ReferencePoint,Calibration.points[1].Point());
			GetReference().WriteTrailer(ActionMode.Append);
			GetReference().WriteBlankLines(1);
		}
		GetReference().WriteRaw(Messages.Message081(),ActionMode.None);
		WriteHeaders();
	}
	/// <summary>
	/// Writes one row: the source point's own columns, followed by the projected coordinates in the
	/// three Projected columns.
	/// </summary>
	public void WriteProjectedRow(IFullPointRecord source,GPoint projected)
	{
		GetReference().AddMeasurement(source,SurveyTable.UpdateMode.Default);
		GetReference().SetValue(ProjectionColumn.XProjected,projected.GetCoordinateA());
		GetReference().SetValue(ProjectionColumn.YProjected,projected.GetCoordinateB());
		GetReference().SetValue(ProjectionColumn.ZProjected,projected.GetCoordinateC());
		GetReference().FlushRecords(null);
	}
	protected override bool ProcessCore(KeyBinding2 key)
	{
		if(!endpoints.startPoint.IsFullyPopulated())
		{
			SetPhase(CalcResult.InputIncomplete);
			return false;
		}
		if(!endpoints.endPoint.IsFullyPopulated())
		{
			SetPhase(CalcResult.InputIncomplete);
			return false;
		}
		if(GetFirstSource()==null||GetSecondSource()==null)
		{
			SetPhase(CalcResult.NoDataSource);
			return false;
		}
		CoordinateContext coordinateContext=new CoordinateContext(this,key);
		// A fresh batch-mode context and recorder are installed on every run.
		coordinateContext.SetBatchMode(true);
		SetContext(coordinateContext);
		SetReference(new PointRecorder(this));
		// The calibration is rebuilt from scratch each run: identity kind, no protocol of its own,
		// no earlier points.
		Calibration.transformKind=TransformKind.XF_IDENT;
		Calibration.options|=CalcOptions.NoProtocol;
		Calibration.ClearPoints();
		PositionErrorInfo reference=new PositionErrorInfo();
		reference.ReferencePoint=endpoints.startPoint.GetTypedItem(); //2 predchozi body projektovat do roviny
		reference.SetPoint(endpoints.startPoint.GetTypedItem());
		// The start maps to X 0, Y 1000 and the end to X 0, Y 1000 minus their distance; a
		// distance of 250 puts the end at Y 750.
		reference.Point().SetXValue(0.0);
		reference.Point().SetYValue(1000.0);
		Calibration.points.InsertEntry(reference,-1);
		reference=new PositionErrorInfo();
		reference.ReferencePoint=endpoints.endPoint.GetTypedItem();
		reference.SetPoint(endpoints.endPoint.GetTypedItem());
		GDistance distance=GeometryOps.Distance(endpoints.startPoint, endpoints.endPoint);
		reference.Point().SetXValue(0.0);
		reference.Point().SetYValue((double)((GDistance)1000.0-distance));
		Calibration.points.InsertEntry(reference,-1);
		RegisterReport();
		WriteProjection();
		// Nothing is transformed without a solved calibration.
		if(!Calibration.Calculate(this))
		{
			SetPhase(CalcResult.TransformFailed);
			return false;
		}
		GetFirstSource().ResetTemporaryAttributes();
		GDataSourceCursor cursor=new GDataSourceCursor(GetFirstSource(), GDataSourceCursor.CursorTypes.SearchCursor,null);
		// When reading and writing the same source, or when the source kind is above zero, only
		// selected records are read.
		if(GetFirstSource()==GetSecondSource())
			cursor.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
		if(GetFirstSource().GetKind()>0)
			cursor.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
		// All writes share one transaction, which is disposed in finally even if a transform
		// throws.
		IScope transaction=GetSecondSource().BeginTransaction(GetSecondSource());
		try
		{
			for(;cursor.SkipForward();)
			{
				IFullPointRecord record=cursor.GetFullRecord();
				if(record==null)
					break;
				// Records without a height are reported and skipped, because the height becomes
				// the projected X.
				if(!record.HasCoordinateC())
				{
					ItemUpdater.ReportError(ErrorIds.lem(),record.GetId());
					continue;
				}
				GPoint projected=Calibration.TransformPoint(record,CalcOptions.None);
				// For example, a height of 312.4 gives X = -312.4.
				projected.SetXValue(-(double)record.GetCoordinateC());
				WriteProjectedRow(record,projected);
				// A failed write ends the scan, and the phase is still set to Ok.
				if(!GetSecondSource().AddObject(projected,transaction,GDataSource.SourceKind.Computed,GetContext()))
					break;
			}
		}
		finally
		{
			if(transaction!=null)
				transaction.Dispose();
		}
		SetPhase(CalcResult.Ok);
		return true;
	}
	public sealed class ProjectionOptions
	{
		public ProjectionOptions()
		{}
	}
	public sealed class EndpointPair
	{
		public GPoint startPoint=new GPoint(GDataObject.CreationOptions.Default);
		public GPoint endPoint=new GPoint(GDataObject.CreationOptions.Default);
		public EndpointPair()
		{}
	}
	private enum ProjectionColumn
	{
		PntId,
		X,
		Y,
		Z,
		XProjected,
		YProjected,
		ZProjected,
		Code
	}
}
