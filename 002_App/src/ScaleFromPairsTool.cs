/*
 * Walks the primary data source's measurements in order and handles each distance measured from a
 * station point. If the distance is still flagged as not scale-corrected, it computes a scale
 * factor at the midpoint of the two points, rewrites the distance and clears the flag. The last
 * station point seen supplies the first point of every pair. Each pair examined gets a report row,
 * holding either the scale results or a note on why it was skipped. All updates run inside one
 * transaction.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class ScaleFromPairsTool : SourceSearchBase
{
	private LambertConicTransform.ProjectionFlags m_scaleFlags;
	private bool m_onlySelected;

	public ScaleFromPairsTool()
	{
		SetText(ResourceStrings8.ScaleFromPairsTitle());
	}

	public LambertConicTransform.ProjectionFlags GetScaleFlags()
	{
		return m_scaleFlags;
	}

	public void SetScaleFlags(LambertConicTransform.ProjectionFlags value)
	{
		m_scaleFlags = value;
	}

	public bool GetOnlySelected()
	{
		return m_onlySelected;
	}

	public void SetOnlySelected(bool value)
	{
		m_onlySelected = value;
	}

	/// <summary>
	/// Returns false only when there is no primary source, or when that source is not polar,
	/// orthogonal or levelling data. Otherwise it returns true, even if an update fails partway.
	/// </summary>
	public bool ApplyScaleToPairs(KeyBinding2 binding)
	{
		if (GetPrimarySource() == null)
			return false;

		if (!GetPrimarySource().IsPolarOrOrthogonalOrLevelling())
			return false;

		// One transform is reused for every pair; only its input point and flags change per pair.
		LambertConicTransform transform = new LambertConicTransform();
		transform.SetFlags(CalcOptions.ScaleOnly);

		var report = GetReference();
		report.BeginRecord(ResourceStrings8.ScaleFromPairsTitle());
		report.TryWriteRow((ColumnDescriptor)ResourceStrings8.ScaleFromPairsColumns(), null);
		report.SetFieldKind(ResultField.Pnt1, ColumnKind.PntId, null);
		report.SetFieldKind(ResultField.Pnt2, ColumnKind.PntId, null);
		report.SetFieldKind(ResultField.DistUnscaled, ColumnKind.Distance, null);
		report.SetFieldKind(ResultField.Scale, ColumnKind.Float, null);
		report.SetFieldIndex(ResultField.Scale, 12);
		report.SetFieldOrder(ResultField.Scale, 15, null);
		report.SetFieldKind(ResultField.ScaleMmPer100m, ColumnKind.Float, null);
		report.SetFieldIndex(ResultField.ScaleMmPer100m, 1);
		report.SetFieldOrder(ResultField.ScaleMmPer100m, 8, null);
		report.SetFieldKind(ResultField.DistScaled, ColumnKind.Distance, null);
		report.SetFieldKind(ResultField.Note, ColumnKind.Text, null);
		report.SetFieldOrder(ResultField.Note, 20, null);

		// The options block records which of position and height were enabled for this run.
		TextTable options = new TextTable(ResourceStrings8.ScaleOptionsCaption());
		options.AddEntry(ResourceStrings8.ScalePositionOption(), (GetScaleFlags() & LambertConicTransform.ProjectionFlags.Position) != 0);
		options.AddEntry(ResourceStrings8.ScaleHeightOption(), (GetScaleFlags() & LambertConicTransform.ProjectionFlags.Height) != 0);
		report.ApplyLayout(options, FormatOptions.None);
		report.WriteBlankLines(1);
		report.WriteRecords(ActionMode.Table);

		// firstPoint caches the looked-up station record. firstPointId holds the current station's
		// id and stays null until a station point is read, so distances before any station are
		// skipped.
		IFullPointRecord firstPoint = null;
		IKeyedItem firstPointId = null;

		GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
		cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.IncludeDeactivated);

		using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
		{
			while (cursor.SkipForward())
			{
				GMeasData measurement = cursor.GetMeasData();
				// A new station clears the cached record, so it is looked up again for this
				// station's own distances.
				if (measurement.IsStationPoint())
				{
					firstPoint = null;
					firstPointId = measurement.PntId();
					continue;
				}

				if (GetOnlySelected() && !measurement.IsSelected)
					continue;

				if (!measurement.IsDistance() || firstPointId == null)
					continue;

				report.SetValue(ResultField.Pnt1, firstPointId);
				report.SetValue(ResultField.Pnt2, measurement.PntId());
				report.SetValue(ResultField.DistUnscaled, measurement.GetDistance());

				// Rows without the not-corrected flag are reported but left unchanged, so running
				// the tool twice does not scale a distance twice.
				if (!measurement.HasAttribute(DataObjectAttributes.ScaleNotCorrected))
				{
					report.SetValue(ResultField.Note, ResourceStrings8.ScaleAlreadyCorrected());
					report.FlushRecords(null);
					continue;
				}

				// The station is looked up once, on its first distance that needs scaling.
				if (firstPoint == null)
					firstPoint = AppHost.GetMessageHub().FindPoint(firstPointId, null, DrawFlags.None);

				if (firstPoint == null)
				{
					report.SetValue(ResultField.Note, ResourceStrings8.FirstPointNotFound());
					report.FlushRecords(null);
					continue;
				}

				IFullPointRecord secondPoint = AppHost.GetMessageHub().FindPoint(measurement.PntId(), null, DrawFlags.None);
				if (secondPoint == null)
				{
					report.SetValue(ResultField.Note, ResourceStrings8.SecondPointNotFound());
					report.FlushRecords(null);
					continue;
				}

				// Coordinates not enabled by the flags stay unset on the midpoint.
				GPoint midpoint = new GPoint(GDataObject.CreationOptions.None);

				if ((GetScaleFlags() & LambertConicTransform.ProjectionFlags.Position) != 0)
				{
					if (!firstPoint.IsFixed())
					{
						report.SetValue(ResultField.Note, ResourceStrings8.FirstPointNoPosition());
						report.FlushRecords(null);
						continue;
					}

					if (!secondPoint.IsFixed())
					{
						report.SetValue(ResultField.Note, ResourceStrings8.SecondPointNoPosition());
						report.FlushRecords(null);
						continue;
					}

					// Each coordinate is halved before adding, so 100 and 200 give 50 + 100 = 150.
					midpoint.SetXValue((double)firstPoint.GetCoordinateA() / 2d + (double)secondPoint.GetCoordinateA() / 2d);
					midpoint.SetYValue((double)firstPoint.GetCoordinateB() / 2d + (double)secondPoint.GetCoordinateB() / 2d);
				}

				// Height checks IsFree on both points, where position checks IsFixed.
				if ((GetScaleFlags() & LambertConicTransform.ProjectionFlags.Height) != 0)
				{
					if (!firstPoint.IsFree())
					{
						report.SetValue(ResultField.Note, ResourceStrings8.FirstPointNoHeight());
						report.FlushRecords(null);
						continue;
					}

					if (!secondPoint.IsFree())
					{
						report.SetValue(ResultField.Note, ResourceStrings8.SecondPointNoHeight());
						report.FlushRecords(null);
						continue;
					}

					midpoint.SetZValue((double)firstPoint.GetCoordinateC() / 2d + (double)secondPoint.GetCoordinateC() / 2d);
				}

				transform.Input.SetPoint(midpoint);
				transform.Input.SetFlags(GetScaleFlags());

				// An out-of-range phase gets its own note; every other failure gets a general one.
				if (!transform.TryProcess(binding))
				{
					if (transform.GetPhase() == DrawingElement.CalcResult.OutOfRange)
						report.SetValue(ResultField.Note, ResourceStrings8.ScaleOutOfRange());
					else
						report.SetValue(ResultField.Note, ResourceStrings8.ScaleCalculationFailed());
					report.FlushRecords(null);
					continue;
				}

				// For example, 250 m with scale 1.0002 becomes 250.05 m.
				double scale = transform.Output.GetScaleFactor();
				GDistance scaledDistance = (GDistance)((double)measurement.GetDistance() * scale);
				measurement.SetDistance(scaledDistance);
				measurement.SetAttribute(DataObjectAttributes.ScaleNotCorrected, false);

				// A failed update stops the walk. The trailer is still written and the method
				// still returns true.
				if (!cursor.Update(measurement, transaction, NotifyMode.Deferred, GDataSource.StoreOptions.None))
					break;

				report.SetValue(ResultField.Scale, scale);
				report.SetValue(ResultField.DistScaled, scaledDistance);
				// Millimetres per 100 m: scale 1.0002 gives 0.0002 × 100000 = 20.
				report.SetValue(ResultField.ScaleMmPer100m, (scale - 1d) * 100000d);
				report.FlushRecords(null);
			}
		}

		report.WriteTrailer(ActionMode.Table);
		// Raised even when no distance changed.
		GetPrimarySource().NotifyContentsChanged();
		return true;
	}

	private enum ResultField
	{
		Pnt1 = 0,
		Pnt2 = 1,
		DistUnscaled = 2,
		Scale = 3,
		ScaleMmPer100m = 4,
		DistScaled = 5,
		Note = 6,
	}
}
