/// <summary>
/// Mutable holder of one point's X, Y and Z coordinates, tolerance, label and code, each read and
/// written through a get/set method pair.
/// </summary>
public sealed class CoordinateRecord
{
    private double m_PointX;
    private double m_PointY;
    private double m_PointZ;
    /// <summary>
    /// Stored exactly as set; nothing here limits the sign or range of this value.
    /// </summary>
    private double m_PointTolerance;
    private string m_Label;
    private string m_Code;

    public double GetPointX() => m_PointX;

    public void SetPointX(double value) => m_PointX = value;

    public double GetPointY() => m_PointY;

    public void SetPointY(double value) => m_PointY = value;

    public double GetPointZ() => m_PointZ;

    public void SetPointZ(double value) => m_PointZ = value;

    public double GetPointTolerance() => m_PointTolerance;

    public void SetPointTolerance(double value) => m_PointTolerance = value;

    public string GetLabel() => m_Label;

    public void SetLabel(string value) => m_Label = value;

    public string GetCode() => m_Code;

    public void SetCode(string value) => m_Code = value;
}
