/*
 * Applies plausibility rules to survey data and reports where they are broken. Precision codes are
 * single digit characters. These are resolved to a tolerance through ResolvePrecision and
 * GetPrecisionTolerance, and the distance and angle limits are derived from that tolerance or from
 * the user's default precision. Each Validate method returns true at once when tolerance checking
 * is switched off in the user settings. Otherwise it builds PointObject items, collects them in a
 * RuleSet, attaches them to the station, tool or element, and in most cases passes them to
 * FinishCheck. FinishCheck draws the results and lets AppHost decide whether the calculation may
 * continue.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Linq;
using static Zalsatra.Core.BaseTypes.DataObjectTemporaryAttributes;

public static partial class ValidationRules
{
	/// <summary>
	/// Lower and upper bounds for the angle checks, in the same units as the π comparisons below.
	/// The angle checks compare a measured angle with whichever bound is nearer to it.
	/// </summary>
	static readonly GAngle minAngle = new GAngle(0.47123889803846897);
	static readonly GAngle maxAngle = new GAngle(2.670353755551324);
	public static Boolean IsValidationEnabled()
	{
		// Every Validate and Add method consults this first, so switching it off skips all checks
		// and makes them report success.
		return AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances;
	}
	public static Boolean ReportsEnabled(CalcOptions options)
	{
		// Reports are shown unless the Silent bit is set; other bits in options do not matter
		// here.
		return (options & CalcOptions.Silent) == 0;
	}
	public static double GetPrecisionTolerance(GPntPrec precision)
	{
		// After resolving, the value is always a precision digit, so the chain below only has to
		// map digits.
		precision = ResolvePrecision(precision);
		if(precision == (GPntPrec)'1')
		{
			return 0.04;
		}
		if(precision == (GPntPrec)'2')
		{
			return 0.08;
		}
		if(precision == (GPntPrec)'4')
		{
			return 0.26;
		}
		if(precision == (GPntPrec)'5')
		{
			return 0.5;
		}
		if(precision == (GPntPrec)'6')
		{
			return 0.21;
		}
		if(precision == (GPntPrec)'7')
		{
			return 0.5;
		}
		if(precision == (GPntPrec)'8')
		{
			return 1;
		}
		// Code '3', the default, and any digit without its own branch all fall through to 0.14.
		return 0.14;
	}
	public static GPntPrec WorstPrecision(GPntPrec first, GPntPrec second)
	{
		var result = first;
		// An unset first code hands the choice to second unchecked, so two unset codes return an
		// unset code.
		if(!result.IsPrecisionDigit())
		{
			result = second;
		}
		else if(ValidationRules.GetPrecisionTolerance(second) > ValidationRules.GetPrecisionTolerance(result))
		{
			result = second;
		}
		return result;
	}
	public static GPntPrec WorstPrecision(GPoint[] points)
	{
		GPntPrec result;
		// If no enabled point carries a precision digit, this default value is returned unchanged.
		result = default;
		foreach(var point in points.Where(p => !p.HasTemporaryAttribute(DataObjectTemporaryAttributes.Disabled)))
		{
			// Points whose precision is not a digit are skipped, so they never affect the result.
			if(IsPrecisionSet(point.GetPrecision()))
			{
				if(!result.HasValue())
				{
					result = point.GetPrecision();
				}
				else
				{
					result = WorstPrecision(point.GetPrecision(), result);
				}
			}
		}
		return result;
	}
	public static GPntPrec DefaultPrecision()
	{
		return (GPntPrec)'3';
	}
	public static GPntPrec PrecisionForMode(SelectionState mode)
	{
		if(mode == SelectionState.OPERATION_X || mode == SelectionState.OPERATION_C)
		{
			return (GPntPrec)'6';
		}
		if(mode == SelectionState.OPERATION_V || mode == SelectionState.OPERATION_B)
		{
			return (GPntPrec)'7';
		}
		if(mode == SelectionState.OPERATION_L)
		{
			return (GPntPrec)'8';
		}
		return ValidationRules.DefaultPrecision();
	}
	public static Boolean IsPrecisionSet(GPntPrec precision)
	{
		return precision.IsPrecisionDigit();
	}
	public static GPntPrec ResolvePrecision(GPntPrec precision)
	{
		if(!ValidationRules.IsPrecisionSet(precision))
		{
			// The user's default precision is tried next; if that is not a digit either, the
			// hard-coded default '3' is used.
			precision = AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision;
		}
		if(!IsPrecisionSet(precision))
		{
			return ValidationRules.DefaultPrecision();
		}
		return precision;
	}
	public static Boolean IsSpecialPrecisionRange(GPntPrec precision)
	{
		// Compares character codes, so this is true for the five codes '4' through '8', inclusive.
		return (int)precision >= '4' && (int)precision <= '8';
	}
	public static Boolean IsDefaultPrecision(GPntPrec precision)
	{
		return precision == (GPntPrec)'3';
	}
	public static void ApplyPrecision(GPoint point, GPntPrec precision)
	{
		// A complete point that has a position stores the default precision on its secondary
		// geometry and any other precision on its primary geometry. A point with a position that
		// is not complete always uses the secondary geometry, and a point without a position
		// always uses the primary one.
		if(point.IsComplete() && point.HasPoint())
		{
			if(ValidationRules.IsDefaultPrecision(precision))
			{
				point.GetSecondaryGeometry().SetPrecision(precision);
				return;
			}
			point.GetPrimaryGeometry().SetPrecision(precision);
			return;
		}
		if(point.HasPoint())
		{
			point.GetSecondaryGeometry().SetPrecision(precision);
			return;
		}
		point.GetPrimaryGeometry().SetPrecision(precision);
	}
	public static GDistance ComputeDistanceTolerance(GDistance distance, GPntPrec precision)
	{
		precision = ResolvePrecision(precision);
		// The tolerance is 2√2 times the precision tolerance, scaled by (d+12)/(d+20). That factor
		// is below 1 for non-negative d and tends to 1 as d grows. For code '3', d=0 gives
		// 2.828·0.14·12/20 ≈ 0.238, and d=100 gives ≈ 0.396·112/120 ≈ 0.370.
		return (GDistance)(2 * Math.Sqrt(2) * GetPrecisionTolerance(precision) * (double)(distance + (GDistance)12) / (double)(distance + (GDistance)20));
	}
	public static double ComputeDistanceLimit(GDistance distance)
	{
		// The limit grows with the square root of the distance. For d=400 it is 0.012·20+0.1 =
		// 0.34, or 0.024·20+0.2 = 0.68 when the user default precision is '4'.
		if(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision == (GPntPrec)'4')
		{
			return 0.024 * Math.Sqrt((double)distance) + 0.2;
		}
		return 0.012 * Math.Sqrt((double)distance) + 0.1;
	}
	public static GAngle GetAngleLimit()
	{
		// The same user-default switch as ComputeDistanceLimit: 0.1 gon when the default is '4',
		// 0.08 gon otherwise.
		if(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision == (GPntPrec)'4')
		{
			return GAngle.FromGon(0.1);
		}
		return GAngle.FromGon(0.08);
	}
	public static GDistance GetPrecisionDistance(GPntPrec precision)
	{
		// Only a precision without any value takes the user default here. A value that is set but
		// not a digit is still resolved inside GetPrecisionTolerance.
		if(!precision.HasValue())
		{
			precision = AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision;
		}
		return (GDistance)GetPrecisionTolerance(precision);
	}
	public static GDistance ComputeDistanceToleranceOrDefault(GDistance distance, GPntPrec precision)
	{
		if(!precision.HasValue())
		{
			precision = AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision;
		}
		return ComputeDistanceTolerance(distance, precision);
	}
	public static void ApplyValidationFlags(DrawingElement element, RuleSet rules, ValidationFlags flags)
	{
		Boolean drawDimensions = false;
		Boolean annotate = false;
		// Each requested flag enables its own output on its own.
		if((flags & ValidationFlags.Dimensions) != 0)
		{
			drawDimensions = true;
		}
		if((flags & ValidationFlags.Annotations) != 0)
		{
			annotate = true;
		}
		// Any Error item in the rule set forces both dimensions and annotations, whatever the
		// flags say.
		if(rules.HasMatching(DimensionOwner.All, DimensionKind.Error))
		{
			drawDimensions = true;
			annotate = true;
		}
		if(drawDimensions)
		{
			element.DrawItems(rules, DimensionOwner.Element, flags);
		}
		if(annotate)
		{
			element.ApplyAnnotations(rules, DimensionKind.Error, flags);
		}
	}
	public static Boolean FinishCheck(DrawingElement element, RuleSet rules, ValidationFlags flags, CalcOptions options)
	{
		if(ValidationRules.ReportsEnabled(options))
		{
			ValidationRules.ApplyValidationFlags(element, rules, flags);
		}
		// When no item in rules is visible, the check passes without asking AppHost. Otherwise
		// AppHost.ProcessRequest decides the result, and that request runs even when reports are
		// silenced.
		return !PointObject.HasAnyVisible(rules) || AppHost.ProcessRequest(element, rules);
	}
	internal static void AddDistanceWarnings(StationAdjustment station, RuleSet rules)
	{
		if(!IsValidationEnabled())
		{
			return;
		}
		// The station's parent is required to be a DrawingElement, since its reference supplies
		// the formatter for point names.
		var formatter = (station.GetParent() as DrawingElement).GetReference().GetTranslator();
		// Only observations that are fully visible and carry a measured distance produce an item.
		// Each such observation adds one warning whether or not its difference exceeds the limit.
		foreach(var observation in station.Observations.Where(o => o.AllVisible))
		{
			if(observation.GetMeasData().HasDistance())
			{
				var pointName = formatter.Format(observation.GetMeasData().PntId(), ValueFormatter.FormatOptions.Full);
				var computed = GeometryOps.Distance(station.GetStation(), observation.Point());
				// The limit is taken from the computed distance, not the measured one.
				var limit = (GDistance)ValidationRules.ComputeDistanceLimit(computed);
				// The sign is computed minus measured, so a measured distance that is too short
				// gives a positive difference.
				var difference = computed - observation.GetMeasData().GetDistance();
				var item = new PointObject(DimensionKind.Warning, ItemId.StationDistance);
				item.SetDataType(DataType.Distance);
				item.SetFirstValue((double)difference);
				item.SetSecondValue((double)limit);
				item.SetText(String.Format(ErrorMessages2.GetMessage21(), pointName));
				item.SetFirstPoint(station.GetStation().PntId());
				item.SetSecondPoint(observation.GetMeasData().PntId());
				item.SetStyle(OkoRule.OKO_4_3_5_1_2_a);
				var warning = item;
				rules.AddItem(warning);
			}
		}
	}
	internal static void AddLargestResidualWarning(StationAdjustment station, RuleSet rules)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return;
		}
		MeasureErrorState largest = null;
		for(Int32 i = 0; i < station.GetObservationCount(); i++)
		{
			var observation = station.Observations[i];
			if(observation.AllVisible)
			{
				// Keeps the visible observation with the largest absolute bearing value. On equal
				// magnitudes the earlier observation stays.
				if(largest == null || Math.Abs((double)observation.GetBearing()) > Math.Abs((double)largest.GetBearing()))
				{
					largest = observation;
				}
			}
		}
		// At most one warning is added, and none when no observation is visible.
		if(largest != null)
		{
			var limit = GetAngleLimit();
			var item = new PointObject(DimensionKind.Warning, ItemId.LargestResidual);
			item.SetDataType(DataType.Angle);
			item.SetFirstValue((double)largest.GetBearing());
			item.SetSecondValue((double)limit);
			item.SetText(ErrorMessages2.GetMessage20());
			item.SetFirstPoint(station.GetStation().PntId());
			item.SetSecondPoint(largest.GetMeasData().PntId());
			item.SetStyle(OkoRule.OKO_4_3_5_1_2_c);
			var warning = item;
			rules.AddItem(warning);
		}
	}
	internal static Boolean ValidateObservations(StationAdjustment station, CalcOptions options)
	{
		if(!IsValidationEnabled())
		{
			return true;
		}
		var element = station.GetParent() as DrawingElement;
		// The heading is written before the items are built, so it appears even when neither
		// warning method adds anything.
		if((options & CalcOptions.Silent) == 0)
		{
			element.GetReference().WriteRaw(ErrorMessages2.GetMessage23(), ActionMode.Heading);
		}
		RuleSet rules = new RuleSet();
		ValidationRules.AddDistanceWarnings(station, rules);
		ValidationRules.AddLargestResidualWarning(station, rules);
		// The same rule set is attached to both the station and its parent element before the
		// combined check runs.
		station.AddItems(rules);
		element.AddItems(rules);
		if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Dimensions|ValidationFlags.Annotations|ValidationFlags.Report, options))
		{
			return false;
		}
		return true;
	}
	internal static Boolean ValidateMeasurement(StationAdjustment station, GPoint point, GMeasData measurement, CalcOptions options)
	{
		if(!IsValidationEnabled())
		{
			return true;
		}
		// Stations that are not yet computed pass without any check.
		if(station.GetIsComputed())
		{
			GDistance limit;
			RuleSet rules;
			DrawingElement element = station.GetParent() as DrawingElement;
			var maxDistance = station.GetMaxDistance();
			limit = (GDistance)0;
			OkoRule rule;
			// Data kinds below 2 get the lower limit, 4/3 of the station's largest distance but at
			// most 1000. A max distance of 600 gives 800, and 900 gives 1000 instead of 1200.
			// Other kinds get 1.5 times the max distance, so 600 gives 900.
			if((int)point.GetDataKind() < 2)
			{
				rule = OkoRule.OKO_4_3_2_2_2;
				limit = (GDistance)Math.Min(1000, (double)maxDistance * (4d / 3));
			}
			else
			{
				rule = OkoRule.OKO_4_3_2_3_5;
				limit = (GDistance)((double)maxDistance * 1.5);
			}
			var item = new PointObject(DimensionKind.Limit, ItemId.MeasuredDistance);
			item.SetDataType(DataType.Distance);
			item.SetFirstValue((double)measurement.GetDistance());
			item.SetSecondValue((double)limit);
			item.SetFirstPoint(station.GetStation().PntId());
			item.SetThirdPoint(measurement.PntId());
			item.SetText(ErrorMessages2.GetMessage19());
			item.SetStyle(rule);
			var check = item;
			// The rule set is created and reported only when ComparePrimaryMagnitude returns true.
			// Otherwise the measurement passes without leaving an item anywhere.
			if(check.ComparePrimaryMagnitude())
			{
				rules = new RuleSet();
				rules.AddItem(check);
				element.AddItems(rules);
				if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Highlight|ValidationFlags.Confirm, options))
				{
					return false;
				}
			}
		}
		return true;
	}
	public static Boolean ValidateDistanceDifference(DrawingElement element, GMeasData measurement, GDistance difference, CalcOptions options)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return true;
		}
		// Half the absolute measured distance, capped at 30. A distance of 40 gives 20, and 100
		// gives 30.
		var limit = (GDistance)Math.Min(Math.Abs((double)measurement.GetDistance()) * 0.5, 30);
		var item = new PointObject(DimensionKind.Warning, ItemId.DistanceDifference);
		item.SetDataType(DataType.Distance);
		item.SetFirstValue((double)difference);
		item.SetSecondValue((double)limit);
		item.SetFirstPoint(measurement.GetStationId());
		item.SetThirdPoint(measurement.PntId());
		item.SetText(ErrorMessages2.GetMessage22());
		item.SetStyle(OkoRule.OKO_4_3_2_3_5);
		var check = item;
		if(check.ComparePrimaryMagnitude())
		{
			RuleSet rules = new RuleSet();
			rules.AddItem(check);
			element.AddItems(rules);
			if(!FinishCheck(element, rules, ValidationFlags.Highlight|ValidationFlags.Report, options))
			{
				return false;
			}
		}
		return true;
	}
	internal static Boolean ValidateLoopClosure(OffsetPointTool tool, CalcOptions options)
	{
		Int32 i, j;
		GDistance maxDistance;
		RuleSet rules;
		Boolean unchanged;
		GDistance rawDistance;
		GDistance maxDeviation = (GDistance)0;
		maxDistance = (GDistance)0;
		rules = new RuleSet();
		unchanged = true;
		// Scans every ordered pair of points. The first point must have an enabled measured point,
		// and the second must have an unmodified offset point. Among these pairs it keeps the
		// largest offset-to-offset distance, together with that pair's deviation from the distance
		// between the measured points.
		for(i = 0; i < tool.Calibration.GetPointCount(); i++)
		{
			if(!tool.Calibration.GetMeasuredPoint(i).HasTemporaryAttribute(DataObjectTemporaryAttributes.Disabled))
			{
				if(tool.Calibration.GetOffsetPoint(i).HasTemporaryAttribute(DataObjectTemporaryAttributes.Modified))
				{
					// Any enabled point whose offset point was modified marks the loop as changed.
					// Only then is a deviation warning added.
					unchanged = false;
				}
				for(j = 0; j < tool.Calibration.GetPointCount(); j++)
				{
					if(i != j && !tool.Calibration.GetOffsetPoint(j).HasTemporaryAttribute(DataObjectTemporaryAttributes.Modified))
					{
						var targetDistance = GeometryOps.Distance(tool.Calibration.GetMeasuredPoint(i), tool.Calibration.GetMeasuredPoint(j));
						rawDistance = GeometryOps.Distance(tool.Calibration.GetOffsetPoint(i), tool.Calibration.GetOffsetPoint(j));
						var deviation = rawDistance - targetDistance;
						if(Math.Abs((double)rawDistance) > Math.Abs((double)maxDistance))
						{
							maxDistance = rawDistance;
							maxDeviation = deviation;
						}
					}
				}
			}
		}
		// Runs before the validation switch is read, so the tool's extremes are refreshed even
		// when checking is off.
		tool.FindExtremes();
		if(!IsValidationEnabled())
		{
			return true;
		}
		// The deviation limit comes from the largest offset distance found. When no pair
		// qualified, that distance stays 0 and the limit is 0.1 or 0.2.
		var limit = (GDistance)ComputeDistanceLimit(maxDistance);
		if(ReportsEnabled(options))
		{
			tool.GetReference().WriteWithFlags(ErrorMessages2.GetMessage17(), ActionMode.Title);
			if(unchanged)
			{
				tool.GetReference().WriteRaw(ErrorMessages2.GetMessage14(), ActionMode.Plain);
			}
		}
		// An unchanged loop gets only the informational message above, with no deviation item.
		if(!unchanged)
		{
			var deviationItem = new PointObject(DimensionKind.Warning, ItemId.IdentityDeviation);
			deviationItem.SetDataType(DataType.Distance);
			deviationItem.SetFirstValue((double)maxDeviation);
			deviationItem.SetSecondValue((double)limit);
			deviationItem.SetText(ErrorMessages2.GetMessage13());
			deviationItem.SetStyle(OkoRule.OKO_4_3_5_1_2_a);
			var deviationWarning = deviationItem;
			rules.AddItem(deviationWarning);
		}
		// The extent check against 2000 is always added, changed or not.
		var maxExtent = (GDistance)2000;
		var extentItem = new PointObject(DimensionKind.Limit, ItemId.LoopExtent);
		extentItem.SetDataType(DataType.Distance);
		extentItem.SetFirstValue((double)maxDistance);
		extentItem.SetSecondValue((double)maxExtent);
		extentItem.SetText(ErrorMessages2.GetMessage12());
		extentItem.SetStyle(OkoRule.OKO_4_3_2_2_2);
		var extentCheck = extentItem;
		rules.AddItem(extentCheck);
		tool.AddItems(rules);
		if(!ValidationRules.FinishCheck(tool, rules, ValidationFlags.Dimensions|ValidationFlags.Annotations|ValidationFlags.Report, options))
		{
			return false;
		}
		return true;
	}
	internal static Boolean ValidatePointDistance(OffsetPointTool tool, GPoint point, out RuleSet rules, CalcOptions options)
	{
		// The out rule set stays null when validation is off, so callers must handle a null on
		// that path.
		rules = null;
		if(!IsValidationEnabled())
		{
			return true;
		}
		// FindExtremes must run first, because the min value and range read below depend on it.
		tool.FindExtremes();
		GDistance allowed, limit;
		// Points below the minimum may lie a third of the range beyond it, and all other points up
		// to 4/3 of the range above it. With min 100 and range 60, A=90 gives allowed 20 and limit
		// 80, while A=150 gives allowed 80 and limit 180.
		if((double)point.GetCoordinateA() < (double)tool.GetMinValue())
		{
			allowed = (GDistance)((double)tool.GetRange() / 3d);
			limit = tool.GetMinValue() - allowed;
		}
		else
		{
			allowed = (GDistance)((double)tool.GetRange() * (4d / 3));
			limit = tool.GetMinValue() + allowed;
		}
		rules = new RuleSet();
		GDistance coordinateA = (GDistance)(double)point.GetCoordinateA();
		var offsetItem = new PointObject(DimensionKind.Limit, ItemId.OffsetDistance);
		offsetItem.SetDataType(DataType.Distance);
		offsetItem.SetFirstValue((double)coordinateA);
		offsetItem.SetSecondValue((double)limit);
		offsetItem.SetText(ErrorMessages2.GetMessage16());
		offsetItem.SetStyle(OkoRule.OKO_4_3_2_3_3);
		var offsetCheck = offsetItem;
		// The forced flag is set when the point's distance from the minimum exceeds the allowance
		// for its side.
		offsetCheck.SetForcedFlag(Math.Abs((double)point.GetCoordinateA() - (double)tool.GetMinValue()) > (double)allowed);
		rules.AddItem(offsetCheck);
		// The perpendicular limit is three quarters of the range, capped at 30. A range of 60
		// gives 30 instead of 45, and 20 gives 15.
		var maxPerpendicular = (GDistance)Math.Min((double)tool.GetRange() * 0.75, 30);
		var coordinateB = (GDistance)(double)point.GetCoordinateB();
		var perpendicularItem = new PointObject(DimensionKind.Limit, ItemId.PerpendicularOffset);
		perpendicularItem.SetDataType(DataType.Distance);
		perpendicularItem.SetFirstValue((double)coordinateB);
		perpendicularItem.SetSecondValue((double)maxPerpendicular);
		perpendicularItem.SetText(ErrorMessages2.GetMessage15());
		perpendicularItem.SetStyle(OkoRule.OKO_4_3_2_3_3);
		var perpendicularCheck = perpendicularItem;
		rules.AddItem(perpendicularCheck);
		tool.AddItems(rules);
		return FinishCheck(tool, rules, ValidationFlags.Highlight|ValidationFlags.Confirm, options);
	}
	public static Boolean ValidateAngleAtPoint(DrawingElement element, GPoint vertex, GPoint first, GPoint second, CheckOptions checks)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return true;
		}
		GAngle angle;
		RuleSet rules;
		CalcOptions options = 0;
		if(element != null)
		{
			// Options come from the element. Without an element they stay 0, so reports are not
			// silenced.
			options = element.GetFlags2();
		}
		// A bearing that cannot be computed fails the check at once and adds no items.
		if(!GeometryOps.TryBearingAndDistance(vertex, first, out var firstBearing, out var firstDistance, CalcOptions.Silent))
		{
			return false;
		}
		if(!GeometryOps.TryBearingAndDistance(vertex, second, out var secondBearing, out var secondDistance, CalcOptions.Silent))
		{
			return false;
		}
		var shorterDistance = (GDistance)Math.Min((double)firstDistance, (double)secondDistance);
		// The angle is folded into 0..π so that only the enclosed angle counts. Bearings 0.2 and
		// 6.0 give a difference of 5.8, which becomes 2π−5.8 ≈ 0.483.
		angle = (secondBearing - firstBearing).Normalize();
		if((double)angle > 3.141592653589793)
		{
			angle = (GAngle)6.283185307179586 - angle;
		}
		rules = new RuleSet();
		rules.SetTitle(ErrorMessages2.GetMessage09());
		// Angles below the midpoint of the two bounds are compared with the lower bound, and all
		// others with the upper one.
		GAngle angleLimit = ((double)angle < (double)(minAngle + maxAngle) / 2) ? minAngle : maxAngle;
		var angleItem = new PointObject(DimensionKind.Limit, ItemId.IntersectionAngle);
		angleItem.SetThirdPoint(vertex.PntId());
		angleItem.SetDataType(DataType.Angle);
		angleItem.SetFirstValue((double)angle);
		angleItem.SetSecondValue((double)angleLimit);
		angleItem.SetText(ErrorMessages2.GetMessage08());
		angleItem.SetStyle(OkoRule.OKO_4_3_2_3_4);
		var angleCheck = angleItem;
		// The forced flag marks an angle outside the closed band between the two bounds.
		angleCheck.SetForcedFlag((double)angle < (double)minAngle || (double)angle > (double)maxAngle);
		rules.AddItem(angleCheck);
		// Of the CheckOptions bits, only Distance is read here. It adds a check of the shorter leg
		// against 1500.
		if((checks & CheckOptions.Distance) != 0)
		{
			var distanceItem = new PointObject(DimensionKind.Limit, ItemId.IntersectionDistance);
			distanceItem.SetDataType(DataType.Distance);
			distanceItem.SetFirstValue((double)shorterDistance);
			distanceItem.SetSecondValue(1500);
			distanceItem.SetText(ErrorMessages2.GetMessage07());
			distanceItem.SetStyle(OkoRule.OKO_2_5_1_1_c);
			var distanceCheck = distanceItem;
			rules.AddItem(distanceCheck);
		}
		element.AddItems(rules);
		if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Dimensions|ValidationFlags.Annotations|ValidationFlags.Report, options))
		{
			return false;
		}
		return true;
	}
	public static Boolean ValidateAngleBetween(DrawingElement element, PointRecorder recorder, GPoint vertex, GPoint first, GPoint second)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return true;
		}
		GAngle angle;
		CalcOptions options = 0;
		if(element != null)
		{
			options = element.GetFlags2();
		}
		if(!GeometryOps.TryBearingAndDistance(vertex, first, out var firstBearing, out var firstDistance, CalcOptions.Silent))
		{
			return false;
		}
		if(!GeometryOps.TryBearingAndDistance(vertex, second, out var secondBearing, out var secondDistance, CalcOptions.Silent))
		{
			return false;
		}
		// The signed normalisation is not folded here, unlike ValidateAngleAtPoint, so the sign of
		// the angle is kept in the check.
		angle = (secondBearing - firstBearing).NormalizeSigned();
		String heading = ErrorMessages2.GetMessage24();
		if(ReportsEnabled(options))
		{
			recorder.WriteBlankLines(1);
			recorder.WriteRaw(heading, ActionMode.Heading);
		}
		RuleSet rules = new RuleSet();
		GAngle angleLimit = ((double)angle < (double)(minAngle + maxAngle) / 2) ? minAngle : maxAngle;
		var angleItem = new PointObject(DimensionKind.Limit, ItemId.LargestAngle);
		angleItem.SetDataType(DataType.Angle);
		angleItem.SetFirstValue((double)angle);
		angleItem.SetSecondValue((double)angleLimit);
		angleItem.SetText(ErrorMessages2.GetMessage25());
		angleItem.SetStyle(OkoRule.OKO_2_5_1_1_c);
		var angleCheck = angleItem;
		angleCheck.SetForcedFlag((double)angle < (double)minAngle || (double)angle > (double)maxAngle);
		rules.AddItem(angleCheck);
		element.AddItems(rules);
		// Without the Annotations flag, annotations appear only when the rule set holds an Error
		// item.
		if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Dimensions|ValidationFlags.Report, options))
		{
			return false;
		}
		return true;
	}
	internal static Boolean ValidateLargestAngle(DrawingElement element, StationAdjustment station, CalcOptions options)
	{
		if(!IsValidationEnabled())
		{
			return true;
		}
		Int32 i, j;
		GAngle angle, reduced;
		RuleSet rules;
		GAngle largest;
		largest = default;
		GAngle largestAngle;
		largestAngle = default;
		// Visits each unordered pair of fully visible observations once, because j starts at i+1.
		for(i = 0; i < station.GetObservationCount(); i++)
		{
			if(station.Observations[i].AllVisible)
			{
				for(j = i + 1; j < station.GetObservationCount(); j++)
				{
					if(station.Observations[j].AllVisible)
					{
						var firstBearing = GeometryOps.Bearing(station.GetStation(), station.Observations[i].Point(), CalcOptions.Silent);
						if(!firstBearing.IsSet())
						{
							return false;
						}
						var secondBearing = GeometryOps.Bearing(station.GetStation(), station.Observations[j].Point(), CalcOptions.Silent);
						if(!secondBearing.IsSet())
						{
							return false;
						}
						angle = (secondBearing - firstBearing).Normalize();
						if((double)angle > 3.141592653589793)
						{
							angle = (GAngle)6.283185307179586 - angle;
						}
						reduced = angle;
						// The reduced value is the smaller of the angle and π minus it, which
						// ranges over 0..π/2. A pair at 2.8 therefore counts as about 0.342. The
						// pair with the largest reduced value wins, but its unreduced angle is the
						// one reported.
						if((double)reduced > 1.5707963267948966)
						{
							reduced = (GAngle)3.141592653589793 - reduced;
						}
						if(!largest.IsSet() || (double)reduced > (double)largest)
						{
							largest = reduced;
							largestAngle = angle;
						}
					}
				}
			}
		}
		// With fewer than two visible observations, no pair is seen. The item is still built from
		// the default angles.
		var ruleSet = new RuleSet();
		ruleSet.SetTitle(ErrorMessages2.GetMessage09());
		rules = ruleSet;
		GAngle angleLimit = ((double)largestAngle < (double)(minAngle + maxAngle) / 2) ? minAngle : maxAngle;
		var angleItem = new PointObject(DimensionKind.Limit, ItemId.LargestAngle);
		angleItem.SetDataType(DataType.Angle);
		angleItem.SetFirstValue((double)largestAngle);
		angleItem.SetSecondValue((double)angleLimit);
		angleItem.SetText(ErrorMessages2.GetMessage25());
		angleItem.SetStyle(OkoRule.OKO_2_5_1_1_c);
		var angleCheck = angleItem;
		// The forced flag is set only when even the best pair's reduced angle stays below the
		// lower bound.
		angleCheck.SetForcedFlag((double)largest < (double)minAngle);
		rules.AddItem(angleCheck);
		element.AddItems(rules);
		if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Dimensions|ValidationFlags.Annotations|ValidationFlags.Report, options))
		{
			return false;
		}
		return true;
	}
	public static Boolean ValidatePointPairDistance(DrawingElement element, RuleSet rules, GPntId first, GPntId second, GDistance expected, GDistance measured, CalcOptions options)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return true;
		}
		// The sign of the measured distance is dropped before the difference expected minus
		// measured is formed. For expected 100, the limit is 0.012·10+0.1 = 0.22.
		measured = (GDistance)Math.Abs((double)measured);
		var formatter = GeometryFactory.GetFormatter();
		PointObject check;
		GDistance limit;
		String firstName;
		String secondName;
		GDistance difference = expected - measured;
		limit = (GDistance)ValidationRules.ComputeDistanceLimit(expected);
		var item = new PointObject(DimensionKind.Warning, ItemId.PointPairDistance);
		item.SetDataType(DataType.Distance);
		item.SetFirstPoint(first);
		item.SetThirdPoint(second);
		item.SetFirstValue((double)difference);
		item.SetSecondValue((double)limit);
		item.SetText(ErrorMessages2.GetMessage02());
		item.SetStyle(OkoRule.OKO_4_3_5_1_2_a);
		check = item;
		// The item is added to the caller's rule set every time, and only the title depends on
		// ComparePrimaryMagnitude.
		rules.AddItem(check);
		if(check.ComparePrimaryMagnitude())
		{
			firstName = formatter.Format(first, ValueFormatter.FormatOptions.Full);
			secondName = formatter.Format(second, ValueFormatter.FormatOptions.Full);
			rules.SetTitle(String.Format(ErrorMessages2.GetMessage04(), firstName, secondName));
		}
		element.AddItems(rules);
		// No FinishCheck runs here. The result is false if the caller's rule set, including any
		// items it already held, contains an Error.
		return !rules.HasMatching(DimensionOwner.All, DimensionKind.Error);
	}
	internal static Boolean ValidateDistanceRule(DrawingElement element, IFullPointRecord point, CalibrationTransform transform)
	{
		if(!ValidationRules.IsValidationEnabled())
		{
			return true;
		}
		// The test runs only when the user setting enables it and the transform has a centroid.
		if(AppHost.GetUserSettings().GetCalculationSettings().XformTestReliableCircle && transform.hasCentroid)
		{
			var distance = GeometryOps.Distance(point.GetExtendedD(), transform.centroid);
			// Only points farther from the centroid than the search radius produce an item.
			if((double)distance > transform.searchRadius)
			{
				RuleSet rules = new RuleSet();
				String pointName = GeometryFactory.GetFormatter().Format(point.GetId(), ValueFormatter.FormatOptions.Full);
				String tag = String.Format(ErrorMessages2.GetMessage54(), pointName);
				var item = new PointObject(DimensionKind.Limit, ItemId.CentroidDistance);
				item.SetDataType(DataType.Distance);
				item.SetFirstValue((double)distance);
				item.SetSecondValue(transform.searchRadius);
				item.SetThirdPoint(point.GetId());
				item.SetText(ErrorMessages2.GetMessage53());
				item.SetTag(tag);
				item.SetStyle(OkoRule.CatR_Par75_4);
				var check = item;
				rules.AddItem(check);
				element.AddItems(rules);
				// Options are passed as 0, so the report is never silenced for this check.
				if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Highlight|ValidationFlags.Confirm, 0))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Which checks an angle check at a point adds besides the angle itself.
	/// </summary>
	[Flags]
	public enum CheckOptions
	{
		None = 0,
		Distance = 1,
		Line = 2,
		NewSuccesive = 4,
		/// <summary>
		/// Standard has the value 3, combining Distance and Line.
		/// </summary>
		Standard = Distance | Line
	}
}
