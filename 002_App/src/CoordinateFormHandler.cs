/*
 * Turns coordinate lines into points, and measures points at right angles to a two-point baseline.
 * It also holds a small set of values used to build a report title. CoordinateFormHandler loads a
 * key-in formatter named in the user's line options and uses it to parse each line into a GPoint.
 * It applies any reduction offsets, stores the point in the document's primary measurement data,
 * and then calls the document's point-mode callback. OrthogonalMeasureTask rebuilds a calibration
 * whenever its start or end point changes, and writes report tables. It then measures either the
 * single offset point or, when initialized, every point of a source into a target data source.
 */
using System;
using System.Collections.Generic;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;
using Zalsatra.Core.Settings;



/// <summary>
/// Holds the project kind, survey flags and two data objects; FormatTitle is the only method that
/// combines them.
/// </summary>
public sealed class ReportContext
{
	private PointChangeKind currentProject;
	private EntryFlags currentSurvey;
	private GDataObject firstObject;
	private GDataObject secondObject;

	public PointChangeKind GetCurrentProject()
	{
		return currentProject;
	}

	public void SetCurrentProject(PointChangeKind value)
	{
		currentProject = value;
	}

	public EntryFlags GetCurrentSurvey()
	{
		return currentSurvey;
	}

	public void SetCurrentSurvey(EntryFlags value)
	{
		currentSurvey = value;
	}

	public GDataObject GetFirstObject()
	{
		return firstObject;
	}

	public void SetFirstObject(GDataObject value)
	{
		firstObject = value;
	}

	public GDataObject GetSecondObject()
	{
		return secondObject;
	}

	public void SetSecondObject(GDataObject value)
	{
		secondObject = value;
	}

	/// <summary>
	/// Fills the looked-up format string with the project, the first object's point-id text and
	/// both objects' engine ids. Both objects must be set first, because a null one throws
	/// NullReferenceException.
	/// </summary>
	public string FormatTitle()
	{
		return String.Format(CacheDecoder.LookupString(1405743421), new object[] { currentProject, firstObject.PntId().GetDisplayText(), firstObject.GetEngineId(), secondObject.GetEngineId() });
	}
}




/// <summary>
/// Keeps its formatter and a running point id across ParseLine calls, so successive lines parsed by
/// one instance share numbering.
/// </summary>
public sealed class CoordinateFormHandler : FieldParserBase, IRepository
{
	/// <summary>
	/// Static, so every instance binds its archive entry to the same id.
	/// </summary>
	private static readonly UniqueId bindingId = new UniqueId();
	private static List<ArchiveEntry> items;
	private PointRecorder formContext;
	private bool isCompiled;
	private RecordFormatter formatter;
	/// <summary>
	/// Id given to the next line that carries no id of its own. It starts at 1 and moves on after
	/// each parsed point.
	/// </summary>
	private GPntId nextPntId = new GPntId(1);

