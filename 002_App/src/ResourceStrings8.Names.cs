// Members that callers use and the first commit's class lacks; each looks its resource up under its own
// name, no text is given here.
public sealed partial class ResourceStrings8
{
    public static string AlreadyCorrected()
    {
        return GetResourceManager().GetString(nameof(AlreadyCorrected), resourceCulture);
    }
    public static string AmbiguousNote()
    {
        return GetResourceManager().GetString(nameof(AmbiguousNote), resourceCulture);
    }
    public static string AngleOnlyNote()
    {
        return GetResourceManager().GetString(nameof(AngleOnlyNote), resourceCulture);
    }
    public static string AngleRangeLabel()
    {
        return GetResourceManager().GetString(nameof(AngleRangeLabel), resourceCulture);
    }
    public static string AposterioriAccuracyTitle()
    {
        return GetResourceManager().GetString(nameof(AposterioriAccuracyTitle), resourceCulture);
    }
    public static string AprioriAccuracyTitle()
    {
        return GetResourceManager().GetString(nameof(AprioriAccuracyTitle), resourceCulture);
    }
    public static string AverageLabel()
    {
        return GetResourceManager().GetString(nameof(AverageLabel), resourceCulture);
    }
    public static string AverageRowLabel()
    {
        return GetResourceManager().GetString(nameof(AverageRowLabel), resourceCulture);
    }
    public static string AveragingTitle()
    {
        return GetResourceManager().GetString(nameof(AveragingTitle), resourceCulture);
    }
    public static string BrowserSelectionNotSelectedResultData()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionNotSelectedResultData), resourceCulture);
    }
    public static string BrowserSelectionObjectMissing()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionObjectMissing), resourceCulture);
    }
    public static string BrowserSelectionObjects()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionObjects), resourceCulture);
    }
    public static string BrowserSelectionObjectsDeselected()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionObjectsDeselected), resourceCulture);
    }
    public static string BrowserSelectionResultCaption()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionResultCaption), resourceCulture);
    }
    public static string BrowserSelectionResultCaptionMissing()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionResultCaptionMissing), resourceCulture);
    }
    public static string BrowserSelectionResultData()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionResultData), resourceCulture);
    }
    public static string BrowserSelectionTaskCaption()
    {
        return GetResourceManager().GetString(nameof(BrowserSelectionTaskCaption), resourceCulture);
    }
    public static string CalculationsTitle()
    {
        return GetResourceManager().GetString(nameof(CalculationsTitle), resourceCulture);
    }
    public static string CheckTitle()
    {
        return GetResourceManager().GetString(nameof(CheckTitle), resourceCulture);
    }
    public static string ClosureAxesLabel()
    {
        return GetResourceManager().GetString(nameof(ClosureAxesLabel), resourceCulture);
    }
    public static string ClosurePointId()
    {
        return GetResourceManager().GetString(nameof(ClosurePointId), resourceCulture);
    }
    public static string ClosureRowLabel()
    {
        return GetResourceManager().GetString(nameof(ClosureRowLabel), resourceCulture);
    }
    public static string CodeColumnLabel()
    {
        return GetResourceManager().GetString(nameof(CodeColumnLabel), resourceCulture);
    }
    public static string ComparisonColumns()
    {
        return GetResourceManager().GetString(nameof(ComparisonColumns), resourceCulture);
    }
    public static string ComparisonTitle()
    {
        return GetResourceManager().GetString(nameof(ComparisonTitle), resourceCulture);
    }
    public static string CoordinateImportTitle()
    {
        return GetResourceManager().GetString(nameof(CoordinateImportTitle), resourceCulture);
    }
    public static string DataSourceLabel()
    {
        return GetResourceManager().GetString(nameof(DataSourceLabel), resourceCulture);
    }
    public static string DateColumnLabel()
    {
        return GetResourceManager().GetString(nameof(DateColumnLabel), resourceCulture);
    }
    public static string DetailPointsLabel()
    {
        return GetResourceManager().GetString(nameof(DetailPointsLabel), resourceCulture);
    }
    public static string DirectionCaption()
    {
        return GetResourceManager().GetString(nameof(DirectionCaption), resourceCulture);
    }
    public static string DistanceAcceptedLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceAcceptedLabel), resourceCulture);
    }
    public static string DistanceLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceLabel), resourceCulture);
    }
    public static string DistanceLimitLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceLimitLabel), resourceCulture);
    }
    public static string DistanceMeasuredLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceMeasuredLabel), resourceCulture);
    }
    public static string DistanceNotReduced()
    {
        return GetResourceManager().GetString(nameof(DistanceNotReduced), resourceCulture);
    }
    public static string DistanceOutlierLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceOutlierLabel), resourceCulture);
    }
    public static string DistanceRangeLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceRangeLabel), resourceCulture);
    }
    public static string DistanceRejectedLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceRejectedLabel), resourceCulture);
    }
    public static string DistanceSectionTitle()
    {
        return GetResourceManager().GetString(nameof(DistanceSectionTitle), resourceCulture);
    }
    public static string DistanceSetHeader()
    {
        return GetResourceManager().GetString(nameof(DistanceSetHeader), resourceCulture);
    }
    public static string DistanceWarningLabel()
    {
        return GetResourceManager().GetString(nameof(DistanceWarningLabel), resourceCulture);
    }
    public static string DuplicateCountLabel()
    {
        return GetResourceManager().GetString(nameof(DuplicateCountLabel), resourceCulture);
    }
    public static string DuplicateMessage()
    {
        return GetResourceManager().GetString(nameof(DuplicateMessage), resourceCulture);
    }
    public static string ErrorLimitsTitle()
    {
        return GetResourceManager().GetString(nameof(ErrorLimitsTitle), resourceCulture);
    }
    public static string FaceMergeTitle()
    {
        return GetResourceManager().GetString(nameof(FaceMergeTitle), resourceCulture);
    }
    public static string FirstFaceTitle()
    {
        return GetResourceManager().GetString(nameof(FirstFaceTitle), resourceCulture);
    }
    public static string FirstPointNoHeight()
    {
        return GetResourceManager().GetString(nameof(FirstPointNoHeight), resourceCulture);
    }
    public static string FirstPointNoPosition()
    {
        return GetResourceManager().GetString(nameof(FirstPointNoPosition), resourceCulture);
    }
    public static string FirstPointNotFound()
    {
        return GetResourceManager().GetString(nameof(FirstPointNotFound), resourceCulture);
    }
    public static string FixedPointsLabel()
    {
        return GetResourceManager().GetString(nameof(FixedPointsLabel), resourceCulture);
    }
    public static string GetAdjustmentHeader()
    {
        return GetResourceManager().GetString(nameof(GetAdjustmentHeader), resourceCulture);
    }
    public static string GetAdjustmentHeaderAlt()
    {
        return GetResourceManager().GetString(nameof(GetAdjustmentHeaderAlt), resourceCulture);
    }
    public static string GetAdjustmentRowLabels()
    {
        return GetResourceManager().GetString(nameof(GetAdjustmentRowLabels), resourceCulture);
    }
    public static string GetBaseLabel()
    {
        return GetResourceManager().GetString(nameof(GetBaseLabel), resourceCulture);
    }
    public static string GetCoincidentHeader()
    {
        return GetResourceManager().GetString(nameof(GetCoincidentHeader), resourceCulture);
    }
    public static string GetColumnCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetColumnCountLabel), resourceCulture);
    }
    public static string GetCoordinateTestFormat()
    {
        return GetResourceManager().GetString(nameof(GetCoordinateTestFormat), resourceCulture);
    }
    public static string GetCoordinatesPropagationFormat()
    {
        return GetResourceManager().GetString(nameof(GetCoordinatesPropagationFormat), resourceCulture);
    }
    public static string GetDeviationFormats()
    {
        return GetResourceManager().GetString(nameof(GetDeviationFormats), resourceCulture);
    }
    public static string GetDifferencesHeader()
    {
        return GetResourceManager().GetString(nameof(GetDifferencesHeader), resourceCulture);
    }
    public static string GetFactorLabel()
    {
        return GetResourceManager().GetString(nameof(GetFactorLabel), resourceCulture);
    }
    public static string GetFactorToleranceFormat()
    {
        return GetResourceManager().GetString(nameof(GetFactorToleranceFormat), resourceCulture);
    }
    public static string GetFixedTestFormat()
    {
        return GetResourceManager().GetString(nameof(GetFixedTestFormat), resourceCulture);
    }
    public static string GetGapReportColumns()
    {
        return GetResourceManager().GetString(nameof(GetGapReportColumns), resourceCulture);
    }
    public static string GetGapReportSource()
    {
        return GetResourceManager().GetString(nameof(GetGapReportSource), resourceCulture);
    }
    public static string GetGapReportTitle()
    {
        return GetResourceManager().GetString(nameof(GetGapReportTitle), resourceCulture);
    }
    public static string GetGeometryPropagationFormat()
    {
        return GetResourceManager().GetString(nameof(GetGeometryPropagationFormat), resourceCulture);
    }
    public static string GetHighCountFormat()
    {
        return GetResourceManager().GetString(nameof(GetHighCountFormat), resourceCulture);
    }
    public static string GetHighCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetHighCountLabel), resourceCulture);
    }
    public static string GetInvalidFaceText()
    {
        return GetResourceManager().GetString(nameof(GetInvalidFaceText), resourceCulture);
    }
    public static string GetLowCountFormat()
    {
        return GetResourceManager().GetString(nameof(GetLowCountFormat), resourceCulture);
    }
    public static string GetLowCountLabelFormat()
    {
        return GetResourceManager().GetString(nameof(GetLowCountLabelFormat), resourceCulture);
    }
    public static string GetMeanLengthLabel()
    {
        return GetResourceManager().GetString(nameof(GetMeanLengthLabel), resourceCulture);
    }
    public static string GetMediumCountFormat()
    {
        return GetResourceManager().GetString(nameof(GetMediumCountFormat), resourceCulture);
    }
    public static string GetMediumCountLabelFormat()
    {
        return GetResourceManager().GetString(nameof(GetMediumCountLabelFormat), resourceCulture);
    }
    public static string GetMergeTitle()
    {
        return GetResourceManager().GetString(nameof(GetMergeTitle), resourceCulture);
    }
    public static string GetModeLabel()
    {
        return GetResourceManager().GetString(nameof(GetModeLabel), resourceCulture);
    }
    public static string GetModeOffText()
    {
        return GetResourceManager().GetString(nameof(GetModeOffText), resourceCulture);
    }
    public static string GetModeOnText()
    {
        return GetResourceManager().GetString(nameof(GetModeOnText), resourceCulture);
    }
    public static string GetNoTestText()
    {
        return GetResourceManager().GetString(nameof(GetNoTestText), resourceCulture);
    }
    public static string GetPointCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetPointCountLabel), resourceCulture);
    }
    public static string GetPrecisionFormats()
    {
        return GetResourceManager().GetString(nameof(GetPrecisionFormats), resourceCulture);
    }
    public static string GetReplacedPoints()
    {
        return GetResourceManager().GetString(nameof(GetReplacedPoints), resourceCulture);
    }
    public static string GetRowCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetRowCountLabel), resourceCulture);
    }
    public static string GetScaleLabel()
    {
        return GetResourceManager().GetString(nameof(GetScaleLabel), resourceCulture);
    }
    public static string GetSelectedCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetSelectedCountLabel), resourceCulture);
    }
    public static string GetSigmaXLabel()
    {
        return GetResourceManager().GetString(nameof(GetSigmaXLabel), resourceCulture);
    }
    public static string GetSigmaYLabel()
    {
        return GetResourceManager().GetString(nameof(GetSigmaYLabel), resourceCulture);
    }
    public static string GetSkippedCountLabel()
    {
        return GetResourceManager().GetString(nameof(GetSkippedCountLabel), resourceCulture);
    }
    public static string GetSourceCaption()
    {
        return GetResourceManager().GetString(nameof(GetSourceCaption), resourceCulture);
    }
    public static string GetStatisticsTitle()
    {
        return GetResourceManager().GetString(nameof(GetStatisticsTitle), resourceCulture);
    }
    public static string GetSurveyTableLayout()
    {
        return GetResourceManager().GetString(nameof(GetSurveyTableLayout), resourceCulture);
    }
    public static string GetTestLabel()
    {
        return GetResourceManager().GetString(nameof(GetTestLabel), resourceCulture);
    }
    public static string GetToleranceLabel()
    {
        return GetResourceManager().GetString(nameof(GetToleranceLabel), resourceCulture);
    }
    public static string GroupExceedsTolerance()
    {
        return GetResourceManager().GetString(nameof(GroupExceedsTolerance), resourceCulture);
    }
    public static string GroupHeader()
    {
        return GetResourceManager().GetString(nameof(GroupHeader), resourceCulture);
    }
    public static string GroupTableColumns()
    {
        return GetResourceManager().GetString(nameof(GroupTableColumns), resourceCulture);
    }
    public static string HeightDifferencesTitle()
    {
        return GetResourceManager().GetString(nameof(HeightDifferencesTitle), resourceCulture);
    }
    public static string HeightDistanceLabel()
    {
        return GetResourceManager().GetString(nameof(HeightDistanceLabel), resourceCulture);
    }
    public static string HeightRangeLabel()
    {
        return GetResourceManager().GetString(nameof(HeightRangeLabel), resourceCulture);
    }
    public static string HorizontalDistancesColumns()
    {
        return GetResourceManager().GetString(nameof(HorizontalDistancesColumns), resourceCulture);
    }
    public static string HorizontalDistancesTitle()
    {
        return GetResourceManager().GetString(nameof(HorizontalDistancesTitle), resourceCulture);
    }
    public static string HorizontalToleranceLabel()
    {
        return GetResourceManager().GetString(nameof(HorizontalToleranceLabel), resourceCulture);
    }
    public static string HzAcceptedLabel()
    {
        return GetResourceManager().GetString(nameof(HzAcceptedLabel), resourceCulture);
    }
    public static string HzAngleLabel()
    {
        return GetResourceManager().GetString(nameof(HzAngleLabel), resourceCulture);
    }
    public static string HzExpectedStdLabel()
    {
        return GetResourceManager().GetString(nameof(HzExpectedStdLabel), resourceCulture);
    }
    public static string HzLimitLabel()
    {
        return GetResourceManager().GetString(nameof(HzLimitLabel), resourceCulture);
    }
    public static string HzMeasuredLabel()
    {
        return GetResourceManager().GetString(nameof(HzMeasuredLabel), resourceCulture);
    }
    public static string HzObservedStdLabel()
    {
        return GetResourceManager().GetString(nameof(HzObservedStdLabel), resourceCulture);
    }
    public static string HzOutlierLabel()
    {
        return GetResourceManager().GetString(nameof(HzOutlierLabel), resourceCulture);
    }
    public static string HzRejectedLabel()
    {
        return GetResourceManager().GetString(nameof(HzRejectedLabel), resourceCulture);
    }
    public static string HzSectionTitle()
    {
        return GetResourceManager().GetString(nameof(HzSectionTitle), resourceCulture);
    }
    public static string HzSetHeader()
    {
        return GetResourceManager().GetString(nameof(HzSetHeader), resourceCulture);
    }
    public static string HzStdDifferenceLabel()
    {
        return GetResourceManager().GetString(nameof(HzStdDifferenceLabel), resourceCulture);
    }
    public static string HzWarningLabel()
    {
        return GetResourceManager().GetString(nameof(HzWarningLabel), resourceCulture);
    }
    public static string IdenticalPointText()
    {
        return GetResourceManager().GetString(nameof(IdenticalPointText), resourceCulture);
    }
    public static string ImportLineMessage()
    {
        return GetResourceManager().GetString(nameof(ImportLineMessage), resourceCulture);
    }
    public static string ImportSummaryTitle()
    {
        return GetResourceManager().GetString(nameof(ImportSummaryTitle), resourceCulture);
    }
    public static string IndexErrorLabel()
    {
        return GetResourceManager().GetString(nameof(IndexErrorLabel), resourceCulture);
    }
    public static string InputFormatError()
    {
        return GetResourceManager().GetString(nameof(InputFormatError), resourceCulture);
    }
    public static string InstrumentObserverLabel()
    {
        return GetResourceManager().GetString(nameof(InstrumentObserverLabel), resourceCulture);
    }
    public static string InvalidCodeMessage()
    {
        return GetResourceManager().GetString(nameof(InvalidCodeMessage), resourceCulture);
    }
    public static string LegReportColumns()
    {
        return GetResourceManager().GetString(nameof(LegReportColumns), resourceCulture);
    }
    public static string LegReportTitle()
    {
        return GetResourceManager().GetString(nameof(LegReportTitle), resourceCulture);
    }
    public static string LinkedObservationsTitle()
    {
        return GetResourceManager().GetString(nameof(LinkedObservationsTitle), resourceCulture);
    }
    public static string LocateNormalMethod()
    {
        return GetResourceManager().GetString(nameof(LocateNormalMethod), resourceCulture);
    }
    public static string MaxDifferences()
    {
        return GetResourceManager().GetString(nameof(MaxDifferences), resourceCulture);
    }
    public static string MaxDifferencesUnit()
    {
        return GetResourceManager().GetString(nameof(MaxDifferencesUnit), resourceCulture);
    }
    public static string MeanCaption()
    {
        return GetResourceManager().GetString(nameof(MeanCaption), resourceCulture);
    }
    public static string MeanStdDeviation()
    {
        return GetResourceManager().GetString(nameof(MeanStdDeviation), resourceCulture);
    }
    public static string MeanValueLabel()
    {
        return GetResourceManager().GetString(nameof(MeanValueLabel), resourceCulture);
    }
    public static string MeasDataSourceLabel()
    {
        return GetResourceManager().GetString(nameof(MeasDataSourceLabel), resourceCulture);
    }
    public static string MeasPointIdRangeLabel()
    {
        return GetResourceManager().GetString(nameof(MeasPointIdRangeLabel), resourceCulture);
    }
    public static string MeasSourceFileLabel()
    {
        return GetResourceManager().GetString(nameof(MeasSourceFileLabel), resourceCulture);
    }
    public static string MeasurementImportTitle()
    {
        return GetResourceManager().GetString(nameof(MeasurementImportTitle), resourceCulture);
    }
    public static string MethodLabel()
    {
        return GetResourceManager().GetString(nameof(MethodLabel), resourceCulture);
    }
    public static string MissingPointText()
    {
        return GetResourceManager().GetString(nameof(MissingPointText), resourceCulture);
    }
    public static string MlsInputPathPrefix()
    {
        return GetResourceManager().GetString(nameof(MlsInputPathPrefix), resourceCulture);
    }
    public static string NoErrorsMessage()
    {
        return GetResourceManager().GetString(nameof(NoErrorsMessage), resourceCulture);
    }
    public static string NoGeometryNote()
    {
        return GetResourceManager().GetString(nameof(NoGeometryNote), resourceCulture);
    }
    public static string NotFoundNote()
    {
        return GetResourceManager().GetString(nameof(NotFoundNote), resourceCulture);
    }
    public static string NotUsableNote()
    {
        return GetResourceManager().GetString(nameof(NotUsableNote), resourceCulture);
    }
    public static string PassLabel()
    {
        return GetResourceManager().GetString(nameof(PassLabel), resourceCulture);
    }
    public static string PointCaption()
    {
        return GetResourceManager().GetString(nameof(PointCaption), resourceCulture);
    }
    public static string PointCountLabel()
    {
        return GetResourceManager().GetString(nameof(PointCountLabel), resourceCulture);
    }
    public static string PointIdRangeLabel()
    {
        return GetResourceManager().GetString(nameof(PointIdRangeLabel), resourceCulture);
    }
    public static string PointMatchColumns()
    {
        return GetResourceManager().GetString(nameof(PointMatchColumns), resourceCulture);
    }
    public static string PointMatchTitle()
    {
        return GetResourceManager().GetString(nameof(PointMatchTitle), resourceCulture);
    }
    public static string ProcessedCountLabel()
    {
        return GetResourceManager().GetString(nameof(ProcessedCountLabel), resourceCulture);
    }
    public static string ReciprocalColumns()
    {
        return GetResourceManager().GetString(nameof(ReciprocalColumns), resourceCulture);
    }
    public static string ReciprocalTitle()
    {
        return GetResourceManager().GetString(nameof(ReciprocalTitle), resourceCulture);
    }
    public static string ReducedCaption()
    {
        return GetResourceManager().GetString(nameof(ReducedCaption), resourceCulture);
    }
    public static string ReferenceDirectionLabel()
    {
        return GetResourceManager().GetString(nameof(ReferenceDirectionLabel), resourceCulture);
    }
    public static string ReferenceSourceLabel()
    {
        return GetResourceManager().GetString(nameof(ReferenceSourceLabel), resourceCulture);
    }
    public static string RefractionColumns()
    {
        return GetResourceManager().GetString(nameof(RefractionColumns), resourceCulture);
    }
    public static string RefractionTitle()
    {
        return GetResourceManager().GetString(nameof(RefractionTitle), resourceCulture);
    }
    public static string ReportTitle()
    {
        return GetResourceManager().GetString(nameof(ReportTitle), resourceCulture);
    }
    public static string SameStationMessage()
    {
        return GetResourceManager().GetString(nameof(SameStationMessage), resourceCulture);
    }
    public static string SameTargetMessage()
    {
        return GetResourceManager().GetString(nameof(SameTargetMessage), resourceCulture);
    }
    public static string ScaleAlreadyCorrected()
    {
        return GetResourceManager().GetString(nameof(ScaleAlreadyCorrected), resourceCulture);
    }
    public static string ScaleCalculationFailed()
    {
        return GetResourceManager().GetString(nameof(ScaleCalculationFailed), resourceCulture);
    }
    public static string ScaleFactorFormat()
    {
        return GetResourceManager().GetString(nameof(ScaleFactorFormat), resourceCulture);
    }
    public static string ScaleFactorLabel()
    {
        return GetResourceManager().GetString(nameof(ScaleFactorLabel), resourceCulture);
    }
    public static string ScaleFactorNotSet()
    {
        return GetResourceManager().GetString(nameof(ScaleFactorNotSet), resourceCulture);
    }
    public static string ScaleFactorOutOfRange()
    {
        return GetResourceManager().GetString(nameof(ScaleFactorOutOfRange), resourceCulture);
    }
    public static string ScaleFromPairsColumns()
    {
        return GetResourceManager().GetString(nameof(ScaleFromPairsColumns), resourceCulture);
    }
    public static string ScaleFromPairsTitle()
    {
        return GetResourceManager().GetString(nameof(ScaleFromPairsTitle), resourceCulture);
    }
    public static string ScaleHeightOption()
    {
        return GetResourceManager().GetString(nameof(ScaleHeightOption), resourceCulture);
    }
    public static string ScaleOptionsCaption()
    {
        return GetResourceManager().GetString(nameof(ScaleOptionsCaption), resourceCulture);
    }
    public static string ScaleOutOfRange()
    {
        return GetResourceManager().GetString(nameof(ScaleOutOfRange), resourceCulture);
    }
    public static string ScalePositionOption()
    {
        return GetResourceManager().GetString(nameof(ScalePositionOption), resourceCulture);
    }
    public static string ScaledDistanceLimitLabel()
    {
        return GetResourceManager().GetString(nameof(ScaledDistanceLimitLabel), resourceCulture);
    }
    public static string SecondFaceTitle()
    {
        return GetResourceManager().GetString(nameof(SecondFaceTitle), resourceCulture);
    }
    public static string SecondPointNoHeight()
    {
        return GetResourceManager().GetString(nameof(SecondPointNoHeight), resourceCulture);
    }
    public static string SecondPointNoPosition()
    {
        return GetResourceManager().GetString(nameof(SecondPointNoPosition), resourceCulture);
    }
    public static string SecondPointNotFound()
    {
        return GetResourceManager().GetString(nameof(SecondPointNotFound), resourceCulture);
    }
    public static string SetCaptionFormat()
    {
        return GetResourceManager().GetString(nameof(SetCaptionFormat), resourceCulture);
    }
    public static string SetSummaryTitle()
    {
        return GetResourceManager().GetString(nameof(SetSummaryTitle), resourceCulture);
    }
    public static string SetupNameLabel()
    {
        return GetResourceManager().GetString(nameof(SetupNameLabel), resourceCulture);
    }
    public static string SkippedCountLabel()
    {
        return GetResourceManager().GetString(nameof(SkippedCountLabel), resourceCulture);
    }
    public static string SlopeDistanceText()
    {
        return GetResourceManager().GetString(nameof(SlopeDistanceText), resourceCulture);
    }
    public static string SlopeDistanceWarning()
    {
        return GetResourceManager().GetString(nameof(SlopeDistanceWarning), resourceCulture);
    }
    public static string SourceFileLabel()
    {
        return GetResourceManager().GetString(nameof(SourceFileLabel), resourceCulture);
    }
    public static string StandardMethod()
    {
        return GetResourceManager().GetString(nameof(StandardMethod), resourceCulture);
    }
    public static string StationCaption()
    {
        return GetResourceManager().GetString(nameof(StationCaption), resourceCulture);
    }
    public static string StationLabel()
    {
        return GetResourceManager().GetString(nameof(StationLabel), resourceCulture);
    }
    public static string StationPrefix()
    {
        return GetResourceManager().GetString(nameof(StationPrefix), resourceCulture);
    }
    public static string StdDeviation()
    {
        return GetResourceManager().GetString(nameof(StdDeviation), resourceCulture);
    }
    public static string StdDeviationUnit()
    {
        return GetResourceManager().GetString(nameof(StdDeviationUnit), resourceCulture);
    }
    public static string SummaryTitle()
    {
        return GetResourceManager().GetString(nameof(SummaryTitle), resourceCulture);
    }
    public static string TargetLabel()
    {
        return GetResourceManager().GetString(nameof(TargetLabel), resourceCulture);
    }
    public static string TestedSourceLabel()
    {
        return GetResourceManager().GetString(nameof(TestedSourceLabel), resourceCulture);
    }
    public static string TimeCheckFailed()
    {
        return GetResourceManager().GetString(nameof(TimeCheckFailed), resourceCulture);
    }
    public static string TimeCheckLabel()
    {
        return GetResourceManager().GetString(nameof(TimeCheckLabel), resourceCulture);
    }
    public static string TimeCheckPassed()
    {
        return GetResourceManager().GetString(nameof(TimeCheckPassed), resourceCulture);
    }
    public static string TimeCheckUnknown()
    {
        return GetResourceManager().GetString(nameof(TimeCheckUnknown), resourceCulture);
    }
    public static string TimeColumnLabel()
    {
        return GetResourceManager().GetString(nameof(TimeColumnLabel), resourceCulture);
    }
    public static string ToleranceLabel()
    {
        return GetResourceManager().GetString(nameof(ToleranceLabel), resourceCulture);
    }
    public static string UnfixedPointText()
    {
        return GetResourceManager().GetString(nameof(UnfixedPointText), resourceCulture);
    }
    public static string VerticalToleranceLabel()
    {
        return GetResourceManager().GetString(nameof(VerticalToleranceLabel), resourceCulture);
    }
    public static string WarningLimitsTitle()
    {
        return GetResourceManager().GetString(nameof(WarningLimitsTitle), resourceCulture);
    }
    public static string XColumnLabel()
    {
        return GetResourceManager().GetString(nameof(XColumnLabel), resourceCulture);
    }
    public static string XRangeLabel()
    {
        return GetResourceManager().GetString(nameof(XRangeLabel), resourceCulture);
    }
    public static string YColumnLabel()
    {
        return GetResourceManager().GetString(nameof(YColumnLabel), resourceCulture);
    }
    public static string YRangeLabel()
    {
        return GetResourceManager().GetString(nameof(YRangeLabel), resourceCulture);
    }
    public static string ZAcceptedLabel()
    {
        return GetResourceManager().GetString(nameof(ZAcceptedLabel), resourceCulture);
    }
    public static string ZColumnLabel()
    {
        return GetResourceManager().GetString(nameof(ZColumnLabel), resourceCulture);
    }
    public static string ZLimitLabel()
    {
        return GetResourceManager().GetString(nameof(ZLimitLabel), resourceCulture);
    }
    public static string ZRangeLabel()
    {
        return GetResourceManager().GetString(nameof(ZRangeLabel), resourceCulture);
    }
    public static string ZRejectedLabel()
    {
        return GetResourceManager().GetString(nameof(ZRejectedLabel), resourceCulture);
    }
    public static string ZSectionTitle()
    {
        return GetResourceManager().GetString(nameof(ZSectionTitle), resourceCulture);
    }
    public static string ZWarningLabel()
    {
        return GetResourceManager().GetString(nameof(ZWarningLabel), resourceCulture);
    }
    public static string ZenithAngleLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithAngleLabel), resourceCulture);
    }
    public static string ZenithExpectedStdLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithExpectedStdLabel), resourceCulture);
    }
    public static string ZenithIndexTitle()
    {
        return GetResourceManager().GetString(nameof(ZenithIndexTitle), resourceCulture);
    }
    public static string ZenithMeasuredLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithMeasuredLabel), resourceCulture);
    }
    public static string ZenithObservedStdLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithObservedStdLabel), resourceCulture);
    }
    public static string ZenithOutlierLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithOutlierLabel), resourceCulture);
    }
    public static string ZenithRejectedLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithRejectedLabel), resourceCulture);
    }
    public static string ZenithSetHeader()
    {
        return GetResourceManager().GetString(nameof(ZenithSetHeader), resourceCulture);
    }
    public static string ZenithStdDifferenceLabel()
    {
        return GetResourceManager().GetString(nameof(ZenithStdDifferenceLabel), resourceCulture);
    }
    public static string ZeroOrientationColumns()
    {
        return GetResourceManager().GetString(nameof(ZeroOrientationColumns), resourceCulture);
    }
    public static string ZeroOrientationTitle()
    {
        return GetResourceManager().GetString(nameof(ZeroOrientationTitle), resourceCulture);
    }
    public static string aayv()
    {
        return GetResourceManager().GetString(nameof(aayv), resourceCulture);
    }
    public static string aazd()
    {
        return GetResourceManager().GetString(nameof(aazd), resourceCulture);
    }
    public static string aaze()
    {
        return GetResourceManager().GetString(nameof(aaze), resourceCulture);
    }
    public static string aazf()
    {
        return GetResourceManager().GetString(nameof(aazf), resourceCulture);
    }
    public static string aazg()
    {
        return GetResourceManager().GetString(nameof(aazg), resourceCulture);
    }
    public static string aazh()
    {
        return GetResourceManager().GetString(nameof(aazh), resourceCulture);
    }
    public static string aazi()
    {
        return GetResourceManager().GetString(nameof(aazi), resourceCulture);
    }
    public static string aazj()
    {
        return GetResourceManager().GetString(nameof(aazj), resourceCulture);
    }
    public static string aazk()
    {
        return GetResourceManager().GetString(nameof(aazk), resourceCulture);
    }
    public static string aazl()
    {
        return GetResourceManager().GetString(nameof(aazl), resourceCulture);
    }
    public static string aazm()
    {
        return GetResourceManager().GetString(nameof(aazm), resourceCulture);
    }
    public static string aazn()
    {
        return GetResourceManager().GetString(nameof(aazn), resourceCulture);
    }
    public static string aazo()
    {
        return GetResourceManager().GetString(nameof(aazo), resourceCulture);
    }
    public static string aazp()
    {
        return GetResourceManager().GetString(nameof(aazp), resourceCulture);
    }
    public static string aazq()
    {
        return GetResourceManager().GetString(nameof(aazq), resourceCulture);
    }
    public static string aazr()
    {
        return GetResourceManager().GetString(nameof(aazr), resourceCulture);
    }
    public static string aazs()
    {
        return GetResourceManager().GetString(nameof(aazs), resourceCulture);
    }
    public static string aazt()
    {
        return GetResourceManager().GetString(nameof(aazt), resourceCulture);
    }
    public static string aazu()
    {
        return GetResourceManager().GetString(nameof(aazu), resourceCulture);
    }
    public static string aazv()
    {
        return GetResourceManager().GetString(nameof(aazv), resourceCulture);
    }
    public static string aazy()
    {
        return GetResourceManager().GetString(nameof(aazy), resourceCulture);
    }
    public static string aazz()
    {
        return GetResourceManager().GetString(nameof(aazz), resourceCulture);
    }
    public static string abaa()
    {
        return GetResourceManager().GetString(nameof(abaa), resourceCulture);
    }
    public static string abai()
    {
        return GetResourceManager().GetString(nameof(abai), resourceCulture);
    }
}
