/*
 * Represents a dimension entity of point or line kind that carries a properties ID, a group and a
 * style rule. It also provides static counts over the entities of a RuleSet. CountVisible and
 * CountAll filter the set's items by type, kind and group, with DimensionKind.Any and
 * PointGroup.Any matching everything; only CountVisible also requires ComparePrimaryMagnitude to
 * hold. The Has helpers reduce these counts to yes-or-no answers.
 */
using Zalsatra.Core.BaseTypes;

public sealed class PointObject : DimensionEntity
{
    private ItemId _properties;
    private PointGroup _group;
    private OkoRule _style;

    internal PointObject(DimensionKind kind, ItemId properties) : base(DimensionOwner.Point)
    {
        SetBinding(ItemBinding.PointKind.Point);
        SetDataType(DataType.Neutral);
        SetKind(kind);
        SetProperties(properties);
    }

    public ItemId GetProperties()
    {
        return _properties;
    }

    public void SetProperties(ItemId value)
    {
        _properties = value;
    }

    public PointGroup GetGroup()
    {
        return _group;
    }

    public void SetGroup(PointGroup value)
    {
        _group = value;
    }

    public OkoRule GetStyle2()
    {
        return _style;
    }

    public void SetStyle(OkoRule value)
    {
        _style = value;
    }

    /// <summary>
    /// Looks up the catalog entry for the current style rule; when no style is set, the result is
    /// whatever FindByCode gives for a null rule.
    /// </summary>
    public ValueDescriptor GetStyleInfo()
    {
        return InstructionCatalog.FindByCode(GetStyle2());
    }

    /// <summary>
    /// A non-empty tag is returned as is; otherwise the name is built from the three text fields by
    /// FormatName.
    /// </summary>
    internal string GetDisplayName()
    {
        if (!string.IsNullOrEmpty(GetTag()))
        {
            return GetTag();
        }
        return FormatName(GetText(), GetPrimaryText(), GetSecondaryText());
    }

    internal static int CountVisible(RuleSet ruleSet, DimensionKind kind, PointGroup group)
    {
        int count = 0;
        // Items that are not PointObject instances are skipped, and every item is visited even
        // after a match.
        foreach (DimensionEntity entity in ruleSet.GetItems())
        {
            PointObject point = entity as PointObject;
            if (point != null)
            {
                if (kind == DimensionKind.Any || point.GetKind() == kind)
                {
                    if (group == PointGroup.Any || point.GetGroup() == group)
                    {
                        // Only CountVisible applies this test, so for the same arguments CountAll
                        // is never less than CountVisible.
                        if (point.ComparePrimaryMagnitude())
                        {
                            count++;
                        }
                    }
                }
            }
        }
        return count;
    }

    internal static int CountAll(RuleSet ruleSet, DimensionKind kind, PointGroup group)
    {
        int count = 0;
        foreach (DimensionEntity entity in ruleSet.GetItems())
        {
            PointObject point = entity as PointObject;
            if (point != null)
            {
                if (kind == DimensionKind.Any || point.GetKind() == kind)
                {
                    if (group == PointGroup.Any || point.GetGroup() == group)
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Each Has helper scans the whole rule set through a count and compares that count with zero.
    /// </summary>
    internal static bool HasAnyVisible(RuleSet ruleSet)
    {
        return CountVisible(ruleSet, DimensionKind.Any, PointGroup.Any) > 0;
    }

    internal static bool HasVisiblePoints(RuleSet ruleSet)
    {
        return CountVisible(ruleSet, DimensionKind.Point, PointGroup.Any) > 0;
    }

    internal static bool HasVisibleLines(RuleSet ruleSet)
    {
        return CountVisible(ruleSet, DimensionKind.Line, PointGroup.Any) > 0;
    }

    internal static bool HasPoints(RuleSet ruleSet)
    {
        return CountAll(ruleSet, DimensionKind.Point, PointGroup.Any) > 0;
    }

    internal static bool HasLines(RuleSet ruleSet)
    {
        return CountAll(ruleSet, DimensionKind.Line, PointGroup.Any) > 0;
    }

    /// <summary>
    /// Each of the two secondary parts goes into its own message format, and both are joined inside
    /// the outer format after text.
    /// </summary>
    internal static string FormatName(string text, string primaryText, string secondaryText)
    {
        string primary = string.Format(ErrorMessages2.GetMessage52(), primaryText);
        string secondary = string.Format(ErrorMessages2.GetMessage51(), secondaryText);
        return string.Format(CacheDecoder.LookupString(1405698077), text, primary + CacheDecoder.LookupString(1405709714) + secondary);
    }
}