	public List<ArchiveEntry> GetItems()
	{
		// The list is built on the first call and cached in a static field, so every instance gets
		// the same single-entry list; a change made to it is seen by all callers.
		if (items == null)
		{
			List<ArchiveEntry> list = new List<ArchiveEntry>();
			ArchiveEntry entry = new ArchiveEntry();
			entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
			entry.SetFlags(FieldDescriptor.ColumnFlags.ascending);
			entry.SetDataKind(MeasurementImporter2.ImportMode.right);
			entry.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405721510) });
			entry.SetPrefix(ResourceStrings.ResourceText049());
			entry.SetBinding(bindingId);
			entry.SetContent(CacheDecoder.LookupString(1405647810));
			entry.SetIndex(3010);
			entry.SetShowInBatchInterfaces(true);
			list.Add(entry);
			items = list;
		}

		return items;
	}

	public PointRecorder GetFormContext()
	{
		return formContext;
	}

	public void SetFormContext(PointRecorder value)
	{
		formContext = value;
	}

	private RecordFormatter GetFormatter()
	{
		// The formatter is loaded and compiled once, and isCompiled records the compile result
		// only at that load. If the loader returns null, the field stays null and the next call
		// tries to load again.
		if (formatter == null)
		{
			formatter = LabelStorage.LoadLabel(AppHost.GetUserSettings().GetLineOptions().KeyInName, RecordFormatter.FormatHost.key_in);
			isCompiled = formatter != null && formatter.Compile();
		}

		return formatter;
	}

	public override MeasurementImporter2.ImportStatus ParseLine(System.String response, DocumentState m)
	{
		// A missing formatter and one that failed to compile both return not_show_next, before the
		// response is even looked at.
		if (GetFormatter() == null)
		{
			return MeasurementImporter2.ImportStatus.not_show_next;
		}

		if (!isCompiled)
		{
			return MeasurementImporter2.ImportStatus.not_show_next;
		}

		if (response == null)
		{
			return MeasurementImporter2.ImportStatus.no_next;
		}

		long flags = 0;
		flags = 256L;
		flags |= 512L;

		// When parsing fails, the status comes from the document settings rather than being fixed
		// here.
		if (!GetFormatter().TryParseInput(GetFormatter().GetFields(), response, m, m.GetSettings().GetPointCount(), null, flags))
		{
			return m.GetSettings().GetImportResult();
		}

		GPoint point = new GPoint(default(GDataObject.CreationOptions));
		double latitude;
		double longitude;
		int index;

		// The id is chosen in this order: an explicit point id, then prefix plus number, then the
		// running id. Only the number field decides the second branch; the prefix is read even if
		// its field is empty.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_PNTID))
		{
			point.SetPntId(GetFormatter().GetFields()[FormCardField.FORMCRD_PNTID].GetPointId());
		}
		else if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_NUM))
		{
			GNumPrefix prefix = new GNumPrefix((ulong)GetFormatter().GetFields()[FormCardField.FORMCRD_NUMPREFIX].GetNumeric());
			GNum number = new GNum((int)(GetFormatter().GetFields()[FormCardField.FORMCRD_NUM].GetNumeric()));
			point.SetPntId(new GPntId(prefix, number));
		}
		else
		{
			point.SetPntId(nextPntId.Copy());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_FSU_MER))
		{
			// Adding 0.5 before the int cast rounds non-negative values, so 12.7 gives 13 and 12.4
			// gives 12. A negative value is truncated toward zero, so -12.7 gives -12.
			point.SetCadastreNo(new GCadastreNo((int)(GetFormatter().GetFields()[FormCardField.FORMCRD_FSU_MER].GetNumeric() + 0.5)));
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_ZPMZ_MER))
		{
			point.SetZoneNumber(new GZoneNumber((int)(GetFormatter().GetFields()[FormCardField.FORMCRD_ZPMZ_MER].GetNumeric() + 0.5)));
		}

		// X and Y are tested with IsSet on the field itself, while the other fields use
		// IsFieldFilled.
		if (GetFormatter().GetFields()[FormCardField.FORMCRD_X].IsSet())
		{
			point.SetXValue(GetFormatter().GetFields()[FormCardField.FORMCRD_X].GetNumeric());
			// In update reduction mode the configured offset is added to the raw value. For
			// example, an X of 1000.0 with XCoordReduction 500.0 is stored as 1500.0.
			if (AppHost.GetUserSettings().GetCoordinateOptions().Reduction == ReductionSettings.ReductionMode.update)
			{
				point.SetXValue((double)point.GetCoordinateA() + AppHost.GetUserSettings().GetCoordinateOptions().XCoordReduction);
			}
		}

		if (GetFormatter().GetFields()[FormCardField.FORMCRD_Y].IsSet())
		{
			point.SetYValue(GetFormatter().GetFields()[FormCardField.FORMCRD_Y].GetNumeric());
			if (AppHost.GetUserSettings().GetCoordinateOptions().Reduction == ReductionSettings.ReductionMode.update)
			{
				point.SetYValue((double)point.GetCoordinateB() + AppHost.GetUserSettings().GetCoordinateOptions().YCoordReduction);
			}
		}

		// This runs after the id is final, so the next line without an id continues from this
		// point's id, whether that id was typed or generated.
		nextPntId = point.PntId().GetNextId();

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_Z))
		{
			point.SetZValue(GetFormatter().GetFields()[FormCardField.FORMCRD_Z].GetNumeric());
			if (AppHost.GetUserSettings().GetCoordinateOptions().Reduction == ReductionSettings.ReductionMode.update)
			{
				point.SetZValue(point.GetZValue() + AppHost.GetUserSettings().GetCoordinateOptions().ZCoordReduction);
			}
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_CODE))
		{
			point.SetPntCode((GPntCode)GetFormatter().GetFields()[FormCardField.FORMCRD_CODE].GetText());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_NOTE))
		{
			point.SetNote(GetFormatter().GetFields()[FormCardField.FORMCRD_NOTE].GetText());
		}

		// A filled but blank field clears the type. Otherwise only the first character is cast, so
		// "AB" sets type 'A'. The origin and precision fields below follow the same rule.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_TYPE))
		{
			if (!String.IsNullOrWhiteSpace(GetFormatter().GetFields()[FormCardField.FORMCRD_TYPE].GetText()))
			{
				point.SetPntType((GPntType)GetFormatter().GetFields()[FormCardField.FORMCRD_TYPE].GetText()[0]);
			}
			else
			{
				point.ClearType();
			}
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_ORIGIN))
		{
			if (!String.IsNullOrWhiteSpace(GetFormatter().GetFields()[FormCardField.FORMCRD_ORIGIN].GetText()))
			{
				point.SetOrigin((GPntOrigin)GetFormatter().GetFields()[FormCardField.FORMCRD_ORIGIN].GetText()[0]);
			}
			else
			{
				point.ClearOrigin();
			}
		}

		// Secondary coordinates are stored as read, with no reduction offset.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_X2))
		{
			point.GetSecondaryGeometry().SetXValue(GetFormatter().GetFields()[FormCardField.FORMCRD_X2].GetNumeric());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_Y2))
		{
			point.GetSecondaryGeometry().SetYValue(GetFormatter().GetFields()[FormCardField.FORMCRD_Y2].GetNumeric());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_Z2))
		{
			point.GetSecondaryGeometry().SetZValue(GetFormatter().GetFields()[FormCardField.FORMCRD_Z2].GetNumeric());
		}

		// If degree, minute or second parts are also filled, the blocks below overwrite the
		// latitude and longitude set here.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_B))
		{
			point.GetGeographicGeometry().setLatitude(GetFormatter().GetFields()[FormCardField.FORMCRD_B].GetNumeric());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_L))
		{
			point.GetGeographicGeometry().setLongitude(GetFormatter().GetFields()[FormCardField.FORMCRD_L].GetNumeric());
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_H))
		{
			point.GetGeographicGeometry().setHeight(GetFormatter().GetFields()[FormCardField.FORMCRD_H].GetNumeric());
		}

		// Parts that are missing count as zero. For example, 50° 30' 36" gives 50 + 30/60 +
		// 36/3600 = 50.51 degrees, while minutes alone of 30 give 0.5.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BD) || GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BM) || GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BS))
		{
			latitude = 0.0;

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BD))
			{
				latitude = GetFormatter().GetFields()[FormCardField.FORMCRD_BD].GetNumeric();
			}

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BM))
			{
				latitude += GetFormatter().GetFields()[FormCardField.FORMCRD_BM].GetNumeric() / 60.0;
			}

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_BS))
			{
				latitude += GetFormatter().GetFields()[FormCardField.FORMCRD_BS].GetNumeric() / 60.0 / 60.0;
			}

			// The decimal degrees go through GAngle.FromDegrees, unlike the direct B and L fields
			// above, which store the numeric value as read.
			point.GetGeographicGeometry().setLatitude((double)GAngle.FromDegrees(latitude));
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LD) || GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LM) || GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LS))
		{
			longitude = 0.0;

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LD))
			{
				longitude = GetFormatter().GetFields()[FormCardField.FORMCRD_LD].GetNumeric();
			}

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LM))
			{
				longitude += GetFormatter().GetFields()[FormCardField.FORMCRD_LM].GetNumeric() / 60.0;
			}

			if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_LS))
			{
				longitude += GetFormatter().GetFields()[FormCardField.FORMCRD_LS].GetNumeric() / 60.0 / 60.0;
			}

			point.GetGeographicGeometry().setLongitude((double)GAngle.FromDegrees(longitude));
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_PREC1))
		{
			if (!String.IsNullOrWhiteSpace(GetFormatter().GetFields()[FormCardField.FORMCRD_PREC1].GetText()))
			{
				point.GetPrimaryGeometry().SetPrecision((GPntPrec)GetFormatter().GetFields()[FormCardField.FORMCRD_PREC1].GetText()[0]);
			}
			else
			{
				point.GetPrimaryGeometry().ClearPrecision();
			}
		}

		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_PREC2))
		{
			if (!String.IsNullOrWhiteSpace(GetFormatter().GetFields()[FormCardField.FORMCRD_PREC2].GetText()))
			{
				point.GetSecondaryGeometry().SetPrecision((GPntPrec)GetFormatter().GetFields()[FormCardField.FORMCRD_PREC2].GetText()[0]);
			}
			else
			{
				point.GetSecondaryGeometry().ClearPrecision();
			}
		}

		// The overall precision goes through ValidationRules.ApplyPrecision after the per-geometry
		// fields, so it has the last word over them.
		if (GetFormatter().IsFieldFilled(FormCardField.FORMCRD_PREC))
		{
			if (!String.IsNullOrWhiteSpace(GetFormatter().GetFields()[FormCardField.FORMCRD_PREC].GetText()))
			{
				ValidationRules.ApplyPrecision(point, (GPntPrec)GetFormatter().GetFields()[FormCardField.FORMCRD_PREC].GetText()[0]);
			}
			else
			{
				point.ClearPrecision();
			}
		}

		// Extended-info slots map to consecutive form fields starting at value 11: slot 0 reads
		// field 11, slot 2 reads field 13.
		for (index = 0; index < GPoint.ExtendedInfoCount; index++)
		{
			if (GetFormatter().IsFieldFilled((FormCardField)(11 + index)))
			{
				point.SetExtendedInfoAt(index, GetFormatter().GetFields()[(FormCardField)(11 + index)].GetNumeric());
			}
		}

		// A point with geographic values but no fixed position is marked as geographic before it
		// is stored.
		if (point.IsGeographicDefined() && !point.IsFixed())
		{
			point.SetGeographicPosition(true);
		}

		// The point is stored before the callback runs, so the callback, which is passed m, can
		// reach it.
		m.GetSettings().GetPrimaryMeasData().SetPoint(point);

		// A point that is fixed, geographic or free goes to the point-mode callback, and a false
		// result cancels the import. Any other point returns show_option_popup instead.
		if (point.IsFixed() || point.IsGeographicDefined() || point.IsFree())
		{
			if (!m.GetSettings().GetPointMode()(m, null))
			{
				return MeasurementImporter2.ImportStatus.cancel;
			}
		}
		else
		{
			return MeasurementImporter2.ImportStatus.show_option_popup;
		}

		return MeasurementImporter2.ImportStatus.no_next;
	}
}


