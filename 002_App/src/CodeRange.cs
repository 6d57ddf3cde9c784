/*
 * Decides whether a point code falls inside a filter given either as a code list or as a from/to
 * range. The constructor classifies the range once. When every defined bound is numeric and parses
 * as a long, matching compares numbers; otherwise it compares text. Evaluate tries the list first,
 * then the range, and returns None when neither is set.
 */
using System;
using Zalsatra.Core.BaseTypes;

public sealed class CodeRange
{
    private readonly GPntCode from;
    private readonly GPntCode to;
    private readonly string codeList;
    private readonly bool numeric;
    private readonly long? minimum;
    private readonly long? maximum;
    private GPntCode upperBound;

    public CodeRange(GPntCode from, GPntCode to, string codeList = null)
    {
        minimum = null;
        maximum = null;
        this.from = from;
        this.to = to;
        this.codeList = codeList;

        // With neither bound defined nothing is parsed, and Evaluate ignores the range.
        if (!GPntCode.IsDefined(From) && !GPntCode.IsDefined(To))
            return;

        numeric = false;
        // An undefined bound counts as numeric, so a one-sided range such as from 100 with no
        // upper bound can still compare numbers.
        bool fromNumeric = !GPntCode.IsDefined(From) || From.IsNumeric();
        bool toNumeric = !GPntCode.IsDefined(To) || To.IsNumeric();
        if (fromNumeric && toNumeric)
        {
            try
            {
                if (GPntCode.IsDefined(From))
                    minimum = long.Parse(From.GetCode());
                if (GPntCode.IsDefined(To))
                    maximum = long.Parse(To.GetCode());
                numeric = true;
            }
            catch (Exception ex)
            {
                // A bound that looks numeric but fails to parse as a long is logged here, and the
                // range falls back to text comparison.
                Logger.Log(CacheDecoder.LookupString(1405689696), ex, Logger.LogOptions.None);
            }
        }

        // The upper bound is prepared even for numeric ranges, though only text matching reads it.
        // A code longer than one character gets a looked-up suffix appended before comparison.
        if (GPntCode.IsDefined(To))
        {
            upperBound = To.GetTypedItem();
            if (upperBound.GetCode().Length > 1)
                upperBound = new GPntCode(upperBound.GetCode() + CacheDecoder.LookupString(1405689681));
        }
    }

    private GPntCode From => from;

    private GPntCode To => to;

    private string CodeList => codeList;

    private bool IsNumeric => numeric;

    private long? Minimum => minimum;

    private long? Maximum => maximum;

    private bool MatchesNumeric(GPntCode code, PointCodeTable table)
    {
        if (!GPntCode.IsDefined(code))
            return false;

        // A code's text may hold several parts split by the table's separators, and any one part
        // inside the inclusive bounds is enough. With a comma separator, text 7,150 against 100 to
        // 200 matches on 150. Parts that are not longs are skipped.
        foreach (string part in code.GetText().Split(table.GetSeparatorChars(), StringSplitOptions.RemoveEmptyEntries))
        {
            long value;
            if (!long.TryParse(part, out value))
                continue;
            if (Minimum.HasValue && value < Minimum.Value)
                continue;
            if (Maximum.HasValue && value > Maximum.Value)
                continue;
            return true;
        }
        return false;
    }

    private bool MatchesText(GPntCode code, PointCodeTable table)
    {
        if (!GPntCode.IsDefined(code))
            return false;

        foreach (string part in code.GetText().Split(table.GetSeparatorChars(), StringSplitOptions.RemoveEmptyEntries))
        {
            // Culture-aware comparison with both ends inclusive; an undefined bound leaves that
            // side open.
            bool aboveLower = !GPntCode.IsDefined(From) || string.Compare(part, From.GetCode(), StringComparison.CurrentCulture) >= 0;
            bool belowUpper = !GPntCode.IsDefined(upperBound) || string.Compare(part, upperBound.GetCode(), StringComparison.CurrentCulture) <= 0;
            if (aboveLower && belowUpper)
                return true;
        }
        return false;
    }

    public FilterOutcome Evaluate(GPntCode code)
    {
        FilterOutcome outcome = FilterOutcome.None;
        if (!string.IsNullOrWhiteSpace(CodeList))
        {
            // A code list decides on its own; the from/to range is not consulted.
            outcome = CodeTableRegistry.GetCodeTable().ContainsPart(code, CodeList) ? FilterOutcome.Included : FilterOutcome.Excluded;
        }
        else if (GPntCode.IsDefined(From) || GPntCode.IsDefined(To))
        {
            bool matches = IsNumeric
                ? MatchesNumeric(code, CodeTableRegistry.GetCodeTable())
                : MatchesText(code, CodeTableRegistry.GetCodeTable());
            outcome = matches ? FilterOutcome.Included : FilterOutcome.Excluded;
        }
        return outcome;
    }
}
