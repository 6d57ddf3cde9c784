using System;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Dimension entry holding up to two values, three point ids and display texts for a labelled
/// dimension.
/// </summary>
public class DimensionEntity : ItemBinding
{
    private DimensionKind kind;
    private string text;
    private DimensionOwner owner;
    private string layer;
    private DimensionFlags flags;
    private DataType dataType;
    private string note;
    private bool isForced;
    private TextElement style;
    private bool? forcedResult;
    private string primaryText;
    private string secondaryText;
    /// <summary>
    /// NaN marks an unset value; ComparePrimaryMagnitude needs both values set.
    /// </summary>
    private double firstValue = double.NaN;
    private double secondValue = double.NaN;
    /// <summary>
    /// Point ids start as empty GPntId instances, never null; GPntId.IsSet decides whether a point
    /// is shown.
    /// </summary>
    private IKeyedItem firstPoint = new GPntId();
    private IKeyedItem secondPoint = new GPntId();
    private IKeyedItem thirdPoint = new GPntId();
    public DimensionEntity(DimensionOwner dimensionOwner)
    {
        SetOwner(dimensionOwner);
    }
    public DimensionKind GetKind()
    {
        return kind;
    }
    public void SetKind(DimensionKind value)
    {
        kind = value;
    }
    public string GetText()
    {
        return text;
    }
    public void SetText(string value)
    {
        text = value;
    }
    public DimensionOwner GetOwner2()
    {
        return owner;
    }
    public void SetOwner(DimensionOwner value)
    {
        owner = value;
    }
    public string GetLayer()
    {
        return layer;
    }
    public void SetLayer(string value)
    {
        layer = value;
    }
    public DimensionFlags GetFlags()
    {
        return flags;
    }
    public void SetFlags(DimensionFlags value)
    {
        flags = value;
    }
    public DataType GetDataType()
    {
        return dataType;
    }
    public void SetDataType(DataType value)
    {
        dataType = value;
    }
    public virtual string GetNote()
    {
        return note;
    }
    public virtual void SetNote(string value)
    {
        note = value;
    }
    public double GetFirstValue()
    {
        return firstValue;
    }
    public void SetFirstValue(double value)
    {
        firstValue = value;
    }
    public double GetSecondValue()
    {
        return secondValue;
    }
    public void SetSecondValue(double value)
    {
        secondValue = value;
    }
    public IKeyedItem GetFirstPoint()
    {
        return firstPoint;
    }
    public void SetFirstPoint(IKeyedItem value)
    {
        firstPoint = value;
    }
    public IKeyedItem GetSecondPoint()
    {
        return secondPoint;
    }
    public void SetSecondPoint(IKeyedItem value)
    {
        secondPoint = value;
    }
    public IKeyedItem GetThirdPoint()
    {
        return thirdPoint;
    }
    public void SetThirdPoint(IKeyedItem value)
    {
        thirdPoint = value;
    }
    public bool GetIsForced()
    {
        return isForced;
    }
    public void SetIsForced(bool value)
    {
        isForced = value;
    }
    public TextElement GetStyle()
    {
        return style;
    }
    public void SetStyle(TextElement value)
    {
        style = value;
    }
    protected bool? GetForcedResult()
    {
        return forcedResult;
    }
    protected void SetForcedResult(bool? value)
    {
        forcedResult = value;
    }
    public virtual bool IsApplicable()
    {
        return true;
    }
    /// <summary>
    /// Falls back to the formatted first value when no explicit text is set.
    /// </summary>
    public string GetPrimaryText()
    {
        if (string.IsNullOrEmpty(primaryText))
        {
            return FormatValue(GetFirstValue());
        }
        return primaryText;
    }
    public void SetPrimaryText(string value)
    {
        primaryText = value;
    }
    public string GetSecondaryText()
    {
        if (string.IsNullOrEmpty(secondaryText))
        {
            return FormatValue(GetSecondValue());
        }
        return secondaryText;
    }
    public void SetSecondaryText(string value)
    {
        secondaryText = value;
    }
    /// <summary>
    /// Order of checks: applicability, then forced result, then hidden kind, then the magnitude
    /// test.
    /// </summary>
    public bool ComparePrimaryMagnitude()
    {
        if (!IsApplicable())
        {
            return false;
        }
        bool? forced = GetForcedResult();
        if (forced.HasValue)
        {
            return forced.Value;
        }
        if (GetKind() == DimensionKind.Hidden)
        {
            return false;
        }
        if (!double.IsNaN(GetFirstValue()) && !double.IsNaN(GetSecondValue()))
        {
            // Inverted comparison also flips equality, e.g. |-3| vs 3 gives true here and false
            // otherwise.
            if ((GetFlags() & DimensionFlags.InvertComparison) != 0)
            {
                return Math.Abs(GetFirstValue()) <= Math.Abs(GetSecondValue());
            }
            return Math.Abs(GetFirstValue()) > Math.Abs(GetSecondValue());
        }
        // Reached only when either value is still NaN.
        Logger.Log(CacheDecoder.LookupString(1405703922), this, null, Logger.LogOptions.None);
        return false;
    }
    public void SetForcedFlag(bool value)
    {
        SetForcedResult(value);
    }
    public string BuildPointText()
    {
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        if (GPntId.IsSet(GetFirstPoint()))
        {
            builder.Append(Messages.Message198() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetFirstPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
        }
        if (GPntId.IsSet(GetSecondPoint()))
        {
            builder.Append(Messages.Message197() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetSecondPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
        }
        if (GPntId.IsSet(GetThirdPoint()))
        {
            builder.Append(Messages.Message196() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetThirdPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
        }
        return builder.ToString();
    }
    /// <summary>
    /// Point prefixes appear only with ShowPoints, and the separator is added only when at least
    /// one point was written.
    /// </summary>
    public string BuildLabelText(CellFlags cellFlags)
    {
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        if ((cellFlags & CellFlags.ShowPoints) != 0)
        {
            if (GPntId.IsSet(GetFirstPoint()))
            {
                builder.Append(Messages.Message198() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetFirstPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
            }
            if (GPntId.IsSet(GetSecondPoint()))
            {
                builder.Append(Messages.Message197() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetSecondPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
            }
            if (GPntId.IsSet(GetThirdPoint()))
            {
                builder.Append(Messages.Message196() + CacheDecoder.LookupString(1405707080) + formatter.Format(GetThirdPoint(), ValueFormatter.FormatOptions.WithPrefix) + CacheDecoder.LookupString(1405707080));
            }
            if (builder.Length > 0)
            {
                builder.Append(CacheDecoder.LookupString(1405699992));
            }
        }
        builder.Append(GetText());
        return builder.ToString();
    }
    /// <summary>
    /// Unknown data types are logged and give an empty string.
    /// </summary>
    public string FormatValue(double value)
    {
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        switch (GetDataType())
        {
        case DataType.Angle:
            return formatter.Format(new GAngle(value));
        case DataType.GridCoordinate:
            // Grid coordinates are always formatted as X coordinates.
            return formatter.Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, value));
        case DataType.Distance:
            return formatter.Format(new GDistance(value));
        case DataType.Coefficient:
            return string.Format(CacheDecoder.LookupString(1405703737), value);
        case DataType.Integer:
            return string.Format(CacheDecoder.LookupString(1405703694), value);
        default:
            Logger.Log(CacheDecoder.LookupString(1405703680), GetDataType(), null, Logger.LogOptions.None);
            return string.Empty;
        }
    }
}
