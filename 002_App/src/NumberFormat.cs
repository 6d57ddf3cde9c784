using System.Globalization;

/// <summary>
/// Formats numbers with a .NET custom numeric pattern, the same way in every culture.
/// </summary>
public sealed class NumberFormat
{
    private readonly string pattern;

    public NumberFormat(string pattern)
    {
        this.pattern = pattern;
    }

    public string GetPattern()
    {
        return pattern;
    }

    public string Format(double value)
    {
        return value.ToString(pattern, CultureInfo.InvariantCulture);
    }
}