/// <summary>
/// Measures points against the baseline from startPoint to endPoint. The transformed first
/// coordinate becomes OrthoRad, the second becomes OrthoPerp, and the remainder of the baseline is
/// written as OrthoRadReverse.
/// </summary>
internal sealed class OrthogonalMeasureTask : ProjectionTaskBase
{
	public OrthoResult results = new OrthoResult();
	public OrthoPoints points = new OrthoPoints();
	/// <summary>
	/// Chooses the path in ProcessCore: when true, every source record is measured into the target;
	/// otherwise only the offset point is measured.
	/// </summary>
	private bool initialized;
	private GDataSource sourceDataSource, targetDataSource;
	/// <summary>
	/// Copies of the baseline ends from the last rebuild; ProcessCore compares against them to skip
	/// rebuilding when nothing changed.
	/// </summary>
	private GPoint lastStartPoint, lastEndPoint;
	/// <summary>
	/// Set at each rebuild. It provides the end point's local X and the base that reverse distances
	/// are measured from.
	/// </summary>
	private GDistance baseLength;

	public bool GetInitialized()
	{
		return initialized;
	}

	public void SetInitialized(bool value)
	{
		initialized = value;
	}

	public GDataSource GetSourceDataSource()
	{
		return sourceDataSource;
	}

