using Zalsatra.Core.BaseTypes;
using System;
using System.Linq;
using static Zalsatra.Core.BaseTypes.DataObjectTemporaryAttributes;

// Moved verbatim out of ValidationRules.cs: the traverse check of the other version. Its Traverse
// members (TraverseLeg.rwq/rwp, TraverseCalc.ruy) and ColumnDescriptor.zxw stand nowhere and nothing
// calls ValidateTraverseLeg, so this piece stays out while ValidationRules builds.
public static partial class ValidationRules
{
	internal static Boolean ValidateTraverseLeg(DrawingElement element, Traverse.TraverseLeg leg, Traverse.TraverseCalc calc, Traverse.TraverseAdjust adjust, Int32 accuracyClass)
	{
		Int32 stationCount;
		// Example: rwp = 4 gives 5 stations for TR_1CRD_1OR and 6 for other shapes.
		if(leg.rwq() == Traverse.TraverseShape.TR_1CRD_1OR)
		{
			stationCount = leg.rwp + 1;
		}
		else
		{
			stationCount = leg.rwp + 2;
		}
		if(!IsValidationEnabled())
		{
			return true;
		}
		// A value of -1 means no limit. The leg count and ratio items are skipped unless a branch
		// sets them.
		Int32 maxLegs = -1;
		Double maxRatio = -1;
		GDistance minLeg;
		minLeg = default;
		GDistance linearLimit;
		Traverse.TraverseShape shape;
		GDistance maxLeg;
		maxLeg = default;
		RuleSet rules;
		GDistance maxLength;
		maxLength = default;
		linearLimit = default;
		GAngle angularLimit;
		angularLimit = default;
		shape = leg.rwq();
		OkoRule defaultRule = OkoRule.OKO_2_5_1_1_b;
		OkoRule angularRule;
		OkoRule lengthRule = defaultRule;
		OkoRule countRule = defaultRule;
		angularRule = defaultRule;
		OkoRule linearRule = defaultRule;
		Boolean singleOrientation = false;
		if(accuracyClass == 3)
		{
			maxLength = (GDistance)2000;
			linearLimit = (GDistance)ValidationRules.ComputeDistanceLimit(calc.ruy);
			if(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision == (GPntPrec)'4')
			{
				// Example: 6 stations give 200*sqrt(8), about 565.7, before the division by 10000
				// below.
				angularLimit = (GAngle)(500 * Math.Sqrt(stationCount + 2));
			}
			else
			{
				angularLimit = (GAngle)(200 * Math.Sqrt(stationCount + 2));
			}
			// For this class and shape, the 2000 length limit is tightened to 250 and at most 3
			// legs.
			if(shape == Traverse.TraverseShape.TR_1CRD_1OR)
			{
				maxLegs = 3;
				maxLength = (GDistance)250;
			}
			countRule = OkoRule.OKO_4_3_2_2_2;
			lengthRule = OkoRule.OKO_4_3_2_2_2;
			angularRule = OkoRule.OKO_4_3_5_1_2_b;
			linearRule = OkoRule.OKO_4_3_5_1_2_a;
		}
		else
		{
			switch(accuracyClass)
			{
			case 0: 
			// Unknown classes get the same limits as class 0.
			default: 
				minLeg = (GDistance)200;
				maxLeg = (GDistance)1500;
				maxLength = (GDistance)5000;
				// Example: 4 stations give 25*2 = 50, which becomes FromGon(0.005) after the division
				// by 10000.
				angularLimit = (GAngle)(25 * Math.Sqrt(stationCount));
				linearLimit = (GDistance)(0.0025 * Math.Sqrt((double)calc.ruy));
				break;
			case 1: 
				minLeg = (GDistance)50;
				maxLeg = (GDistance)400;
				maxLength = (GDistance)3000;
				angularLimit = (GAngle)(50 * Math.Sqrt(stationCount));
				linearLimit = (GDistance)(0.004 * Math.Sqrt((double)calc.ruy));
				break;
			case 2: 
				minLeg = (GDistance)50;
				maxLeg = (GDistance)400;
				maxLength = (GDistance)1500;
				angularLimit = (GAngle)(100 * Math.Sqrt(stationCount));
				linearLimit = (GDistance)(0.006 * Math.Sqrt((double)calc.ruy));
				break;
			}
			maxLegs = 15;
			maxRatio = 3;
			if(shape == Traverse.TraverseShape.TR_1CRD_1OR)
			{
				singleOrientation = true;
			}
			// The shape rules run after the class switch, so they override the class length limit.
			if(shape == Traverse.TraverseShape.TR_2CRD_1OR)
			{
				maxLength = (GDistance)1500;
			}
			else if(shape == Traverse.TraverseShape.TR_2CRD_0OR)
			{
				maxLegs = 2;
				maxLength = (GDistance)1500;
			}
		}
		// Every angular limit above is scaled here, so the raw formula values must stay in the
		// same units.
		angularLimit = GAngle.FromGon((Double)angularLimit / 10000);
		rules = new RuleSet();
		ColumnDescriptor header = ((ColumnDescriptor)ErrorMessages2.GetMessage38()).zxw(accuracyClass, CacheDecoder.LookupString(1405698156));
		PointObject info = new PointObject(DimensionKind.Info, ItemId.TraverseInfo);
		info.SetDataType(DataType.Neutral);
		info.SetText(ErrorMessages2.GetMessage30());
		info.SetLayer((string)header);
		PointObject infoItem = info;
		rules.AddItem(infoItem);
		if(singleOrientation)
		{
			PointObject orientation = new PointObject(DimensionKind.Warning, ItemId.SingleOrientation);
			orientation.SetDataType(DataType.Neutral);
			orientation.SetPrimaryText(ErrorMessages2.GetMessage40());
			orientation.SetSecondaryText(ErrorMessages2.GetMessage41());
			orientation.SetText(ErrorMessages2.GetMessage39());
			orientation.SetStyle(angularRule);
			orientation.SetForcedFlag(true);
			PointObject orientationItem = orientation;
			rules.AddItem(orientationItem);
		}
		// The misclosure items appear only when the adjustment provides those values.
		if(adjust.rwe.IsSet())
		{
			PointObject angular = new PointObject(DimensionKind.Warning, ItemId.AngularMisclosure);
			angular.SetDataType(DataType.Angle);
			angular.SetFirstValue((double)adjust.rwe);
			angular.SetSecondValue((double)angularLimit);
			angular.SetText(ErrorMessages2.GetMessage29());
			angular.SetStyle(angularRule);
			PointObject angularItem = angular;
			rules.AddItem(angularItem);
		}
		if(adjust.rwi.IsReady())
		{
			PointObject linear = new PointObject(DimensionKind.Warning, ItemId.LinearMisclosure);
			linear.SetDataType(DataType.Distance);
			linear.SetFirstValue((double)adjust.rwi);
			linear.SetSecondValue((double)linearLimit);
			linear.SetText(ErrorMessages2.GetMessage36());
			linear.SetStyle(linearRule);
			PointObject linearItem = linear;
			rules.AddItem(linearItem);
		}
		if(maxLegs >= 0)
		{
			PointObject legCount = new PointObject(DimensionKind.Limit, ItemId.LegCount);
			legCount.SetDataType(DataType.Integer);
			legCount.SetFirstValue(leg.rwp);
			legCount.SetSecondValue(maxLegs);
			legCount.SetText(ErrorMessages2.GetMessage34());
			legCount.SetStyle(countRule);
			PointObject legCountItem = legCount;
			rules.AddItem(legCountItem);
		}
		if((double)maxLength > 0)
		{
			PointObject length = new PointObject(DimensionKind.Limit, ItemId.TraverseLength);
			length.SetDataType(DataType.Distance);
			length.SetFirstValue((double)calc.ruy);
			length.SetSecondValue((double)maxLength);
			length.SetText(ErrorMessages2.GetMessage32());
			length.SetStyle(lengthRule);
			PointObject lengthItem = length;
			rules.AddItem(lengthItem);
		}
		// Class 3 never sets minLeg or maxLeg, so these items are skipped for it.
		if(minLeg.IsReady())
		{
			PointObject shortest = new PointObject(DimensionKind.Limit, ItemId.MinLegLength);
			shortest.SetDataType(DataType.Distance);
			shortest.SetFirstValue((double)calc.ruz);
			shortest.SetSecondValue((double)minLeg);
			shortest.SetText(ErrorMessages2.GetMessage35());
			shortest.SetStyle(defaultRule);
			PointObject shortestItem = shortest;
			shortestItem.SetForcedFlag((double)calc.ruz < (double)minLeg);
			rules.AddItem(shortestItem);
		}
		if(maxLeg.IsReady())
		{
			PointObject longest = new PointObject(DimensionKind.Limit, ItemId.MaxLegLength);
			longest.SetDataType(DataType.Distance);
			longest.SetFirstValue((double)calc.rva);
			longest.SetSecondValue((double)maxLeg);
			longest.SetText(ErrorMessages2.GetMessage33());
			longest.SetStyle(defaultRule);
			PointObject longestItem = longest;
			rules.AddItem(longestItem);
		}
		if(maxRatio > 0)
		{
			PointObject ratio = new PointObject(DimensionKind.Limit, ItemId.LegRatio);
			ratio.SetFirstValue(calc.rvd);
			ratio.SetSecondValue(maxRatio);
			ratio.SetPrimaryText(string.Format(CacheDecoder.LookupString(1405698148), calc.rvd));
			ratio.SetSecondaryText(string.Format(CacheDecoder.LookupString(1405698148), maxRatio));
			ratio.SetText(ErrorMessages2.GetMessage31());
			ratio.SetStyle(defaultRule);
			PointObject ratioItem = ratio;
			rules.AddItem(ratioItem);
		}
		rules.SetTitle(ErrorMessages2.GetMessage37());
		element.AddItems(rules);
		// Options are passed as 0, so this report is never silent.
		if(!ValidationRules.FinishCheck(element, rules, ValidationFlags.Dimensions|ValidationFlags.Confirm|ValidationFlags.Report, 0))
		{
			return false;
		}
		return true;
	}
}
