using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// A class to support road station numbering and
/// to ease the display of stations in the main Zalsatra application.
/// </summary>
public sealed class SampleCursor
{
    internal GChainage Chainage;
    internal SampleMode Alignment;
    internal string Label;
    internal double[] Offsets;
    internal GPoint[] Points;
    internal SampleCursor(SampleMode mode)
    {
        // Chainage starts at zero, while Label, Offsets and Points stay null until assigned.
        Chainage = 0;
        Alignment = mode;
    }
    /// <summary>
    /// Override Object.ToString.
    /// </summary>
    public override string ToString()
    {
        // The chainage format comes from the default geometry factory, not from this class.
        return GeometryFactory.GetDefault().Format(Chainage);
    }
}
/// <summary>
/// Holds the texts used for station labels.
/// </summary>
public sealed class StationLabels
{
    /// <summary>
    /// All three texts start from the same cached string lookup, so title, subtitle and footer hold
    /// equal text until a setter replaces one.
    /// </summary>
    private string title = CacheDecoder.LookupString(1405695100);
    private string subtitle = CacheDecoder.LookupString(1405695100);
    private string footer = CacheDecoder.LookupString(1405695100);
    /// <summary>
    /// Constructor.
    /// </summary>
    public StationLabels()
    {
    }
    /// <summary>
    /// Gets the title text.
    /// </summary>
    public string GetTitle()
    {
        return title;
    }
    /// <summary>
    /// Sets the title text.
    /// </summary>
    public void SetTitle(string value)
    {
        // The value is stored as given, null included.
        title = value;
    }
    /// <summary>
    /// Gets the subtitle text.
    /// </summary>
    public string GetSubtitle()
    {
        return subtitle;
    }
    /// <summary>
    /// Sets the subtitle text.
    /// </summary>
    public void SetSubtitle(string value)
    {
        subtitle = value;
    }
    /// <summary>
    /// Gets the footer text.
    /// </summary>
    public string GetFooter()
    {
        return footer;
    }
    /// <summary>
    /// Sets the footer text.
    /// </summary>
    public void SetFooter(string value)
    {
        footer = value;
    }
}