	public void SetSourceDataSource(GDataSource value)
	{
		sourceDataSource = value;
	}

	public GDataSource GetTargetDataSource()
	{
		return targetDataSource;
	}

	public void SetTargetDataSource(GDataSource value)
	{
		targetDataSource = value;
	}

	public override void ClearInput()
	{ }

	/// <summary>
	/// Writes the report header. Licensed output also gets a closed table of the two baseline
	/// points, and then a second table header is opened for the measured rows.
	/// </summary>
	public void InitializeFormFields()
	{
		GetReference().BeginRecord(Messages.Message154());
		GetReference().WriteLicenseNotice();

		if (GetReference().IsLicensed())
		{
			GetReference().WriteRaw(Messages.Message156(), default(ActionMode));
			GetReference().TryWriteRow((ColumnDescriptor)Messages.Message155(), null);
			GetReference().SetFieldKind(Column.PntId, ColumnKind.PntId, null);
			GetReference().SetFieldKind(Column.X, ColumnKind.Coord_X, null);
			GetReference().SetFieldKind(Column.Y, ColumnKind.Coord_Y, null);
			GetReference().SetFieldKind(Column.OrthoRad, ColumnKind.Distance, null);
			GetReference().SetFieldKind(Column.OrthoPerp, ColumnKind.Distance, null);
			GetReference().SetFieldFlag(Column.OrthoRadReverse, true, null);
			GetReference().WriteRecords(ActionMode.Table);

			// The start row has radial and perpendicular distances of 0; the end row has radial
			// distance baseLength and perpendicular 0.
			GetReference().SetValue(Column.OrthoRad, new GDistance(0.0));
			GetReference().SetValue(Column.OrthoPerp, new GDistance(0.0));
			GetReference().WritePointData(points.startPoint);

			GetReference().SetValue(Column.OrthoRad, new GDistance(baseLength));
			GetReference().SetValue(Column.OrthoPerp, new GDistance(0.0));
			GetReference().WritePointData(points.endPoint);

			GetReference().WriteTrailer(ActionMode.Table);
		}

		// Rows written later by WriteMeasurement fall under this second header, which declares
		// OrthoRadReverse as a distance column.
		GetReference().WriteRaw(Messages.Message157(), default(ActionMode));
		GetReference().TryWriteRow((ColumnDescriptor)Messages.Message155(), null);
		GetReference().SetFieldKind(Column.PntId, ColumnKind.PntId, null);
		GetReference().SetFieldKind(Column.X, ColumnKind.Coord_X, null);
		GetReference().SetFieldKind(Column.Y, ColumnKind.Coord_Y, null);
		GetReference().SetFieldKind(Column.OrthoRad, ColumnKind.Distance, null);
		GetReference().SetFieldKind(Column.OrthoPerp, ColumnKind.Distance, null);
		GetReference().SetFieldKind(Column.OrthoRadReverse, ColumnKind.Distance, null);
		GetReference().WriteRecords(ActionMode.Table);
	}

