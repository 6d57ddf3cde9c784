/*
 * Holds profile settings with default values, and ReadSettings overwrites some of them from an
 * INI-style header. It returns early if a fixed section is absent. Otherwise it parses every
 * following line into key/value pairs and assigns the fields whose keys it recognizes. Fields it
 * never reads, such as Snap, Smooth, Tolerance, Spacing and the length limits, keep their
 * defaults. GetOffset substitutes a fixed fallback for an offset that is not significant.
 */
using Zalsatra.Core.BaseTypes;

[Setting(GroupName = "", Description = "Settings")]
public sealed class ProfileSettings2 : ConfigurableItem
{
    internal string Identifier;
    internal string Label;
    internal string Description;
    internal GChainage StartChainage;
    internal GDistance OffsetDistance;
    internal bool Reversed;
    internal bool Closed;
    internal LevelingCommand.LineStyle Style;
    internal string Format = CacheDecoder.LookupString(1405804784);
    internal bool Snap = true;
    internal bool Smooth = true;
    internal GDistance Tolerance = (GDistance)(0.05);
    internal GDistance Spacing = (GDistance)(0.5);
    internal GAngle AngleTolerance = (GAngle)(0.00015707963267948968);
    internal GDistance MinimumLength = (GDistance)(0.05);
    internal GDistance MaximumLength = (GDistance)(100.0);

    public ProfileSettings2(SyncService service) : base(service)
    {
    }

    /// <summary>
    /// Returns 1000.0 whenever OffsetDistance.IsSignificant() is false, so an unread or
    /// insignificant offset still yields a distance. SetOffset stores its argument unchanged.
    /// </summary>
    internal GDistance GetOffset()
    {
        return !this.OffsetDistance.IsSignificant()
                    ? (GDistance)(1000.0)
                    : this.OffsetDistance;
    }
    internal void SetOffset(GDistance arg)
    {
        this.OffsetDistance = arg;
    }
    /// <summary>
    /// Returns true both when the section is missing, which leaves every field as it was, and after
    /// all lines are read. An exception is shown as a warning and returns false, and fields
    /// assigned before the failure keep their new values.
    /// </summary>
    public bool ReadSettings(IniFile header)
    {
        try
        {
            if (!header.HasSection(CacheDecoder.LookupString(1405699652)))
            {
                return true;
            }
            string item;
            while ((item = header.ReadNextLine()) != null)
            {
                // Rows that ParseRow does not turn into a bag are skipped. When a key appears more
                // than once, the last assignment wins.
                ParameterBag lst = IniFile.ParseRow(item, string.Empty);
                if (lst != null)
                {
                    for (int j = 0; j < lst.GetCount(); ++j)
                    {
                        if (lst.GetKey(j) == CacheDecoder.LookupString(1405699675))
                        {
                            this.Identifier = lst.GetValue(j);
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405702974))
                        {
                            this.Label = lst.GetValue(j);
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405702961))
                        {
                            this.Description = lst.GetValue(j);
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405804743))
                        {
                            this.StartChainage = (GChainage)(RecordFormat.ParseDouble(lst.GetValue(j)));
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405804754))
                        {
                            this.SetOffset((GDistance)(RecordFormat.ParseDouble(lst.GetValue(j))));
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405804600))
                        {
                            this.Format = lst.GetValue(j);
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405804550))
                        {
                            this.Reversed = !(lst.GetValue(j) == CacheDecoder.LookupString(1405699136));
                        }
                        else if (lst.GetKey(j) == CacheDecoder.LookupString(1405804560))
                        {
                            // Closed is true only when the value equals one fixed string; any
                            // other value makes it false.
                            this.Closed = lst.GetValue(j) == CacheDecoder.LookupString(1405699136);
                        }
                    }
                }
            }
            return true;
        }
        catch (System.Exception ex)
        {
            AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString094(), null, ex, MessageOptions.None);
            return false;
        }
    }
}
