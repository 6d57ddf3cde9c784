/*
 * Turns the coordinates of known points into polar measurements from an oriented station, checks
 * each one by recomputing the point, and writes the results to a protocol table and a target data
 * source. The station, its orientation and its observations live in context.pointList. ProcessCore
 * first derives the station height. It then either measures only context.currentPoint or, when the
 * task is active, exports the station record, the re-measured observations and the remaining
 * points of the first source. BuildDisplay writes the protocol header, and Measure calls it lazily
 * through the prepared flag, which ClearInput and ResetPrepared clear.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

internal sealed partial class PolarPointTask : DrawingElement
{
	/// <summary>
	/// When true, ProcessCore runs the batch export over both data sources and requires the Control
	/// modifier; when false it measures only context.currentPoint.
	/// </summary>
	private bool isActive=false;
	/// <summary>
	/// In active mode, points are looked up by id here and scanned from here; ProcessCore stops
	/// with NoDataSource if this or secondSource is null.
	/// </summary>
	private GDataSource firstSource=null;
	/// <summary>
	/// Receives the station record and each measurement written in active mode.
	/// </summary>
	private GDataSource secondSource=null;
	private PolarMode mode;
	private AngleMode angleMode;
	/// <summary>
	/// Station Z plus the context end height; it is recomputed at the start of every ProcessCore
	/// and stays at its default when either part is missing, which makes Measure skip heights.
	/// </summary>
	private GHeight stationHeight;
	/// <summary>
	/// Set by BuildDisplay so that Measure writes the header only once; ClearInput and
	/// ResetPrepared clear it to force a rewrite.
	/// </summary>
	private bool prepared;
	public TaskContext context=new TaskContext();
	public MeasureState state=new MeasureState();
	public PolarPointTask()
	{
		SetMode(PolarMode.Target);
		SetAngleMode(AngleMode.HeightDifference);
		context.pointList.SetParent(this);
		context.pointList.SetFlags(CalcOptions.NoProtocol);
	}
	public bool GetIsActive()
		{return isActive;}
	public void SetIsActive(bool value)
	{
		isActive=value;
	}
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
	public PolarMode GetMode()
		{return mode;}
	public void SetMode(PolarMode value)
	{
		mode=value;
	}
	public AngleMode GetAngleMode()
		{return angleMode;}
	public void SetAngleMode(AngleMode value)
	{
		angleMode=value;
	}
	private GHeight GetStationHeight()
		{return stationHeight;}
	private void SetStationHeight(GHeight value)
	{
		stationHeight=value;
	}
	public override void ClearInput()
	{
		prepared=false;
	}
	public void ResetPrepared()
	{
		prepared=false;
	}
	/// <summary>
	/// Appends one protocol row unless options contains NoProtocol. DistanceOut gets the distance
	/// as passed and Distance gets it converted for display, so callers pass stored-unit distances.
	/// </summary>
	private void WriteMeasurement(GPoint point,GMeasData measurement,CalcOptions options)
	{
		if((options&CalcOptions.NoProtocol)!=0)
			return;
		GetReference().AddMeasurement(measurement);
		GetReference().AddMeasurement(point,SurveyTable.UpdateMode.Default);
		GetReference().SetValue(PolarColumn.DistanceOut,measurement.GetDistance());
		GetReference().SetValue(PolarColumn.Distance,AppHost.GetMeasurementConverter().ToDisplayDistance(measurement.GetDistance()));
		GetReference().FlushRecords(null);
	}
	/// <summary>
	/// Writes the protocol header: title, licence notice, station, a mode-specific row and the
	/// column kinds. The height columns are flagged unless the mode is neither FreeStation nor
	/// TargetFixed and the settings keep heights. Except in TargetFixed, a licensed run whose
	/// orientation is computed also lists each AllVisible observation.
	/// </summary>
	public void BuildDisplay() //nastaveni polozek
	{
		GetReference().BeginRecord(Messages.Message171());
		GetReference().WriteLicenseNotice();
		bool showHeights=false;
		if(GetReference().IsLicensed())
		{
			GetReference().WriteRaw(Messages.Message177(),ActionMode.None);
			GetReference().WritePoint(context.pointList.GetStation());
		}
		if(GetMode()==PolarMode.FreeStation)
			GetReference().TryWriteRow(Messages.Message173(),null);
		else if(GetMode()==PolarMode.TargetFixed)
			GetReference().TryWriteRow(Messages.Message172(),null);
		else
		{
			GetReference().TryWriteRow(Messages.Message174(),null);
			showHeights=true;
		}
		// The user setting hides heights even where the mode would show them.
		if(AppHost.GetUserSettings().GetProtocolColumns().OmitHeights)
			showHeights=false;
		GetReference().SetFieldKind(PolarColumn.PntId,ColumnKind.PntId,null);
		GetReference().SetFieldKind(PolarColumn.X,ColumnKind.Coord_X,null);
		GetReference().SetFieldKind(PolarColumn.Y,ColumnKind.Coord_Y,null);
		GetReference().SetFieldKind(PolarColumn.Z,ColumnKind.Coord_Z,null);
		GetReference().SetFieldKind(PolarColumn.HzAngle,ColumnKind.HzAngle,null);
		GetReference().SetFieldKind(PolarColumn.Distance,ColumnKind.Distance,null);
		GetReference().SetFieldKind(PolarColumn.DistanceOut,ColumnKind.Distance,null);
		GetReference().SetFieldKind(PolarColumn.Dh,ColumnKind.HeightDifference,null);
		GetReference().SetFieldKind(PolarColumn.ZAngle,ColumnKind.ZAngle,null);
		GetReference().SetFieldKind(PolarColumn.SignalHeight,ColumnKind.SignalHeight,null);
		GetReference().SetFieldKind(PolarColumn.Code,ColumnKind.Code,null);
		if(!showHeights)
		{
			GetReference().SetFieldFlag(ColumnKind.Coord_Z,true,null);
			GetReference().SetFieldFlag(ColumnKind.HeightDifference,true,null);
			GetReference().SetFieldFlag(ColumnKind.ZAngle,true,null);
			GetReference().SetFieldFlag(ColumnKind.SignalHeight,true,null);
		}
		if(GetMode()!=PolarMode.TargetFixed)
		{
			if(GetReference().IsLicensed())
			{
				GetReference().WriteRaw(Messages.Message175(),ActionMode.None);
				GetReference().WriteRecords(ActionMode.Append);
				if(context.pointList.GetIsComputed())
				{
					foreach(var observation in context.pointList.Observations.Where(item=>item.AllVisible))
					{
						GMeasData measurement=observation.GetMeasData().GetTypedItem();
						if(GetMode()==PolarMode.FreeStation)
							measurement.SetHzAngle((measurement.GetHzAngle()+context.pointList.GetOrientation()).Normalize());
						// Converted to stored units because WriteMeasurement converts it back for
						// the Distance column.
						measurement.SetDistance(AppHost.GetMeasurementConverter().ToStoredDistance(measurement.GetDistance()));
						WriteMeasurement(observation.Point(),measurement,GetFlags2());
					}
				}
				GetReference().WriteTrailer(ActionMode.Append);
			}
			GetReference().WriteRaw(Messages.Message176(),ActionMode.None);
		}
		GetReference().WriteRecords(ActionMode.Append);
		prepared=true;
	}
	public void BeginEdit()
	{
		ViewerCommands.AddSelectionGeometry(context.pointList);
	}
	/// <summary>
	/// Draws context.currentPoint and a line from the station to it as one viewer selection, so
	/// callers must set currentPoint first.
	/// </summary>
	public void SaveResult()
	{
		ViewerCommands.BeginSelection();
		ViewerCommands.AddPoint(context.currentPoint,ViewerCommands.LabelAlignment.Right,ViewerCommands.LabelPlacement.Default);
		ViewerCommands.AddLine(context.pointList.GetStation(), context.currentPoint, ViewerCommands.LabelAlignment.Right,ViewerCommands.LabelPlacement.Center);
		ViewerCommands.EndSelection();
	}
	/// <summary>
	/// Verifies a measurement by recomputing the point from the station, the end height, an
	/// orientation and the measurement, then comparing the result with the given point. FreeStation
	/// and TargetFixed use orientation 0 because Measure stores plain bearings there, while Target
	/// uses the list orientation, which its angle had subtracted. A null computation yields
	/// CALCERROR and a mismatch yields FAILED.
	/// </summary>
	private CalcTaskChecks.CheckBackResult CheckBack(GPoint point,GMeasData measurement)
	{
		GAngle orientation=context.pointList.GetOrientation();
		if(GetMode()==PolarMode.FreeStation||GetMode()==PolarMode.TargetFixed)
			orientation=0d;
		GMeasData copy=measurement.GetTypedItem();
		// The copy gets a display-unit distance, because Measure stored the distance in stored
		// units.
		copy.SetDistance(AppHost.GetMeasurementConverter().ToDisplayDistance(copy.GetDistance()));
		GPoint computed=PointCalculationCommand.ComputePoint(this,context.pointList.GetStation(),context.GetEndHeight(),orientation,copy,CalcOptions.None);
		if(computed==null)
			return CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_CALCERROR;
		CalcTaskChecks.CheckFlags flags=0;
		// The distance is tested when neither HasHeightDifference nor HasZAngle is set on the measurement, and in
		// every case when debug is off.
		if(!copy.HasHeightDifference()&&!copy.HasZAngle())
			flags|=CalcTaskChecks.CheckFlags.CALCTASK_CHECKBACK_TESTDIST;
		if(!IsDebugEnabled(CalcOptions.None))
			flags|=CalcTaskChecks.CheckFlags.CALCTASK_CHECKBACK_TESTDIST;
		if(!CalcTaskChecks.CheckPointPair(this,computed,point,flags))
			return CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_FAILED;
		return CalcTaskChecks.CheckBackResult.CALCTASK_CHECKBACK_OK;
	}
	/// <summary>
	/// Derives a measurement from the station to a fixed point: a stored-unit distance, a
	/// mode-dependent horizontal angle and, when heights are known, a height difference or a zenith
	/// angle. It returns false (measurement fresh or partly filled) for a non-fixed point, missing
	/// orientation, insignificant distance, unset bearing or failed check-back. Otherwise it writes
	/// a protocol row according to options and sets phase Ok.
	/// </summary>
	private bool Measure(GPoint point,out GMeasData measurement,CalcOptions options) //mereni
	{
		measurement=new GMeasData();
		if(!point.IsFixed())
			return false;
		if(AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
			AppHost.GetMeasurementConverter().ConvertPointAngles(point,-1,-1);
		if(!context.pointList.GetIsComputed())
		{
			SetPhase(CalcResult.InputIncomplete);
			return false;
		}
		GDistance distance=GeometryOps.Distance(context.pointList.GetStation(), point);
		// A point that coincides with the station has no usable direction, so it is rejected.
		if(!distance.IsSignificant())
			return false;
		GAngle bearing=GeometryOps.Bearing(context.pointList.GetStation(), point, CalcOptions.None);
		if(!bearing.IsSet())
			return false;
		measurement.SetDistance(AppHost.GetMeasurementConverter().ToStoredDistance(distance));
		if(GetStationHeight().IsReady())
		{
			if(context.GetStartHeight().IsReady()&&point.HasCoordinateC())
			{
				// Point Z plus start height minus station height; for example, Z 105, start height
				// 1.5 and station height 101.5 give 5.0.
				double heightDifference=(double)((GHeight)point.GetZValue()+context.GetStartHeight()-GetStationHeight());
				measurement.SetTargetHeight(context.GetStartHeight());
				if (GetAngleMode()==AngleMode.HeightDifference)
					measurement.SetHeightDifference((GHeight)heightDifference);
				else if(!MathUtil.IsNearZero((double)distance,1.0e-8))
				{
					// The zenith angle is π/2 minus the elevation: a height difference of 10 over
					// a distance of 10 gives elevation π/4 and zenith angle π/4. A near-zero
					// distance leaves the zenith angle unset.
					double elevation=Math.Atan2(heightDifference,(double)distance);
					measurement.SetZAngle((GAngle)(0.5*Math.PI-elevation)); //uklada se zenitovy uhel
				}
			}
		}
		// The header must precede the first protocol row of a preparation.
		if(!prepared)
			BuildDisplay(); //nastaveni promennych hodnot
		switch (GetMode())
		{
			case PolarMode.Target:
			{
				if(!context.pointList.GetIsComputed())
				{
					SetPhase(CalcResult.NotOriented);
					return false;
				}
				// Target stores the direction relative to the orientation; for example, bearing
				// 1.0 rad and orientation 0.4 give 0.6, and a negative difference is normalized.
				GAngle direction=bearing-context.pointList.GetOrientation();
				measurement.SetHzAngle(direction.Normalize()); //na hodnotu v interval <0,2*PI)
				if(CalcTaskChecks.CheckNotPassed(CheckBack(point,measurement)))
				{
					SetPhase(CalcResult.CheckFailed);
					return false;
				}
				WriteMeasurement(point,measurement,options);
				break;
			}
			case PolarMode.FreeStation: //volna stanice
			{
				if(!context.pointList.GetIsComputed())
					return false;
				// CheckBack uses orientation 0 for this mode to match the plain bearing.
				measurement.SetHzAngle(bearing);
				if(CalcTaskChecks.CheckNotPassed(CheckBack(point,measurement)))
				{
					SetPhase(CalcResult.CheckFailed);
					return false;
				}
				WriteMeasurement(point,measurement,options);
				break;
			}
			case PolarMode.TargetFixed:
			{
				measurement.SetHzAngle(bearing);
				if(CalcTaskChecks.CheckNotPassed(CheckBack(point,measurement)))
				{
					SetPhase(CalcResult.CheckFailed);
					return false;
				}
				WriteMeasurement(point,measurement,options);
				break;
			}
			// Other modes set no horizontal angle and write nothing, yet still reach phase Ok and
			// return true.
			default:
				break;
		}
		SetPhase(CalcResult.Ok);
		return true;
	}
	/// <summary>
	/// Runs once per key event. In active mode it needs Control, rewrites the header and stops on
	/// missing sources or orientation. It then writes the station record, the re-measured visible
	/// observations and measurements of all other first-source points to the second source; a
	/// failed write sets WriteFailed and returns. Otherwise it measures context.currentPoint alone
	/// and draws it on success.
	/// </summary>
	protected override bool ProcessCore(KeyBinding2 key)
	{
		GMeasData measurement;
		GPoint found;
		GMeasData stationRecord;
		int index;
		GMeasData result;
		GMeasData candidateMeasurement;
		int otherIndex;
		GHeight height=default(GHeight);
		SetStationHeight(height);
		if(context.pointList.GetStation().HasCoordinateC())
		{
			height=context.GetEndHeight();
			if(height.IsReady())
			{
				SetStationHeight((GHeight)context.pointList.GetStation().GetZValue()+context.GetEndHeight());
			}
		}
		if(GetIsActive())
		{
			if(key.GetModifier()!=Modifiers2.Control)
			{
				SetPhase(CalcResult.InvalidInput);
				return false;
			}
			BuildDisplay();
			BeginEdit();
			if(GetFirstSource()==null||GetSecondSource()==null)
			{
				SetPhase(CalcResult.NoDataSource);
				return false;
			}
			if(!context.pointList.GetIsComputed())
			{
				SetPhase(CalcResult.NotOriented);
				return false;
			}
			stationRecord=new GMeasData();
			// Filled from the station first, then overwritten from the first source's point with
			// the same id when one exists.
			AppHost.GetMeasurementConverter().ApplyMeasurementData(stationRecord,context.pointList.GetStation());
			found=GetFirstSource().FindPoint(stationRecord.PntId(),DrawFlags.None);
			if(found!=null)
				AppHost.GetMeasurementConverter().ApplyMeasurementData(stationRecord,found);
			stationRecord.AddAttribute(DataObjectAttributes.Station);
			height=context.GetEndHeight();
			if(height.IsReady())
			{
				stationRecord.SetTargetHeight(context.GetEndHeight());
			}
			if(!GetSecondSource().AddObject(stationRecord,null,GDataSource.SourceKind.None,null))
			{
				SetPhase(CalcResult.WriteFailed);
				return false;
			}
			for(index=0;index<context.pointList.GetObservationCount();index++)
			{
				if(context.pointList.Observations[index].AllVisible)
				{
					// NoProtocol keeps these rows out of the protocol. The first failing
					// observation ends this loop, but the scan of the first source below still
					// runs.
					if(!Measure(context.pointList.Observations[index].Point(),out result,CalcOptions.NoProtocol))
						break;
					// The observation's own measurement keeps its horizontal angle and distance;
					// only the height parts come from the fresh result, and any part the result
					// lacks is cleared.
					measurement=context.pointList.Observations[index].GetMeasData().GetTypedItem();
					height=result.GetTargetHeight();
					if(height.IsReady())
						measurement.SetTargetHeight(result.GetTargetHeight());
					else
						measurement.ClearHeight();
					height=result.GetHeightDifference();
					if(height.IsReady())
						measurement.SetHeightDifference(result.GetHeightDifference());
					else
						measurement.ClearHeightDifference();
					if(result.GetZAngle().IsSet())
						measurement.SetZAngle(result.GetZAngle());
					else
						measurement.ClearZenith();
					switch (GetMode())
					{
						case PolarMode.FreeStation:
						{
							// As in BuildDisplay, FreeStation adds the orientation and normalizes
							// the sum.
							measurement.SetHzAngle(measurement.GetHzAngle()+context.pointList.GetOrientation());
							measurement.SetHzAngle(measurement.GetHzAngle().Normalize());
							break;
						}
						case PolarMode.TargetFixed:
							break;
						default:
							break;
					}
					AppHost.GetMeasurementConverter().ApplyMeasurementData(measurement,context.pointList.Observations[index].Point());
					found=GetFirstSource().FindPoint(measurement.PntId(),DrawFlags.None);
					if(found!=null)
						AppHost.GetMeasurementConverter().ApplyMeasurementData(measurement,found);
					measurement.AddAttribute(DataObjectAttributes.Orientation);
					// After the loop, state.measure holds the last observation written.
					state.measure=measurement.GetTypedItem();
					if(!GetSecondSource().AddObject(measurement,null,GDataSource.SourceKind.None,null))
					{
						SetPhase(CalcResult.WriteFailed);
						return false;
					}
				}
			}
			// Measures every first-source point that is neither the station nor a visible
			// observation; points whose Measure fails are skipped without error.
			GDataSourceCursor cursor=new GDataSourceCursor(GetFirstSource());
			if(GetFirstSource().GetKind()>0)
				cursor.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
			for(;cursor.MoveNextFiltered();)
			{
				GPoint candidate=cursor.GetFullRecord().GetTypedItem();
				// A null record ends the scan.
				if(candidate==null)
					break;
				if(!GPntId.AreEqual(candidate.PntId(),context.pointList.GetStation().PntId()))
				{
					bool alreadyUsed=false;
					for(otherIndex=0;otherIndex<context.pointList.GetObservationCount();otherIndex++)
					{
						if(context.pointList.Observations[otherIndex].AllVisible&&GPntId.AreEqual(candidate.PntId(),context.pointList.Observations[otherIndex].Point().PntId()))
						{
							alreadyUsed=true;
							break;
						}
					}
					if(!alreadyUsed)
					{
						// Set before Measure so that SaveResult draws this candidate.
						context.currentPoint=candidate;
						if(Measure(candidate,out candidateMeasurement,GetFlags2()))
						{
							AppHost.GetMeasurementConverter().ApplyMeasurementData(candidateMeasurement,candidate);
							// Measure produced a stored-unit distance, so it is converted to
							// display units before the write.
							candidateMeasurement.SetDistance(AppHost.GetMeasurementConverter().ToDisplayDistance(candidateMeasurement.GetDistance()));
							if(!GetSecondSource().AddObject(candidateMeasurement,null,GDataSource.SourceKind.None,null))
							{
								SetPhase(CalcResult.WriteFailed);
								return false;
							}
							SaveResult();
						}
					}
				}
			}
			return true;				
		}
		// Inactive mode measures only context.currentPoint, using the task's own flags.
		state.measure=new GMeasData();
		bool success= Measure(context.currentPoint,out state.measure,GetFlags2());
		if(success)
		{
			SetPhase(CalcResult.Ok);
			SaveResult();
			return success;
		}
		SetPhase(CalcResult.Failed);
		return success;
	}
	public void ApplyCommand(PointRecorder2 recorder)
	{
		context.pointList.TransformPoints(recorder, null);
	}
	/// <summary>
	/// Holds the latest measurement produced by ProcessCore and a selection flag.
	/// </summary>
	public sealed class MeasureState
	{
		private bool isSelected;
		public GMeasData measure=new GMeasData();
		public MeasureState()
		{}
		public bool GetIsSelected()
			{return isSelected;}
		public void SetIsSelected(bool value)
		{
			isSelected=value;
		}
	}
	/// <summary>
	/// Shared inputs: the oriented station with its observations, the point being measured, and two
	/// heights. The end height is added to the station Z to give the station height and is passed
	/// to CheckBack. The start height is added to the target Z and stored as the target height.
	/// </summary>
	public sealed class TaskContext
	{
		public StationAdjustment pointList=new StationAdjustment();
		public GPoint currentPoint=new GPoint(GDataObject.CreationOptions.Default);//ukazka
		private GHeight startHeight;
		private GHeight endHeight;
		public TaskContext()
		{}

		public GHeight GetStartHeight()
		{
			return startHeight;
		}
		public void SetStartHeight(GHeight value)
		{
			startHeight=value;
		}

		public GHeight GetEndHeight()
		{
			return endHeight;
		}
		public void SetEndHeight(GHeight value)
		{
			endHeight=value;
		}

	}
	/// <summary>
	/// Protocol column order: Distance receives the display-unit value and DistanceOut the stored
	/// one, and both are of Distance kind.
	/// </summary>
	private enum PolarColumn
	{
		PntId, //vysledny
		X,
		Y,
		Z,
		HzAngle,
		Distance, //merena
		DistanceOut,
		Dh,
		ZAngle,
		SignalHeight,
		Code
	}

    /// <summary>
    /// How the station of a polar computation is given.
    /// </summary>
    [System.Flags]
    public enum PolarMode
    {
        /// <summary>
        /// Each member is a single bit, but the code compares modes with ==. BuildDisplay treats
        /// Standard, Manual and Alternative like Target, while Measure sends them to its default
        /// branch.
        /// </summary>
        Standard = 1 << 0,
        Manual = 1 << 1,
        Alternative = 1 << 2,
        FreeStation = 1 << 3,
        Target = 1 << 4,
        TargetFixed = 1 << 5,
    }

    /// <summary>
    /// Whether heights come from zenith angles or from measured height differences.
    /// </summary>
    public enum AngleMode
    {
        ZenithAngle,
        HeightDifference,
    }
}