	/// <summary>
	/// Writes one report row from values ComputeOrtho has already placed in measData.
	/// </summary>
	private void WriteMeasurement(IFullPointRecord point, GMeasData measData, GDistance reverseDistance)
	{
		GetReference().SetValue(Column.OrthoRad, measData.GetOrthogonalRad());
		GetReference().SetValue(Column.OrthoPerp, measData.GetOrthogonalPerp());
		GetReference().SetValue(Column.OrthoRadReverse, reverseDistance);
		measData.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
		GetReference().WritePointData(point);
	}

	/// <summary>
	/// Matches the task's points (start, end and offset point) through the recorder of a store, as
	/// the other tasks record theirs; a cancel stops at once.
	/// </summary>
	public bool Record(PointRecorder2 recorder, KeyBinding2 binding)
	{
		// MatchPoint takes the point by ref and may replace it, so each result is stored back only
		// after a non-cancelled match. A cancel leaves the later points untouched.
		GPoint point = points.startPoint;
		if (recorder.MatchPoint(ref point, binding) == PointRecorder2.MatchResult.Cancelled)
		{
			return false;
		}

		points.startPoint = point;
		point = points.endPoint;
		if (recorder.MatchPoint(ref point, binding) == PointRecorder2.MatchResult.Cancelled)
		{
			return false;
		}

		points.endPoint = point;
		point = points.offsetPoint;
		if (recorder.MatchPoint(ref point, binding) == PointRecorder2.MatchResult.Cancelled)
		{
			return false;
		}

		points.offsetPoint = point;
		return true;
	}

	/// <summary>
	/// Shows both baseline ends in green and the line between them in blue within a single
	/// selection.
	/// </summary>
	public void ShowPreview()
	{
		ViewerCommands.BeginSelection();
		ViewerCommands.AddPoint(points.startPoint, ViewerCommands.LabelAlignment.green, default(ViewerCommands.LabelPlacement));
		ViewerCommands.AddPoint(points.endPoint, ViewerCommands.LabelAlignment.green, default(ViewerCommands.LabelPlacement));
		ViewerCommands.AddLine(points.startPoint, points.endPoint, ViewerCommands.LabelAlignment.blue, default(ViewerCommands.LabelPlacement));
		ViewerCommands.EndSelection();
	}

