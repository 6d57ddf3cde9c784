/// <summary>
/// Mutable holder for one record with a category, a label alignment and a label placement from
/// ViewerCommands, four double coordinates, a PointRecord and a single character code. Until set,
/// the enums hold their zero value, the coordinates 0 and the code '\0', and the setters store
/// values without checks. Each instance starts with its own new PointRecord, which begins with a
/// default GPoint and a two-slot geometry array. GetRecord returns that instance, not a copy, so
/// changes made through it show in this record.
/// </summary>
public sealed class SurveyRecord
{
    private ViewerCommands.ObjectKind category;
    private ViewerCommands.LabelAlignment format;
    private ViewerCommands.LabelPlacement mode;
    private double coordinateX;
    private double coordinateY;
    private double coordinateZ;
    private double coordinateW;
    private PointRecord record = new PointRecord();
    private char code;
    public ViewerCommands.ObjectKind GetCategory()
    {
        return category;
    }
    public void SetCategory(ViewerCommands.ObjectKind value)
    {
        category = value;
    }
    public ViewerCommands.LabelAlignment GetFormat()
    {
        return format;
    }
    public void SetFormat(ViewerCommands.LabelAlignment value)
    {
        format = value;
    }
    public ViewerCommands.LabelPlacement GetMode()
    {
        return mode;
    }
    public void SetMode(ViewerCommands.LabelPlacement value)
    {
        mode = value;
    }
    public double GetCoordinateX()
    {
        return coordinateX;
    }
    public void SetCoordinateX(double value)
    {
        coordinateX = value;
    }
    public double GetCoordinateY()
    {
        return coordinateY;
    }
    public void SetCoordinateY(double value)
    {
        coordinateY = value;
    }
    public double GetCoordinateZ()
    {
        return coordinateZ;
    }
    public void SetCoordinateZ(double value)
    {
        coordinateZ = value;
    }
    public double GetCoordinateW()
    {
        return coordinateW;
    }
    public void SetCoordinateW(double value)
    {
        coordinateW = value;
    }
    public PointRecord GetRecord()
    {
        return record;
    }
    public void SetRecord(PointRecord value)
    {
        record = value;
    }
    public char GetCode()
    {
        return code;
    }
    public void SetCode(char value)
    {
        code = value;
    }
}
