using Zalsatra.Core.BaseTypes;

/// <summary>
/// The traverse/leg options of the user settings (ProjectSettings.GetTraverseSettings), read and written
/// by PointInputPage into and out of its GraphOptions: segment test mode, precision, ratio, length, report
/// order, the point categories, the surface drawing flags and the lists to write.
/// </summary>
[Setting(Section = "TraverseSettings")]
public sealed class TraverseOptions : ConfigurableItem
{
    private TestMode numSegmentsMethod;
    private GPntPrec prec;
    private double l;
    private double distLengthX;
    private CoordsReportType order;
    private bool proceed;
    private bool calcPart;
    private bool categoryAroundPoints;
    private bool categoryPoints;
    private bool categoryDistWithoutContour;
    private bool categoryPointsWithoutContour;
    private bool categoryWallPoints;
    private bool categorySharpPoints;
    private bool extendDistWithoutContour;
    private bool joinSurfaceWithoutContour;
    private bool drawSurfaceIntoSurveyingModel;
    private bool drawWireFrame;
    private bool writeSurfBottom;
    private bool crtListTrCm;
    private bool crtListStake;
    private bool crtListSpot;
    private bool crtListParallel;
    private bool crtListOrthogonal;

    [Setting(Key = "NumSegmentsMethod")]
    public TestMode NumSegmentsMethod
    {
        get { return numSegmentsMethod; }
        set { numSegmentsMethod = value; }
    }

    [Setting(Key = "Prec")]
    public GPntPrec Prec
    {
        get { return prec; }
        set { prec = value; }
    }

    [Setting(Key = "L")]
    public double L
    {
        get { return l; }
        set { l = value; }
    }

    [Setting(Key = "DistLengthX")]
    public double DistLengthX
    {
        get { return distLengthX; }
        set { distLengthX = value; }
    }

    [Setting(Key = "Order")]
    public CoordsReportType Order
    {
        get { return order; }
        set { order = value; }
    }

    [Setting(Key = "Proceed")]
    public bool Proceed
    {
        get { return proceed; }
        set { proceed = value; }
    }

    [Setting(Key = "CalcPart")]
    public bool CalcPart
    {
        get { return calcPart; }
        set { calcPart = value; }
    }

    [Setting(Key = "CategoryAroundPoints")]
    public bool CategoryAroundPoints
    {
        get { return categoryAroundPoints; }
        set { categoryAroundPoints = value; }
    }

    [Setting(Key = "CategoryPoints")]
    public bool CategoryPoints
    {
        get { return categoryPoints; }
        set { categoryPoints = value; }
    }

    [Setting(Key = "CategoryDistWithoutContour")]
    public bool CategoryDistWithoutContour
    {
        get { return categoryDistWithoutContour; }
        set { categoryDistWithoutContour = value; }
    }

    [Setting(Key = "CategoryPointsWithoutContour")]
    public bool CategoryPointsWithoutContour
    {
        get { return categoryPointsWithoutContour; }
        set { categoryPointsWithoutContour = value; }
    }

    [Setting(Key = "CategoryWallPoints")]
    public bool CategoryWallPoints
    {
        get { return categoryWallPoints; }
        set { categoryWallPoints = value; }
    }

    [Setting(Key = "CategorySharpPoints")]
    public bool CategorySharpPoints
    {
        get { return categorySharpPoints; }
        set { categorySharpPoints = value; }
    }

    [Setting(Key = "ExtendDistWithoutContour")]
    public bool ExtendDistWithoutContour
    {
        get { return extendDistWithoutContour; }
        set { extendDistWithoutContour = value; }
    }

    [Setting(Key = "JoinSurfaceWithoutContour")]
    public bool JoinSurfaceWithoutContour
    {
        get { return joinSurfaceWithoutContour; }
        set { joinSurfaceWithoutContour = value; }
    }

    [Setting(Key = "DrawSurfaceIntoSurveyingModel")]
    public bool DrawSurfaceIntoSurveyingModel
    {
        get { return drawSurfaceIntoSurveyingModel; }
        set { drawSurfaceIntoSurveyingModel = value; }
    }

    [Setting(Key = "DrawWireFrame")]
    public bool DrawWireFrame
    {
        get { return drawWireFrame; }
        set { drawWireFrame = value; }
    }

    [Setting(Key = "WriteSurfBottom")]
    public bool WriteSurfBottom
    {
        get { return writeSurfBottom; }
        set { writeSurfBottom = value; }
    }

    [Setting(Key = "CrtListTrCm")]
    public bool CrtListTrCm
    {
        get { return crtListTrCm; }
        set { crtListTrCm = value; }
    }

    [Setting(Key = "CrtListStake")]
    public bool CrtListStake
    {
        get { return crtListStake; }
        set { crtListStake = value; }
    }

    [Setting(Key = "CrtListSpot")]
    public bool CrtListSpot
    {
        get { return crtListSpot; }
        set { crtListSpot = value; }
    }

    [Setting(Key = "CrtListParallel")]
    public bool CrtListParallel
    {
        get { return crtListParallel; }
        set { crtListParallel = value; }
    }

    [Setting(Key = "CrtListOrthogonal")]
    public bool CrtListOrthogonal
    {
        get { return crtListOrthogonal; }
        set { crtListOrthogonal = value; }
    }
}
