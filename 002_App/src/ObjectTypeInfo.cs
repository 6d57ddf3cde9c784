public sealed class ObjectTypeInfo
{
    private Zalsatra.Core.BaseTypes.DataType dataType;
    private LineKind kind;
    private string text;

    private int count;

    public ObjectTypeInfo()
    {
    }

    public Zalsatra.Core.BaseTypes.DataType DataType()
    {
        return this.dataType;
    }

    public void SetDataType(Zalsatra.Core.BaseTypes.DataType value)
    {
        this.dataType = value;
    }

    /// <summary>
    /// An explicit override wins. Otherwise a positive count gives OrientationMeasAverage, then a
    /// non-empty text gives TransformationUsage, and only then Default.
    /// </summary>
    public LineKind Kind()
    {
        if (this.kind != LineKind.Default)
        {
            return this.kind;
        }
        if (this.Count() > 0)
        {
            return LineKind.OrientationMeasAverage;
        }
        if (!string.IsNullOrEmpty(this.Text()))
        {
            return LineKind.TransformationUsage;
        }
        return LineKind.Default;
    }

    public void SetKindOverride(LineKind value)
    {
        this.kind = value;
    }

    public string Text()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public int Count()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }
}
