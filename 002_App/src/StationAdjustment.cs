/*
 * Orients a survey station: it collects the observations that follow a station record in a data
 * cursor, estimates the orientation as a weighted mean of per-point estimates from fixed points,
 * and then derives residuals, tolerance rules and a report. FromCursor fills Observations. Compute
 * runs the whole chain in this order: ClearResults, the estimation loops, ComputeResiduals,
 * WriteReport and BuildToleranceRules. Each observation's bearing first holds its orientation
 * estimate, and ComputeResiduals turns it into a residual, so that step has to follow the mean.
 * ComputeHeights separately derives station height differences, and Reset2 (run by the constructor
 * and by Receive) starts the object afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed partial class StationAdjustment : DrawingElement, IObjectReceiver
{
	/// <summary>
	/// Receives the ComputationStarted and ComputationFinished events in Compute, but only when it
	/// is a PageBase.
	/// </summary>
	private ComponentBase listener;
	private ControlGroup referenceA;
	private ControlGroup referenceB;
	private bool active;
	private bool locked;
	/// <summary>
	/// Defaults to true.
	/// </summary>
	private bool required = true;
	/// <summary>
	/// One entry per target read by FromCursor. TextVisible marks the enabled entries, which
	/// CountEnabled counts and which feed the mean, the residual maxima and the report sums.
	/// </summary>
	internal List<MeasureErrorState> Observations;
	/// <summary>
	/// Set to true only near the end of a successful Compute; later checks in Compute can set it
	/// back to false.
	/// </summary>
	private bool isComputed;
	/// <summary>
	/// Weighted mean orientation in radians, normalised. It is reset to default by ClearResults.
	/// </summary>
	private GAngle orientation;
	/// <summary>
	/// Largest absolute angle residual, in radians, over the enabled fixed observations, set by
	/// ComputeResiduals.
	/// </summary>
	private GAngle maxAngleResidual;
	/// <summary>
	/// Largest transverse offset, that is the absolute residual in radians times the grid distance,
	/// over the enabled fixed observations.
	/// </summary>
	private GDistance maxDistanceResidual;
	/// <summary>
	/// Largest absolute difference between grid and measured distance over the enabled fixed
	/// observations that have a measured distance.
	/// </summary>
	private GDistance maxDistanceCorrection;
	private GHeight heightCorrection;
	/// <summary>
	/// Reset2 puts an empty point here. FromCursor replaces it with the resolved station point, or
	/// with a point built from the station record when nothing resolves.
	/// </summary>
	private GPoint station;
	/// <summary>
	/// FromCursor takes this from the station record's target height. Compute and ComputeHeights do
	/// no height work unless it is ready.
	/// </summary>
	private GHeight instrumentHeight;
	/// <summary>
	/// FeatureFlag bits. FromCursor reads IncludeUnknownPoints and Compute reads Suspended.
	/// </summary>
	private StationAdjustment.FeatureFlag options;

	#region Konstruktor teljes inicializálással
	public StationAdjustment()
	{
		this.Reset2();
	} // public StationAdjustment()
	#endregion Konstruktor teljes inicializálással

	#region Getter és setter függvények
	public ComponentBase GetListener() { return this.listener; }
	public void SetListener(ComponentBase value) { this.listener = value; }
	public ControlGroup GetReferenceA() { return this.referenceA; }
	public void SetReferenceA(ControlGroup value) { this.referenceA = value; }
	public ControlGroup GetReferenceB() { return this.referenceB; }
	public void SetReferenceB(ControlGroup value) { this.referenceB = value; }
	public bool GetActive() { return this.active; }
	public void SetActive(bool value) { this.active = value; }
	public bool GetLocked() { return this.locked; }
	public void SetLocked(bool value) { this.locked = value; }
	// Whether the orientation must be given (a traverse may leave its start or end orientation out).
	public bool IsRequired() { return this.required; }
	public void SetRequired(bool value) { this.required = value; }

	public bool HasStation()
	{
		return this.GetStation() != null;
	}

	/// <summary>
	/// True only when a station point exists, its id is ready and the point is fixed.
	/// </summary>
	public bool HasFixedStation()
	{
		return this.GetStation() != null && this.GetStation().PntId().IsReady() && this.GetStation().IsFixed();
	} // public bool HasFixedStation()

	public bool GetIsComputed() { return this.isComputed; }
	public void SetIsComputed(bool value) { this.isComputed = value; }
	public GAngle GetOrientation() { return this.orientation; }
	public void SetOrientation(GAngle value) { this.orientation = value; }
	public GAngle GetMaxAngleResidual() { return this.maxAngleResidual; }
	public void SetMaxAngleResidual(GAngle value) { this.maxAngleResidual = value; }
	public GDistance GetMaxDistanceResidual() { return this.maxDistanceResidual; }
	public void SetMaxDistanceResidual(GDistance value) { this.maxDistanceResidual = value; }
	public GDistance GetMaxDistanceCorrection() { return this.maxDistanceCorrection; }
	public void SetMaxDistanceCorrection(GDistance value) { this.maxDistanceCorrection = value; }
	public GHeight GetHeightCorrection() { return this.heightCorrection; }
	public void SetHeightCorrection(GHeight value) { this.heightCorrection = value; }
	public GPoint GetStation() { return this.station; }
	public void SetStation(GPoint value) { this.station = value; }
	public GHeight GetInstrumentHeight() { return this.instrumentHeight; }
	public void SetInstrumentHeight(GHeight value) { this.instrumentHeight = value; }
	public StationAdjustment.FeatureFlag GetOptions() { return this.options; }
	public void SetOptions(StationAdjustment.FeatureFlag value) { this.options = value; }
	#endregion Getter és setter függvények

	#region Mérések kezelése
	/// <summary>
	/// Counts every TextVisible observation, fixed or not. Compute and WriteReport use this count
	/// as the number of observations n.
	/// </summary>
	public int CountEnabled()
	{
		return this.Observations.Where(q => q.TextVisible).Count();
	} // public int CountEnabled()

	public int GetObservationCount()
	{
		return this.Observations.Count;
	} // public int GetObservationCount()

	/// <summary>
	/// Creates the new list before ClearResults runs, so ClearResults iterates an empty list and
	/// only resets the result fields. The result is an empty station point, no observations, not
	/// computed, and active.
	/// </summary>
	public void Reset2()
	{
		this.SetStation(new GPoint(GDataObject.CreationOptions.None));
		this.Observations = new List<MeasureErrorState>();
		this.SetIsComputed(false);
		this.SetActive(true);
		this.ClearResults();
	} // public void Reset2()

	/// <summary>
	/// Appends with no duplicate check and always returns true.
	/// </summary>
	public bool AddObservation(MeasureErrorState observation)
	{
		this.Observations.Add(observation);
		return true;
	} // public bool AddObservation(MeasureErrorState observation)

	/// <summary>
	/// Reads one station setup from the cursor: the current record, if it is a station record, and
	/// then the following records up to the next station record. Returns the filled adjustment, or
	/// null when no observation was kept or when a record has no measurement data.
	/// </summary>
	public static StationAdjustment FromCursor(GDataSourceCursor cursor, KeyBinding2 keyBinding, StationAdjustment target, CalcOptions calcOptions)
	{
		// A missing key binding is replaced by a fresh one, so point resolution and the IsEnabled
		// check below always have one.
		if (keyBinding == null)
		{
			keyBinding = new KeyBinding2();
		}
		StationAdjustment adjustment;
		// A new adjustment takes its flags from calcOptions. A given target keeps its own flags,
		// but its observations are cleared below in either case.
		if (target == null)
		{
			adjustment = new StationAdjustment();
			adjustment.SetFlags(calcOptions);
		}
		else
		{
			adjustment = target;
		}
		AppState.Reset();
		adjustment.Observations.Clear();
		GDataSourceCursor reader = cursor.Clone();
		if ((calcOptions & CalcOptions.SelectedOnly) != 0)
		{
			// With SelectedOnly, the cloned reader also skips unselected records while moving.
			reader.SetSearchFlags(reader.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
		}
		GMeasData measData = reader.GetMeasData();
		// Station point and instrument height are set only when the current record is a station
		// record. Otherwise the station stays as it was, which is an empty point for a new
		// adjustment.
		if (measData.HasAttribute(DataObjectAttributes.Station))
		{
			if (measData.HasTargetHeight())
			{
				adjustment.SetInstrumentHeight(measData.GetTargetHeight());
			}
			adjustment.SetStation(AppHost.GetMessageHub().ResolvePoint(measData.PntId(), keyBinding, DrawFlags.None));
			// If no point resolves for the station id, a new point is filled from the station
			// measurement itself.
			if (adjustment.GetStation() == null)
			{
				adjustment.SetStation(new GPoint(GDataObject.CreationOptions.None));
				AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(adjustment.GetStation(), measData);
			}
		} // if (measData.HasAttribute(DataObjectAttributes.Station))
		while (reader.MoveNextFiltered())
		{
			measData = reader.GetMeasData();
			// A record without measurement data abandons the whole read, even when observations
			// were already collected.
			if (measData == null)
			{
				return null;
			}
			// The next station record ends this setup.
			if (measData.HasAttribute(DataObjectAttributes.Station))
			{
				break;
			}
			if ((calcOptions & CalcOptions.SelectedOnly) != 0 && !reader.GetCurrentObject().IsSelected)
			{
				continue;
			}
			// When OrientsMarked is set, untagged records are skipped unless IncludeUnknownPoints
			// is set.
			if (AppHost.GetUserSettings().GetCalculationSettings().OrientsMarked && !reader.GetCurrentObject().MatchesFilter(AttributeFilter.Tagged) && (adjustment.GetOptions() & StationAdjustment.FeatureFlag.IncludeUnknownPoints) == 0)
			{
				continue;
			}
			if (!measData.HasHzAngle())
			{
				continue;
			}
			GPoint point = null;
			bool isFixed = false;
			// The target point is resolved only for records with the Orientation attribute, or for
			// every record when OrientsMarked is off. Otherwise the point stays null and the
			// observation counts as not fixed.
			if (measData.HasAttribute(DataObjectAttributes.Orientation) || !AppHost.GetUserSettings().GetCalculationSettings().OrientsMarked)
			{
				point = AppHost.GetMessageHub().ResolvePoint(measData.PntId(), keyBinding, DrawFlags.None);
			}
			// A key binding that becomes enabled during resolution stops the read; the
			// observations collected so far are kept.
			if (keyBinding.IsEnabled())
			{
				break;
			}
			if (point != null && point.IsFixed())
			{
				isFixed = true;
			}
			// Targets that are not fixed points are kept only with IncludeUnknownPoints.
			if (!isFixed && (adjustment.GetOptions() & StationAdjustment.FeatureFlag.IncludeUnknownPoints) == 0)
			{
				continue;
			}
			// When missing angles are reported, the distance is cleared but the observation is
			// still kept.
			if (AppHost.GetMeasurementConverter().ReportMissingAngles(measData))
			{
				measData.ClearDistance();
			}
			AppHost.GetMeasurementConverter().NormalizeFace2Angles(measData);
			if (AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
			{
				AppHost.GetMeasurementConverter().ConvertMeasAngles(measData);
				if (point != null)
				{
					AppHost.GetMeasurementConverter().ConvertPointAngles(point, -1, -1);
				}
			}
			// An unresolved target gets a new point that carries only the measured point id.
			if (point == null)
			{
				point = new GPoint(GDataObject.CreationOptions.None);
				point.SetPntId(measData.PntId());
			}
			MeasureErrorState errorState = new MeasureErrorState();
			errorState.SetPoint(point);
			errorState.SetMeasData(measData);
			// Non-fixed observations are hidden from the point and row displays. Compute and
			// WriteReport also skip them, because both check IsFixed.
			if (!isFixed)
			{
				errorState.AllVisible = false;
				errorState.SetPointsVisible(false);
			}
			adjustment.AddObservation(errorState);
		} // while (reader.MoveNextFiltered())
		// When nothing was kept this returns null, even though a passed target has already had its
		// observations cleared.
		if (adjustment.Observations.Count > 0)
		{
			return adjustment;
		}
		return null;
	} // public static StationAdjustment FromCursor(...)
	#endregion Mérések kezelése

	#region Számítás
	/// <summary>
	/// Resets each observation's errors and sets the orientation and the maxima to their default
	/// values. Compute later sets them to explicit zeros before it computes residuals.
	/// </summary>
	public void ClearResults()
	{
		foreach (MeasureErrorState observation in this.Observations)
		{
			observation.ResetErrors();
		}
		this.SetOrientation(default(GAngle));
		this.SetMaxAngleResidual(default(GAngle));
		this.SetHeightCorrection(default(GHeight));
		this.SetMaxDistanceResidual(default(GDistance));
		this.SetMaxDistanceCorrection(default(GDistance));
	} // public void ClearResults()

	/// <summary>
	/// Requires each fixed observation's bearing to hold its orientation estimate, as left by
	/// Compute. Calling this twice would subtract the orientation twice. Example: an estimate of
	/// 0.7854 rad and an orientation of 0.7850 rad give a residual of 0.0004 rad; at a grid
	/// distance of 250 m the base distance is 0.1 m.
	/// </summary>
	private void ComputeResiduals()
	{
		foreach (MeasureErrorState observation in this.Observations)
		{
			if (observation.Point().IsFixed())
			{
				// After Normalize, anything above π has 2π taken off, so a small negative
				// difference ends up as a signed value near zero instead of near 2π.
				observation.SetBearing((observation.GetBearing() - this.GetOrientation()).Normalize());
				if ((double)observation.GetBearing() > Math.PI)
				{
					observation.SetBearing(observation.GetBearing() - (GAngle)(2 * Math.PI));
				}
				// Disabled fixed observations still get a residual, but only enabled ones update
				// the maxima and the distance values.
				if (observation.TextVisible)
				{
					if (Math.Abs((double)observation.GetBearing()) > (double)this.GetMaxAngleResidual())
					{
						this.SetMaxAngleResidual((GAngle)Math.Abs((double)observation.GetBearing()));
					}
					GDistance distance = GeometryOps.Distance(this.GetStation(), observation.Point());
					observation.SetBaseDistance((GDistance)Math.Abs((double)observation.GetBearing() * (double)distance));
					if ((double)observation.GetBaseDistance() > (double)this.GetMaxDistanceResidual())
					{
						this.SetMaxDistanceResidual(observation.GetBaseDistance());
					}
					if (observation.GetMeasData().HasDistance())
					{
						observation.SetSlopeDistance((GDistance)Math.Abs((double)(distance - observation.GetMeasData().GetDistance())));
						if ((double)observation.GetSlopeDistance() > (double)this.GetMaxDistanceCorrection())
						{
							this.SetMaxDistanceCorrection(observation.GetSlopeDistance());
						}
					}
				} // if (observation.TextVisible)
			} // if (observation.Point().IsFixed())
		} // foreach (MeasureErrorState observation in this.Observations)
	} // private void ComputeResiduals()

	/// <summary>
	/// Returns an empty set when SkipTolerance is set. Otherwise each enabled observation gets an
	/// angle rule on its residual, and fixed ones also get distance and height rules when those
	/// errors are ready. Each rule is evaluated against GetReference and added only if IsApplicable
	/// holds.
	/// </summary>
	private RuleSet BuildToleranceRules()
	{
		RuleSet rules = new RuleSet();
		if ((this.GetFlags2() & CalcOptions.SkipTolerance) != 0)
		{
			return rules;
		}
		foreach (MeasureErrorState observation in this.Observations)
		{
			if (observation.TextVisible)
			{
				ToleranceConstraint angleRule = new ToleranceConstraint(ToleranceKind.TOL_OR);
				angleRule.SetDataType(DataType.Angle);
				angleRule.SetFirstValue((double)observation.GetBearing());
				if (angleRule.IsApplicable())
				{
					angleRule.SetMeasData(observation.GetMeasData());
					angleRule.SetFirstPoint(this.GetStation().PntId());
					angleRule.SetSecondPoint(observation.Point().PntId());
					angleRule.SetValue((double)observation.GetBearing());
					angleRule.Evaluate(this.GetReference(), this.GetFlags2());
					rules.AddItem(angleRule);
				}
				if (observation.Point().IsFixed())
				{
					if (observation.GetDistanceError().IsReady())
					{
						ToleranceConstraint distanceRule = new ToleranceConstraint(ToleranceKind.TOL_OR_RAD);
						distanceRule.SetDataType(DataType.Distance);
						distanceRule.SetFirstValue((double)observation.GetDistanceError());
						distanceRule.SetFirstPoint((IKeyedItem)this.GetStation().PntId());
						distanceRule.SetSecondPoint((IKeyedItem)observation.Point().PntId());
						if (distanceRule.IsApplicable())
						{
							distanceRule.SetMeasData(observation.GetMeasData());
							distanceRule.Evaluate(this.GetReference(), this.GetFlags2());
							rules.AddItem(distanceRule);
						}
					}
					if (observation.GetHeightError().IsReady())
					{
						ToleranceConstraint heightRule = new ToleranceConstraint(ToleranceKind.TOL_OR_HEIGHT);
						heightRule.SetDataType(DataType.Height);
						heightRule.SetFirstValue((double)observation.GetHeightError());
						heightRule.SetFirstPoint((IKeyedItem)this.GetStation().PntId());
						heightRule.SetSecondPoint((IKeyedItem)observation.Point().PntId());
						if (heightRule.IsApplicable())
						{
							heightRule.SetMeasData(observation.GetMeasData());
							heightRule.Evaluate(this.GetReference(), this.GetFlags2());
							rules.AddItem(heightRule);
						}
					}
				} // if (observation.Point().IsFixed())
			} // if (observation.TextVisible)
		} // foreach (MeasureErrorState observation in this.Observations)
		return rules;
	} // private RuleSet BuildToleranceRules()

	/// <summary>
	/// Returns isComputed, which is true only when the orientation was found and the later checks
	/// all passed. Every early return skips the ComputationFinished event.
	/// </summary>
	public bool Compute()
	{
		this.ClearResults();
		// The start event is skipped with Silent. The finish event at the end is not gated by
		// Silent.
		if ((this.GetFlags2() & CalcOptions.Silent) == 0 && !(this.GetListener() is null))
		{
			(this.GetListener() as PageBase)?.RaiseEvent(new BuildNode(EventKind.ComputationStarted, this));
		}
		this.SetIsComputed(false);
		// There is nothing to compute with no observations or when the Suspended option is set.
		if (this.Observations.Count < 1 || (this.GetOptions() & StationAdjustment.FeatureFlag.Suspended) != 0)
		{
			return false;
		}
		// An unpopulated station is reported to the parent's status text, and also to the
		// reference output when the adjustment is active.
		if (!GPoint.IsPopulatedPoint(this.GetStation()))
		{
			string message = string.Format(Messages.Message067(), this.GetReference().GetTranslator().Format(this.GetStation().PntId(), ValueFormatter.FormatOptions.Short));
			ItemUpdater.AddEntry(this.GetParent()?.GetStatusText(), message, LogLevel3.Error);
			if (this.IsActive())
			{
				this.GetReference().WriteRaw(message, ActionMode.Message);
			}
			return false;
		}
		GAngle angle = (GAngle)0d;
		GAngle minAngle = (GAngle)0d;
		GAngle maxAngle = (GAngle)0d;
		double scale = 0d;
		FormulaEvaluator evaluator = new FormulaEvaluator();
		bool isFirst = true;
		foreach (MeasureErrorState observation in this.Observations)
		{
			if (observation.Point().IsFixed())
			{
				// Only fixed points take part in the orientation. Each one gives the grid bearing
				// from the station minus the measured direction, normalised by Normalize, as its
				// orientation estimate.
				GAngle bearing = GeometryOps.Bearing(this.GetStation(), observation.Point(), CalcOptions.Quiet | CalcOptions.FullCircle);
				GDistance distance = GeometryOps.Distance(this.GetStation(), observation.Point());
				// A single fixed target without a usable bearing or distance aborts the whole
				// computation.
				if (!bearing.IsSet() || !distance.IsReady())
				{
					this.isComputed = false;
					return false;
				}
				angle = bearing;
				angle -= observation.GetMeasData().GetHzAngle();
				angle = angle.Normalize();
				observation.SetAngleError(angle);
				if (observation.GetMeasData().GetDistance().IsReady())
				{
					// Distance error is the grid distance minus the measured distance.
					observation.SetDistanceError(distance - observation.GetMeasData().GetDistance());
				}
				// The weight comes from the DirWeight setting evaluated at the grid distance. If
				// the formula fails, an error is shown and the computation stops.
				if (!evaluator.EvaluateTime((ColumnDescriptor)AppHost.GetUserSettings().GetCalculationSettings().DirWeight, (double)distance, out scale))
				{
					AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString010(), null, null, MessageOptions.None);
					ItemUpdater.ReportError(ErrorIds.lfd());
					return false;
				}
				observation.SetScale(scale);
				// Tracks the smallest and largest estimate so the wrap-around test below can see
				// their spread.
				if (isFirst)
				{
					minAngle = maxAngle = angle;
					isFirst = false;
				}
				else
				{
					if ((double)angle < (double)minAngle)
					{
						minAngle = angle;
					}
					if ((double)angle > (double)maxAngle)
					{
						maxAngle = angle;
					}
				}
				if (this.GetStation().HasCoordinateC())
				{
					if (this.GetInstrumentHeight().IsReady() && observation.Point().HasCoordinateC())
					{
						GMeasData reducedData = observation.GetMeasData().GetTypedItem();
						reducedData.SetDistance(GeometryOps.Distance(this.GetStation(), observation.Point()));
						GHeight reduction = AppHost.GetMeasurementConverter().GetHeightOrReport(this, reducedData, CalcOptions.None);
						if (reduction.IsReady())
						{
							// Height error is (Zpoint − Zstation) − instrument height − reduction.
							// For example, 105.20 − 100.00 − 1.50 − 3.65 = 0.05.
							observation.SetHeightError((GHeight)((double)observation.Point().GetCoordinateC() - (double)this.GetStation().GetCoordinateC()) - this.GetInstrumentHeight() - reduction);
						}
					}
				} // if (this.GetStation().HasCoordinateC())
			} // if (observation.Point().IsFixed())
		} // foreach (MeasureErrorState observation in this.Observations)
		// At least one enabled observation is required.
		if (this.CountEnabled() < 1)
		{
			return false;
		}
		GAngle spread = maxAngle - minAngle;
		bool wrapsAround;
		// A spread above π means the estimates straddle the zero direction. For example, 6.2830
		// and 0.0002 rad: the first becomes −0.0002 below, so the mean is about 0 instead of about
		// π.
		if ((double)spread.Normalize() > Math.PI)
		{
			wrapsAround = true;
		}
		else
		{
			wrapsAround = false;
		}
		double weightedSum = 0d;
		double weightTotal = 0d;
		foreach (MeasureErrorState observation in this.Observations)
		{
			if (observation.Point().IsFixed())
			{
				angle = observation.GetAngleError();
				if (wrapsAround && (double)angle > Math.PI)
				{
					angle -= (GAngle)(2 * Math.PI);
				}
				observation.SetAngleError(angle);
				// Bearing receives the estimate here, and ComputeResiduals later turns it into the
				// residual.
				observation.SetBearing(angle);
				// Only enabled fixed observations contribute to the weighted mean.
				if (observation.TextVisible)
				{
					scale = observation.GetScale();
					weightedSum += (double)angle * scale;
					weightTotal += scale;
				}
			}
		} // foreach (MeasureErrorState observation in this.Observations)
		if (this.CountEnabled() < 1)
		{
			this.isComputed = false;
			return false;
		}
		// A zero total weight, for instance when no enabled observation is fixed, leaves the
		// orientation undefined.
		if (weightTotal == 0d)
		{
			return false;
		}
		// Example: an estimate of 0.5000 with weight 2 and 0.5003 with weight 1 give (1.0000 +
		// 0.5003) / 3 = 0.5001.
		weightedSum /= weightTotal;
		this.SetOrientation((GAngle)weightedSum);
		this.SetOrientation(this.GetOrientation().Normalize());
		// The maxima start from zero because ComputeResiduals only raises them.
		this.SetMaxAngleResidual((GAngle)0d);
		this.SetMaxDistanceResidual((GDistance)0d);
		this.SetMaxDistanceCorrection((GDistance)0d);
		this.SetHeightCorrection((GHeight)0d);
		this.isComputed = true;
		this.ComputeResiduals();
		// The report runs after the residuals, because it prints and sums them.
		if (this.IsEnabled())
		{
			this.WriteReport();
		}
		// A failed tested-measurement check clears the result, but the tolerance handling below
		// still runs.
		if (CalcTaskChecks.CheckNotPassed(CalcTaskChecks.CheckTestedMeasurements(this)))
		{
			this.isComputed = false;
		}
		if ((this.GetFlags2() & CalcOptions.SkipTolerance) == 0)
		{
			// The tolerance rules need a DrawingElement parent. Without one, the method logs and
			// returns false before the finish event.
			DrawingElement parent = this.GetParent() as DrawingElement;
			if (parent == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405704019));
				return false;
			}
			if (!ValidationRules.ValidateObservations(this, this.GetFlags2()))
			{
				this.isComputed = false;
			}
			RuleSet rules = this.BuildToleranceRules();
			// Rules are processed only when there are any. A rejection clears the result and sets
			// the ToleranceExceeded phase.
			if (rules.HasMatching(DimensionOwner.Any, DimensionKind.Any) && !AppHost.ProcessRequest(parent, rules))
			{
				this.isComputed = false;
				this.SetPhase(DrawingElement.CalcResult.ToleranceExceeded);
			}
			// The rules are attached to the parent whether they passed or not.
			parent.AddItems(rules);
		} // if ((this.GetFlags2() & CalcOptions.SkipTolerance) == 0)
		if (!(this.GetListener() is null))
		{
			(this.GetListener() as PageBase)?.RaiseEvent(new BuildNode(EventKind.ComputationFinished, this));
			(this.GetListener() as PageBase)?.RefreshView();
		}
		return this.isComputed;
	} // public bool Compute()

	/// <summary>
	/// Clears every height error first, so a false return leaves them all unset. Returns false
	/// unless debug is enabled for CalcOptions.None and the instrument height is ready.
	/// </summary>
	public bool ComputeHeights()
	{
		GHeight height;
		foreach (MeasureErrorState observation in this.Observations)
		{
			height = default(GHeight);
			observation.SetHeightError(height);
		}
		if (!DrawingElement.IsDebugEnabled(CalcOptions.None))
		{
			return false;
		}
		height = this.GetInstrumentHeight();
		if (!height.IsReady())
		{
			return false;
		}
		foreach (MeasureErrorState observation in this.Observations)
		{
			// Every observation with a height takes part here, fixed or not, unlike in Compute.
			if (observation.Point().HasCoordinateC())
			{
				GDistance distance = GeometryOps.Distance(this.GetStation(), observation.Point());
				// A missing or near-zero grid distance, below 1e-8, leaves that observation's
				// height error unset.
				if (distance.IsReady() && !MathUtil.IsNearZero((double)distance, 1e-08))
				{
					GMeasData reducedData = observation.GetMeasData().GetTypedItem();
					reducedData.SetDistance(distance);
					GHeight heightDifference = reducedData.GetComputedHeightDifference();
					if (heightDifference.IsReady())
					{
						// Station height is Zpoint − height difference − instrument height. For
						// example, 105.20 − 3.65 − 1.50 = 100.05; with a station at 100.00 the
						// error is −0.05.
						double stationHeight = (double)((GHeight)((double)observation.Point().GetCoordinateC() - (double)heightDifference) - this.GetInstrumentHeight());
						observation.SetHeightError((GHeight)((double)this.GetStation().GetCoordinateC() - stationHeight));
					}
				}
			}
		} // foreach (MeasureErrorState observation in this.Observations)
		return true;
	} // public bool ComputeHeights()

	/// <summary>
	/// Returns −1 when count is below 3, because the divisor is count − 2, and returns 0 when the
	/// variance comes out negative. Example: count 4, residual 0.001 and sum of squares 1e-5 give
	/// share 1.333e-6, variance (1e-5 − 1.333e-6) / 2 = 4.333e-6, and a result of about 0.00208.
	/// </summary>
	private double ReducedMeanError(int count, double residual, double sumSquares)
	{
		if (count < 3)
		{
			return -1d;
		}
		double share = count * residual * residual / (count - 1);
		double variance = (sumSquares - share) / (count - 2);
		if (variance < 0d)
		{
			return 0d;
		}
		return Math.Sqrt(variance);
	} // private double ReducedMeanError(int count, double residual, double sumSquares)
	#endregion Számítás

	#region Jegyzőkönyv
	/// <summary>
	/// Expects residuals from ComputeResiduals in each bearing. It writes the station block, the
	/// fixed-point block, one table row per shown fixed observation, and then the summary.
	/// </summary>
	public void WriteReport()
	{
		double sumSquares = 0d;
		bool hasWeights = false;
		// The sum of squared residuals covers enabled fixed observations, while n elsewhere is
		// CountEnabled, which counts every enabled observation.
		foreach (MeasureErrorState observation in this.Observations.Where(q => q.TextVisible))
		{
			if (observation.Point().IsFixed())
			{
				sumSquares += MathUtil.Square((double)observation.GetBearing());
				if (observation.GetScale() != 1d)
				{
					hasWeights = true;
				}
			}
		}
		this.GetReference().WriteFormatted(Messages.Message143(), ActionMode.Report, new string[] { GeometryFactory.GetFormatter().Format(this.GetStation().PntId(), ValueFormatter.FormatOptions.Short).Trim() });
		// The point data blocks are written only when the reference reports a license.
		if (this.GetReference().IsLicensed())
		{
			this.GetReference().WritePointHeader();
			this.GetReference().WriteRecords(ActionMode.Report);
			this.GetReference().WritePointData(this.GetStation());
			this.GetReference().WriteTrailer(ActionMode.Report);
		}
		this.GetReference().WriteRaw(Messages.Message145(), ActionMode.Report);
		if (this.GetReference().IsLicensed())
		{
			this.GetReference().WriteRecords(ActionMode.Report);
			foreach (MeasureErrorState observation in this.Observations.Where(q => q.TextVisible))
			{
				if (observation.Point().IsFixed())
				{
					this.GetReference().WritePointData(observation.Point());
				}
			}
			this.GetReference().WriteTrailer(ActionMode.Report);
		}
		this.GetReference().TryWriteRow((ColumnDescriptor)Messages.Message144(), null);
		this.GetReference().SetFieldKind(ReportColumn.PntId, ColumnKind.PntId, null);
		this.GetReference().SetFieldKind(ReportColumn.HzAngle, ColumnKind.HzAngle, null);
		this.GetReference().SetFieldKind(ReportColumn.Weight, ColumnKind.Weight, null);
		// The flag is set on the weight column when every weight equals 1.
		if (!hasWeights)
		{
			this.GetReference().SetFieldFlag(ReportColumn.Weight, true, null);
		}
		this.GetReference().SetFieldKind(ReportColumn.Bearing, ColumnKind.HzAngle, null);
		this.GetReference().SetFieldKind(ReportColumn.HzCorr, ColumnKind.HzAngle, null);
		this.GetReference().SetFieldKind(ReportColumn.Distance, ColumnKind.Distance, null);
		this.GetReference().SetFieldKind(ReportColumn.DistanceCorr, ColumnKind.Distance, null);
		this.GetReference().SetFieldKind(ReportColumn.DhCorr, ColumnKind.CoordDiff_Z, null);
		this.GetReference().SetFieldKind(ReportColumn.M0Reduced, ColumnKind.HzAngle, null);
		this.GetReference().SetFieldKind(ReportColumn.M0Mark, ColumnKind.Text, null);
		this.GetReference().SetFieldOrder(ReportColumn.M0Mark, 1, null);
		this.GetReference().WriteRecords(ActionMode.Report);

		MeasureErrorState bestObservation = null;
		// With more than two enabled observations, the one whose ReducedMeanError is smallest gets
		// a mark in its row. The comparison starts from 1e10.
		if (this.CountEnabled() > 2)
		{
			double minError = 1e+10;
			foreach (MeasureErrorState observation in this.Observations.Where(q => q.TextVisible))
			{
				if (observation.Point().IsFixed())
				{
					double error = this.ReducedMeanError(this.CountEnabled(), (double)observation.GetBearing(), sumSquares);
					if (error < minError)
					{
						minError = error;
						bestObservation = observation;
					}
				}
			}
		} // if (this.CountEnabled() > 2)
		// Rows cover fixed observations with AllVisible. Only enabled ones get angle, weight,
		// bearing, correction and reduced-error cells.
		foreach (MeasureErrorState observation in this.Observations.Where(q => q.AllVisible))
		{
			if (observation.Point().IsFixed())
			{
				this.GetReference().SetValue(ReportColumn.PntId, observation.Point().PntId());
				if (observation.TextVisible)
				{
					this.GetReference().SetValue(ReportColumn.HzAngle, observation.GetMeasData().GetHzAngle());
					this.GetReference().SetValue(ReportColumn.Weight, observation.GetScale());
					// Angle error plus the measured direction gives back the grid bearing, since
					// the angle error was the grid bearing minus the direction.
					GAngle bearing = (observation.GetAngleError() + observation.GetMeasData().GetHzAngle()).Normalize();
					this.GetReference().SetValue(ReportColumn.Bearing, bearing);
					this.GetReference().SetValue(ReportColumn.HzCorr, observation.GetBearing());
					this.GetReference().SetValue(ReportColumn.DistanceCorr, observation.GetDistanceError());
					if (this.CountEnabled() > 2)
					{
						GAngle reducedError = (GAngle)this.ReducedMeanError(this.CountEnabled(), (double)observation.GetBearing(), sumSquares);
						this.GetReference().SetValue(ReportColumn.M0Reduced, reducedError);
						if (ReferenceEquals(observation, bestObservation))
						{
							this.GetReference().SetValue(ReportColumn.M0Mark, CacheDecoder.LookupString(1405699399));
						}
					}
				} // if (observation.TextVisible)
				this.GetReference().SetValue(ReportColumn.Distance, observation.GetMeasData().GetDistance());
				// The height correction cell is filled only when GraphVisible is set.
				if (observation.GraphVisible)
				{
					this.GetReference().SetValue(ReportColumn.DhCorr, observation.GetHeightError());
				}
				this.GetReference().FlushRecords(null);
			} // if (observation.Point().IsFixed())
		}
		this.GetReference().WriteTrailer(ActionMode.Report);
		TextTable summary = new TextTable();
		summary.AddEntry(Messages.Message148(), this.GetReference().GetTranslator().Format(this.GetOrientation()), DataType.Angle, CellFlags.Bold);
		// With n enabled observations the summary shows sqrt(Σv²/(n−1)) and sqrt(Σv²/(n(n−1))).
		// For example, Σv² = 3e-8 and n = 4 give 1e-4 rad and 5e-5 rad.
		if (this.CountEnabled() > 1)
		{
			summary.AddEntry(Messages.Message146(), this.GetReference().GetTranslator().Format(new GAngle(Math.Sqrt(sumSquares / (this.CountEnabled() - 1)))), DataType.Angle, CellFlags.Bold);
			summary.AddEntry(Messages.Message147(), this.GetReference().GetTranslator().Format(new GAngle(Math.Sqrt(sumSquares / (this.CountEnabled() * (this.CountEnabled() - 1))))), DataType.Angle, CellFlags.Bold);
		}
		this.GetReference().ApplyLayout(summary, FormatOptions.None);
		this.GetReference().WriteBlankLines(1);
	} // public void WriteReport()
	#endregion Jegyzőkönyv

	#region Computed property-k
	/// <summary>
	/// Starts from the station's precision and combines it with the precision of each enabled
	/// target that has a precision digit, keeping the worse of each pair through WorstPrecision.
	/// </summary>
	public GPntPrec GetCombinedPrecision()
	{
		GPntPrec precision = this.GetStation().GetPrecision();
		foreach (MeasureErrorState observation in this.Observations.Where(q => q.TextVisible))
		{
			if (observation.Point().GetPrecision().IsPrecisionDigit())
			{
				if (!precision.HasValue())
				{
					precision = observation.Point().GetPrecision();
				}
				else
				{
					precision = ValidationRules.WorstPrecision(precision, observation.Point().GetPrecision());
				}
			}
		}
		return precision;
	} // public GPntPrec GetCombinedPrecision()

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		// The station part appears only when a station point exists; the observation count is
		// always appended.
		if (this.GetStation() != null)
		{
			builder.Append(string.Format(CacheDecoder.LookupString(1405703857), this.GetStation().PntId().ToString()));
		}
		builder.Append(string.Format(CacheDecoder.LookupString(1405703809), this.Observations.Count));
		return builder.ToString();
	} // public override string ToString()

	/// <summary>
	/// Largest ready grid distance from the station to any enabled target, fixed or not. It is 0
	/// when there is none.
	/// </summary>
	public GDistance GetMaxDistance()
	{
		double maxDistance = 0d;
		foreach (MeasureErrorState observation in this.Observations)
		{
			if (observation.TextVisible)
			{
				GDistance distance = GeometryOps.Distance(this.GetStation(), observation.Point());
				if (distance.IsReady() && (double)distance > maxDistance)
				{
					maxDistance = (double)distance;
				}
			}
		}
		return (GDistance)maxDistance;
	} // public GDistance GetMaxDistance()
	#endregion Computed property-k

	/// <summary>
	/// Every clear mode resets the whole object the same way.
	/// </summary>
	public void Receive(ClearMode mode)
	{
		this.Reset2();
	} // public void Receive(ClearMode mode)

	/// <summary>
	/// Lets the recorder swap each observation's point in place. Cancelled stops at once and
	/// returns false; points already swapped stay swapped.
	/// </summary>
	public bool TransformPoints(PointRecorder2 recorder, KeyBinding2 keyBinding)
	{
		foreach (MeasureErrorState observation in this.Observations)
		{
			GPoint point = observation.Point();
			if (recorder.MatchPoint(ref point, keyBinding) == PointRecorder2.MatchResult.Cancelled)
			{
				return false;
			}
			observation.SetPoint(point);
		}
		return true;
	} // public bool TransformPoints(PointRecorder2 recorder, KeyBinding2 keyBinding)

	/// <summary>
	/// Column keys of the table written by WriteReport, which also sets the M0Mark column's order
	/// to 1.
	/// </summary>
	private enum ReportColumn : int
	{
		PntId = 0,
		HzAngle = 1,
		Weight = 2,
		Bearing = 3,
		HzCorr = 4,
		Distance = 5,
		DistanceCorr = 6,
		DhCorr = 7,
		M0Reduced = 8,
		M0Mark = 9,
	}

	/// <summary>
	/// Options of a station: which points it takes in, how it is used and whether it is computed now.
	/// </summary>
	[System.Flags]
	public enum FeatureFlag
	{
		None = 0,
		/// <summary>
		/// FromCursor keeps targets that are not fixed or not tagged.
		/// </summary>
		IncludeUnknownPoints = 1 << 0,
		FixedCoordinates = 1 << 1,
		HeightOnly = 1 << 2,
		SplitUsage = 1 << 3,
		Deferred = 1 << 4,
		/// <summary>
		/// Compute returns false immediately while this is set.
		/// </summary>
		Suspended = 1 << 5,
		/// <summary>
		/// Same bit as FixedCoordinates.
		/// </summary>
		MODIFY = FixedCoordinates,
		// The station editor's view options on its adjustment (StationEditorPage): the station row
		// is shown, and the orientation on top of it.
		ShowStation = 1 << 7,
		Orientation = 1 << 8,
	}
} // public sealed partial class StationAdjustment
