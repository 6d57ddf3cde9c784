using Zalsatra.Core.BaseTypes;
using App.Views;

/// <summary>
/// The point rows of a page (the point selection page ProjectWindow; the orientation pages): a row's
/// attributes (code, type, precision, origin) and a number of a slot, each read with the program's
/// formatter; an empty field leaves its value as it is.
/// </summary>
public abstract partial class PageBase
{
    private System.Collections.Generic.List<StationAdjustment> adjustments;

    /// <summary>
    /// The orientation adjustments wired to the page's station and list groups
    /// (OrientationHelper.AddOrientation); null until the first is added.
    /// </summary>
    public System.Collections.Generic.List<StationAdjustment> GetAdjustments()
    {
        return adjustments;
    }

    public void SetAdjustments(System.Collections.Generic.List<StationAdjustment> value)
    {
        adjustments = value;
    }

    /// <summary>
    /// False at the first attribute that cannot be read (its field is marked).
    /// </summary>
    public bool ReadPointAttributes(ControlGroup group, GPoint point, BuildNode node, ValueFormatter.ParseOptions options)
    {
        if (!IsFieldEmpty(group, BindingScope.Code))
        {
            point.SetPntCode(new GPntCode(GetText(group, BindingScope.Code, options, node)));
        }
        GPntType type;
        if (!IsFieldEmpty(group, BindingScope.Type))
        {
            if (!TryReadType(group, out type, node, options))
                return false;
            point.SetPntType(type);
        }
        GPntPrec precision;
        if (!IsFieldEmpty(group, BindingScope.Prec))
        {
            if (!TryReadPrecision(group, out precision, node, options))
                return false;
            point.SetPrecision(precision);
        }
        GPntOrigin origin;
        if (!IsFieldEmpty(group, BindingScope.Origin))
        {
            if (!TryReadOrigin(group, out origin, node, options))
                return false;
            point.SetOrigin(origin);
        }
        return true;
    }

    /// <summary>
    /// A number of a slot; an empty field gives an empty number. False, with the field marked, when
    /// the text is no number.
    /// </summary>
    public bool ReadNumber(ControlGroup group, BindingScope part, out GNumericItem value, ValueFormatter.ParseOptions options)
    {
        if (IsFieldEmpty(group, part))
        {
            value = new GNumericItem();
            return true;
        }
        return TryReadTyped(group, part, out value, null, (string text, out GNumericItem number) => GetFormatter().TryParseNumericItem(text, out number, options));
    }
}
