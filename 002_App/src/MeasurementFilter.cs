/// <summary>
/// Holds the settings of one measurement filter: a point, measurement data, distance settings,
/// distance kind, coordinate format and an active flag. The IsDistanceIgnored and IsCompound checks
/// are derived from which parts the measurement data has. Clone makes a new filter from some of
/// these fields, and CopyFrom overwrites selected fields of this filter's own measurement data.
/// </summary>
public sealed class MeasurementFilter
{
    private Zalsatra.Core.BaseTypes.GMeasData.CoordFormat coordFormat;

    private bool isActive;

    /// <summary>
    /// Point and measurement data start as fresh objects, so the getters return non-null values
    /// until a setter passes null.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GPoint point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);

    private Zalsatra.Core.BaseTypes.GMeasData measData = new Zalsatra.Core.BaseTypes.GMeasData();

    private DistanceData settings = new DistanceData();

    private Zalsatra.Core.BaseTypes.GMeasData.DistanceKind distanceType;

    public MeasurementFilter()
    {
    }

    public Zalsatra.Core.BaseTypes.GPoint GetPoint()
    {
        return this.point;
    }

    public void SetPoint(Zalsatra.Core.BaseTypes.GPoint l)
    {
        this.point = l;
    }

    public Zalsatra.Core.BaseTypes.GMeasData GetMeasData()
    {
        return this.measData;
    }

    public void SetMeasData(Zalsatra.Core.BaseTypes.GMeasData l)
    {
        this.measData = l;
    }

    public DistanceData GetDistances()
    {
        return this.settings;
    }

    public void SetDistances(DistanceData l)
    {
        this.settings = l;
    }

    /// <summary>
    /// Kind of the distances of the rows the filter reads (slope or horizontal).
    /// </summary>
    public Zalsatra.Core.BaseTypes.GMeasData.DistanceKind GetDistanceType()
    {
        return this.distanceType;
    }

    public void SetDistanceType(Zalsatra.Core.BaseTypes.GMeasData.DistanceKind l)
    {
        this.distanceType = l;
    }

    /// <summary>
    /// True when the filter's measurement takes no distance part, so distances of the rows are not
    /// counted.
    /// </summary>
    public bool IsDistanceIgnored()
    {
        return !this.GetMeasData().HasPartC();
    }

    public Zalsatra.Core.BaseTypes.GMeasData.CoordFormat GetCoordFormat()
    {
        return this.coordFormat;
    }

    public void SetCoordFormat(Zalsatra.Core.BaseTypes.GMeasData.CoordFormat l)
    {
        this.coordFormat = l;
    }

    public bool GetIsActive()
    {
        return this.isActive;
    }

    public void SetIsActive(bool l)
    {
        this.isActive = l;
    }

    public bool IsCompound()
    {
        // True when the measurement data has at least one of parts A to E. With no parts it is
        // false, and IsDistanceIgnored is then true.
        return this.GetMeasData().HasPartA() || this.GetMeasData().HasPartA() || this.GetMeasData().HasPartB() || this.GetMeasData().HasPartC() || this.GetMeasData().HasPartD() || this.GetMeasData().HasPartE();
    }

    /// <summary>
    /// Copies point, measurement data and coordinate format, and passes the same distance settings
    /// value on. The active flag and the distance kind are not set, so the copy keeps a new
    /// filter's defaults: false and the enum's default value.
    /// </summary>
    public MeasurementFilter Clone()
    {
        MeasurementFilter copy = new MeasurementFilter();
        copy.SetPoint(this.GetPoint().GetTypedItem());
        copy.SetMeasData(this.GetMeasData().GetTypedItem());
        copy.SetDistances(this.GetDistances());
        copy.SetCoordFormat(this.GetCoordFormat());
        return copy;
    }

    /// <summary>
    /// Writes into the existing measurement data object instead of replacing it, so anyone holding
    /// the object from GetMeasData sees the change. Only point id, attributes, measurement kind and
    /// point code are taken from the other filter. Everything else in both filters is left as it
    /// was.
    /// </summary>
    public void CopyFrom(MeasurementFilter l)
    {
        this.GetMeasData().SetPntId(l.GetMeasData().PntId().GetTypedItem());
        this.GetMeasData().SetAttributes(l.GetMeasData().GetAttributes());
        this.GetMeasData().SetMeasKind(l.GetMeasData().GetMeasKind());
        this.GetMeasData().SetPntCode(l.GetMeasData().GetCode().GetTypedItem());
    }
}