	public void ShowPoint(IFullPointRecord point)
	{
		ViewerCommands.BeginSelection();
		ViewerCommands.AddPoint(point, ViewerCommands.LabelAlignment.red, default(ViewerCommands.LabelPlacement));
		ViewerCommands.EndSelection();
	}

	/// <summary>
	/// Divides the transformed coordinates by the line-options scale factor. For example, with
	/// baseLength 100, a first coordinate of 30 and a scale factor of 2, the radial distance is 15
	/// and the reverse distance is (100 - 30) / 2 = 35. The method writes the row, shows the point,
	/// and then returns true.
	/// </summary>
	private bool ComputeOrtho(IFullPointRecord point, GMeasData measData, out GDistance reverseDistance)
	{
		GPoint projected = Calibration.TransformPoint(point, CalcOptions.orthoNav);
		measData.SetOrthogonalRad((GDistance)((double)projected.GetCoordinateA() / AppHost.GetUserSettings().GetLineOptions().GetScaleFactor()));
		measData.SetOrthogonalPerp((GDistance)((double)projected.GetCoordinateB() / AppHost.GetUserSettings().GetLineOptions().GetScaleFactor()));

		reverseDistance = (GDistance)(((double)baseLength - (double)projected.GetCoordinateA()) / AppHost.GetUserSettings().GetLineOptions().GetScaleFactor());
		measData.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
		this.WriteMeasurement(point, measData, reverseDistance);
		this.ShowPoint(point);
		return true;
	}

