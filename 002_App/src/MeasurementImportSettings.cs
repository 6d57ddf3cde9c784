using Zalsatra.Core.BaseTypes;

/// <summary>
/// The import options of the user settings (ProjectSettings.GetImportSettings): the line limit and error count
/// MeasurementImporter2 hands its reader, swapping X/Y, the X/Y/Z scales (0 = none), the default target height,
/// zero heights, slope distances, the height check formula and the MLS input path, and the two skip options
/// of PointEditorPage2.
/// </summary>
[Setting(Section = "ImportSettings")]
public sealed class MeasurementImportSettings : ConfigurableItem
{
    private int maximumNumberOfFileLines;
    private int continueOnErrorCount;
    private bool swapXY;
    private double xScale;
    private double yScale;
    private double zScale;
    private GHeight defaultTargetHeight;
    private bool allowZeroHeight;
    private bool countSlopeDistances;
    private bool useSlopeDistance;
    private string heightCheckFormula;
    private string mLSInputPath;
    private bool skipOption4;
    private bool skipOption5;

    [Setting(Key = "MaximumNumberOfFileLines")]
    public int MaximumNumberOfFileLines
    {
        get { return maximumNumberOfFileLines; }
        set { maximumNumberOfFileLines = value; }
    }

    [Setting(Key = "ContinueOnErrorCount")]
    public int ContinueOnErrorCount
    {
        get { return continueOnErrorCount; }
        set { continueOnErrorCount = value; }
    }

    [Setting(Key = "SwapXY")]
    public bool SwapXY
    {
        get { return swapXY; }
        set { swapXY = value; }
    }

    [Setting(Key = "XScale")]
    public double XScale
    {
        get { return xScale; }
        set { xScale = value; }
    }

    [Setting(Key = "YScale")]
    public double YScale
    {
        get { return yScale; }
        set { yScale = value; }
    }

    [Setting(Key = "ZScale")]
    public double ZScale
    {
        get { return zScale; }
        set { zScale = value; }
    }

    [Setting(Key = "DefaultTargetHeight")]
    public GHeight DefaultTargetHeight
    {
        get { return defaultTargetHeight; }
        set { defaultTargetHeight = value; }
    }

    [Setting(Key = "AllowZeroHeight")]
    public bool AllowZeroHeight
    {
        get { return allowZeroHeight; }
        set { allowZeroHeight = value; }
    }

    [Setting(Key = "CountSlopeDistances")]
    public bool CountSlopeDistances
    {
        get { return countSlopeDistances; }
        set { countSlopeDistances = value; }
    }

    /// <summary>
    /// The measurement import (DataImporter) takes the slope distance field of a record instead of
    /// the horizontal one.
    /// </summary>
    [Setting(Key = "UseSlopeDistance")]
    public bool UseSlopeDistance
    {
        get { return useSlopeDistance; }
        set { useSlopeDistance = value; }
    }

    [Setting(Key = "HeightCheckFormula")]
    public string HeightCheckFormula
    {
        get { return heightCheckFormula; }
        set { heightCheckFormula = value; }
    }

    [Setting(Key = "MLSInputPath")]
    public string MLSInputPath
    {
        get { return mLSInputPath; }
        set { mLSInputPath = value; }
    }

    [Setting(Key = "SkipOption4")]
    public bool SkipOption4
    {
        get { return skipOption4; }
        set { skipOption4 = value; }
    }

    [Setting(Key = "SkipOption5")]
    public bool SkipOption5
    {
        get { return skipOption5; }
        set { skipOption5 = value; }
    }
}