	protected override bool ProcessCore(KeyBinding2 key)
	{
		// Both baseline ends must be fully populated before any calibration is built.
		if (!points.startPoint.IsFullyPopulated())
		{
			SetPhase(DrawingElement.CalcResult.ortho_error_point1);
			return false;
		}

		if (!points.endPoint.IsFullyPopulated())
		{
			SetPhase(DrawingElement.CalcResult.ortho_error_point1);
			return false;
		}

		// A changed start or end resets the report recorder and rebuilds the calibration. The new
		// control pairs place the start at (0,0) and the end at (baseLength,0), and the transform
		// kind is set to identity.
		if (!GPoint.AreEqual(points.startPoint, lastStartPoint) || !GPoint.AreEqual(points.endPoint, lastEndPoint))
		{
			SetReference(new PointRecorder(this));
			Calibration.options |= CalcOptions.forceFinish;
			Calibration.points.ClearEntries();
			PositionErrorInfo info = new PositionErrorInfo();
			info.ReferencePoint = points.startPoint.GetTypedItem();
			info.SetPoint(points.startPoint.GetTypedItem());
			info.Point().SetXValue(0.0);
			info.Point().SetYValue(0.0);
			Calibration.points.InsertEntry(info, -1);
			info = new PositionErrorInfo();
			info.ReferencePoint = points.endPoint.GetTypedItem();
			info.SetPoint(points.endPoint.GetTypedItem());
			baseLength = GeometryOps.Distance(points.startPoint, points.endPoint);
			info.Point().SetXValue((double)baseLength);
			info.Point().SetYValue(0.0);
			Calibration.points.InsertEntry(info, -1);
			Calibration.transformKind = TransformKind.XF_IDENT;
			this.RegisterReport();
			// The baseline is remembered only after a successful rebuild, so a second call with
			// the same points skips this block.
			lastStartPoint = points.startPoint.GetTypedItem();
			lastEndPoint = points.endPoint.GetTypedItem();
			this.InitializeFormFields();
			this.ShowPreview();
		}

		// An invalid transform fails the step; the error message is shown only when the triggering
		// key was Enter.
		if (!Calibration.IsTransformValid())
		{
			SetPhase(DrawingElement.CalcResult.store_record_error);
			if (key != null && key.GetModifier() == Modifiers2.Enter)
			{
				AppHost.ShowErrorMessage(LogLevel3.not_saved_data, LocalizedStrings.ResourceString252(), null, null, default(MessageOptions));
			}

			return false;
		}

		if (this.GetInitialized())
		{
			// In batch mode, a key other than Enter is refused, while a null key goes ahead.
			if ((key != null) && (key.GetModifier() != Modifiers2.Enter))
			{
				SetPhase(DrawingElement.CalcResult.numPoints_error);
				return false;
			}

			// Station and orientation records take their orthogonal values from the first two
			// calibration entries. If either add fails, processing stops with false.
			GMeasData station = new GMeasData();
			AppHost.GetMeasurementConverter().ApplyMeasurementData(station, points.startPoint);
			station.AddAttribute(DataObjectAttributes.Station);
			station.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
			station.SetOrthogonalRad(new GDistance((double)Calibration.points[0].Point().GetCoordinateA()));
			station.SetOrthogonalPerp(new GDistance((double)Calibration.points[0].Point().GetCoordinateB()));
			if (!this.GetTargetDataSource().AddObject(station, null, default(GDataSource.SourceKind), null))
			{
				return false;
			}

			GMeasData orientation = new GMeasData();
			AppHost.GetMeasurementConverter().ApplyMeasurementData(orientation, points.endPoint);
			orientation.AddAttribute(DataObjectAttributes.Orientation);
			orientation.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
			orientation.SetOrthogonalRad(new GDistance((double)Calibration.points[1].Point().GetCoordinateA()));
			orientation.SetOrthogonalPerp(new GDistance((double)Calibration.points[1].Point().GetCoordinateB()));
			if (!this.GetTargetDataSource().AddObject(orientation, null, default(GDataSource.SourceKind), null))
			{
				return false;
			}

			// For a source whose kind is above zero, the cursor skips unselected records.
			GDataSourceCursor cursor = new GDataSourceCursor(GetSourceDataSource(), default(GDataSourceCursor.eOptions), null);
			if (GetSourceDataSource().GetKind() > 0)
			{
				cursor.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
			}

			while (cursor.MoveNextFiltered())
			{
				IFullPointRecord record = cursor.GetCoordsObject();
				// A row with no coordinate object ends the whole pass, not just that row.
				if (record == null)
				{
					break;
				}

				// The two baseline points are skipped because they were already written as station
				// and orientation.
				if (GPntId.AreEqual(record.GetId(), points.startPoint.PntId()) || GPntId.AreEqual(record.GetId(), points.endPoint.PntId()))
				{
					continue;
				}

				GMeasData measData = new GMeasData();
				AppHost.GetMeasurementConverter().ApplyMeasurementData(measData, record);
				// Each call overwrites results.perpendicularDistance with that record's reverse
				// distance, so after the loop it holds the last record's value. A failed add stops
				// the loop, but the step still returns true.
				if (this.ComputeOrtho(record, measData, out results.perpendicularDistance))
				{
					if (!this.GetTargetDataSource().AddObject(measData, null, default(GDataSource.SourceKind), null))
					{
						break;
					}
				}
			}

			SetPhase(DrawingElement.CalcResult.mouse_second_point);
			return true;
		}

		// In single mode, a fresh measurement object receives the offset point's values on each
		// call.
		results.measureData = new GMeasData();
		if (this.ComputeOrtho(points.offsetPoint, results.measureData, out results.perpendicularDistance))
		{
			SetPhase(DrawingElement.CalcResult.mouse_second_point);
			return true;
		}

		SetPhase(DrawingElement.CalcResult.going_backwards);
		return false;
	}

	/// <summary>
	/// Three empty points that Record replaces as they are matched.
	/// </summary>
	public sealed class OrthoPoints
	{
		public GPoint startPoint = new GPoint(default(GDataObject.CreationOptions));
		public GPoint endPoint = new GPoint(default(GDataObject.CreationOptions));
		public GPoint offsetPoint = new GPoint(default(GDataObject.CreationOptions));
	}

	/// <summary>
	/// Output of the most recent single or batch measurement.
	/// </summary>
	public sealed class OrthoResult
	{
		public GDistance perpendicularDistance;
		public GMeasData measureData = new GMeasData();
		private bool isValid;

		public bool GetIsValid()
		{
			return this.isValid;
		}

		public void SetIsValid(bool value)
		{
			this.isValid = value;
		}
	}

	/// <summary>
	/// Report columns this task fills, with SetFieldKind and SetValue addressing them by name.
	/// </summary>
	private enum Column {
		PntId, X, Y, OrthoRad, OrthoPerp, OrthoRadReverse
	}
}
